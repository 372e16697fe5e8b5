// Stand-in for the recipe processor's native C++ code generator. The full generator would
// outgrow its callers, so this plain one writes C++ for the part of CodeDOM that a task class
// uses, and throws NotSupportedException for anything else.
using System;
using System.CodeDom;
using System.CodeDom.Compiler;
using System.Globalization;
using System.IO;

namespace NationalInstruments.RecipeProcessor
{
	/// <summary>
	/// Writes C++ code for a CodeDOM tree.
	/// </summary>
	internal class CppCodeProvider : CodeDomProvider
	{
		// Indexed by CodeBinaryOperatorType.
		private static readonly string[] BinaryOperators =
			{ "+", "-", "*", "/", "%", "=", "!=", "==", "==", "|", "&", "||", "&&", "<", "<=", ">", ">=" };

		[Obsolete]
		public override ICodeGenerator CreateGenerator()
		{
			// Only GenerateCodeFromCompileUnit and GenerateCodeFromStatement write code in this
			// stub. CodeDomProvider's other generation methods, such as GenerateCodeFromExpression
			// and GenerateCodeFromType, reach their generator through CreateGenerator, so here
			// they end in this NotSupportedException rather than writing code.
			throw new NotSupportedException(typeof(ICodeGenerator).Name);
		}

		[Obsolete]
		public override ICodeCompiler CreateCompiler()
		{
			// Compiling does not work in this stub. CodeDomProvider's CompileAssemblyFrom methods
			// reach their compiler through CreateCompiler, so here they end in this
			// NotSupportedException rather than building an assembly.
			throw new NotSupportedException(typeof(ICodeCompiler).Name);
		}

		public override void GenerateCodeFromCompileUnit(CodeCompileUnit compileUnit, TextWriter writer, CodeGeneratorOptions options)
		{
			IndentedTextWriter output = NewWriter(writer, options);
			foreach (CodeNamespace codeNamespace in compileUnit.Namespaces)
			{
				bool named = codeNamespace.Name.Length > 0;
				if (named)
				{
					output.WriteLine("namespace " + codeNamespace.Name.Replace(".", "::"));
					output.WriteLine("{");
					output.Indent++;
				}
				foreach (CodeTypeDeclaration type in codeNamespace.Types)
				{
					WriteClass(type, output);
				}
				if (named)
				{
					output.Indent--;
					output.WriteLine("}");
				}
			}
			output.Flush();
		}

		public override void GenerateCodeFromStatement(CodeStatement statement, TextWriter writer, CodeGeneratorOptions options)
		{
			IndentedTextWriter output = NewWriter(writer, options);
			WriteStatement(statement, output);
			output.Flush();
		}

		private static IndentedTextWriter NewWriter(TextWriter writer, CodeGeneratorOptions options)
		{
			return new IndentedTextWriter(writer, options == null ? IndentedTextWriter.DefaultTabString : options.IndentString);
		}

		private void WriteClass(CodeTypeDeclaration type, IndentedTextWriter output)
		{
			if (!type.IsClass)
			{
				throw new NotSupportedException(type.GetType().Name);
			}
			output.Write("class " + type.Name);
			for (int index = 0; index < type.BaseTypes.Count; index++)
			{
				output.Write((index == 0 ? " : public " : ", public ") + TypeName(type.BaseTypes[index]));
			}
			output.WriteLine();
			output.WriteLine("{");
			foreach (CodeTypeMember member in type.Members)
			{
				if (!(member is CodeMemberMethod) || member is CodeTypeConstructor || member is CodeEntryPointMethod)
				{
					throw new NotSupportedException(member.GetType().Name);
				}
				WriteMethod(type.Name, (CodeMemberMethod)member, output);
			}
			output.WriteLine("};");
		}

		private void WriteMethod(string className, CodeMemberMethod method, IndentedTextWriter output)
		{
			MemberAttributes access = method.Attributes & MemberAttributes.AccessMask;
			output.WriteLine(access == MemberAttributes.Public ? "public:" : access == MemberAttributes.Private ? "private:" : "protected:");
			output.Indent++;
			CodeConstructor constructor = method as CodeConstructor;
			output.Write(constructor != null ? className : TypeName(method.ReturnType) + " " + method.Name);
			output.Write("(");
			for (int index = 0; index < method.Parameters.Count; index++)
			{
				output.Write((index == 0 ? "" : ", ") + TypeName(method.Parameters[index].Type) + " " + method.Parameters[index].Name);
			}
			output.Write(")");
			string baseClassName = constructor == null ? null : UserDataHelper.GetBaseClassName(constructor);
			if (baseClassName != null)
			{
				output.Write(" : " + baseClassName + "(" + Expressions(constructor.BaseConstructorArgs) + ")");
			}
			output.WriteLine();
			WriteBlock(method.Statements, output);
			output.Indent--;
		}

		private void WriteBlock(CodeStatementCollection statements, IndentedTextWriter output)
		{
			output.WriteLine("{");
			output.Indent++;
			foreach (CodeStatement statement in statements)
			{
				WriteStatement(statement, output);
			}
			output.Indent--;
			output.WriteLine("}");
		}

