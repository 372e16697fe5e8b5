using System;
using System.CodeDom;
using System.CodeDom.Compiler;
using System.Text.RegularExpressions;

using NationalInstruments.DAQmxUtil;
using NationalInstruments.RecipeProcessor;
using NationalInstruments.VSDesigner.CodeGeneration;
using NationalInstruments.VSDesigner.VS;
using NationalInstruments.VSDesigner.VS.VsProject;

namespace NationalInstruments.DAQmx.Common
{
	[CLSCompliant(false)]
	public class DAQmxSourceCodeGenerator : SourceCodeGenerator
	{
		/// <summary>
		/// Recorded on each added constructor through UserDataHelper.SetBaseClassName.
		/// </summary>
		private const string BaseClassName = "CNiDAQmxTask";
		private const string DAQmxRunMethodName = "Configure";
		/// <summary>
		/// Format strings use {0} for the type and {1} for the value. For type Foo and value 3 this
		/// one gives "CType(3,Foo)", and CTypeCast gives "(Foo)(3)".
		/// </summary>
		private const string VBTypeCast = "CType({1},{0})";
		private const string CTypeCast = "({0})({1})";
		/// <summary>
		/// A comment statement containing this text, placed directly before an if statement, marks
		/// that if for pruning by RemoveEquivalentEnumStatements.
		/// </summary>
		private const string EnumEquivalenceCheck = "[[[EnumEquivalenceCheck]]]";
		private const string WhitespaceRegexPattern = "\\s";
		
		/// <summary>
		/// Created once per generator and used by GenerateStatementCodeForCompare to strip all
		/// whitespace before operands are compared.
		/// </summary>
		private Regex _whitespaceRegex;

		public DAQmxSourceCodeGenerator(ProjectType type, CodeGeneratorOptions generatorOptions) : base(type, generatorOptions)
		{
            _whitespaceRegex = new Regex(WhitespaceRegexPattern);
		}

        /// <summary>
        /// Returns the same name that AddBaseConstructorInitialization makes each new constructor
        /// invoke on this.
        /// </summary>
        public override string RunMethodName
		{
			get
			{
				return DAQmxRunMethodName;
			}
		}

		protected override Type EnumReplacerType
		{
			get
			{
				return typeof(EnumReplacer);
			}
		}

