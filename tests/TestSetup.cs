using System;
using System.IO;
using System.Runtime.CompilerServices;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Every test run keeps the game's saved data (PlayerPrefs, baked textures) in a fresh temporary folder.
static class TestSetup
{
	[ModuleInitializer]
	internal static void Init()
	{
		string dir = Path.Combine(Path.GetTempPath(), "basket-tests-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", dir);
	}
}
