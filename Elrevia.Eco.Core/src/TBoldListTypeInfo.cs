using System;
using System.Runtime.CompilerServices;
using Elrevia.Delphi;
using Elrevia.Eco.Internal.Units;
using Elrevia.Eco.ObjectRepresentation;
using Elrevia.Eco.UmlRt;

namespace Elrevia.Eco.Internal
{
	/// <summary>
	/// The collection type of a classifier (its CollectionType). The instance made by the
	/// classifier is the plain collection kind and also hands out, through CollectionKinds, one
	/// set, bag, sequence and ordered set type of the same element type, made on first use; all of
	/// them share that CollectionKinds. A null element type stands for the generic collection, to
	/// which every collection of the same kind conforms.
	/// </summary>
	[TUnitName("Elrevia.Eco.Internal.BoldSystemRT")]
	public class TBoldListTypeInfo : TSimpleModelElementWithSystem, ICollectionType, IEcoClassifier, ICollectionKinds
	{
		// Interface members over the get_/set_ methods of this class.
		Type IClassifier.ObjectType { get => get_ObjectType(); }
		IClassifierCollection IClassifier.SubTypes { get => get_SubTypes(); }
		IClassifierCollection IClassifier.SuperTypes { get => get_SuperTypes(); }
		IFeatureCollection IClassifier.Features { get => get_Features(); }
		ClassifierType IClassifier.ClassifierType { get => ClassifierType.Collection; }
		IEcoClassifier IClassifier.EcoClassifier { get => this; }
		ICollectionType IClassifier.CollectionType { get => get_CollectionType(); }
		IClassifier ICollectionType.ElementType { get => elementType; }
		CollectionTypeKind ICollectionType.Kind { get => kind; }
		ICollectionKinds ICollectionType.CollectionKinds { get => kinds; }
		IEcoTypeSystem IEcoClassifier.TypeSystem { get => SystemTypeInfo; }
		bool IEcoClassifier.IsAbstract { get => false; }
		ICollectionType ICollectionKinds.CollectionType { get => this; }
		ISetType ICollectionKinds.SetType { get => (ISetType)KindType(CollectionTypeKind.Set); }
		IBagType ICollectionKinds.BagType { get => (IBagType)KindType(CollectionTypeKind.Bag); }
		ISequenceType ICollectionKinds.SequenceType { get => (ISequenceType)KindType(CollectionTypeKind.Sequence); }
		IOrderedSetType ICollectionKinds.OrderedSetType { get => (IOrderedSetType)KindType(CollectionTypeKind.OrderedSet); }

		private IClassifier elementType;
		private CollectionTypeKind kind;
		private TBoldListTypeInfo kinds;
		/// <summary>
		/// The other kinds, indexed by CollectionTypeKind; only used on the plain collection kind.
		/// </summary>
		private TBoldListTypeInfo[] kindTypes;
		private ICollectionType collectionType;
		private IClassifierCollection noTypes;
		private IFeatureCollection noFeatures;

		/// <summary>
		/// The plain collection type of ElementType.
		/// </summary>
		public TBoldListTypeInfo(IClassifier ElementType, TBoldSystemTypeInfo SystemTypeInfo)
			: this(ElementType, SystemTypeInfo, CollectionTypeKind.Collection, null)
		{
		}

		private TBoldListTypeInfo(IClassifier ElementType, TBoldSystemTypeInfo SystemTypeInfo, CollectionTypeKind Kind, TBoldListTypeInfo Kinds)
			: base(Kind.ToString() + "(" + (ElementType == null ? string.Empty : ElementType.Name) + ")", SystemTypeInfo)
		{
			elementType = ElementType;
			kind = Kind;
			kinds = Kinds == null ? this : Kinds;
			if (Kinds == null)
				kindTypes = new TBoldListTypeInfo[(int)CollectionTypeKind.OrderedSet + 1];
			noTypes = new TBoldClassTypeInfoList();
			noFeatures = new TBoldFeatureRTInfoList();
		}

		private TBoldListTypeInfo KindType(CollectionTypeKind Kind)
		{
			lock (kinds)
			{
				TBoldListTypeInfo result = kinds.kindTypes[(int)Kind];
				if (result == null)
				{
					switch (Kind)
					{
						case CollectionTypeKind.Set:
							result = new SetTypeInfo(elementType, SystemTypeInfo, kinds);
							break;
						case CollectionTypeKind.Bag:
							result = new BagTypeInfo(elementType, SystemTypeInfo, kinds);
							break;
						case CollectionTypeKind.Sequence:
							result = new SequenceTypeInfo(elementType, SystemTypeInfo, kinds);
							break;
						default:
							result = new OrderedSetTypeInfo(elementType, SystemTypeInfo, kinds);
							break;
					}
					kinds.kindTypes[(int)Kind] = result;
				}
				return result;
			}
		}

