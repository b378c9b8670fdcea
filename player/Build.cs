// Stand-in for the Unity player (the host): helpers the scene builders use to make objects and set serialized fields.
using System;
using System.Collections.Generic;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The scene builders' toolbox: makes objects and UI elements the way the editor would, and sets
/// serialized fields (private ones included) as the Inspector does.
/// </summary>
public static class Build
{
    /// <summary>
    /// A plain GameObject, made a child of parent when one is given.
    /// </summary>
    public static GameObject Obj(string name, Transform parent = null)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            go.transform.SetParent(parent);
        }
        return go;
    }

    /// <summary>
    /// A UI GameObject: its transform is a RectTransform.
    /// </summary>
    public static GameObject UI(string name, Transform parent = null)
    {
        GameObject go = new GameObject(name, typeof(RectTransform));
        if (parent != null)
        {
            go.transform.SetParent(parent);
        }
        return go;
    }

    public static T Add<T>(GameObject go) where T : Component
    {
        return go.AddComponent<T>();
    }

    /// <summary>
    /// Sets an instance field of any access level, declared on the target's type or a base class.
    /// Throws when no such field exists, so a misspelt name shows at once.
    /// </summary>
    public static void Set(object target, string field, object value)
    {
        if (target == null)
        {
            throw new ArgumentNullException("target", "Build.Set(" + field + "): target is null");
        }
        FieldInfo info = FindField(target.GetType(), field);
        if (info == null)
        {
            throw new MissingFieldException(target.GetType().Name, field);
        }
        info.SetValue(target, Convert(value, info.FieldType, target.GetType().Name + "." + field));
    }

    /// <summary>
    /// Reads an instance field of any access level (for builders and tests).
    /// </summary>
    public static object Get(object target, string field)
    {
        FieldInfo info = FindField(target.GetType(), field);
        if (info == null)
        {
            throw new MissingFieldException(target.GetType().Name, field);
        }
        return info.GetValue(target);
    }

    public static FieldInfo FindField(Type type, string field)
    {
        const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        for (Type t = type; t != null; t = t.BaseType)
        {
            FieldInfo info = t.GetField(field, flags);
            if (info != null)
            {
                return info;
            }
        }
        return null;
    }

    // Lets the builders pass a list where an array is declared (and the other way round), and
    // ints where floats are declared, as the Inspector would accept them.
    static object Convert(object value, Type type, string where)
    {
        if (value == null || type.IsInstanceOfType(value))
        {
            return value;
        }
        if (type.IsArray && value is System.Collections.IEnumerable)
        {
            Type element = type.GetElementType();
            List<object> items = new List<object>();
            foreach (object item in (System.Collections.IEnumerable)value)
            {
                items.Add(Convert(item, element, where));
            }
            Array array = Array.CreateInstance(element, items.Count);
            for (int i = 0; i < items.Count; ++i)
            {
                array.SetValue(items[i], i);
            }
            return array;
        }
        if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) && value is System.Collections.IEnumerable)
        {
            Type element = type.GetGenericArguments()[0];
            System.Collections.IList list = (System.Collections.IList)Activator.CreateInstance(type);
            foreach (object item in (System.Collections.IEnumerable)value)
            {
                list.Add(Convert(item, element, where));
            }
            return list;
        }
        // A GameObject where a component is wanted, or a component where its GameObject is wanted.
        if (value is GameObject && typeof(Component).IsAssignableFrom(type))
        {
            Component c = ((GameObject)value).GetComponent(type);
            if (c == null)
            {
                throw new ArgumentException(where + ": " + ((GameObject)value).name + " has no " + type.Name);
            }
            return c;
        }
        if (value is Component && type == typeof(GameObject))
        {
            return ((Component)value).gameObject;
        }
        if (type.IsEnum && value is string)
        {
            return Enum.Parse(type, (string)value);
        }
        if (type.IsPrimitive && value is IConvertible)
        {
            return System.Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);
        }
        throw new ArgumentException(where + ": cannot set a " + value.GetType().Name + " into a " + type.Name);
    }

    // ---- UI elements ----

    public static TextMeshProUGUI Text(string name, Transform parent, string text = "")
    {
        TextMeshProUGUI t = UI(name, parent).AddComponent<TextMeshProUGUI>();
        t.text = text;
        return t;
    }

    /// <summary>
    /// An Image with a Button on the same object (the Button's image).
    /// </summary>
    public static Button Button(string name, Transform parent)
    {
        GameObject go = UI(name, parent);
        go.AddComponent<Image>();
        return go.AddComponent<Button>();
    }

    public static Image Image(string name, Transform parent)
    {
        return UI(name, parent).AddComponent<Image>();
    }

    public static Slider Slider(string name, Transform parent, float min = 0, float max = 1)
    {
        Slider s = UI(name, parent).AddComponent<Slider>();
        // max first, so a range above the default [0,1] never has min > max on the way
        s.maxValue = max;
        s.minValue = min;
        return s;
    }

    public static Toggle Toggle(string name, Transform parent, bool on = false)
    {
        Toggle t = UI(name, parent).AddComponent<Toggle>();
        t.isOn = on;
        return t;
    }

    public static TMP_InputField Input(string name, Transform parent)
    {
        return UI(name, parent).AddComponent<TMP_InputField>();
    }

    /// <summary>
    /// A dropdown holding those option labels (value 0).
    /// </summary>
    public static TMP_Dropdown Dropdown(string name, Transform parent, params string[] options)
    {
        TMP_Dropdown d = UI(name, parent).AddComponent<TMP_Dropdown>();
        if (options != null && options.Length > 0)
        {
            d.AddOptions(new List<string>(options));
        }
        return d;
    }

    /// <summary>
    /// A blank art placeholder (Mesh, Material, Sprite, AudioClip...) of that name.
    /// </summary>
    public static T Asset<T>(string name) where T : UnityEngine.Object, new()
    {
        T asset = new T();
        asset.name = name;
        return asset;
    }
}
