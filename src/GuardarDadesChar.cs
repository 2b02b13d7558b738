/*
 * Saves and loads character attributes as a binary file in a Mediepolys folder under local
 * application data. Guardar passes a fresh AtributsPersonatge to AssignarAtributsPersonatge on the
 * static guardaPersonatge and serializes that object. Carregar deserializes the file through a
 * binder that accepts only listed types, then hands the result to CopiarAtributsPersonatge on the
 * caller's object.
 */
using UnityEngine;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System;

public class GuardarDadesChar : MonoBehaviour
{
    string savedGamesPath;
    string fileName = "AtributsPersonatge.med";

    void SetSavePath()
    {
        var path = System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData);
        // Backslashes become forward slashes and /Mediepolys/ is appended to the folder path.
        savedGamesPath = path.Replace(@"\", @"/");
        savedGamesPath = savedGamesPath + @"/Mediepolys/";
    }

    void CheckDirectory()
    {
        if (!Directory.Exists(savedGamesPath))
        {
            Directory.CreateDirectory(savedGamesPath);
        }
    }

    public void Guardar()
    {
        SetSavePath();
        var binaryFormatter = new BinaryFormatter();
        CheckDirectory();
        // File.Create overwrites any earlier save.
        FileStream file = File.Create(savedGamesPath + fileName);
        AtributsPersonatge guardarPersonatge = new AtributsPersonatge();
        DadesCreacioPersonatge.guardaPersonatge.AssignarAtributsPersonatge(guardarPersonatge);
        binaryFormatter.Serialize(file, guardarPersonatge);
        file.Close();
    }

    public void Carregar(AtributsPersonatge MediepolysJugador)
    {
        SetSavePath();
        // Without a save file nothing is loaded and the passed object stays unchanged.
        if (File.Exists(savedGamesPath + fileName))
        {
            var binaryFormatter = new BinaryFormatter();
            // The binder checks each type named in the file before it is created, so a file naming
            // any other type fails with SerializationException.
            binaryFormatter.Binder = new TipusPermesosBinder();
            FileStream file = File.Open(savedGamesPath + fileName, FileMode.Open);
            try
            {
                MediepolysJugador.CopiarAtributsPersonatge((AtributsPersonatge)binaryFormatter.Deserialize(file));
            }
            finally
            {
                // The stream closes even when deserializing or copying throws; the exception still
                // reaches the caller.
                file.Close();
            }
        }
    }

    sealed class TipusPermesosBinder : SerializationBinder
    {
        public override Type BindToType(string assemblyName, string typeName)
        {
            Type type = Type.GetType(typeName + ", " + assemblyName);
            if (type == null || !EsPermes(type))
            {
                throw new SerializationException("Tipus no permes: " + typeName);
            }
            return type;
        }

        static bool EsPermes(Type type)
        {
            // Arrays are judged by element type, and generic types by each argument plus their
            // definition. List<int> passes through int and System.Collections.Generic, while a
            // Dictionary with a Type argument fails, since Type is neither primitive nor in an
            // accepted namespace.
            if (type.IsArray)
            {
                return EsPermes(type.GetElementType());
            }
            if (type.IsGenericType)
            {
                foreach (Type arg in type.GetGenericArguments())
                {
                    if (!EsPermes(arg))
                    {
                        return false;
                    }
                }
                type = type.GetGenericTypeDefinition();
            }
            // Types from the game's own assembly or any assembly whose name starts with
            // UnityEngine are accepted whole; other assemblies besides the core library are
            // refused.
            if (type.Assembly == typeof(AtributsPersonatge).Assembly || type.Assembly.GetName().Name.StartsWith("UnityEngine"))
            {
                return true;
            }
            if (type.Assembly != typeof(object).Assembly)
            {
                return false;
            }
            return type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal) || type == typeof(DateTime) || type.Namespace == "System.Collections.Generic";
        }
    }
}
