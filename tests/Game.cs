using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in is one process-wide host, as Unity is: tests take turns.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

static class Game
{
	/// <summary>Starts afresh in the scene, built by the example's builder; returns what it prints.</summary>
	public static StringWriter Start (string scene)
	{
		Scenes.Register ();
		var printed = new StringWriter ();
		Host.output = printed;
		Host.Start (scene);
		return printed;
	}
}