		private void WriteStatement(CodeStatement statement, IndentedTextWriter output)
		{
			if (statement is CodeExpressionStatement)
			{
				output.WriteLine(Expression((statement as CodeExpressionStatement).Expression) + ";");
			}
			else if (statement is CodeAssignStatement)
			{
				CodeAssignStatement assign = statement as CodeAssignStatement;
				output.WriteLine(Expression(assign.Left) + " = " + Expression(assign.Right) + ";");
			}
			else if (statement is CodeVariableDeclarationStatement)
			{
				CodeVariableDeclarationStatement declaration = statement as CodeVariableDeclarationStatement;
				string initialization = declaration.InitExpression == null ? "" : " = " + Expression(declaration.InitExpression);
				output.WriteLine(TypeName(declaration.Type) + " " + declaration.Name + initialization + ";");
			}
			else if (statement is CodeConditionStatement)
			{
				CodeConditionStatement condition = statement as CodeConditionStatement;
				output.WriteLine("if (" + Expression(condition.Condition) + ")");
				WriteBlock(condition.TrueStatements, output);
				if (condition.FalseStatements.Count > 0)
				{
					output.WriteLine("else");
					WriteBlock(condition.FalseStatements, output);
				}
			}
			else if (statement is CodeCommentStatement)
			{
				CodeComment comment = (statement as CodeCommentStatement).Comment;
				foreach (string line in comment.Text.Split('\n'))
				{
					output.WriteLine((comment.DocComment ? "/// " : "// ") + line.TrimEnd('\r'));
				}
			}
			else if (statement is CodeSnippetStatement)
			{
				output.WriteLine((statement as CodeSnippetStatement).Value);
			}
			else if (statement is CodeMethodReturnStatement)
			{
				CodeExpression value = (statement as CodeMethodReturnStatement).Expression;
				output.WriteLine(value == null ? "return;" : "return " + Expression(value) + ";");
			}
			else
			{
				throw new NotSupportedException(statement.GetType().Name);
			}
		}

		private string Expression(CodeExpression expression)
		{
			if (expression is CodePrimitiveExpression)
			{
				return Primitive((expression as CodePrimitiveExpression).Value);
			}
			if (expression is CodeSnippetExpression)
			{
				return (expression as CodeSnippetExpression).Value;
			}
			if (expression is CodeThisReferenceExpression)
			{
				return "this";
			}
			if (expression is CodeMethodInvokeExpression)
			{
				CodeMethodInvokeExpression invoke = expression as CodeMethodInvokeExpression;
				return Member(invoke.Method.TargetObject, invoke.Method.MethodName) + "(" + Expressions(invoke.Parameters) + ")";
			}
			if (expression is CodePropertyReferenceExpression)
			{
				CodePropertyReferenceExpression property = expression as CodePropertyReferenceExpression;
				return Member(property.TargetObject, property.PropertyName);
			}
			if (expression is CodeFieldReferenceExpression)
			{
				CodeFieldReferenceExpression field = expression as CodeFieldReferenceExpression;
				return Member(field.TargetObject, field.FieldName);
			}
			if (expression is CodeVariableReferenceExpression)
			{
				return (expression as CodeVariableReferenceExpression).VariableName;
			}
			if (expression is CodeBinaryOperatorExpression)
			{
				CodeBinaryOperatorExpression binary = expression as CodeBinaryOperatorExpression;
				return "(" + Expression(binary.Left) + " " + BinaryOperators[(int)binary.Operator] + " " + Expression(binary.Right) + ")";
			}
			if (expression is CodeCastExpression)
			{
				CodeCastExpression cast = expression as CodeCastExpression;
				return "(" + TypeName(cast.TargetType) + ")(" + Expression(cast.Expression) + ")";
			}
			if (expression is CodeObjectCreateExpression)
			{
				CodeObjectCreateExpression create = expression as CodeObjectCreateExpression;
				return TypeName(create.CreateType) + "(" + Expressions(create.Parameters) + ")";
			}
			if (expression is CodeTypeReferenceExpression)
			{
				return TypeName((expression as CodeTypeReferenceExpression).Type);
			}
			throw new NotSupportedException(expression.GetType().Name);
		}

		private string Expressions(CodeExpressionCollection expressions)
		{
			string[] code = new string[expressions.Count];
			for (int index = 0; index < code.Length; index++)
			{
				code[index] = Expression(expressions[index]);
			}
			return string.Join(", ", code);
		}

		/// <summary>
		/// A member of this is written with this->, a member of anything else with a dot.
		/// </summary>
		private string Member(CodeExpression target, string name)
		{
			if (target == null)
			{
				return name;
			}
			return target is CodeThisReferenceExpression ? "this->" + name : Expression(target) + "." + name;
		}

		private static string Primitive(object value)
		{
			if (value == null)
			{
				return "NULL";
			}
			if (value is string)
			{
				return "\"" + ((string)value).Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"";
			}
			if (value is bool)
			{
				return (bool)value ? "true" : "false";
			}
			return Convert.ToString(value, CultureInfo.InvariantCulture);
		}

		private static string TypeName(CodeTypeReference type)
		{
			switch (type.BaseType)
			{
				case "System.Void":
					return "void";
				case "System.Int32":
					return "int";
				case "System.Double":
					return "double";
				case "System.Boolean":
					return "bool";
				default:
					return type.BaseType.Replace(".", "::");
			}
		}
	}
}
