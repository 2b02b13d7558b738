using System.Linq;
using UnityEngine;

//Aixo es un singleton, pero sense instanciació, busca un SO que esta fet per el Playerinput component
[System.Serializable]
public abstract class SingletonScriptableObject<T> : ScriptableObject where T : ScriptableObject
{
    /// <summary>
    /// Cached instance; Unity's overloaded bool check treats a destroyed object as missing, so the
    /// search runs again.
    /// </summary>
    private static T _instance;

    public static T Instance
    {
        get {
            // Searches all loaded objects of type T, including assets not in a scene, and takes
            // the first; returns null if none is loaded.
            if (!_instance) { _instance = Resources.FindObjectsOfTypeAll<T>().FirstOrDefault(); }
            return _instance;
        }
    }
}
