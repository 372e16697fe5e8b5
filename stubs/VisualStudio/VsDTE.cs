// Stand-in for the Visual Studio host: the project open in the IDE and its help viewer.
// Visual Studio can't run here, so the active project is a project file name that the caller
// sets, and the help viewer writes the topic asked for to the console.
using System;

namespace NationalInstruments.VSDesigner.VS
{
	/// <summary>
	/// The Visual Studio environment that the wizard steps and code generators run in.
	/// </summary>
	public static class VsDTE
	{
		/// <summary>
		/// The file name of the project open in the IDE.
		/// </summary>
		public static string ActiveProject { get; set; }

		/// <summary>
		/// Shows the help topic for the given F1 keyword.
		/// </summary>
		/// <param name="keyword">F1 keyword of the topic</param>
		public static void DisplayTopicFromF1Keyword(string keyword)
		{
			Console.WriteLine("Help topic: " + keyword);
		}
	}
}
