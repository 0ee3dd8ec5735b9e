// Stand-in for the Unity engine: game objects, components, messages and vectors.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class Object
{
    /// <summary>
    /// Unity's Instantiate clones every component and adds a (Clone) suffix to the name; this one
    /// copies only the name, tag and box size and ignores the rotation.
    /// </summary>
    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
    {
        var copy = new GameObject(original.name) { tag = original.tag };
        copy.AddComponent<BoxCollider2D>().size = original.GetComponent<BoxCollider2D>().size;
        copy.transform.position = position;
        return copy;
    }

    /// <summary>
    /// Unity destroys the object only after the current Update loop; here it leaves the field at
    /// once.
    /// </summary>
    public static void Destroy(Object obj) => Engine.field.Remove(obj as GameObject);
}

public class GameObject : Object
{
    public string name, tag;
    public bool activeSelf { get; private set; } = true;
    public readonly Transform transform;
    internal bool started;
    internal List<GameObject> contacts = new();
    readonly List<Component> components = new();

    public GameObject(string name)
    {
        this.name = name;
        transform = AddComponent<Transform>();
        Engine.field.Add(this);
    }

    public T AddComponent<T>() where T : Component, new()
    {
        var component = new T { gameObject = this };
        components.Add(component);
        return component;
    }

    public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

    public void SetActive(bool value) => activeSelf = value;

    public static GameObject Find(string name) => Engine.field.FirstOrDefault(g => g.activeSelf && g.name == name);

    public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.field.Where(g => g.activeSelf && g.tag == tag).ToArray();

    public void SendMessage(string methodName, object value = null)
    {
        foreach (var component in components.ToList())
        {
            var method = component.GetType().GetMethod(methodName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            method?.Invoke(component, method.GetParameters().Length == 0 ? null : new[] { value });
        }
    }
}

public class Component : Object
{
    public GameObject gameObject;
    public Transform transform => gameObject.transform;
    public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
}

public class Transform : Component
{
    public Vector3 position, eulerAngles;
    public Vector3 right => new Vector3(MathF.Cos(eulerAngles.z * MathF.PI / 180), MathF.Sin(eulerAngles.z * MathF.PI / 180), 0);
    public void Rotate(float xAngle, float yAngle, float zAngle) => eulerAngles.z = (eulerAngles.z + zAngle) % 360;
}

public class MonoBehaviour : Component
{
    public static void print(object message) => Console.Error.WriteLine(message);
}

public class Rigidbody2D : Component { public Vector2 velocity; }

public class BoxCollider2D : Component { public Vector2 size = new Vector2(1, 1); }

public class Collision2D { public GameObject gameObject; }

public struct Vector2(float x, float y)
{
    public float x = x, y = y;
    public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
    public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
}

public struct Vector3(float x, float y, float z)
{
    public float x = x, y = y, z = z;
    public static Vector3 operator *(Vector3 v, float d) => new Vector3(v.x * d, v.y * d, v.z * d);
}

public struct Quaternion { public static Quaternion identity => new Quaternion(); }
