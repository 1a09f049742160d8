using System;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a fresh engine, a temporary GAME_DATA_DIR and the game's static state as
/// at process start (the static initializers of the classes it touches are run again).
/// </summary>
public abstract class GameTestBase : IDisposable
{
	protected readonly string DataDir;

	protected GameTestBase()
	{
		DataDir = Path.Combine(Path.GetTempPath(), "gametest-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(DataDir);
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", DataDir);
		EngineHost.Reset();
		foreach (Type type in new[] { typeof(GameData), typeof(GameFlags), typeof(GameEvents), typeof(SceneManager), typeof(PresentationEvents), typeof(GameGlobalValues) })
		{
			RunTypeInitializer(type);
		}
	}

	/// <summary>Runs a type's static initializer again (a new start of the program for that type);
	/// TypeInitializer.Invoke does nothing once the runtime has run it, a call does.</summary>
	protected static void RunTypeInitializer(Type type)
	{
		// Fields left at their default value have no initializer to run again: clear them first.
		foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
		{
			if (!field.IsLiteral && !field.IsInitOnly)
				field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
		}
		if (type.TypeInitializer == null)
			return;
		DynamicMethod rerun = new DynamicMethod("rerun", null, Type.EmptyTypes, type.Module, true);
		ILGenerator il = rerun.GetILGenerator();
		il.Emit(OpCodes.Call, type.TypeInitializer);
		il.Emit(OpCodes.Ret);
		rerun.Invoke(null, null);
	}

	public void Dispose()
	{
		EngineHost.Reset();
		try { Directory.Delete(DataDir, true); } catch (IOException) { }
	}

	protected string DataFile(string name)
	{
		return Path.Combine(DataDir, name);
	}

	/// <summary>Runs frames until the condition holds or the time runs out; true if it held.</summary>
	protected static bool RunUntil(Func<bool> condition, float seconds = 10f)
	{
		for (int i = 0; i < seconds * 60 && !condition(); i++)
		{
			EngineHost.Frame();
		}
		return condition();
	}
}
