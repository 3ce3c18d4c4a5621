using System;
using System.IO;
using UnityEngine;
using Object = UnityEngine.Object;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

// A run of the game as the example starts it, on a temporary data folder of its own, its printed
// output captured.
public abstract class Run : IDisposable
{
	/// <summary>
	/// A new folder name for each test, since xUnit makes a new instance per test, so no run sees
	/// files saved by another.
	/// </summary>
	protected readonly string data = Path.Combine (Path.GetTempPath (), "program-test-" + Guid.NewGuid ().ToString ("N"));
	readonly StringWriter output = new StringWriter ();
	/// <summary>
	/// Kept before the redirect so Dispose can hand console output back.
	/// </summary>
	readonly TextWriter console = Console.Out;

	protected Run ()
	{
		Directory.CreateDirectory (data);
		Environment.SetEnvironmentVariable ("PROGRAM_DATA", data);
		Console.SetOut (output);
	}

	public void Dispose ()
	{
		Console.SetOut (console);
		Environment.SetEnvironmentVariable ("PROGRAM_DATA", null);
		// Recursive, because the game writes its saved files here.
		Directory.Delete (data, true);
	}

	protected string Output => output.ToString ();

	protected static GameManager Manager => GameObject.Find ("GameManager").GetComponent<GameManager> ();

	// Starts the game and skips the splash to Title.
	protected void Start ()
	{
		Host.Begin ();
		Do ("frames 1", "key Return", "frames 1");
	}

	protected void Do (params string[] commands)
	{
		foreach (string command in commands)
		{
			// The command is the failure message, so a failed step names itself.
			Assert.True (Host.Run (command), command);
		}
	}

	// What the commands print; nothing printed may be an exception.
	protected string Printed (params string[] commands)
	{
		// Only text printed after this point is checked, not earlier output of the same test.
		int from = Output.Length;
		Do (commands);
		string printed = Output.Substring (from);
		Assert.DoesNotContain ("Exception", printed);
		return printed;
	}

	protected string Show () => Printed ("show");

	protected static T[] All<T> () where T : Object => Object.FindObjectsOfType<T> ();

	// A finger dragged from one point to another, then time for the line to form.
	protected static string[] Drag (float x1, float y1, float x2, float y2)
	{
		return new [] { $"touch {x1} {y1}", $"drag {x2} {y2}", $"release {x2} {y2}", "frames 30" };
	}

	// Taps the power node at x y and lets the power spread.
	protected static string[] Power (float x, float y) => new [] { $"touch {x} {y}", $"release {x} {y}", "frames 150" };
}
