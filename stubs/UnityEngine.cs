// Stand-in for the Unity engine, not rebuilt here: only what the scripts, example and tests call.
// y is up, z forward, x right; angles in degrees.
using System;
using System.Collections.Generic;
using static System.Reflection.BindingFlags;
using N = System.Numerics;

namespace UnityEngine;

public struct Vector3
{
    public float x, y, z;

    public Vector3(float x, float y, float z) => (this.x, this.y, this.z) = (x, y, z);

    // System.Numerics does the maths.
    internal Vector3(N.Vector3 v) : this(v.X, v.Y, v.Z) { }
    internal N.Vector3 numerics => new N.Vector3(x, y, z);

    public static Vector3 zero => new();
    public float magnitude => numerics.Length();
    public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.numerics + b.numerics);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new(a.numerics - b.numerics);
    public static Vector3 operator *(Vector3 a, float d) => new(a.numerics * d);
    public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
}

public struct Quaternion
{
    N.Quaternion q;

    Quaternion(N.Quaternion q) => this.q = q;

    public static Quaternion identity => new(N.Quaternion.Identity);

    // Unity turns about z, x, then y, as yaw-pitch-roll does.
    public static Quaternion Euler(float x, float y, float z) =>
        new(N.Quaternion.CreateFromYawPitchRoll(y / Mathf.Rad2Deg, x / Mathf.Rad2Deg, z / Mathf.Rad2Deg));

    // CreateWorld points its z axis against forward.
    public static Quaternion LookRotation(Vector3 forward) =>
        new(N.Quaternion.CreateFromRotationMatrix(N.Matrix4x4.CreateWorld(N.Vector3.Zero, -forward.numerics, N.Vector3.UnitY)));

    public static Quaternion Slerp(Quaternion a, Quaternion b, float t) => new(N.Quaternion.Slerp(a.q, b.q, Math.Clamp(t, 0f, 1f)));

    // a * b turns by b first, then by a.
    public static Quaternion operator *(Quaternion a, Quaternion b) => new(a.q * b.q);
    public static Vector3 operator *(Quaternion r, Vector3 v) => new(N.Vector3.Transform(v.numerics, r.q));
}

public class Transform
{
    public Transform parent;
    public Vector3 localPosition;
    public Quaternion rotation = Quaternion.identity;

    // A child hangs at localPosition in its parent's frame; only roots are moved.
    public Vector3 position
    {
        get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
        set => localPosition = value;
    }

    public Vector3 TransformDirection(Vector3 direction) => rotation * direction;
}

public class GameObject
{
    public Transform transform = new();
    List<Component> components = new();

    public T AddComponent<T>() where T : Component, new()
    {
        T component = new T { gameObject = this };
        components.Add(component);
        return component;
    }

    public T GetComponent<T>() where T : Component => (T)components.Find(c => c is T);

    // As the engine calls Start, Update and FixedUpdate, private ones too.
    public void SendMessage(string methodName) =>
        components.ForEach(c => c.GetType().GetMethod(methodName, Instance | Public | NonPublic)?.Invoke(c, null));
}

public class Component
{
    public GameObject gameObject;
    public Transform transform => gameObject.transform;
    public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
}

public class Behaviour : Component
{
    public bool enabled = true;
}

public class MonoBehaviour : Behaviour { }
public class Camera : Behaviour { }

public class CharacterController : Component
{
    public bool isGrounded { get; private set; }

    // The ground is the plane y = 0: a move ending below it stops on it.
    public void Move(Vector3 motion)
    {
        Vector3 position = transform.position + motion;
        isGrounded = position.y <= 0;
        position.y = Math.Max(position.y, 0);
        transform.position = position;
    }
}

public enum WrapMode { Once }

public class AnimationState
{
    public WrapMode wrapMode;
    public float speed = 1f;
}

public class Animation : Component
{
    Dictionary<string, AnimationState> states = new();
    string playing;

    // No clips are loaded: a state is made on first use.
    public AnimationState this[string name] =>
        states.TryGetValue(name, out AnimationState state) ? state : states[name] = new();
    public void Play(string name) => playing = name;
    public bool IsPlaying(string name) => playing == name;
}

public static class Time
{
    public static float timeScale = 1f;
    // The fixed step, as the scripts read it in FixedUpdate.
    public static float deltaTime => 0.02f;
}

public static class Mathf
{
    public const float Rad2Deg = 180f / MathF.PI;
    public static float Atan2(float y, float x) => (float)Math.Atan2(y, x);
    public static float Min(float a, float b) => Math.Min(a, b);
}

// The device: a press (a touch is button 0 too) and its screen point.
public static class Input
{
    public static bool pressed;
    public static Vector3 mousePosition;
    public static bool GetMouseButton(int button) => button == 0 && pressed;
}
