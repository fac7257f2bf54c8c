/*
 * Creates the game objects and components that the scene builders in Levels and Scenes assemble.
 * Every object goes through Obj, which gives it its name, parent and active flag in one place. Add
 * fills a script's public null arrays and strings before the builders assign their own fields. The
 * UI helpers build on Obj, and Btn adds a child label that the state printer in Runner reads.
 */
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Builds scene objects in code, as the editor's scenes and prefabs would hold them.
/// </summary>
public static class Build
{
    public static GameObject Obj(string name, Transform parent, bool active = true)
    {
        // Local position and rotation are reset after parenting, so a new child sits at its
        // parent's origin whatever the parent's transform is; with a null parent the object stays
        // a root.
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            go.transform.SetParent(parent);
            go.transform.localPosition = Vector3.zero;
            go.transform.localRotation = Quaternion.identity;
        }
        go.SetActive(active);
        return go;
    }

    public static GameObject At(string name, Transform parent, Vector3 localPosition)
    {
        GameObject go = Obj(name, parent);
        go.transform.localPosition = localPosition;
        return go;
    }

    // Adds a component with the values the editor's serializer gives unset fields: empty arrays
    // and empty strings.
    public static T Add<T>(GameObject go) where T : Component, new()
    {
        T c = go.AddComponent<T>();
        // The walk up the base types stops at the first type from another assembly, so fields of
        // engine base classes are left alone. Only public instance fields are visited, and a field
        // that already holds a value is kept. For example, a script whose public string[] field is
        // null gets a zero-length string[].
        for (Type t = typeof(T); t != null && t.Assembly == typeof(T).Assembly; t = t.BaseType)
        {
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
            {
                if (f.FieldType.IsArray && f.GetValue(c) == null)
                {
                    f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
                }
                else if (f.FieldType == typeof(string) && f.GetValue(c) == null)
                {
                    f.SetValue(c, "");
                }
            }
        }
        return c;
    }

    public static RectTransform Panel(string name, Transform parent, bool active = true)
    {
        return Obj(name, parent, active).AddComponent<RectTransform>();
    }

    public static Text Label(string name, Transform parent, string text, bool active = true)
    {
        Text t = Obj(name, parent, active).AddComponent<Text>();
        t.text = text;
        return t;
    }

    public static Button Btn(string name, Transform parent, UnityAction onClick, bool active = true)
    {
        GameObject go = Obj(name, parent, active);
        Button b = go.AddComponent<Button>();
        // The child label is named "Text" and shows the button's own name; Runner prints a
        // button's label only once some code changes it from that name.
        Label("Text", go.transform, name);
        // A null action leaves the button with no listener from here.
        if (onClick != null)
        {
            b.onClick.AddListener(onClick);
        }
        return b;
    }

    public static Image Img(string name, Transform parent, bool active = true)
    {
        return Obj(name, parent, active).AddComponent<Image>();
    }

    public static Animation Anim(string name, Transform parent)
    {
        return Obj(name, parent).AddComponent<Animation>();
    }

    public static BoxCollider Box(GameObject go, Vector3 size, bool trigger)
    {
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.size = size;
        box.isTrigger = trigger;
        return box;
    }
}
