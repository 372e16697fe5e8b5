using System;
using System.CodeDom;
using System.Collections.Specialized;

namespace NationalInstruments.RecipeProcessor
{
    /// <summary>Provides user-data manipulation methods.</summary>
    internal class UserDataHelper
    {
        /// <summary>
        /// The string compare is ordinal and case-sensitive, so a call named "dispose" or "DISPOSE"
        /// is never treated as a Dispose call.
        /// </summary>
        const string KDispose = "Dispose";
        /// <summary>
        /// Every member is static, so this private constructor keeps the class from being
        /// instantiated.
        /// </summary>
        private UserDataHelper() { }	// do not allow instantiation of this utility class
        #region UserData keys
        /// <summary>
        /// Each key is a plain string in the node's UserData. Other code writing the same names on
        /// these nodes would share or overwrite these entries.
        /// </summary>
        const string KUserDataInheritanceTypeKey = "inheritanceType";	            // info about how a class inherits its base
        const string KUserDataIsPointerKey		 = "isPointer";			            // info about whether a type is a pointer
        const string KUserDataDerefPtrKey		 = "derefPointer";		            // info about whether to deref a variable
        const string KUserDataUseAddressOfKey    = "useAddressOf";		            // whether to take an address or not
		const string KUserDataDim1SizeKey		 = "Dim1Size";			            // info about size of array of reference types
        const string KUserDataDim2SizeKey		 = "Dim2Size";			            // info about size of 2D ARRAY of reference types
        const string KUserDataEnumTypeKey		 = "TypeIsEnum";		            // info about whether a type is an enum
        const string KUserDataDisposableTypeKey	 = "TypeIsDisposable";              // info about whether a type is a disposable type
        const string KUserDataBaseRefKey		 = "base";				            // info about what base class to refer to
        const string KUserDataCastOperatorKey	 = "castOperator";		            // type of cast operation to use
        const string KUserDataConstructorArgsInVarDecl = "constructorArgsInVarDecl";// constructor call args in a var decl.
        const string KUserDataIncludeFiles		 = "Include";			            // list of files to include
        const string KUserDataDisposeConversion	 = "disposeConversion";             // info about how to convert .Dispose calls
        const string KUserDataDateTimeInitializer= "dateTimeInitializer";           // info about how to convert dateTime definition
        #endregion

        #region Methods for modifying User Data
        /// <summary>
        /// Sets the inheritance-type user info. Only one each of inheritance-type, pointer-indirect,
        /// and array dim info can exist.
        /// </summary>
        /// <param name="e">CodeTypeReference e.</param>
        ///<param name="inheritanceType"></param>
        public static void SetInheritanceType(CodeTypeReference e, InheritanceType inheritanceType)
        {
            // Only one inheritance value can exist per reference. The earlier value is dropped
            // before the new one is added.
            if (e.UserData.Contains(KUserDataInheritanceTypeKey))
            {
                e.UserData.Remove(KUserDataInheritanceTypeKey);
            }
            e.UserData.Add(KUserDataInheritanceTypeKey, inheritanceType);
        }

        ///<summary>Gets the inheritance type of a CodeTypeReference.</summary>
        ///<remarks>It is assumed that each piece of userdata will be consistent with it's key.</remarks>
        ///<param name="e">CodeTypeReference e.</param>
        ///<returns>InheritanceType</returns>
        public static InheritanceType GetInheritanceType(CodeTypeReference e)
        {
            // Without a tag, or with a value of another type, the inheritance is taken as public.
            InheritanceType inheritType = InheritanceType.kPublic;
            if (e.UserData.Contains(KUserDataInheritanceTypeKey))
            {
                object inheritanceTypeUserData = e.UserData[KUserDataInheritanceTypeKey];
                if (inheritanceTypeUserData is InheritanceType) { inheritType = (InheritanceType)inheritanceTypeUserData; }
            }
            return inheritType;
        }
        
        /// <summary>
        /// Sets the pointer-depth user info.
        /// </summary>
        ///<param name="e">CodeTypeReference e.</param>
        ///<param name="indirections">zero implies not a pointer.</param>
        public static void SetPointerInfo(CodeTypeReference e, int indirections)
        {
            if (e.UserData.Contains(KUserDataIsPointerKey))
            {
                e.UserData.Remove(KUserDataIsPointerKey);
            }
            // Zero or a negative count only removes the tag. For example, SetPointerInfo(e, -1)
            // leaves no entry, and GetPointerInfo returns 0, the same as for a plain type.
            if (indirections > 0)
            {
                e.UserData.Add(KUserDataIsPointerKey, indirections);
            }
            return;
        }

