/*
 * Tests UserDataHelper, which stores code-generation tags in CodeDom nodes' UserData dictionaries.
 * One test round-trips every tag. The others cover clearing, limits on array-size reads, which
 * Dispose calls can be converted, and the defaults read from untagged nodes. Each test builds
 * fresh nodes, so no tag carries over between tests.
 */
using System;
using System.CodeDom;
using System.Collections.Specialized;

using NationalInstruments.RecipeProcessor;
using Xunit;

namespace NationalInstruments.DAQmx.Common.Tests
{
	public class UserDataHelperTests
	{
		[Fact]
		public void TagsReadBackFromTheNodesTheyAreSetOn()
		{
			// Rank 2, so both the first and second dimension sizes can be read back; the getters
			// return sizes only for ranks the reference has.
			CodeTypeReference type = new CodeTypeReference("Channel", 2);
			CodeExpression expression = new CodeVariableReferenceExpression("channel");
			CodeBaseReferenceExpression baseReference = new CodeBaseReferenceExpression();
			CodeConstructor constructor = new CodeConstructor();
			CodeCastExpression cast = new CodeCastExpression(type, expression);
			CodeVariableDeclarationStatement declaration = new CodeVariableDeclarationStatement(type, "channel");
			CodeExpressionCollection arguments = new CodeExpressionCollection();
			CodeCompileUnit unit = new CodeCompileUnit();
			StringCollection files = new StringCollection();
			CodeMethodInvokeExpression dispose = new CodeMethodInvokeExpression(expression, "Dispose");
			// Any fixed value will do; it only needs to read back equal.
			DateTime start = new DateTime(2020, 5, 1);

			UserDataHelper.SetInheritanceType(type, UserDataHelper.InheritanceType.kProtected);
			UserDataHelper.SetPointerInfo(type, 2);
			// Pointer info is kept per node, so the expression's 1 is separate from the type's 2.
			UserDataHelper.SetPointerInfo(expression, 1);
			UserDataHelper.SetPointerDereferenceInfo(expression, 3);
			UserDataHelper.SetUseAddressOf(expression, true);
			// Sizes are strings, so they can be expressions such as "n" as well as numbers.
			UserDataHelper.SetArrayFirstDimensionSize(type, "4");
			UserDataHelper.SetArraySecondDimensionSize(type, "n");
			UserDataHelper.SetTypeIsEnum(type);
			UserDataHelper.SetTypeIsDisposable(type);
			UserDataHelper.SetBaseClassName(baseReference, "CNiTask");
			UserDataHelper.SetBaseClassName(constructor, "CNiDAQmxTask");
			UserDataHelper.SetCastOperator(cast, UserDataHelper.CastOperator.kDynamic);
			UserDataHelper.SetConstructorArgumentsInVariableDeclaration(declaration, arguments);
			UserDataHelper.SetIncludeFiles(unit, files);
			// A parameterless Dispose on a target, the only call shape that keeps a conversion
			// tag.
			UserDataHelper.SetDisposeConversion(dispose, UserDataHelper.DisposeConversion.kConvertToArrayDelete);
			UserDataHelper.SetDateTimeInitializer(dispose, start);

			Assert.Equal(UserDataHelper.InheritanceType.kProtected, UserDataHelper.GetInheritanceType(type));
			Assert.Equal(2, UserDataHelper.GetPointerInfo(type));
			Assert.Equal(1, UserDataHelper.GetPointerInfo(expression));
			Assert.Equal(3, UserDataHelper.GetPointerDereferenceInfo(expression));
			Assert.True(UserDataHelper.GetUseAddressOf(expression));
			Assert.Equal("4", UserDataHelper.GetArrayFirstDimensionSize(type));
			Assert.Equal("n", UserDataHelper.GetArraySecondDimensionSize(type));
			Assert.True(UserDataHelper.GetTypeIsEnum(type));
			Assert.True(UserDataHelper.GetTypeIsDisposable(type));
			Assert.Equal("CNiTask", UserDataHelper.GetBaseClassName(baseReference));
			Assert.Equal("CNiDAQmxTask", UserDataHelper.GetBaseClassName(constructor));
			Assert.Equal(UserDataHelper.CastOperator.kDynamic, UserDataHelper.GetCastOperator(cast));
			// Same, not Equal: the getters return the very collections that were stored.
			Assert.Same(arguments, UserDataHelper.GetConstructorArgumentsInVariableDeclaration(declaration));
			Assert.Same(files, UserDataHelper.GetIncludeFiles(unit));
			Assert.Equal(UserDataHelper.DisposeConversion.kConvertToArrayDelete, UserDataHelper.GetDisposeConversion(dispose));
			DateTime initializer;
			// Returns true when an initializer is stored and passes its value out.
			Assert.True(UserDataHelper.GetDateTimeInitializer(dispose, out initializer));
			Assert.Equal(start, initializer);
		}

