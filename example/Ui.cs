using System;
using System.Collections.Generic;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// Small helpers the scene and prefab builders use: objects, UI objects, blank art, and
    /// inspector values set by reflection (as a scene file would set them).
    /// </summary>
    public static class Ui
    {
        /// <summary>A plain object under <paramref name="parent"/> (null: a root) at a local position.</summary>
        public static GameObject Obj(string name, Transform parent, Vector3 localPosition, params Type[] components)
        {
            var go = new GameObject(name, components);
            if (parent != null)
            {
                go.transform.SetParent(parent, false);
            }
            go.transform.localPosition = localPosition;
            return go;
        }

        /// <summary>A plain object at the parent's origin.</summary>
        public static GameObject Obj(string name, Transform parent, params Type[] components)
        {
            return Obj(name, parent, Vector3.zero, components);
        }

        /// <summary>A UI object: RectTransform at (x, y) from its parent, w by h pixels.</summary>
        public static GameObject Rect(string name, Transform parent, float x, float y, float w, float h, params Type[] components)
        {
            var types = new List<Type> { typeof(RectTransform) };
            types.AddRange(components);
            var go = new GameObject(name, types.ToArray());
            var rt = (RectTransform)go.transform;
            if (parent != null)
            {
                rt.SetParent(parent, false);
            }
            rt.anchoredPosition = new Vector2(x, y);
            rt.sizeDelta = new Vector2(w, h);
            return go;
        }

        /// <summary>A TextMeshProUGUI label.</summary>
        public static TextMeshProUGUI Tmp(string name, Transform parent, float x, float y, string text = "")
        {
            var label = Rect(name, parent, x, y, 300, 60).AddComponent<TextMeshProUGUI>();
            label.text = text;
            return label;
        }

        /// <summary>A uGUI Text label.</summary>
        public static Text Label(string name, Transform parent, float x, float y, string text = "")
        {
            var label = Rect(name, parent, x, y, 200, 50).AddComponent<Text>();
            label.text = text;
            return label;
        }

        /// <summary>An Image.</summary>
        public static Image Image(string name, Transform parent, float x, float y, float w, float h)
        {
            return Rect(name, parent, x, y, w, h).AddComponent<Image>();
        }

        /// <summary>A Button with an Image and a TextMeshProUGUI label child named <paramref name="name"/> + "Label".</summary>
        public static Button Button(string name, Transform parent, float x, float y, string label)
        {
            var go = Rect(name, parent, x, y, 360, 120);
            go.AddComponent<Image>();
            var button = go.AddComponent<Button>();
            if (label != null)
            {
                Tmp(LabelName(name), go.transform, 0, 0, label);
            }
            return button;
        }

        /// <summary>The label object's name for a button: "PlayButton" gives "PlayLabel".</summary>
        public static string LabelName(string buttonName)
        {
            return (buttonName.EndsWith("Button") ? buttonName.Substring(0, buttonName.Length - 6) : buttonName) + "Label";
        }

        /// <summary>
        /// A UI object shown and hidden by a TransitionGroup (with its CanvasGroup), hidden at
        /// start when <paramref name="hidden"/>.
        /// </summary>
        public static GameObject Group(string name, Transform parent, float x, float y, float w, float h, bool hidden, params Type[] components)
        {
            var go = Rect(name, parent, x, y, w, h, typeof(CanvasGroup), typeof(TransitionGroup));
            go.GetComponent<TransitionGroup>().hideOnAwake = hidden;
            foreach (Type type in components)
            {
                go.AddComponent(type);
            }
            return go;
        }

        /// <summary>A blank material: only a name.</summary>
        public static Material Material(string name)
        {
            return new Material((Shader)null) { name = name };
        }

        /// <summary>A blank sprite: only a name.</summary>
        public static Sprite Sprite(string name)
        {
            return new Sprite { name = name };
        }

        /// <summary>
        /// Sets a private [SerializeField] inspector field (also one declared in a base class) by
        /// reflection, as a scene file would set it.
        /// </summary>
        public static void Set(object target, string field, object value)
        {
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo info = t.GetField(field, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                if (info != null)
                {
                    info.SetValue(target, value);
                    return;
                }
            }
            throw new MissingFieldException(target.GetType().Name, field);
        }
    }
}
