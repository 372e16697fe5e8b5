using System;
using System.CodeDom;
using System.CodeDom.Compiler;
using System.Collections;
using System.IO;
using System.Reflection;

using Microsoft.CSharp;
using Microsoft.VisualBasic;
using NationalInstruments.RecipeProcessor;

namespace NationalInstruments.VSDesigner.CodeGeneration
{
	/// <summary>
	/// Turns the code compile unit handed in for a class into source code in the project's
	/// language.
	/// </summary>
	public abstract class SourceCodeGenerator
	{
		private CodeDomProvider _codeProvider;
		private CodeGeneratorOptions _generatorOptions;

		protected SourceCodeGenerator(ProjectType type, CodeGeneratorOptions generatorOptions)
		{
			switch (type)
			{
				case ProjectType.CSharp:
					_codeProvider = new CSharpCodeProvider();
					break;
				case ProjectType.VB:
					_codeProvider = new VBCodeProvider();
					break;
				case ProjectType.Vc:
					_codeProvider = new CppCodeProvider();
					break;
			}
			_generatorOptions = generatorOptions;
		}

		/// <summary>
		/// The name of the method that the generated class runs.
		/// </summary>
		public abstract string RunMethodName { get; }

		/// <summary>
		/// The type whose static GetEnumReplacement(string type, int value) gives the code for an
		/// enum value.
		/// </summary>
		protected abstract Type EnumReplacerType { get; }

		/// <summary>
		/// Changes the unit, after its enum values are replaced, before its code is generated.
		/// </summary>
		protected abstract CodeCompileUnit ProcessCodeCompileUnit(CodeCompileUnit codeCompileUnit, string className);

		/// <summary>
		/// Returns the statement's code in the project's language.
		/// </summary>
		protected string GenerateStatementCode(CodeStatement statement)
		{
			StringWriter writer = new StringWriter();
			_codeProvider.GenerateCodeFromStatement(statement, writer, _generatorOptions);
			return writer.ToString();
		}

		/// <summary>
		/// Replaces the unit's enum values, processes the unit and returns its code in the
		/// project's language.
		/// </summary>
		/// <param name="codeCompileUnit">The unit holding the class</param>
		/// <param name="className">The name of the class</param>
		public string GenerateCode(CodeCompileUnit codeCompileUnit, string className)
		{
			foreach (CodeNamespace codeNamespace in codeCompileUnit.Namespaces)
			{
				foreach (CodeTypeDeclaration codeTypeDeclaration in codeNamespace.Types)
				{
					foreach (CodeTypeMember codeTypeMember in codeTypeDeclaration.Members)
					{
						if (codeTypeMember is CodeMemberMethod)
						{
							ReplaceEnumValues((codeTypeMember as CodeMemberMethod).Statements);
						}
					}
				}
			}
			codeCompileUnit = ProcessCodeCompileUnit(codeCompileUnit, className);

			StringWriter writer = new StringWriter();
			_codeProvider.GenerateCodeFromCompileUnit(codeCompileUnit, writer, _generatorOptions);
			return writer.ToString();
		}

		/// <summary>
		/// Replaces each enum value found in the list's statements and expressions, at any depth,
		/// with a snippet of its code.
		/// </summary>
		private void ReplaceEnumValues(IList codeObjects)
		{
			for (int index = 0; index < codeObjects.Count; index++)
			{
				CodeObject replacement = ReplaceEnumValues(codeObjects[index] as CodeObject);
				if (replacement != codeObjects[index])
				{
					codeObjects[index] = replacement;
				}
			}
		}

		/// <summary>
		/// Returns the snippet for an enum value: a cast of an int to a type marked as an enum.
		/// Any other statement or expression has its parts replaced and is returned itself.
		/// </summary>
		private CodeObject ReplaceEnumValues(CodeObject codeObject)
		{
			CodeCastExpression castExpression = codeObject as CodeCastExpression;
			if (castExpression != null && UserDataHelper.GetTypeIsEnum(castExpression.TargetType)
				&& castExpression.Expression is CodePrimitiveExpression
				&& (castExpression.Expression as CodePrimitiveExpression).Value is int)
			{
				object[] arguments = { castExpression.TargetType.BaseType, (castExpression.Expression as CodePrimitiveExpression).Value };
				return new CodeSnippetExpression((string)EnumReplacerType.GetMethod("GetEnumReplacement").Invoke(null, arguments));
			}
			if (!(codeObject is CodeExpression || codeObject is CodeStatement))
			{
				return codeObject;
			}
			foreach (PropertyInfo property in codeObject.GetType().GetProperties())
			{
				if (property.GetIndexParameters().Length > 0)
				{
					continue;
				}
				object part = property.GetValue(codeObject, null);
				if (part is CodeExpressionCollection || part is CodeStatementCollection)
				{
					ReplaceEnumValues((IList)part);
				}
				else if ((part is CodeExpression || part is CodeStatement) && property.CanWrite)
				{
					property.SetValue(codeObject, ReplaceEnumValues((CodeObject)part), null);
				}
			}
			return codeObject;
		}
	}
}
