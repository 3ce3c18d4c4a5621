using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

// A run of the game as the example starts it, on a temporary data folder of its own, its printed
// output captured.
public abstract class Run : IDisposable
{
	protected readonly string data = Path.Combine (Path.GetTempPath (), "program-test-" + Guid.NewGuid ().ToString ("N"));
	readonly StringWriter output = new StringWriter ();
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
			Assert.True (Host.Run (command), command);
		}
	}

	// What the commands print; nothing printed may be an exception.
	protected string Printed (params string[] commands)
	{
		int from = Output.Length;
		Do (commands);
		string printed = Output.Substring (from);
		Assert.DoesNotContain ("Exception", printed);
		return printed;
	}

	protected string Show () => Printed ("show");
}