		/// <summary>
		/// Returns true when both operands render to the same text, ignoring whitespace and a
		/// trailing semicolon. A nested binary operand is checked recursively first, and any false
		/// result ends the check. When both sides are nested and pass, the method returns true
		/// without comparing them. When only one side is nested, the two full sides are compared as
		/// text. Example: a left side of A.B and a right side of (A.B) match after the left is
		/// wrapped in parentheses. Only the left side is ever wrapped.
		/// </summary>
		private bool CompareOperands(CodeBinaryOperatorExpression binaryOperatorExpression)
		{
			bool leftNested = false;
			bool rightNested = false;

			if(binaryOperatorExpression.Left is CodeBinaryOperatorExpression)
			{
				leftNested = true;
				if(!CompareOperands(binaryOperatorExpression.Left as CodeBinaryOperatorExpression))
				{
					return false;
				}
			}
			if(binaryOperatorExpression.Right is CodeBinaryOperatorExpression)
			{
				rightNested = true;
				if(!CompareOperands(binaryOperatorExpression.Right as CodeBinaryOperatorExpression))
				{
					return false;
				}
			}
			if(leftNested && rightNested)
			{
				return true;
			}
			
			// Each operand is wrapped in an expression statement so GenerateStatementCode can
			// render it; "Foo . Bar ;" normalizes to "Foo.Bar".
			string left = GenerateStatementCodeForCompare(new CodeExpressionStatement(binaryOperatorExpression.Left));
			string right = GenerateStatementCodeForCompare(new CodeExpressionStatement(binaryOperatorExpression.Right));
                
			if(left == right) 
			{
				return true;
			} 
			else
			{
				left = string.Format("({0})", left);
				if( left == right)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Only Namespaces[0] is visited. The className argument becomes both the constructor name
		/// and the string passed to the base constructor. The new constructor is added without
		/// checking whether the class already has one.
		/// </summary>
		private void AddBaseConstructorInitialization(ref CodeCompileUnit codeCompileUnit, string className)
		{
			CodeNamespace codeNamespace = codeCompileUnit.Namespaces[0];
			
			foreach (CodeTypeDeclaration codeTypeDeclaration in codeNamespace.Types)
			{
				if (codeTypeDeclaration.IsClass && codeTypeDeclaration.BaseTypes.Count == 1)
				{
					CodeConstructor constructor = new CodeConstructor();
                   
					constructor.Name = className;
					constructor.Attributes = MemberAttributes.Public;
                  
					constructor.BaseConstructorArgs.Add(new CodePrimitiveExpression(className));
					constructor.Statements.Add(new CodeMethodInvokeExpression(new CodeThisReferenceExpression(), DAQmxRunMethodName));
                  
					UserDataHelper.SetBaseClassName(constructor, BaseClassName);
                  
					codeTypeDeclaration.Members.Add(constructor);
				}
			}
		}

		/// <summary>
		/// Each pass rebuilds a method's statement list in order. Empty snippet statements are
		/// dropped, and each marked if is replaced in place by its true or false branch. Every
		/// other statement is removed and re-appended, so the relative order is kept. A pass that
		/// replaced a marked if sets repeat, so marked ifs lifted out of a branch are handled on
		/// the next pass. The loop stops after a pass finds none. Marker comments are removed only
		/// after the loop.
		/// </summary>
		private void RemoveEquivalentEnumStatements(ref CodeCompileUnit codeCompileUnit)
		{
			CodeNamespace codeNamespace = codeCompileUnit.Namespaces[0];
         
			foreach (CodeTypeDeclaration codeTypeDeclaration in codeNamespace.Types)
			{
				foreach (CodeTypeMember codeTypeMember in codeTypeDeclaration.Members)
				{
					if (codeTypeMember is CodeMemberMethod)
					{
						CodeMemberMethod method = codeTypeMember as CodeMemberMethod;
						bool repeat = false;
						do
						{
							repeat = false;
							CodeStatementCollection statementsToRemove = new CodeStatementCollection();
							CodeStatementCollection statementsToAdd = new CodeStatementCollection();

							// This is set only at the end of an iteration, so an empty snippet
							// skipped by continue never becomes the previous statement. A marker
							// followed by an empty snippet still pairs with the next if.
							CodeStatement previousStatement = null;
							foreach (CodeStatement methodStatement in method.Statements)
							{
								if (methodStatement is CodeSnippetStatement)
								{
									CodeSnippetStatement snippetStatement = methodStatement as CodeSnippetStatement;
									if (snippetStatement.Value.Length == 0)
									{
										statementsToRemove.Add(methodStatement);
										continue;
									}
								}
								if (methodStatement is CodeConditionStatement)
								{
									CodeConditionStatement conditionStatement = methodStatement as CodeConditionStatement;
									CodeExpression codeExpression = conditionStatement.Condition;
						
									if (codeExpression is CodeBinaryOperatorExpression && previousStatement is CodeCommentStatement)
									{
										CodeCommentStatement codeCommentStatement = previousStatement as CodeCommentStatement;
										if (codeCommentStatement.Comment.Text.IndexOf(EnumEquivalenceCheck) != -1)
										{
											repeat = true;
											CodeBinaryOperatorExpression binaryOperatorExpression = codeExpression as CodeBinaryOperatorExpression;
											// If the chosen branch is empty, the if statement
											// disappears with nothing in its place.
											if (CompareOperands(binaryOperatorExpression))
											{
												statementsToRemove.Add(methodStatement);
												statementsToAdd.AddRange(conditionStatement.TrueStatements);
											}
											else
											{
												statementsToRemove.Add(methodStatement);
												statementsToAdd.AddRange(conditionStatement.FalseStatements);
											}
										}
									}
								}
								// Every statement that no check replaced, an unmarked if statement too, is
								// added back in its place.
								if (!statementsToRemove.Contains(methodStatement))
								{
									statementsToRemove.Add(methodStatement);
									statementsToAdd.Add(methodStatement);
								}
								previousStatement = methodStatement;
							}
				 
							// Every visited statement is in statementsToRemove, so the method is
							// emptied here. It is then refilled from statementsToAdd in the
							// original order.
							foreach (CodeStatement statement in statementsToRemove)
							{
								method.Statements.Remove(statement);
							}
						 
							foreach (CodeStatement statement in statementsToAdd)
							{
								method.Statements.Add(statement);
							}

						}
						while (repeat);
						RemoveEnumEquivalentComments(ref method);
					}
				}
            
			}
		}
        
		/// <summary>
		/// Matching comments are collected first and removed afterwards, because removing them
		/// inside the foreach would change the collection while it is being enumerated.
		/// </summary>
		private void RemoveEnumEquivalentComments(ref CodeMemberMethod method)
		{
			CodeStatementCollection codeStatementCollection = new CodeStatementCollection();
         
			foreach (CodeStatement codeStatement in method.Statements)
			{
				if (codeStatement is CodeCommentStatement)
				{
					CodeCommentStatement codeCommentStatement = codeStatement as CodeCommentStatement;
					if (codeCommentStatement.Comment.Text.IndexOf(EnumEquivalenceCheck) != -1)
					{
						codeStatementCollection.Add(codeStatement);
					}
				}
			}
         
			foreach (CodeStatement codeStatement in codeStatementCollection)
			{
				method.Statements.Remove(codeStatement);
			}
		}

		/// <summary>
		/// A null unit is returned unchanged. Constructors are added before pruning, so each added
		/// constructor is also passed through RemoveEquivalentEnumStatements as a CodeMemberMethod.
		/// </summary>
		protected override CodeCompileUnit ProcessCodeCompileUnit(CodeCompileUnit codeCompileUnit, string className)
		{
			if(codeCompileUnit == null)
			{
				return codeCompileUnit;
			}
			AddBaseConstructorInitialization(ref codeCompileUnit, className);
			RemoveEquivalentEnumStatements(ref codeCompileUnit);

			return codeCompileUnit;
		}

        private string GenerateStatementCodeForCompare(CodeStatement statement)
        {
            // Spaces inside string literals are stripped too. The comparison is of normalized
            // text, not of exact source.
            return _whitespaceRegex.Replace(GenerateStatementCode(statement), string.Empty).TrimEnd(';');
        }

        /// <summary>
        /// Maps only the values 0 and 1 for the two grouping type names; any other type or value
        /// yields null. Example: ("ChannelLineGrouping", 1) gives
        /// "ChannelLineGrouping.OneChannelForAllLines", while ("DAQmxChannelLineGrouping", 0) gives
        /// the bare "DAQmxOneChannelForEachLine".
        /// </summary>
        private static string ChannelLineGroupingReplacer(string type, int value)
        {
            string returnValue = null;
            
            switch(type)
            {
                case "ChannelLineGrouping":
                    switch (value)
                    {
                        case 0:
                            returnValue = type + ".OneChannelForEachLine";
                            break;
                        case 1:
                            returnValue = type + ".OneChannelForAllLines";
                            break;
                        default:
                            break;
                    }
                    break;
                case "DAQmxChannelLineGrouping":
                    switch (value)
                    {
                        case 0:
                            returnValue = "DAQmxOneChannelForEachLine";
                            break;
                        case 1:
                            returnValue = "DAQmxOneChannelForAllLines";
                            break;
                        default:
                            break;
                    }
                    break;
                default:
                    break;
            }

            return returnValue;
        }

		/// <summary>
		/// Has a private constructor and only static members, so it is used through its Type via
		/// EnumReplacerType.
		/// </summary>
		private class EnumReplacer
        {
            private EnumReplacer() { }
            
            public static string GetEnumReplacement(string type, int value)
            {
                string enumValueName = null;
                string typeCast = null;
                // C# and VB projects use the .NET enum value name, and C++ projects use the C++
                // name. Only the cast syntax differs between C# and VB.
                VsProject project = new VsProject(VsDTE.ActiveProject);
				if(project.IsCSharp)
				{
                   	enumValueName = Utilities.GetDotNETEnumValueName(type, value);
                    typeCast = CTypeCast;
				}
                else if(project.IsVB)
                {
                    enumValueName = Utilities.GetDotNETEnumValueName(type, value);
                    typeCast = VBTypeCast;
                }
				else if(project.IsVc)
				{
                    enumValueName = Utilities.GetCPlusPlusEnumValueName(type, value);
                    typeCast = CTypeCast;
				}
              
                // An empty lookup result falls back first to the grouping names, and otherwise to
                // a cast of the raw number. Example: type Foo and value 3 in a C# project give
                // "(Foo)(3)".
                if (enumValueName.Length == 0)
                {
                    if (type == "ChannelLineGrouping" || type == "DAQmxChannelLineGrouping")
                    {
                        enumValueName = ChannelLineGroupingReplacer(type, value);
                    }
                    else
                    {
                        enumValueName = string.Format(typeCast, type, value.ToString());
                    }

                }
                return enumValueName;
            }
        }
	}
    
}
