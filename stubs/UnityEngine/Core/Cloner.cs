// Stand-in for the Unity engine's Instantiate copy (serialized fields, references re-pointed into the copy): not the real engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Deep copy of a hierarchy: a new instance of each component, then its inspector fields copied, with
    /// references into the copied hierarchy re-pointed at the copies. Awake/OnEnable wait until it is done.
    /// </summary>
    internal static class Cloner
    {
        private static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        /// <summary>Copies the hierarchy of <paramref name="source"/>; the map goes from each original object to its copy.</summary>
        internal static Dictionary<Object, Object> Clone(GameObject source, Vector3? position, Quaternion? rotation)
        {
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<KeyValuePair<Component, Component>>();
            World.Build(() =>
            {
                GameObject root = CopyTree(source, null, map, pairs);
                root.name = source.name + "(Clone)";
                foreach (KeyValuePair<Component, Component> pair in pairs)
                {
                    CopyFields(pair.Key, pair.Value, map);
                }
                if (position.HasValue)
                {
                    root.transform.position = position.Value;
                }
                if (rotation.HasValue)
                {
                    root.transform.rotation = rotation.Value;
                }
            });
            return map;
        }

        private static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            var copy = new GameObject(source.transform.GetType(), source.name);
            copy.activeSelfValue = source.activeSelf;
            copy.layer = source.layer;
            copy.hideFlags = source.hideFlags;
            map[source] = copy;
            map[source.transform] = copy.transform;
            if (!(parent is null))
            {
                copy.transform.SetParent(parent, false);
            }
            copy.transform.CopyLocalFrom(source.transform);
            foreach (Component component in source.components)
            {
                if (component is Transform)
                {
                    continue;
                }
                Component added = World.AddRaw(copy, component.GetType());
                map[component] = added;
                pairs.Add(new KeyValuePair<Component, Component>(component, added));
            }
            foreach (Transform child in source.transform.children.ToArray())
            {
                CopyTree(child.gameObject, copy.transform, map, pairs);
            }
            return copy;
        }

        private static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            if (from is Behaviour behaviour)
            {
                ((Behaviour)to).enabledValue = behaviour.enabledValue;
            }
            foreach (FieldInfo field in FieldsOf(from.GetType()))
            {
                field.SetValue(to, Remap(field.GetValue(from), map));
            }
        }

        private static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object obj)
            {
                return map.TryGetValue(obj, out Object copy) ? copy : obj;
            }
            if (value is Array array && array.Rank == 1)
            {
                Array result = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    result.SetValue(Remap(array.GetValue(i), map), i);
                }
                return result;
            }
            if (value is IList list && IsList(value.GetType()))
            {
                var result = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                {
                    result.Add(Remap(item, map));
                }
                return result;
            }
            // Anything else, a [Serializable] class instance included, is shared by reference with
            // the original, and references inside it are not re-pointed; Unity deep-copies such
            // values. A null array, list or serializable class also stays null here, where Unity
            // gives an empty one or a fresh instance.
            return value;
        }

        /// <summary>
        /// The inspector fields of a component type, base classes included: public or [SerializeField], not
        /// readonly, of a type the inspector keeps. Engine stand-in types also keep their public auto-properties.
        /// </summary>
        private static FieldInfo[] FieldsOf(Type type)
        {
            if (fieldCache.TryGetValue(type, out FieldInfo[] cached))
            {
                return cached;
            }
            var fields = new List<FieldInfo>();
            const BindingFlags flags = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            for (Type t = type; t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(flags))
                {
                    bool inspected = field.IsPublic || field.IsDefined(typeof(SerializeField), false) || IsEngineAutoProperty(t, field);
                    if (inspected && !field.IsInitOnly && !field.IsNotSerialized && IsKept(field.FieldType))
                    {
                        fields.Add(field);
                    }
                }
            }
            cached = fields.ToArray();
            fieldCache[type] = cached;
            return cached;
        }

        /// <summary>The backing field of a public settable auto-property declared by an engine stand-in.</summary>
        private static bool IsEngineAutoProperty(Type declaring, FieldInfo field)
        {
            if (declaring.Assembly != typeof(Object).Assembly || !field.Name.StartsWith("<") || !field.Name.EndsWith(">k__BackingField"))
            {
                return false;
            }
            string propertyName = field.Name.Substring(1, field.Name.IndexOf('>') - 1);
            PropertyInfo property = declaring.GetProperty(propertyName, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public);
            return property?.SetMethod != null && property.SetMethod.IsPublic;
        }

        /// <summary>Types the inspector keeps: values, strings, engine objects, [Serializable] types, arrays and lists of them.</summary>
        private static bool IsKept(Type type)
        {
            if (type.IsArray)
            {
                return type.GetArrayRank() == 1 && IsKeptElement(type.GetElementType());
            }
            if (IsList(type))
            {
                return IsKeptElement(type.GetGenericArguments()[0]);
            }
            return IsKeptElement(type);
        }

        private static bool IsKeptElement(Type type)
        {
            if (type.IsPrimitive || type.IsEnum || type == typeof(string) || typeof(Object).IsAssignableFrom(type))
            {
                return true;
            }
            if (type.IsArray || IsList(type) || typeof(Delegate).IsAssignableFrom(type) || type.IsInterface || type.IsAbstract)
            {
                return false;
            }
            if (type.Assembly == typeof(Object).Assembly)
            {
                return type.IsValueType || type.IsSerializable;
            }
            return type.IsSerializable && type.Assembly != typeof(object).Assembly;
        }

        private static bool IsList(Type type)
        {
            return type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>);
        }
    }
}
