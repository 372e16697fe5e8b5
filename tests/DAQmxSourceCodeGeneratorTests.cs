/*
 * Tests that DAQmxSourceCodeGenerator turns a CodeDom unit into task-class source for C#, VB and
 * C++ projects. Each test opens a project through TestDriver, builds the unit with Unit, and
 * generates it for the class name VoltageTask. Most assertions compare the output with all
 * whitespace removed. The constructor's configuration names only value 10106 of
 * AITerminalConfiguration (as Differential), so value 3 has no name and is expected as a cast.
 * Statements wrapped by Check carry Marker and are expected to collapse to the one branch the
 * comparison picks.
 */
using System.CodeDom;
using System.CodeDom.Compiler;
using System.Text.RegularExpressions;

using NationalInstruments.RecipeProcessor;
using NationalInstruments.VSDesigner.CodeGeneration;
using Xunit;

namespace NationalInstruments.DAQmx.Common.Tests
{
	public class DAQmxSourceCodeGeneratorTests
	{
		/// <summary>
		/// Comment text that flags the if right after it as an enum equivalence check; no marker
		/// may survive into the generated code.
		/// </summary>
		private const string Marker = "[[[EnumEquivalenceCheck]]]";

		public DAQmxSourceCodeGeneratorTests()
		{
			// xUnit builds a new instance for each test, so every test starts from a configuration
			// holding only this entry, replacing whatever an earlier test wrote to the shared
			// file.
			TestDriver.Configure("Enum AITerminalConfiguration 10106 Differential");
		}

		[Theory]
		[InlineData("Task.csproj", ProjectType.CSharp, "publicVoltageTask():base(\"VoltageTask\"){this.Configure();}")]
		[InlineData("Task.vbproj", ProjectType.VB, "PublicSubNew()MyBase.New(\"VoltageTask\")Me.ConfigureEndSub")]
		[InlineData("Task.vcxproj", ProjectType.Vc, "VoltageTask():CNiDAQmxTask(\"VoltageTask\"){this->Configure();}")]
		public void GeneratesATaskClassWhoseConstructorRunsConfigure(string projectFile, ProjectType type, string constructor)
		{
			TestDriver.OpenProject(projectFile);
			DAQmxSourceCodeGenerator generator = new DAQmxSourceCodeGenerator(type, new CodeGeneratorOptions());

			// The body is only a comment; the test is about the constructor that is generated for
			// the class name passed here.
			string code = generator.GenerateCode(Unit(new CodeCommentStatement("channels")), "VoltageTask");

			Assert.Equal("Configure", generator.RunMethodName);
			// Removing whitespace lets one expected string per language match whatever indentation
			// and line breaks the generator emits.
			Assert.Contains(constructor, Regex.Replace(code, "\\s", ""));
		}

		[Theory]
		[InlineData("Task.csproj", ProjectType.CSharp, "", "AITerminalConfiguration.Differential", "ChannelLineGrouping.OneChannelForAllLines", "(AITerminalConfiguration)(3)")]
		[InlineData("Task.vbproj", ProjectType.VB, "", "AITerminalConfiguration.Differential", "ChannelLineGrouping.OneChannelForAllLines", "CType(3,AITerminalConfiguration)")]
		[InlineData("Task.vcxproj", ProjectType.Vc, "DAQmx", "DAQmxDifferential", "DAQmxOneChannelForAllLines", "(DAQmxAITerminalConfiguration)(3)")]
		public void EnumValuesComeOutByNameOrAsACastWhereverTheyStand(string projectFile, ProjectType type, string prefix, string named, string lineGrouping, string cast)
		{
			TestDriver.OpenProject(projectFile);
			// For C++ the prefix is "DAQmx", because the C++ name lookup only accepts type names
			// that start with it. Value 10106 is named Differential by the configuration.
			CodeMethodInvokeExpression create = new CodeMethodInvokeExpression(new CodeThisReferenceExpression(), "Create",
				EnumValue(prefix + "AITerminalConfiguration", 10106), EnumValue(prefix + "ChannelLineGrouping", 1));
			// An ordinary if with no marker: its then branch holds the unnamed value 3, expected
			// as a cast in each language's syntax, and its else branch holds 10106, expected by
			// name.
			CodeConditionStatement unmarked = new CodeConditionStatement(new CodeSnippetExpression("ready"),
				new CodeStatement[] { new CodeExpressionStatement(EnumValue(prefix + "AITerminalConfiguration", 3)) },
				new CodeStatement[] { new CodeExpressionStatement(EnumValue(prefix + "AITerminalConfiguration", 10106)) });

			string code = Regex.Replace(Generate(type, Unit(new CodeExpressionStatement(create), unmarked)), "\\s", "");

			Assert.Contains("Create(" + named + "," + lineGrouping + ")", code);
			Assert.Contains(cast, code);
			// The name appears exactly twice, once in Create and once in the else branch, which
			// shows that the unmarked if keeps both branches.
			Assert.Equal(2, Regex.Matches(code, Regex.Escape(named)).Count);
		}