        ///<summary>Gets the indirection of a CodeTypeReference as indicated by user data.</summary>
        ///<remarks>It is assumed that each piece of userdata will be consistent with it's key.</remarks>
        ///<param name="e">CodeTypeReference e.</param>
        public static int GetPointerInfo(CodeTypeReference e)
        {
            int indirections = 0;
            if (e.UserData.Contains(KUserDataIsPointerKey))
            {
                object indirectionUserData = e.UserData[KUserDataIsPointerKey];
                if (indirectionUserData is int)            
                {
                    int levels = (int)indirectionUserData;
                    
                    // A non-positive or non-int value stored under this key by other code also
                    // reads as 0, so the result is never negative.
                    if (levels > 0)                      
                    {
	                    indirections = levels;
                    }
                }
            }
            return indirections;
        }

        /// <summary>
        /// Sets the pointer-depth user info.
        /// </summary>
        ///<param name="e">CodeExpression e.</param>
        ///<param name="indirections">zero implies not a pointer.</param>
        public static void SetPointerInfo(CodeExpression e, int indirections)
        {
            // This is the same rule as the CodeTypeReference overload, but applied to an
            // expression. Both overloads share one key name, and each node keeps its own UserData.
            if (e.UserData.Contains(KUserDataIsPointerKey))
            {
                e.UserData.Remove(KUserDataIsPointerKey);
            }
            if (indirections > 0)
            {
                e.UserData.Add(KUserDataIsPointerKey, indirections);
            }
            return;
        }

        ///<summary>Gets the indirection of a CodeExpression.</summary>
        ///<remarks>It is assumed that each piece of userdata will be consistent with it's key.</remarks>
        ///<param name="e">CodeExpression e.</param>
        public static int GetPointerInfo(CodeExpression e)
        {
            int indirections = 0;
            if (e.UserData.Contains(KUserDataIsPointerKey))
            {
                object indirectionUserData = e.UserData[KUserDataIsPointerKey];
                if (indirectionUserData is int)            
                {
                    int levels = (int)indirectionUserData;
                    if (levels > 0)                      
                    {
                        indirections = levels;
                    }
                }
            }
            return indirections;
        }

		/// <summary>Sets the pointer-dereference user info.</summary>
		///<param name="e">CodeExpression e.</param>
		///<param name="indirections">zero implies not a pointer.</param>
		public static void SetPointerDereferenceInfo(CodeExpression e, int indirections)
		{
			// The dereference count uses its own key, so it is independent of the pointer depth
			// set on the same expression.
			if (e.UserData.Contains(KUserDataDerefPtrKey))
			{
				e.UserData.Remove(KUserDataDerefPtrKey);
			}
			if (indirections > 0)
			{
				e.UserData.Add(KUserDataDerefPtrKey, indirections);
			}
			return;
		}

		///<summary>Gets the pointer indirection of a CodeExpression as indicated by user data.</summary>
		///<remarks>It is assumed that each piece of userdata will be consistent with it's key.</remarks>
		///<param name="e">CodeExpression e.</param>
		public static int GetPointerDereferenceInfo(CodeExpression e)
		{
			int indirections = 0;
			if (e.UserData.Contains(KUserDataDerefPtrKey))
			{
				object indirectionUserData = e.UserData[KUserDataDerefPtrKey];
				if (indirectionUserData is int)            
				{
					int levels = (int)indirectionUserData;
					// Like the pointer depth, only a positive int counts. Anything else reads as
					// 0.
					if (levels > 0)                      
					{
						indirections = levels;
					}
				}
			}
			return indirections;
		}

		/// <summary>Sets the useAddressOf user info.</summary>
		///<param name="e">CodeExpression e.</param>
		///<param name="use">true to use address-of, false not to.</param>
		public static void SetUseAddressOf(CodeExpression e, bool use)
		{
			if (e.UserData.Contains(KUserDataUseAddressOfKey))
			{
				e.UserData.Remove(KUserDataUseAddressOfKey);
			}
			// False is stored as an entry too. The getter treats an explicit false the same as a
			// missing tag.
			e.UserData.Add(KUserDataUseAddressOfKey, use);
		}

