// Stand-in for the DAQmx driver's enum name lookup, read from the "Enum <Type> <Value> <ValueName>"
// entries of the driver configuration file (see DriverConfiguration).
using System;
using System.Globalization;

namespace NationalInstruments.DAQmxUtil
{
	/// <summary>
	/// Names of the driver's enum values in .NET and C++ code.
	/// </summary>
	public static class Utilities
	{
		private const string CPlusPlusPrefix = "DAQmx";

		/// <summary>
		/// Returns "Type.ValueName", or "" when the configuration doesn't name the value.
		/// </summary>
		public static string GetDotNETEnumValueName(string type, int value)
		{
			string name = FindEnumValueName(type, value);
			return name.Length == 0 ? name : type + "." + name;
		}

		/// <summary>
		/// Takes the C++ type name ("DAQmx" + Type) and returns "DAQmx" + ValueName, or "" when
		/// the configuration doesn't name the value.
		/// </summary>
		public static string GetCPlusPlusEnumValueName(string type, int value)
		{
			string name = type.StartsWith(CPlusPlusPrefix) ? FindEnumValueName(type.Substring(CPlusPlusPrefix.Length), value) : string.Empty;
			return name.Length == 0 ? name : CPlusPlusPrefix + name;
		}

		private static string FindEnumValueName(string type, int value)
		{
			foreach (string[] entry in DriverConfiguration.ReadEntries())
			{
				if (entry[0] == "Enum" && entry[1] == type && int.Parse(entry[2], CultureInfo.InvariantCulture) == value)
				{
					return entry[3];
				}
			}
			return string.Empty;
		}
	}
}