		[Fact]
		public void AMarkedEnumCheckIsReplacedByTheBranchItChooses()
		{
			TestDriver.OpenProject("Task.csproj");
			// Expected results: 10106 against 10106 picks True, and 10106 against 3 picks False.
			// The left enum against the parenthesized name snippet picks True, while the same
			// snippet on the left against the enum picks False.
			CodeCompileUnit unit = Unit(
				Check(EnumValue("AITerminalConfiguration", 10106), EnumValue("AITerminalConfiguration", 10106), "same"),
				Check(EnumValue("AITerminalConfiguration", 10106), EnumValue("AITerminalConfiguration", 3), "different"),
				Check(EnumValue("AITerminalConfiguration", 10106), new CodeSnippetExpression("(AITerminalConfiguration.Differential)"), "leftWithoutParentheses"),
				Check(new CodeSnippetExpression("(AITerminalConfiguration.Differential)"), EnumValue("AITerminalConfiguration", 10106), "rightWithoutParentheses"),
				new CodeSnippetStatement(""));

			string code = Generate(ProjectType.CSharp, unit);

			// Each marked check is replaced by just its chosen call, in the original order, and no
			// if remains.
			Assert.Equal("this.sameTrue();this.differentFalse();this.leftWithoutParenthesesTrue();this.rightWithoutParenthesesFalse();", MethodBody(code));
			Assert.DoesNotContain(Marker, code);
		}

		[Fact]
		public void AnUnmarkedIfKeepsItsPlaceAmongTheStatements()
		{
			TestDriver.OpenProject("Task.csproj");
			CodeConditionStatement unmarked = new CodeConditionStatement(new CodeSnippetExpression("ready"),
				new CodeExpressionStatement(new CodeSnippetExpression("b")));

			string code = Generate(ProjectType.CSharp, Unit(new CodeExpressionStatement(new CodeSnippetExpression("a")), unmarked,
				new CodeExpressionStatement(new CodeSnippetExpression("c"))));

			// The unmarked if is emitted in place, between a and c.
			Assert.Equal("a;if(ready){b;}c;", MethodBody(code));
		}

		private static string Generate(ProjectType type, CodeCompileUnit unit)
		{
			return new DAQmxSourceCodeGenerator(type, new CodeGeneratorOptions()).GenerateCode(unit, "VoltageTask");
		}

		/// <summary>
		/// The unit the recipe processor hands in: a task class with a Configure method.
		/// </summary>
		private static CodeCompileUnit Unit(params object[] statements)
		{
			// Public plus Final yields a non-virtual method, so the C# output contains "void
			// Configure()", the text that MethodBody searches for.
			CodeMemberMethod configure = new CodeMemberMethod();
			configure.Name = "Configure";
			configure.Attributes = MemberAttributes.Public | MemberAttributes.Final;
			foreach (object statement in statements)
			{
				// Check returns a marker-and-if pair as an array, which is spliced in order. Any
				// argument that is neither an array nor a CodeStatement fails the cast below.
				if (statement is CodeStatement[])
				{
					configure.Statements.AddRange((CodeStatement[])statement);
				}
				else
				{
					configure.Statements.Add((CodeStatement)statement);
				}
			}
			CodeTypeDeclaration taskClass = new CodeTypeDeclaration("VoltageTask");
			taskClass.BaseTypes.Add("Task");
			taskClass.Members.Add(configure);
			CodeNamespace codeNamespace = new CodeNamespace("Tasks");
			codeNamespace.Types.Add(taskClass);
			CodeCompileUnit unit = new CodeCompileUnit();
			unit.Namespaces.Add(codeNamespace);
			return unit;
		}

		private static CodeStatement[] Check(CodeExpression left, CodeExpression right, string name)
		{
			// The called method names end in True or False, so the output shows which branch
			// survived.
			return new CodeStatement[]
			{
				new CodeCommentStatement(Marker),
				new CodeConditionStatement(new CodeBinaryOperatorExpression(left, CodeBinaryOperatorType.ValueEquality, right),
					new CodeStatement[] { new CodeExpressionStatement(new CodeMethodInvokeExpression(new CodeThisReferenceExpression(), name + "True")) },
					new CodeStatement[] { new CodeExpressionStatement(new CodeMethodInvokeExpression(new CodeThisReferenceExpression(), name + "False")) })
			};
		}

		private static CodeCastExpression EnumValue(string type, int value)
		{
			CodeTypeReference enumType = new CodeTypeReference(type);
			// Tags the type reference so UserDataHelper.GetTypeIsEnum reads true for it; a cast is
			// only treated as an enum value when this tag is present.
			UserDataHelper.SetTypeIsEnum(enumType);
			return new CodeCastExpression(enumType, new CodePrimitiveExpression(value));
		}

		/// <summary>
		/// The Configure method's statements in the C# code, without whitespace.
		/// </summary>
		private static string MethodBody(string code)
		{
			// Takes the lazy match up to the first "}}}", which is Configure's closing brace
			// followed by the class and namespace braces. If the body ended in a block, the match
			// would stop one brace too early, so the tests keep a statement that is not a block
			// last.
			return Regex.Match(Regex.Replace(code, "\\s", ""), "voidConfigure\\(\\){(.*?)}}}").Groups[1].Value;
		}
	}
}
