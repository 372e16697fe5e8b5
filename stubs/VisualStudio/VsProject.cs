// Stand-in for the Visual Studio project wrapper: the project's language comes from the
// extension of its project file.
using System;
using System.IO;

namespace NationalInstruments.VSDesigner.VS.VsProject
{
	/// <summary>
	/// A project open in Visual Studio.
	/// </summary>
	public class VsProject
	{
		private string _extension;

		/// <summary>
		/// Wraps the project with the given project file name.
		/// </summary>
		/// <param name="project">File name of the project</param>
		public VsProject(string project)
		{
			_extension = Path.GetExtension(project);
		}

		/// <summary>True for a C# project (.csproj).</summary>
		public bool IsCSharp
		{
			get { return HasExtension(".csproj"); }
		}

		/// <summary>True for a Visual Basic project (.vbproj).</summary>
		public bool IsVB
		{
			get { return HasExtension(".vbproj"); }
		}

		/// <summary>True for a Visual C++ project (.vcproj or .vcxproj).</summary>
		public bool IsVc
		{
			get { return HasExtension(".vcproj") || HasExtension(".vcxproj"); }
		}

		private bool HasExtension(string extension)
		{
			return string.Equals(_extension, extension, StringComparison.OrdinalIgnoreCase);
		}
	}
}
