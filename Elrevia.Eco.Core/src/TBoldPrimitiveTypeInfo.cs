/*
 * Concrete attribute type for primitive values that reports ClassifierType.Primitive. Besides the
 * inherited converters it keeps a second table of assignment converters, filled by
 * AddAssignConversion. AssignConvertAsObject tries the inherited table first and then this one.
 * The inherited ConvertAsObject and ConformsTo see only the first table. So a target reached only
 * by an assignment converter can be assigned to but does not conform.
 */
using System;
using Elrevia.Eco.UmlRt;
using System.Collections;
using Elrevia.Eco;
using Elrevia.Eco.ObjectRepresentation;
using Elrevia.Delphi;
using Elrevia.Eco.Internal.Units;

namespace Elrevia.Eco.Internal
{
	[TUnitName("Elrevia.Eco.Internal.BoldSystemRT")]
	public class TBoldPrimitiveTypeInfo : TBoldAttributeTypeInfo, IPrimitiveType, IEcoPrimitiveType
	{
		// Interface members over the get_/set_ methods of this class.
		ClassifierType IClassifier.ClassifierType { get => get_ClassifierType(); }
		IEcoPrimitiveType IPrimitiveType.EcoPrimitiveType { get => get_EcoPrimitiveType(); }
		/// <summary>
		/// Keyed by the same model-element sameness as the inherited converters table.
		/// </summary>
		private Hashtable assignConverters;

		#region Property getters

		public IEcoPrimitiveType get_EcoPrimitiveType()
		{
			return this;
		}

		#endregion

		#region Constructors and initializers

		public TBoldPrimitiveTypeInfo(string ExpressionName,
		System.Type BoxedContentType, TBoldSystemTypeInfo SystemTypeInfo,
		Object DefaultContent)
			: base(ExpressionName, BoxedContentType, SystemTypeInfo, DefaultContent)
		{
			this.assignConverters = new System.Collections.Hashtable(Elrevia.Eco.UmlRt.ModelElementSameHash.
				HashCodeProvider,
				Elrevia.Eco.UmlRt.ModelElementSameHash.Comparer);
		}

		#endregion Constructors and initializers

		#region Methods

		public object AssignConvertAsObject(Object value, IClassifier toType)
		{

			if (toType == null)
			{
				throw new ArgumentNullException("toType");
			}
			object result;
			if (toType.IsSame(this))
			{
				result = value;
			}
			else
			{
				// Example: if both tables hold a converter for the same target, the regular one is
				// used; if only the assignment table has one, that one is used.
				ITypeConverter iTypeConverter = (ITypeConverter)converters[toType];
				if (iTypeConverter == null)
				{
					iTypeConverter = (ITypeConverter)assignConverters[toType];
				}
				if (iTypeConverter != null)
				{
					// A null value passes through as null without calling the converter.
					if (value == null)
					{
						result = null;
					}
					else
					{
						result = iTypeConverter.Convert(value);
					}
				}
				else
				{
					throw new Elrevia.Eco.ObjectRepresentation.ArgumentNonConformException(this.get_Name(), toType.Name);
				}
			}
			return result;
		}

		public override ClassifierType get_ClassifierType()
		{
			ClassifierType result = ClassifierType.Primitive; return result;
		}

		public void AddAssignConversion(IClassifier ToType, ITypeConverter Converter)
		{
			// Replaces any assignment converter already stored for the same target.
			assignConverters[ToType] = Converter;
		}

		#endregion Methods

		static TBoldPrimitiveTypeInfo()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(BoldSystemRT).TypeHandle);
		}
	}
}
