// The example host: it does the part of Visual Studio, the recipe processor and the wizard, and
// runs the library's jobs for the project file named on the command line.
using System;
using System.CodeDom;
using System.CodeDom.Compiler;
using System.Collections;
using System.IO;

using NationalInstruments.DAQmx.Common;
using NationalInstruments.DAQmxUtil;
using NationalInstruments.RecipeProcessor;
using NationalInstruments.VSDesigner.CodeGeneration;
using NationalInstruments.VSDesigner.UI;
using NationalInstruments.VSDesigner.VS;
using NationalInstruments.VSDesigner.VS.VsProject;

namespace Example
{
	internal class Program
	{
		private const string Usage = "Example.exe <project file> list <QueryType> [<filter>] | taskid <task name> | generate <class name> <channel>... | select <project task>... | new";
		private const int DifferentialTerminalConfiguration = 10106;

		[STAThread]
		private static int Main(string[] args)
		{
			if (args.Length < 2)
			{
				Console.Error.WriteLine(Usage);
				return 2;
			}
			VsDTE.ActiveProject = args[0];
			string[] rest = new string[args.Length - 2];
			Array.Copy(args, 2, rest, 0, rest.Length);
			switch (args[1])
			{
				case "list":
					List(rest[0], rest.Length > 1 ? rest[1] : null);
					break;
				case "taskid":
					Console.WriteLine(DAQmxUtils.GetTaskID(rest[0]));
					break;
				case "generate":
					Console.Write(Generate(rest[0], rest));
					break;
				case "select":
					ShowStep(new SelectDAQmxItemStepWindow(rest, DAQmxUtils.GetList(DAQmxUtils.QueryType.Task, null)));
					break;
				case "new":
					ShowStep(new NewDAQmxTaskStepWindow(DAQmxUtils.GetList(DAQmxUtils.QueryType.Task, null)));
					break;
				default:
					Console.Error.WriteLine(Usage);
					return 2;
			}
			return 0;
		}

		/// <summary>
		/// Prints the names of the driver's objects of that type. A type that takes a filter gets
		/// the one named, or every member of its filter when none is named.
		/// </summary>
		private static void List(string queryType, string filterName)
		{
			Type filterType = typeof(QueryList).Assembly.GetType("NationalInstruments.DAQmxUtil." + queryType + "Filters");
			object filter = null;
			if (filterName != null)
			{
				filter = Enum.Parse(filterType, filterName);
			}
			else if (filterType != null)
			{
				filter = Enum.ToObject(filterType, -1);
			}
			DAQmxUtils.QueryType type = (DAQmxUtils.QueryType)Enum.Parse(typeof(DAQmxUtils.QueryType), queryType);
			foreach (string name in DAQmxUtils.GetList(type, filter))
			{
				Console.WriteLine(name);
			}
		}

		/// <summary>
		/// Builds the unit the recipe processor hands in for a task class with a voltage channel
		/// for each channel named, and returns its code in the active project's language.
		/// </summary>
		private static string Generate(string className, string[] arguments)
		{
			VsProject project = new VsProject(VsDTE.ActiveProject);
			ProjectType projectType = project.IsCSharp ? ProjectType.CSharp : project.IsVB ? ProjectType.VB : ProjectType.Vc;
			string terminalConfigurationType = (projectType == ProjectType.Vc ? "DAQmx" : "") + "AITerminalConfiguration";

			CodeMemberMethod configure = new CodeMemberMethod();
			configure.Name = "Configure";
			configure.Attributes = MemberAttributes.Public | MemberAttributes.Final;
			for (int index = 1; index < arguments.Length; index++)
			{
				configure.Statements.Add(new CodeMethodInvokeExpression(
					new CodePropertyReferenceExpression(new CodeThisReferenceExpression(), "AIChannels"), "CreateVoltageChannel",
					new CodePrimitiveExpression(arguments[index]), new CodePrimitiveExpression(""),
					EnumValue(terminalConfigurationType, DifferentialTerminalConfiguration),
					new CodePrimitiveExpression(-10.0), new CodePrimitiveExpression(10.0)));
			}
			configure.Statements.Add(new CodeCommentStatement("[[[EnumEquivalenceCheck]]]"));
			configure.Statements.Add(new CodeConditionStatement(
				new CodeBinaryOperatorExpression(
					EnumValue(terminalConfigurationType, DifferentialTerminalConfiguration),
					CodeBinaryOperatorType.ValueEquality,
					EnumValue(terminalConfigurationType, DifferentialTerminalConfiguration)),
				new CodeStatement[] { new CodeCommentStatement("The channels measure differentially.") },
				new CodeStatement[] { new CodeCommentStatement("The channels measure against a reference.") }));

			CodeTypeDeclaration taskClass = new CodeTypeDeclaration(className);
			taskClass.BaseTypes.Add(projectType == ProjectType.Vc ? "CNiDAQmxTask" : "NationalInstruments.DAQmx.Task");
			taskClass.Members.Add(configure);
			CodeNamespace codeNamespace = new CodeNamespace(Path.GetFileNameWithoutExtension(VsDTE.ActiveProject));
			codeNamespace.Types.Add(taskClass);
			CodeCompileUnit codeCompileUnit = new CodeCompileUnit();
			codeCompileUnit.Namespaces.Add(codeNamespace);

			DAQmxSourceCodeGenerator generator = new DAQmxSourceCodeGenerator(projectType, new CodeGeneratorOptions());
			return generator.GenerateCode(codeCompileUnit, className);
		}

		private static CodeCastExpression EnumValue(string type, int value)
		{
			CodeTypeReference enumType = new CodeTypeReference(type);
			UserDataHelper.SetTypeIsEnum(enumType);
			return new CodeCastExpression(enumType, new CodePrimitiveExpression(value));
		}

		/// <summary>
		/// Shows the wizard step and prints how it closed and the wizard's settings.
		/// </summary>
		private static void ShowStep(SelectItemStepWindow step)
		{
			step.InitializeWizardSettings();
			Console.WriteLine(step.ShowDialog());
			foreach (DictionaryEntry setting in step.WizardSettings)
			{
				Console.WriteLine(setting.Key + " = " + setting.Value);
			}
		}
	}
}
