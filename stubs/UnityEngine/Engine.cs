// Stand-in for the Unity engine: the host's side, which holds the scenes and runs the frames.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public static class Engine
{
    public static readonly Dictionary<string, Action> scenes = new();
    internal static readonly List<GameObject> field = new();
    internal static string next;

    public static void Press(KeyCode key) => Input.down.Add(key);

    public static void Frame()
    {
        var fresh = Active().Where(g => !g.started).ToList();
        fresh.ForEach(g => { g.started = true; g.SendMessage("Awake"); });
        fresh.ForEach(g => g.SendMessage("Start"));
        Physics();
        Active().ForEach(g => g.SendMessage("Update"));
        Input.down.Clear();
        if (next == null) return;
        field.Clear();
        scenes[next]();
        next = null;
    }

    static List<GameObject> Active() => field.Where(g => g.activeSelf).ToList();

    /// <summary>
    /// Unlike Unity, where a Rigidbody2D falls under gravity by default and both colliders get the
    /// collision message, this stub applies no gravity, puts a blocked body back with zero velocity
    /// and messages only the moving body.
    /// </summary>
    static void Physics()
    {
        foreach (var body in Active().Where(g => g.GetComponent<Rigidbody2D>() != null))
        {
            var rigidbody = body.GetComponent<Rigidbody2D>();
            var from = body.transform.position;
            body.transform.position = new Vector3(from.x + rigidbody.velocity.x * Time.deltaTime, from.y + rigidbody.velocity.y * Time.deltaTime, 0);
            if (Solids(body).Any(other => Gap(body, other) < 0))
            {
                body.transform.position = from;
                rigidbody.velocity = new Vector2(0, 0);
            }
            var touching = Solids(body).Where(other => Gap(body, other) <= 0.1f).ToList();
            foreach (var other in touching)
                body.SendMessage(body.contacts.Contains(other) ? "OnCollisionStay2D" : "OnCollisionEnter2D", new Collision2D { gameObject = other });
            body.contacts = touching;
        }
    }

    static IEnumerable<GameObject> Solids(GameObject body) => Active().Where(g => g != body && g.GetComponent<BoxCollider2D>() != null);

    // how far apart two boxes are; below zero they overlap
    static float Gap(GameObject a, GameObject b)
    {
        Vector2 p = a.transform.position, q = b.transform.position, sizeA = a.GetComponent<BoxCollider2D>().size, sizeB = b.GetComponent<BoxCollider2D>().size;
        return Math.Max(Math.Abs(p.x - q.x) - (sizeA.x + sizeB.x) / 2, Math.Abs(p.y - q.y) - (sizeA.y + sizeB.y) / 2);
    }
}
