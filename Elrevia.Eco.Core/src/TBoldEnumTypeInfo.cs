/*
 * Abstract attribute type for enumerations. It reports ClassifierType.Enumeration and leaves the
 * supply of literals to subclasses through get_Literals. Construction passes straight to
 * TBoldAttributeTypeInfo, so converters, the default value and the list type are set up the same
 * way as for other attribute types.
 */
using System;
using Elrevia.Eco.UmlRt;
using Elrevia.Eco;
using Elrevia.Eco.ObjectRepresentation;
using Elrevia.Delphi;
using Elrevia.Eco.Internal.Units;

namespace Elrevia.Eco.Internal
{
	[TUnitName("Elrevia.Eco.Internal.BoldSystemRT")]
	public abstract class TBoldEnumTypeInfo : TBoldAttributeTypeInfo, IEnumerationType
	{
		// Interface members over the get_/set_ methods of this class.
		ClassifierType IClassifier.ClassifierType { get => get_ClassifierType(); }
		IEnumerationLiteralCollection IEnumerationType.Literals { get => get_Literals(); }
		#region Property getters

		/// <summary>
		/// Each subclass decides where its literals come from.
		/// </summary>
		public abstract IEnumerationLiteralCollection get_Literals();
		public override ClassifierType get_ClassifierType()
		{
			return ClassifierType.Enumeration;
		}

		#endregion

		#region Constructors and initializers

		protected internal TBoldEnumTypeInfo(string ExpressionName,
		System.Type BoxedContentType, TBoldSystemTypeInfo SystemTypeInfo,
		object DefaultContent)
			: base(ExpressionName, BoxedContentType, SystemTypeInfo, DefaultContent)
		{

		}

		static TBoldEnumTypeInfo()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(BoldSystemRT).TypeHandle);
		}
		#endregion Constructors and initializers
	}
}