		///<summary>Gets the useAddressOf user info. Defaults to false.</summary>
		///<param name="e">CodeExpression e.</param>
		///<returns>True means the address-of operator will be used.</returns>
		public static bool GetUseAddressOf(CodeExpression e)
		{
			// Without a tag, or with a non-bool value, the address-of operator is not used.
			bool useIt = false;
			if (e.UserData.Contains(KUserDataUseAddressOfKey))
			{
				object useUserData = e.UserData[KUserDataUseAddressOfKey];
				if (useUserData is bool)            
				{
					useIt = (bool)useUserData;
				}
			}
			return useIt;
		}

		/// <summary>Sets the first dimension size of an array user info.</summary>
		///<param name="e">CodeTypeArrayReference e.</param>
		///<param name="size">size of first dimension.</param>
		public static void SetArrayFirstDimensionSize(CodeTypeReference e, string size)
		{
			if (e.UserData.Contains(KUserDataDim1SizeKey))
			{
				e.UserData.Remove(KUserDataDim1SizeKey);
			}
			// Passing null clears any earlier size. The getter then returns null, the same as if
			// no size had ever been set.
			if (size != null)
			{
				e.UserData.Add(KUserDataDim1SizeKey, size);
			}
			return;
		}

		///<summary>Gets the first dimension size of an array as indicated by user data.</summary>
		///<remarks>It is assumed that each piece of userdata will be consistent with it's key.</remarks>
		///<param name="e">CodeTypeReference e.</param>
		///<returns>size of first dimension</returns>
		public static string GetArrayFirstDimensionSize(CodeTypeReference e)
		{
			// Null stands for no known size. Sizes are kept as strings, so they may be expressions
			// rather than numbers.
			string numElements = null;
			// The size is returned only when the reference has at least one array rank. A size
			// stored on a non-array reference stays in UserData but reads back as null.
			if ((e.ArrayRank > 0) && e.UserData.Contains(KUserDataDim1SizeKey))
			{
				object numElementsUserData = e.UserData[KUserDataDim1SizeKey];
				if (numElementsUserData is string)
				{
					numElements = (string)numElementsUserData;
				}
			}
			return numElements;
		}

		/// <summary>Sets the second dimension size of an array user info.</summary>
		///<param name="e">CodeTypeReference e.</param>
		///<param name="size">size of 2nd dimension.</param>
		public static void SetArraySecondDimensionSize(CodeTypeReference e, string size)
		{
			if (e.UserData.Contains(KUserDataDim2SizeKey))
			{
				e.UserData.Remove(KUserDataDim2SizeKey);
			}
			if (size != null)
			{
				e.UserData.Add(KUserDataDim2SizeKey, size);
			}
			return;
		}

		///<summary>Gets the second dimension size of an array as indicated by user data.</summary>
		///<remarks>
		/// If a non-existant dimension is specified, returns null.
		/// It is assumed that each piece of userdata will be consistent with it's key.
		///</remarks>
		///<param name="e">CodeTypeReference e.</param>
		///<returns>size of second dimension</returns>
		public static string GetArraySecondDimensionSize(CodeTypeReference e)
		{
			string numElements = null;
			// This needs rank 2 or more. For a one-dimensional array, a stored second size is
			// ignored and null is returned.
			if ((e.ArrayRank > 1) && e.UserData.Contains(KUserDataDim2SizeKey))
			{
				object numElementsUserData = e.UserData[KUserDataDim2SizeKey];
				if (numElementsUserData is string)
				{
					numElements = (string)numElementsUserData;
				}
			}
			return numElements;
		}

		///<summary>Sets an indicator that the CodeTypeReference is an enum.</summary>
		///<param name="e">CodeTypeReference e.</param>
		public static void SetTypeIsEnum(CodeTypeReference e)
		{
			// The mark depends only on whether the key is present. The stored true is never read,
			// and this class gives no way to remove the mark once it is set.
			if (!e.UserData.Contains(KUserDataEnumTypeKey))
			{
				e.UserData.Add(KUserDataEnumTypeKey, true);
			}
		}
		
