/*
 * Builds scene objects in code. Obj makes a named GameObject, optionally parented, tagged or
 * inactive, and the other builders start from it, add one component and wire a listener or text.
 * At and Add are extension methods that return their receiver or the new component, so calls chain
 * as Obj(...).At(x, y).Add<T>(...).
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>Small builders for the scenes: what the editor does when a scene is laid out.</summary>
public static class Build
{
    public static GameObject Obj(string name, GameObject parent = null, string tag = null, bool active = true)
    {
        var go = new GameObject(name);
        // With worldPositionStays false, the new object's zero local position puts it at the
        // parent's origin.
        if (parent != null) go.transform.SetParent(parent.transform, false);
        if (tag != null) go.tag = tag;
        // Components added later to an inactive object run their Awake only once it is activated.
        if (!active) go.SetActive(false);
        return go;
    }

    public static GameObject At(this GameObject go, float x, float y)
    {
        // Only x and y move; z is kept, so a depth such as the camera's -10 survives.
        go.transform.position = new Vector3(x, y, go.transform.position.z);
        return go;
    }

    public static T Add<T>(this GameObject go, Action<T> set = null) where T : Component
    {
        var c = go.AddComponent<T>();
        // The setter runs straight after AddComponent, so the fields it fills are set before the
        // caller gets the component.
        set?.Invoke(c);
        return c;
    }

    public static Button Button(string name, GameObject parent, UnityAction onClick, bool active = true)
    {
        var b = Obj(name, parent, null, active).Add<Button>();
        // A null listener adds nothing, so callers can wire the button afterwards.
        if (onClick != null) b.onClick.AddListener(onClick);
        return b;
    }

    public static Toggle Toggle(string name, GameObject parent, UnityAction<bool> onChanged = null)
    {
        var t = Obj(name, parent).Add<Toggle>();
        if (onChanged != null) t.onValueChanged.AddListener(onChanged);
        return t;
    }

    public static Text Text(string name, GameObject parent, string text = "", bool active = true)
    {
        var t = Obj(name, parent, null, active).Add<Text>();
        t.text = text;
        return t;
    }

    public static TextMeshProUGUI Tmp(string name, GameObject parent, string text = "", bool active = true)
    {
        var t = Obj(name, parent, null, active).Add<TextMeshProUGUI>();
        t.text = text;
        return t;
    }

    public static AudioClip Clip(string name) => new AudioClip { name = name };
}
