/*
 * Exposes a runtime attribute's initial value as an IExpression. The wrapped
 * TBoldAttributeRTInfo's InternalInitialValue becomes the body, and the language is the fixed
 * string "OCL". The constructor stores the attribute, and nothing else in the class changes it.
 * The other members pass object-model queries such as class name, parent, method lookup and
 * dispatch to TObjectHelper, either for the instance or for an AttributeExpressionFactory class
 * reference.
 */
using Elrevia.Delphi;
using Elrevia.Eco;
using Elrevia.Eco.Internal.Units;
using Elrevia.Eco.UmlRt;
using System;
using System.Reflection;

namespace Elrevia.Eco.Internal
{
	internal partial class AttributeExpression : IExpression
	{
		// Interface members over the get_/set_ methods of this class.
		string IExpression.Body { get => get_Body(); }
		string IExpression.Language { get => get_Language(); }
		private TBoldAttributeRTInfo attribute;

		#region Property getters

		public string get_Body()
		{
			// The attribute is read on every call and nothing is cached, so the body is whatever
			// the attribute holds when the call is made.
			return this.attribute.InternalInitialValue;
		}

		public string get_Language()
		{
			return "OCL";
		}

		#endregion

		#region Constructors and initializers

		public AttributeExpression(TBoldAttributeRTInfo Attribute) : base()
		{
			// The argument is not checked, so a null attribute only fails when Body is first read.
			this.attribute = Attribute;
		}

		#endregion Constructors and initializers

		#region Methods

		public void Free()
		{
			TObjectHelper.Free(this);
		}

		/// <summary>
		/// Class-reference type that serves as the Self parameter of the static class-level methods
		/// below.
		/// </summary>
		public class AttributeExpressionFactory : ClassReference {}

		[return: TAliasType(typeof(ClassReference))]
		public ClassReference ClassType()
		{
			return TObjectHelper.ClassType(this);
		}

		[TMethod(4u)]
		public static string ClassName(AttributeExpressionFactory Self)
		{
			return TObjectHelper.ClassName(Self);
		}

		[TMethod(4u)]
		public static bool ClassNameIs(AttributeExpressionFactory Self,
			[System.Runtime.InteropServices.In] string Name)
		{
			return TObjectHelper.ClassNameIs(Self, Name);
		}

		[TMethod(4u)]
		[return: TAliasType(typeof(ClassReference))]
		public static ClassReference ClassParent(AttributeExpressionFactory Self)
		{
			return TObjectHelper.ClassParent(Self);
		}

		[TMethod(4u)]
		public static global::System.Type ClassInfo(AttributeExpressionFactory Self)
		{
			global::System.Type result;
			result = TObjectHelper.ClassInfo(Self);
			return result;
		}

		[TMethod(4u)]
		public static bool InheritsFrom(AttributeExpressionFactory Self, ClassReference AClass)
		{
			return TObjectHelper.InheritsFrom(Self, AClass);
		}

		[TMethod(4u)]
		public static System.Reflection.MemberInfo MethodAddress(
			 AttributeExpressionFactory Self,
			[System.Runtime.InteropServices.In] string AName)
		{
			return TObjectHelper.MethodAddress(Self, AName);
		}

		[TMethod(4u)]
		public static string MethodName(
			 AttributeExpressionFactory Self, System.Reflection.MemberInfo ACode)
		{
			return TObjectHelper.MethodName(Self, ACode);
		}

		public object FieldAddress([System.Runtime.InteropServices.In] string AName)
		{
			return TObjectHelper.FieldAddress(this, AName);
		}

		public void Dispatch(ref object Message)
		{
			TObjectHelper.Dispatch(this, ref Message);
		}

		#endregion Methods

		/// <summary>
		/// Forces BoldSystemRT's static constructor to run before this type is first used, so that
		/// its initialization comes first.
		/// </summary>
		static AttributeExpression()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(BoldSystemRT).TypeHandle);
		}
	}
}