		///<summary>
		/// Determines whether or not the CodeTypeReference has been marked an enum.
		///</summary>
		///<remarks>
		/// It is assumed that each piece of userdata will be consistent with it's key.
		///</remarks>
		///<param name="e">CodeTypeReference e.</param>
		public static bool GetTypeIsEnum(CodeTypeReference e)
		{
			// Any value under the key counts as an enum mark, including false or null.
			return e.UserData.Contains(KUserDataEnumTypeKey);
		}

		///<summary>Sets an indicator that the CodeTypeReference is disposable.</summary>
		///<param name="e">CodeTypeReference e.</param>
		public static void SetTypeIsDisposable(CodeTypeReference e)
		{
			// Setting the mark again has no effect. There is no way here to unmark a type as
			// disposable.
			if (!e.UserData.Contains(KUserDataDisposableTypeKey))
			{
				e.UserData.Add(KUserDataDisposableTypeKey, true);
			}
		}
		
		///<summary>
		/// Determines whether or not the CodeTypeReference has been marked disposable.
		///</summary>
		///<param name="e">CodeTypeReference e.</param>
		public static bool GetTypeIsDisposable(CodeTypeReference e)
		{
			// Only the presence of the key matters, not its value.
			return e.UserData.Contains(KUserDataDisposableTypeKey);
		}

        /// <summary>
        /// Sets the new name of base class user info.
        /// </summary>
        /// <param name="e">CodeBaseReferenceExpression e.</param>
        ///<param name="name">string - name of the base class.</param>
        public static void SetBaseClassName (
            CodeBaseReferenceExpression e, string name)
        {
            if (e.UserData.Contains (KUserDataBaseRefKey))
            {
                e.UserData.Remove (KUserDataBaseRefKey);
            }
            // A null name clears the stored base name. The getter then returns null, meaning no
            // replacement base.
            if (name != null)
            {
                e.UserData.Add (KUserDataBaseRefKey, name);
            }
            return;
        }

        ///<summary>Gets the new base class ref.</summary>
        ///<remarks>It is assumed that each piece of userdata will be consistent with it's key.</remarks>
        ///<param name="e">CodeBaseReferenceExpression e.</param>
        ///<returns>The name of the new base.</returns>
        public static string GetBaseClassName (CodeBaseReferenceExpression e)
        {
            // Null means no replacement base name was recorded, or the stored value was not a
            // string.
            string newBase = null;
            if (e.UserData.Contains(KUserDataBaseRefKey))
            {
                object newUserData = e.UserData[KUserDataBaseRefKey];
                if (newUserData is string) { newBase = (string)newUserData; }
            }
            return newBase;
        }

        /// <summary>
        /// Sets the new name of base class user info.
        /// </summary>
        /// <param name="c">CodeConstructor c.</param>
        ///<param name="name">string - name of the base class.</param>
        public static void SetBaseClassName (
            CodeConstructor c, string name)
        {
            // The constructor overload reuses the "base" key. The name sits on the constructor
            // node rather than on a base reference expression.
            if (c.UserData.Contains (KUserDataBaseRefKey))
            {
                c.UserData.Remove (KUserDataBaseRefKey);
            }
            if (name != null)
            {
                c.UserData.Add (KUserDataBaseRefKey, name);
            }
            return;
        }

        ///<summary>Gets the new base class ref.</summary>
        ///<remarks>It is assumed that each piece of userdata will be consistent with it's key.</remarks>
        ///<param name="c">CodeConstructor c.</param>
        ///<returns>The name of the new base.</returns>
        public static string GetBaseClassName (CodeConstructor c)
        {
            string newBase = null;
            if (c.UserData.Contains(KUserDataBaseRefKey))
            {
                object newUserData = c.UserData[KUserDataBaseRefKey];
                if (newUserData is string) { newBase = (string)newUserData; }
            }
            return newBase;
        }

        ///<summary>Sets the cast operator to use for the given cast expression.</summary>
        ///<param name="e">CodeCastExpression e.</param>
        ///<param name="op">CastOperator op.</param>
        public static void SetCastOperator(CodeCastExpression e, CastOperator op)
        {
            if (e.UserData.Contains(KUserDataCastOperatorKey))
            {
                e.UserData.Remove(KUserDataCastOperatorKey);
            }
            e.UserData.Add(KUserDataCastOperatorKey, op);
        }

