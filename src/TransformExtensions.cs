/*
 * Transform helpers: components looked up on the object, its parents or its children (each one
 * found is passed to the action), parenting that keeps the local values, and setters of one
 * coordinate.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The position, scale and angle setters copy the struct property, change one field and assign it
/// back, because changing a field of the returned copy would not reach the Transform.
/// </summary>
static class TransformExtensions
{
    /// <summary>
    /// 自身のコンポーネント。見つかったらactionを呼んでtrue
    /// </summary>
    public static bool FindComponent<T>(this Transform t, Action<T> action) where T : Component
    {
        var component = t.GetComponent<T>();
        if (component == null)
        {
            // When there is no component, the action is not called and false is returned.
            return false;
        }
        action(component);
        return true;
    }

    /// <summary>
    /// 親をたどって最初に見つかったコンポーネント
    /// </summary>
    public static bool FindParentsComponent<T>(this Transform t, Action<T> action) where T : Component
    {
        // Starts at the parent, so the object itself is never checked, and stops at the nearest
        // ancestor with a T. A grandparent's T is used only when the parent has none.
        for (var parent = t.parent; parent != null; parent = parent.parent)
        {
            if (parent.FindComponent(action))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 直下の子のコンポーネントすべて
    /// </summary>
    public static void FindChildComponent<T>(this Transform t, Action<T> action) where T : Component
    {
        // Only direct children are checked, each at most once, and every one with a T gets the
        // action.
        foreach (var child in Children(t))
        {
            child.FindComponent(action);
        }
    }

    /// <summary>
    /// 子孫（自身は含まない）のコンポーネントすべて。actionで破棄された子の下はたどらない
    /// </summary>
    public static void FindAllChildComponent<T>(this Transform t, Action<T> action) where T : Component
    {
        foreach (var child in Children(t))
        {
            // Works in pre-order: the action runs on a child before that child's own children are
            // searched.
            child.FindComponent(action);
            if (child != null)
            {
                child.FindAllChildComponent(action);
            }
        }
    }

    static List<Transform> Children(Transform t)
    {
        var children = new List<Transform>();
        // Children are copied into a list first, so an action may reparent or destroy children
        // without changing the collection being walked.
        foreach (Transform child in t)
        {
            children.Add(child);
        }
        return children;
    }

    /// <summary>
    /// ローカルの位置・回転・スケールを保ったまま親を変える
    /// </summary>
    public static void SetParentKeepState(this Transform t, Transform parent)
    {
        // Passing false for worldPositionStays keeps the local values, so the world position,
        // rotation and scale change with the new parent.
        t.SetParent(parent, false);
    }

    public static void AddPositionX(this Transform t, float x)
    {
        var p = t.position;
        p.x += x;
        t.position = p;
    }

    public static void AddPositionY(this Transform t, float y)
    {
        var p = t.position;
        p.y += y;
        t.position = p;
    }

    public static void AddPositionZ(this Transform t, float z)
    {
        var p = t.position;
        p.z += z;
        t.position = p;
    }

    public static void SetPositionX(this Transform t, float x)
    {
        var p = t.position;
        p.x = x;
        t.position = p;
    }

    public static void SetPositionY(this Transform t, float y)
    {
        var p = t.position;
        p.y = y;
        t.position = p;
    }

    public static void SetLocalPositionX(this Transform t, float x)
    {
        var p = t.localPosition;
        p.x = x;
        t.localPosition = p;
    }

    public static void SetLocalPositionY(this Transform t, float y)
    {
        var p = t.localPosition;
        p.y = y;
        t.localPosition = p;
    }

    /// <summary>
    /// Sets all three axes to the same value, so 2 gives (2, 2, 2).
    /// </summary>
    public static void SetLocalScale(this Transform t, float scale)
    {
        t.localScale = new Vector3(scale, scale, scale);
    }

    public static void SetLocalScaleX(this Transform t, float x)
    {
        var s = t.localScale;
        s.x = x;
        t.localScale = s;
    }

    public static void SetLocalScaleY(this Transform t, float y)
    {
        var s = t.localScale;
        s.y = y;
        t.localScale = s;
    }

    public static void SetLocalEulerAnglesZ(this Transform t, float z)
    {
        var e = t.localEulerAngles;
        e.z = z;
        t.localEulerAngles = e;
    }

    public static void AddLocalEulerAnglesZ(this Transform t, float z)
    {
        var e = t.localEulerAngles;
        // localEulerAngles reads back within 0 to 360, so adding 30 to 350 sets 380, which then
        // reads back as 20.
        e.z += z;
        t.localEulerAngles = e;
    }
}
