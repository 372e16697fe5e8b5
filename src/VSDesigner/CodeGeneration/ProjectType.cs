namespace NationalInstruments.VSDesigner.CodeGeneration
{
	/// <summary>
	/// The languages of the projects that code is generated for
	/// </summary>
	public enum ProjectType
	{
		CSharp,
		VB,
		Vc
	}
}
