// Engine stand-in (UnityEngine): Instantiate, the copy of an object with its children and components, written from the game's calls; not the engine maker's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    /// <summary>
    /// Copies a game object tree as the host does: new components are built, then the fields that the
    /// host serialises are copied, with references into the original pointing into the copy.
    /// </summary>
    internal static class Cloner
    {
        static readonly object Skip = new object();
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static Object Clone(Object original, Transform parent, bool worldSpace, Vector3? position, Quaternion? rotation)
        {
            if (ReferenceEquals(original, null) || original.destroyed) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                var asset = original.CloneAsset();
                asset.name = original.name + "(Clone)";
                if (asset is ScriptableObject so) ScriptableObject.all.Add(so);
                return asset;
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(Component from, Component to)>();
            var copy = CopyTree(source, map, pairs);
            foreach (var (from, to) in pairs) CopyFields(from, to, map);
            copy.name = source.name + "(Clone)";

            if (position.HasValue)
            {
                copy.transform.position = position.Value;
                copy.transform.rotation = rotation.Value;
                if (parent != null) copy.transform.SetParent(parent, true);
            }
            else if (parent != null)
            {
                if (worldSpace)
                {
                    copy.transform.position = source.transform.position;
                    copy.transform.rotation = source.transform.rotation;
                }
                copy.transform.SetParent(parent, worldSpace);
            }

            foreach (var t in Scene.Subtree(copy.transform).ToArray())
            {
                Scene.objects.Add(t.go);
                if (t.go.activeInHierarchy)
                    foreach (var mb in t.go.components.OfType<MonoBehaviour>().ToArray())
                        if (!mb.destroyed && t.go.activeInHierarchy) Scene.Wake(mb);
            }
            return (Object)map[original];
        }

        static GameObject CopyTree(GameObject src, Dictionary<object, object> map, List<(Component, Component)> pairs)
        {
            var g = new GameObject(src.name, true) { tag = src.tag, layer = src.layer, activeFlag = src.activeFlag, isAsset = false };
            g.transform.isAsset = false;
            map[src] = g;
            map[src.transform] = g.transform;
            g.transform.localPosition = src.transform.localPosition;
            g.transform.localRotation = src.transform.localRotation;
            g.transform.localScale = src.transform.localScale;
            foreach (var c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                var n = (Component)(c.GetType().GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null
                    ? RuntimeHelpers.GetUninitializedObject(c.GetType()) : Activator.CreateInstance(c.GetType(), true));
                n.go = g;
                if (c is Behaviour b) ((Behaviour)n).enabledFlag = b.enabledFlag;
                g.components.Add(n);
                map[c] = n;
                pairs.Add((c, n));
            }
            foreach (var child in src.transform.children)
            {
                var cc = CopyTree(child.go, map, pairs);
                cc.transform.parentT = g.transform;
                g.transform.children.Add(cc.transform);
            }
            return g;
        }

        static bool IsEngine(Type t) => t.Assembly == typeof(Object).Assembly;

        /// <summary>Engine components copy all their own state; game scripts copy the fields the host serialises.</summary>
        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            for (var t = from.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                bool engine = IsEngine(t);
                foreach (var f in t.GetFields(Fields))
                {
                    if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                    if (!engine && !Serialized(f)) continue;
                    var v = Map(f.GetValue(from), map, engine, 0);
                    if (v != Skip) f.SetValue(to, v);
                }
            }
        }

        static bool Serialized(FieldInfo f) =>
            (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && !typeof(Delegate).IsAssignableFrom(f.FieldType);

        static object Map(object v, Dictionary<object, object> map, bool engine, int depth)
        {
            if (v == null) return null;
            if (v is Object uo) return map.TryGetValue(uo, out var m) ? m : uo;
            var t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || v is decimal) return v;
            if (depth > 10) return Skip;
            if (t.IsArray)
            {
                var a = (Array)v;
                if (a.Rank != 1) return engine ? a.Clone() : Skip;
                var r = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++)
                {
                    var e = Map(a.GetValue(i), map, engine, depth + 1);
                    if (e != Skip) r.SetValue(e, i);
                }
                return r;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var r = (IList)Activator.CreateInstance(t);
                foreach (var e in (IList)v)
                {
                    var me = Map(e, map, engine, depth + 1);
                    r.Add(me == Skip ? null : me);
                }
                return r;
            }
            if (engine)
            {
                if (v is IDictionary d)
                {
                    var r = (IDictionary)Activator.CreateInstance(t);
                    foreach (DictionaryEntry e in d) r[e.Key] = e.Value;
                    return r;
                }
                return v;
            }
            if (IsEngine(t) && t.IsValueType) return v;
            bool ownType = !t.Namespace?.StartsWith("System") ?? true;
            if (!ownType || !t.IsDefined(typeof(SerializableAttribute), false) || typeof(Delegate).IsAssignableFrom(t)) return Skip;
            // This stub gives the clone the same event object as the original, so listeners added
            // at run time to one also fire on the other. Unity instead builds a separate event for
            // the copy from its serialised persistent calls.
            if (typeof(UnityEngine.Events.UnityEventBase).IsAssignableFrom(t)) return v;
            // The copy takes the value's runtime type. A field holding a subclass instance
            // therefore stays that subclass here, whereas Unity serialises a plain serializable
            // field by its declared type and copies only that type's fields.
            var copy = t.IsValueType || t.GetConstructor(Type.EmptyTypes) == null ? RuntimeHelpers.GetUninitializedObject(t) : Activator.CreateInstance(t, true);
            for (var bt = t; bt != null && bt != typeof(object) && bt != typeof(ValueType); bt = bt.BaseType)
                foreach (var f in bt.GetFields(Fields))
                {
                    if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false) || !Serialized(f)) continue;
                    var fv = Map(f.GetValue(v), map, false, depth + 1);
                    if (fv != Skip) f.SetValue(copy, fv);
                }
            return copy;
        }
    }
}
