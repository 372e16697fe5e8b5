using System;
using System.IO;

using NationalInstruments.VSDesigner.VS;
using Xunit;

// The driver configuration and the active project are process-wide, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace NationalInstruments.DAQmx.Common.Tests
{
	/// <summary>
	/// Points the driver stand-in at a configuration of the test's own and opens a project.
	/// </summary>
	internal static class TestDriver
	{
		public static void Configure(params string[] entries)
		{
			string path = Path.Combine(Path.GetTempPath(), "daqmx-tests.config");
			File.WriteAllLines(path, entries);
			Environment.SetEnvironmentVariable("DAQMX_CONFIG", path);
		}

		public static void OpenProject(string projectFile)
		{
			VsDTE.ActiveProject = projectFile;
		}
	}
}
