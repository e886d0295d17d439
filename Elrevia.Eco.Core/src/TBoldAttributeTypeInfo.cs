/*
 * Base for attribute value types in the runtime type system. Each one describes a boxed .NET
 * content type, a default value and a list type built over itself. AddConversion registers
 * converters to other classifiers in a hashtable keyed by model-element sameness, and ConformsTo
 * and ConvertAsObject look targets up there. These types have no features, subtypes or supertypes,
 * so each of those getters returns a new empty list. IsA means sameness only, so LeastCommonType
 * returns a result only when both types are the same.
 */
using System;
using Elrevia.Eco.UmlRt;
using System.Collections;
using Elrevia.Eco;
using Elrevia.Eco.ObjectRepresentation;
using Elrevia.Eco.Internal.Units;
using Elrevia.Delphi;

namespace Elrevia.Eco.Internal
{
	[TUnitName("Elrevia.Eco.Internal.BoldSystemRT")]
	public abstract class TBoldAttributeTypeInfo : TBoldMemberTypeInfo, ISimpleType, IEcoSimpleType, IEcoClassifier
	{
		// Interface members over the get_/set_ methods of this class.
		object IEcoSimpleType.DefaultContent { get => get_DefaultContent(); }
		IFeatureCollection IClassifier.Features { get => get_Features(); }
		IEcoClassifier IClassifier.EcoClassifier { get => get_EcoClassifier(); }
		IEcoSimpleType ISimpleType.EcoSimpleType { get => get_EcoSimpleType(); }
		bool IEcoClassifier.IsAbstract { get => get_IsAbstract(); }
		IEcoTypeSystem IEcoClassifier.TypeSystem { get => get_TypeSystem(); }
		ICollectionType IClassifier.CollectionType { get => get_CollectionType(); }
		ClassifierType IClassifier.ClassifierType { get => get_ClassifierType(); }
		System.Type IClassifier.ObjectType { get => get_ObjectType(); }
		IClassifierCollection IClassifier.SubTypes { get => get_SubTypes(); }
		IClassifierCollection IClassifier.SuperTypes { get => get_SuperTypes(); }
		private System.Type contentType;
		private object defaultContent;
		private ICollectionType collectionType;
		/// <summary>
		/// Maps a target classifier to its ITypeConverter. Keys are compared through
		/// ModelElementSameHash, so equal model elements find the same entry.
		/// TBoldPrimitiveTypeInfo also reads this table, as its first lookup.
		/// </summary>
		internal Hashtable converters;

		#region Property getters

		public abstract ClassifierType get_ClassifierType();
		public System.Type get_ObjectType()
		{
			return this.contentType;
		}

		public IClassifierCollection get_SubTypes()
		{
			// A new empty list is returned on each call, because attribute types take no part in
			// inheritance here.
			return new TBoldAttributeTypeInfoList();
		}

		public IClassifierCollection get_SuperTypes()
		{
			return new TBoldAttributeTypeInfoList();
		}

		public bool IsA(IClassifier aType)
		{
			// Only sameness counts, so a distinct type is never treated as a subtype.
			return this.IsSame(aType);
		}

		public bool ConformsTo(IClassifier CompareElement)
		{
			bool result;
			if (CompareElement.IsSame(this))
			{
				result = true;
			}
			else
			{
				// Hashtable returns null for a missing key, so a target conforms only if a
				// converter is registered for it.
				result = this.converters[CompareElement] != null;
			}
			return result;
		}

		public object ConvertAsObject(object value, IClassifier toType)
		{
			// A null target throws at once. Otherwise the same type returns the value unchanged,
			// and a registered converter is applied except that a null value stays null without
			// calling it. With no converter, ArgumentNonConformException names both types.
			if (toType == null)
			{
				throw new System.ArgumentNullException("toType");
			}
			object result;
			if (toType.IsSame(this))
			{
				result = value;
			}
			else
			{
				ITypeConverter iTypeConverter = (ITypeConverter)this.converters[toType];
				if (iTypeConverter != null)
				{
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

		public object get_DefaultContent()
		{
			return this.defaultContent;
		}

		public IFeatureCollection get_Features()
		{
			return new TBoldFeatureRTInfoList();
		}

		public IEcoClassifier get_EcoClassifier()
		{
			return this;
		}

		public IEcoSimpleType get_EcoSimpleType()
		{
			return this;
		}

		public bool get_IsAbstract()
		{
			return false;
		}

		public IEcoTypeSystem get_TypeSystem()
		{
			// The type system is the SystemTypeInfo passed to the base constructor.
			return this.SystemTypeInfo;
		}

		public ICollectionType get_CollectionType()
		{
			return this.collectionType;
		}

		#endregion

		#region Constructors and initializers

		protected internal TBoldAttributeTypeInfo(string ExpressionName,
		System.Type BoxedContentType, TBoldSystemTypeInfo SystemTypeInfo,
		object DefaultContent)
			: base(ExpressionName, SystemTypeInfo)
		{
			// Created first in the constructor so that conversions can be registered as soon as
			// construction ends.
			this.converters = new System.Collections.Hashtable(Elrevia.Eco.UmlRt.ModelElementSameHash.
				HashCodeProvider,
				Elrevia.Eco.UmlRt.ModelElementSameHash.Comparer);
			this.contentType = BoxedContentType;
			// Each attribute type owns one list type, built here with this type as its element.
			this.collectionType = new TBoldListTypeInfo(this, SystemTypeInfo);
			// A null default is replaced by an empty boxed value of the content type, so callers
			// get that value instead of the null that was passed in.
			if (DefaultContent == null)
			{
				DefaultContent = TBoxed.CreateEmpty(this.contentType);
			}
			this.defaultContent = DefaultContent;
		}

		static TBoldAttributeTypeInfo()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(BoldSystemRT).TypeHandle);
		}
		#endregion Constructors and initializers

		#region Methods

		public IClassifier LeastCommonType(IClassifier Classifier)
		{
			IClassifier result;
			// ObjectForInterface recovers the implementing object. Anything that is not a
			// TBoldAttributeTypeInfo yields null.
			object o = BoldBase.ObjectForInterface(Classifier);
			TBoldAttributeTypeInfo TBtr;
			if (o != null && o is TBoldAttributeTypeInfo)
			{
				TBtr = (TBoldAttributeTypeInfo)o;
				// Because IsA is sameness, the argument is returned when both are the same type.
				// Example: passing this type itself returns it, and two different attribute types
				// give null.
				if (this.IsA(TBtr))
				{
					result = TBtr;
				}
				else
				{
					if (TBtr.IsA(this))
					{
						result = this;
					}
					else
					{
						result = null;
					}
				}
			}
			else
			{
				result = null;
			}
			return result;
		}

		public void AddConversion(IClassifier ToType, ITypeConverter Converter)
		{
			// Assigning through the indexer replaces any converter already stored for the same
			// target. A null converter makes ConformsTo false for that target.
			this.converters[ToType] = Converter;
		}

		#endregion Methods
	}
}