        ///<summary>Determines the cast operator indicated by user-data.</summary>
        ///<remarks>
        /// Defaults to a C-style cast when no cast operator has been set.
        ///</remarks>
        ///<param name="e">CodeCastExpression e.</param>
        ///<returns>CastOperator</returns>
        public static CastOperator GetCastOperator(CodeCastExpression e)
        {
            // A missing or wrongly typed value gives a C-style cast.
            CastOperator op = CastOperator.kCStyle;
            if (e.UserData.Contains(KUserDataCastOperatorKey))
            {
                object opUserData = e.UserData[KUserDataCastOperatorKey];
                if (opUserData is CastOperator)
                {
                    op = (CastOperator)opUserData;
                }
            }
            return op;
        }

        ///<summary>
        /// Sets the list of constructor arguments in the given variable declaration.
        /// I.e., definition follows constructor call notation.
        ///</summary>
        ///<param name="e">CodeVariableDeclarationStatement e.</param>
        ///<param name="args">CodeExpressionCollection args represents arguments to constructor.</param>
        public static void SetConstructorArgumentsInVariableDeclaration
            (CodeVariableDeclarationStatement e, CodeExpressionCollection args)
        {
            if (e.UserData.Contains(KUserDataConstructorArgsInVarDecl))
            {
                e.UserData.Remove(KUserDataConstructorArgsInVarDecl);
            }
            // The collection is stored by reference, so later changes to args show through the
            // getter. A null args value is stored as an entry, but it reads back as null because
            // null fails the type test.
            e.UserData.Add(KUserDataConstructorArgsInVarDecl, args);
        }

        ///<summary>
        /// Determines the constructor arguments for a variable declaration expressed in
        /// constructor call form.
        ///</summary>
        ///<remarks>
        /// Returns null unless there is user data
        /// indicating a variable declaration expressed in constructor call form (i.e., with args).
        ///</remarks>
        ///<param name="e">CodeVariableDeclarationStatement e.</param>
        ///<returns>CodeExpressionCollection</returns>
        public static CodeExpressionCollection GetConstructorArgumentsInVariableDeclaration
            (CodeVariableDeclarationStatement e)
        {
            // Null means the declaration is not in constructor call form. An empty collection
            // stored by the setter still comes back as non-null.
            CodeExpressionCollection args = null;
            if (e.UserData.Contains(KUserDataConstructorArgsInVarDecl))
            {
                object argsUserData = e.UserData[KUserDataConstructorArgsInVarDecl];
                if (argsUserData is CodeExpressionCollection)
                {
                    args = (CodeExpressionCollection)argsUserData;
                }
            }
            return args;
        }

        ///<summary>Sets list of strings indicating files to include.</summary>
        ///<param name="e">CodeCompileUnit e.</param>
        ///<param name="files">StringCollection files.</param>
        public static void SetIncludeFiles(CodeCompileUnit e, StringCollection files)
        {
            if (e.UserData.Contains(KUserDataIncludeFiles))
            {
                e.UserData.Remove(KUserDataIncludeFiles);
            }
            // The collection is kept by reference, not copied. Storing null makes GetIncludeFiles
            // return null, the same as an untagged unit.
            e.UserData.Add(KUserDataIncludeFiles, files);
        }

        ///<summary>Gets the list of files to be included from this compilation unit.</summary>
        ///<param name="e">CodeCompileUnit e.</param>
        ///<returns>StringCollection</returns>
        public static StringCollection GetIncludeFiles(CodeCompileUnit e)
        {
            // Callers must handle null, which comes from a missing tag or a value that is not a
            // StringCollection.
            StringCollection s = null;
            if (e.UserData.Contains(KUserDataIncludeFiles))
            {
                object fileListData = e.UserData[KUserDataIncludeFiles];
                if (fileListData is StringCollection)
                {
                    s = (StringCollection)fileListData;
                }
            }
            return s;
        }