		[Fact]
		public void ANonPositiveCountOrANullValueClearsATag()
		{
			CodeTypeReference type = new CodeTypeReference("Channel", 2);
			CodeExpression expression = new CodeVariableReferenceExpression("channel");
			CodeConstructor constructor = new CodeConstructor();
			UserDataHelper.SetPointerInfo(type, 2);
			UserDataHelper.SetPointerInfo(expression, 2);
			UserDataHelper.SetPointerDereferenceInfo(expression, 2);
			UserDataHelper.SetArrayFirstDimensionSize(type, "4");
			UserDataHelper.SetArraySecondDimensionSize(type, "4");
			UserDataHelper.SetBaseClassName(constructor, "CNiDAQmxTask");

			// Zero or negative counts and null values remove the tags instead of storing them.
			UserDataHelper.SetPointerInfo(type, 0);
			UserDataHelper.SetPointerInfo(expression, -1);
			UserDataHelper.SetPointerDereferenceInfo(expression, 0);
			UserDataHelper.SetArrayFirstDimensionSize(type, null);
			UserDataHelper.SetArraySecondDimensionSize(type, null);
			UserDataHelper.SetBaseClassName(constructor, null);

			// Empty dictionaries prove the keys were removed, not overwritten with default values.
			Assert.Empty(type.UserData);
			Assert.Empty(expression.UserData);
			Assert.Empty(constructor.UserData);
		}

		[Fact]
		public void ArraySizesReadBackOnlyForTheRanksTheReferenceHas()
		{
			CodeTypeReference plain = new CodeTypeReference("Channel");
			CodeTypeReference oneDimensional = new CodeTypeReference("Channel", 1);
			// The setter accepts a size for a rank-0 reference, but the getter returns null, just
			// as it does for a second size on a rank-1 reference.
			UserDataHelper.SetArrayFirstDimensionSize(plain, "4");
			UserDataHelper.SetArrayFirstDimensionSize(oneDimensional, "4");
			UserDataHelper.SetArraySecondDimensionSize(oneDimensional, "8");

			Assert.Null(UserDataHelper.GetArrayFirstDimensionSize(plain));
			Assert.Equal("4", UserDataHelper.GetArrayFirstDimensionSize(oneDimensional));
			Assert.Null(UserDataHelper.GetArraySecondDimensionSize(oneDimensional));
		}

		[Fact]
		public void OnlyAParameterlessDisposeWithATargetIsConverted()
		{
			CodeExpression target = new CodeVariableReferenceExpression("task");
			CodeMethodInvokeExpression dispose = new CodeMethodInvokeExpression(target, "Dispose");
			CodeMethodInvokeExpression withArgument = new CodeMethodInvokeExpression(target, "Dispose", new CodePrimitiveExpression(true));
			CodeMethodInvokeExpression withoutTarget = new CodeMethodInvokeExpression(null, "Dispose");
			CodeMethodInvokeExpression otherCase = new CodeMethodInvokeExpression(target, "dispose");

			// A call with an argument, a call with no target, or a lowercase "dispose" each stays
			// untagged and reads kDoNotConvert.
			foreach (CodeMethodInvokeExpression call in new[] { withArgument, withoutTarget, otherCase })
			{
				UserDataHelper.SetDisposeConversion(call, UserDataHelper.DisposeConversion.kConvertToArrayDelete);
				Assert.Empty(call.UserData);
				Assert.Equal(UserDataHelper.DisposeConversion.kDoNotConvert, UserDataHelper.GetDisposeConversion(call));
			}
			// The qualifying call was never tagged, yet it reads kConvertToSimpleDelete, the
			// default for that shape.
			Assert.Equal(UserDataHelper.DisposeConversion.kConvertToSimpleDelete, UserDataHelper.GetDisposeConversion(dispose));
		}

		[Fact]
		public void UntaggedNodesReadTheDefaults()
		{
			CodeTypeReference type = new CodeTypeReference("Channel", 2);
			CodeExpression expression = new CodeVariableReferenceExpression("channel");
			CodeMethodInvokeExpression call = new CodeMethodInvokeExpression(expression, "Start");
			// A plain string written directly under this key is not read as an InheritanceType, so
			// the getter falls back to kPublic.
			type.UserData["inheritanceType"] = "private";
			// Setting false reads back the same as never setting it.
			UserDataHelper.SetUseAddressOf(expression, false);

			Assert.Equal(UserDataHelper.InheritanceType.kPublic, UserDataHelper.GetInheritanceType(type));
			Assert.Equal(0, UserDataHelper.GetPointerInfo(type));
			Assert.Equal(0, UserDataHelper.GetPointerDereferenceInfo(expression));
			Assert.False(UserDataHelper.GetUseAddressOf(expression));
			Assert.Null(UserDataHelper.GetArrayFirstDimensionSize(type));
			Assert.False(UserDataHelper.GetTypeIsEnum(type));
			Assert.False(UserDataHelper.GetTypeIsDisposable(type));
			Assert.Null(UserDataHelper.GetBaseClassName(new CodeConstructor()));
			Assert.Equal(UserDataHelper.CastOperator.kCStyle, UserDataHelper.GetCastOperator(new CodeCastExpression(type, expression)));
			Assert.Null(UserDataHelper.GetConstructorArgumentsInVariableDeclaration(new CodeVariableDeclarationStatement(type, "c")));
			Assert.Null(UserDataHelper.GetIncludeFiles(new CodeCompileUnit()));
			DateTime initializer;
			// Returns false when no initializer is stored.
			Assert.False(UserDataHelper.GetDateTimeInitializer(call, out initializer));
		}
	}
}