		/// <summary>
		/// Lists of objects are object lists; lists of other values are element collections.
		/// </summary>
		public Type get_ObjectType()
		{
			if (elementType != null && elementType.ClassifierType == ClassifierType.Class)
				return typeof(IObjectList);
			return typeof(IElementCollection);
		}

		/// <summary>
		/// Collection types take no part in the class hierarchy: both lists are empty.
		/// </summary>
		public IClassifierCollection get_SubTypes()
		{
			return noTypes;
		}

		public IClassifierCollection get_SuperTypes()
		{
			return noTypes;
		}

		public IFeatureCollection get_Features()
		{
			return noFeatures;
		}

		/// <summary>
		/// The collection of this collection type, made on first use.
		/// </summary>
		public ICollectionType get_CollectionType()
		{
			lock (this)
			{
				if (collectionType == null)
					collectionType = new TBoldListTypeInfo(this, SystemTypeInfo);
				return collectionType;
			}
		}

		/// <summary>
		/// A collection is a collection of the same kind (or the plain collection kind) whose
		/// element type its own element type is; any collection is one of the generic collection.
		/// </summary>
		public bool IsA(IClassifier classifier)
		{
			ICollectionType other = classifier as ICollectionType;
			if (other == null)
				return false;
			if (other.Kind != CollectionTypeKind.Collection && other.Kind != kind)
				return false;
			if (other.ElementType == null)
				return true;
			return elementType != null && elementType.EcoClassifier.IsA(other.ElementType);
		}

		public bool ConformsTo(IClassifier classifier)
		{
			return IsA(classifier);
		}

		/// <summary>
		/// Only the type is checked; the value is returned unchanged.
		/// </summary>
		public object ConvertAsObject(object value, IClassifier toType)
		{
			if (toType == null)
				throw new ArgumentNullException("toType");
			if (IsA(toType))
				return value;
			throw new ArgumentNonConformException(get_Name(), toType.Name);
		}

		/// <summary>
		/// The more general of the two when one is the other; for two collections the plain
		/// collection of their elements' least common type; null otherwise.
		/// </summary>
		public IClassifier LeastCommonType(IClassifier classifier)
		{
			if (IsA(classifier))
				return classifier;
			if (classifier.EcoClassifier != null && classifier.EcoClassifier.IsA(this))
				return this;
			ICollectionType other = classifier as ICollectionType;
			if (other == null || elementType == null || other.ElementType == null)
				return null;
			IClassifier common = elementType.EcoClassifier.LeastCommonType(other.ElementType);
			if (common == null)
				return null;
			return common.CollectionType;
		}

		private sealed class SetTypeInfo : TBoldListTypeInfo, ISetType
		{
			public SetTypeInfo(IClassifier ElementType, TBoldSystemTypeInfo SystemTypeInfo, TBoldListTypeInfo Kinds)
				: base(ElementType, SystemTypeInfo, CollectionTypeKind.Set, Kinds) {}
		}

		private sealed class BagTypeInfo : TBoldListTypeInfo, IBagType
		{
			public BagTypeInfo(IClassifier ElementType, TBoldSystemTypeInfo SystemTypeInfo, TBoldListTypeInfo Kinds)
				: base(ElementType, SystemTypeInfo, CollectionTypeKind.Bag, Kinds) {}
		}

		private sealed class SequenceTypeInfo : TBoldListTypeInfo, ISequenceType
		{
			public SequenceTypeInfo(IClassifier ElementType, TBoldSystemTypeInfo SystemTypeInfo, TBoldListTypeInfo Kinds)
				: base(ElementType, SystemTypeInfo, CollectionTypeKind.Sequence, Kinds) {}
		}

		private sealed class OrderedSetTypeInfo : TBoldListTypeInfo, IOrderedSetType
		{
			public OrderedSetTypeInfo(IClassifier ElementType, TBoldSystemTypeInfo SystemTypeInfo, TBoldListTypeInfo Kinds)
				: base(ElementType, SystemTypeInfo, CollectionTypeKind.OrderedSet, Kinds) {}
		}

		static TBoldListTypeInfo()
		{
			RuntimeHelpers.RunClassConstructor(typeof(BoldSystemRT).TypeHandle);
		}
	}
}
