using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Resets the engine stand-in and the game's static fields before each test.
public abstract class EngineTest
{
	static readonly Dictionary<FieldInfo, object> initialStatics = new Dictionary<FieldInfo, object>();

	static EngineTest()
	{
		foreach (Type type in typeof(PauseMenu).Assembly.GetTypes())
			foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
				if (!f.IsLiteral && !f.IsInitOnly && !type.ContainsGenericParameters) initialStatics[f] = f.GetValue(null);
	}

	protected EngineTest()
	{
		Host.Reset();
		foreach (KeyValuePair<FieldInfo, object> s in initialStatics)
		{
			s.Key.SetValue(null, s.Value);
			// Restoring a list puts back the same object the game may have filled, so it is
			// emptied as well.
			if (s.Value is IList) ((IList)s.Value).Clear();
		}
	}

	protected static T Make<T>(string name = "Object") where T : Component
	{
		return new GameObject(name).AddComponent<T>();
	}

	/// <summary>
	/// Down and up land in separate frames so both edges are seen.
	/// </summary>
	protected static void Tap(KeyCode key, float dt = 0.02f)
	{
		Host.Press(key);
		Host.Frame(dt);
		Host.Release(key);
		Host.Frame(dt);
	}

	protected static bool DrewText(string text)
	{
		return Host.Drawn.Any(d => d.text == text);
	}
}
