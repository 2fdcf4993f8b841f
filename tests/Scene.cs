using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using Xunit;

// The scene, PlayerPrefs and the scripts' static events are shared, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts on an empty scene with no saved data.</summary>
public abstract class Scene
{
    /// <summary>What the recorded events raised, in order.</summary>
    protected readonly List<string> raised = new List<string>();

    protected Scene()
    {
        Host.Clear();
        PlayerPrefs.DeleteAll();
    }

    protected static void Frames(int count, float deltaTime = 0.1f)
    {
        for (int i = 0; i < count; i++)
        {
            Host.Frame(deltaTime);
        }
    }

    /// <summary>An inactive object, so that its fields can be set before Awake and OnEnable run.</summary>
    protected static GameObject Inactive(string name)
    {
        GameObject gameObject = new GameObject(name);
        gameObject.SetActive(false);
        return gameObject;
    }

    /// <summary>Presses at the first screen point, moves through the others and lets go at the last.</summary>
    protected static void Drag(params Vector2[] points)
    {
        foreach (Vector2 point in points)
        {
            Host.Touch(point, true);
            Frames(3);
        }
        Host.Touch(points[points.Length - 1], false);
        Frames(3);
    }

    /// <summary>What the action prints.</summary>
    protected static string Printed(System.Action action)
    {
        System.IO.TextWriter console = System.Console.Out;
        System.IO.StringWriter output = new System.IO.StringWriter();
        System.Console.SetOut(output);
        action();
        System.Console.SetOut(console);
        return output.ToString().Trim();
    }

    /// <summary>An inspector event that records its name when raised.</summary>
    protected UnityEvent Record(string name)
    {
        UnityEvent unityEvent = new UnityEvent();
        unityEvent.AddListener(() => raised.Add(name));
        return unityEvent;
    }
}
