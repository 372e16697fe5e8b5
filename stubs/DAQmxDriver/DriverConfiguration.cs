// Stand-in for the DAQmx driver's configuration store. The driver can't run here, so its
// configuration is a plain text file named by the environment variable DAQMX_CONFIG, one entry a
// line: "<Kind> <Name> [<filter member>]", "Task <Name> <Guid>" or "Enum <Type> <Value> <ValueName>".
using System;
using System.Collections.Generic;
using System.IO;

namespace NationalInstruments.DAQmxUtil
{
	/// <summary>
	/// Reads the driver's configuration file.
	/// </summary>
	internal static class DriverConfiguration
	{
		/// <summary>
		/// The environment variable that names the configuration file.
		/// </summary>
		public const string FileVariable = "DAQMX_CONFIG";

		/// <summary>
		/// Reads the configuration file anew and returns the words of each entry; blank lines are
		/// skipped.
		/// </summary>
		public static IEnumerable<string[]> ReadEntries()
		{
			foreach (string line in File.ReadAllLines(Environment.GetEnvironmentVariable(FileVariable)))
			{
				string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
				if (words.Length > 0)
				{
					yield return words;
				}
			}
		}
	}
}