        ///<summary>Sets how to convert a .Dispose call.</summary>
        ///<param name="e">CodeMethodInvokeExpression e.</param>
        ///<param name="conversion">DisposeConversion op.</param>
        public static void SetDisposeConversion(CodeMethodInvokeExpression e, DisposeConversion conversion)
        {
            // Tags are stored only on a parameterless call named exactly "Dispose" that has a
            // target object. Any other call is left untouched without notice. This mirrors the
            // check in GetDisposeConversion, so a tag can never be set on a call whose getter
            // would ignore it.
            if (e.Method.MethodName.Equals(KDispose) && e.Method.TargetObject != null) {
            if ((e.Parameters == null) || (e.Parameters.Count == 0))
            {
                if (e.UserData.Contains(KUserDataDisposeConversion))
                {
                    e.UserData.Remove(KUserDataDisposeConversion);
                }
                e.UserData.Add(KUserDataDisposeConversion, conversion);
            } }
        }

        ///<summary>Determines how to convert a .Dispose call.</summary>
        ///<remarks>
        /// A parameterless .Dispose call on an object defaults to a simple delete;
        /// any other call is not converted.
        ///</remarks>
        ///<param name="e">CodeMethodInvokeExpression e.</param>
        ///<returns>DisposeConversion</returns>
        public static DisposeConversion GetDisposeConversion(CodeMethodInvokeExpression e)
        {
            // Any call that is not a parameterless Dispose on a target gives kDoNotConvert,
            // whatever user data it carries.
            DisposeConversion conversion = DisposeConversion.kDoNotConvert;
            if (e.Method.MethodName.Equals(KDispose) && e.Method.TargetObject != null) {
            if ((e.Parameters == null) || (e.Parameters.Count == 0))
            {
                // A qualifying Dispose call with no tag falls back to a simple delete, not to
                // kDoNotConvert. A stored value of the wrong type also gets this fallback.
                conversion = DisposeConversion.kConvertToSimpleDelete;
                if (e.UserData.Contains(KUserDataDisposeConversion))
                {
                    object conversionUserData = e.UserData[KUserDataDisposeConversion];
                    if (conversionUserData is DisposeConversion)
                    {
                        conversion = (DisposeConversion)conversionUserData;
                    }
                }
            } }
            return conversion;
        }

        ///<summary>
        ///Sets a date time usernote that the other codegenerator implementation can use to
        ///properly initialize a datetime object.
        ///</summary>
        ///<param name="e">code member method invoke expression e </param>
        ///<param name="val">the date time value to initialize with</param>
        public static void SetDateTimeInitializer(CodeMethodInvokeExpression e, DateTime val)
        {
            // The remove is required because UserData.Add throws ArgumentException when the key
            // already exists. Removing first makes every setter overwrite the old value.
            if (e.UserData.Contains(KUserDataDateTimeInitializer))
                e.UserData.Remove(KUserDataDateTimeInitializer);
            
            e.UserData.Add(KUserDataDateTimeInitializer, val);
        }

        ///<summary>Gets the date time initializer that also indicates whether there is one or not.</summary>
        ///<param name="e">the code member method invoke expression that may appear as an rhs in an assignment expression.</param>
        ///<param name="dateTime">[out] the value that will be used to initialize a datetime object; the current time if none was found</param>
        ///<returns>whether a datetime user note was found or not.</returns>
        public static bool GetDateTimeInitializer(CodeMethodInvokeExpression e, out DateTime dateTime)
        {
            if (e.UserData.Contains(KUserDataDateTimeInitializer))
            {
                // Unlike the other getters, this uses a direct cast with no type check. A value of
                // another type under this key throws InvalidCastException, and a null value throws
                // NullReferenceException.
                dateTime = (DateTime)e.UserData[KUserDataDateTimeInitializer];
                return true;
            }
            // The fallback is the clock at the time of the call, so two calls on an untagged node
            // give different values. Callers must check the return value rather than the out
            // value.
            dateTime = DateTime.Now;
            return false;
        }
        #endregion list of methods that will be used to tag (or get tags) a code DOM tree.

        #region Enumerations

        /// <summary>Represents constants used for inheritance marking.</summary>
        public enum InheritanceType { kPublic=0, kPrivate=1, kProtected=2 };

        /// <summary>Represents the cast operators available.</summary>
        public enum CastOperator { kCStyle=0, kReinterpret=1, kConst=2, kStatic=3, kDynamic=4 } ;

        /// <summary>Represents desired conversion to any of the delete syntax calls.</summary>
        public enum DisposeConversion { kConvertToSimpleDelete=0, kConvertToArrayDelete=1, kDoNotConvert=2 } ;

        #endregion
    }
}
