/*
 * Builds a runtime type system from a mold model. If the model reports errors, the constructor
 * records each one as a non-runnable reason and builds only the first class. Otherwise it creates
 * class type infos, links associations, can add multiplicity constraints, fills lookup tables (by
 * CLR type, full expression name and unqualified name) and installs standard converters.
 * GetClassifierByName and GetClassifierByType read those tables, while attribute types live in a
 * list that GetEnsuredAttributeType extends. A companion list class exposes class type infos by
 * index and by expression name through the classifier collection interface.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization.Formatters.Soap;
using System.Collections.Specialized;
using System.Runtime.InteropServices;
using Elrevia.Delphi;
using Elrevia.Eco;
using Elrevia.Eco.Internal.Units;
using Elrevia.Eco.UmlRt;

namespace Elrevia.Eco.Internal
{
	/// <summary>
	/// Implements interface for element typeinfo.
	/// </summary>
	[TUnitName("Elrevia.Eco.Internal.BoldSystemRT")]
	public class TBoldSystemTypeInfo : TModelElementImpl, Elrevia.Eco.UmlRt.IEcoTypeSystem, Elrevia.Eco.UmlRt.IModelElement
	{
		// Interface members over the get_/set_ methods of this class.
		bool IEcoTypeSystem.IsRunnable { get => get_IsRunnable(); }
		string IEcoTypeSystem.NonRunnableReason { get => get_NonRunnableReason(); }
		Elrevia.Eco.UmlRt.IClassifierCollection IEcoTypeSystem.AllClasses { get => get_AllClasses(); }
		Elrevia.Eco.UmlRt.IEcoPredefinedTypes IEcoTypeSystem.PredefinedTypes { get => get_PredefinedTypes(); }
		bool IEcoTypeSystem.GenerateDefaultRegions { get => get_GenerateDefaultRegions(); }
		string IModelElement.Name { get => get_Name(); }
		Elrevia.Eco.UmlRt.IConstraintCollection IModelElement.Constraints { get => get_Constraints(); }
		Elrevia.Eco.UmlRt.ITaggedValueCollection IModelElement.TaggedValues { get => get_TaggedValues(); }
		/// <summary>
		/// Bit values passed to the base element flag methods; the runnable bit is set in the
		/// constructor and cleared by every AddNonRunnableReason call.
		/// </summary>
		private const int IsRunnableFlag = 8;
		private const int GenerateDefaultRegionsFlag = 64;

		/// <summary>
		/// Stored in the short-name table when a second classifier arrives with the same
		/// unqualified name, so that short name no longer maps to either classifier.
		/// </summary>
		private static object AmbiguousSentinel = new object();
		private StringCollection nonRunnableReasons;
		private TBoldAttributeTypeInfoList attributeTypeList;
		private Elrevia.Eco.UmlRt.IEcoPredefinedTypes predefinedTypes;
		private TBoldClassTypeInfoList classTypeList;
		/// <summary>
		/// Keyed by full expression name; like the other two tables it is assigned only on the
		/// error-free constructor path, so it stays null when the model had errors.
		/// </summary>
		private Hashtable classifiersByName;
		/// <summary>
		/// Keyed by the text after the last dot, and only for names that contain a dot.
		/// </summary>
		private Hashtable classifiersByShortName;
		private string stereotype;
		/// <summary>
		/// Keyed by CLR System.Type; attribute types added later by GetEnsuredAttributeType are not
		/// put into it.
		/// </summary>
		private Hashtable classifiersByType;
		/// <summary>
		/// Cache of adapters keyed by multiplicity string, filled lazily by GetMultiplicityAdapter.
		/// </summary>
		private Hashtable multiplicityAdapters;

		#region Constructors
		/// <summary />
		public TBoldSystemTypeInfo(TMoldModel moldModel) : base(moldModel.Name)
		{
			InitFromMoldElement(moldModel, this);
			multiplicityAdapters = new Hashtable();
			stereotype = moldModel.Stereotype;
			// The system starts out runnable; any reason added below clears this flag again.
			SetElementFlag(IsRunnableFlag, true);
			attributeTypeList = new TBoldAttributeTypeInfoList();
			SetElementFlag(GenerateDefaultRegionsFlag, moldModel.GenerateDefaultRegions);
			classTypeList = new TBoldClassTypeInfoList();
			predefinedTypes = new TBoldPredefinedTypes(this);
			nonRunnableReasons = new StringCollection();
			moldModel.EnsureBoldified();

			// On this path every model error becomes a reason, so IsRunnable ends false, and the
			// name and type tables and the converters are never set up.
			if (moldModel.Errors.Count > 0)
			{
				int errorCount = moldModel.Errors.Count;
				for (int i = 0; i < errorCount; i++)
					AddNonRunnableReason(moldModel.Errors[i]);
				new TBoldClassTypeInfo(this, moldModel.Classes[0], true);
			}
			else
			{
				// All classes are created before any association is linked, and associations are
				// linked before multiplicity constraints are added.
				int classCount = moldModel.Classes.Count;
				for (int i = 0; i < classCount; i++)
					new TBoldClassTypeInfo(this, moldModel.Classes[i], false);

				int associationCount = moldModel.Associations.Count;
				for (int i = 0; i < associationCount; i++)
					TBoldRoleRTInfo.LinkAssociation(this, moldModel.Associations[i]);

				// Multiplicity constraints are added only when the model's tagged value is true,
				// and they are added in top-sorted class order.
				if (BoldDefaultTaggedValues.TVIsTrue(moldModel["GenerateMultiplicityConstraints"]))
				{
					int sortedCount = TopSortedClasses.Count;
					for (int i = 0; i < sortedCount; i++)
						TopSortedClasses[i].AddMultiplicityConstraints();
				}

				// Classes without an ObjectType are skipped, but attribute types are added
				// unconditionally; Hashtable.Add throws if two entries share a Type or a key is
				// null.
				classifiersByType = new Hashtable(TopSortedClasses.Count + AttributeTypes.Count);
				int typedClassCount = TopSortedClasses.Count;
				for (int i = 0; i < typedClassCount; i++)
				{
					System.Type objectType = TopSortedClasses[i].get_ObjectType();
					if (objectType != null)
						classifiersByType.Add(objectType, TopSortedClasses[i]);
				}
				int typedAttributeCount = AttributeTypes.Count;
				for (int i = 0; i < typedAttributeCount; i++)
					classifiersByType.Add(AttributeTypes.get_Item(i).ObjectType, AttributeTypes.get_Item(i));

				// Capacity counts one entry per class, per attribute type and per collection type
				// of each, plus the generic collection type; for example, 3 classes and 2
				// attribute types give 2*3 + 2*2 + 1 = 11.
				classifiersByName = new Hashtable(2 * TopSortedClasses.Count + 2 * AttributeTypes.Count + 1);
				classifiersByShortName = new Hashtable(2 * TopSortedClasses.Count + 2 * AttributeTypes.Count + 1);

				int namedClassCount = TopSortedClasses.Count;
				for (int i = 0; i < namedClassCount; i++)
					RegisterClassifier(this, TopSortedClasses[i].ExpressionName, TopSortedClasses[i]);

				int namedAttributeCount = AttributeTypes.Count;
				for (int i = 0; i < namedAttributeCount; i++)
					RegisterClassifier(this, ((Elrevia.Eco.UmlRt.IModelElement)AttributeTypes.get_Item(i)).Name, AttributeTypes.get_Item(i));

				// The generic collection type is registered once, after the element types and
				// before the per-class collection types.
				RegisterClassifier(this, ((Elrevia.Eco.UmlRt.IModelElement)get_PredefinedTypes().GenericCollectionType).Name,
					(Elrevia.Eco.UmlRt.IClassifier)get_PredefinedTypes().GenericCollectionType);

				int classCollectionCount = TopSortedClasses.Count;
				for (int i = 0; i < classCollectionCount; i++)
					RegisterClassifier(this, ((Elrevia.Eco.UmlRt.IModelElement)TopSortedClasses[i].get_CollectionType()).Name,
						(Elrevia.Eco.UmlRt.IClassifier)TopSortedClasses[i].get_CollectionType());

				int attributeCollectionCount = AttributeTypes.Count;
				for (int i = 0; i < attributeCollectionCount; i++)
					RegisterClassifier(this, ((Elrevia.Eco.UmlRt.IModelElement)AttributeTypes.get_Item(i).CollectionType).Name,
						(Elrevia.Eco.UmlRt.IClassifier)AttributeTypes.get_Item(i).CollectionType);

				// Runs last, once every attribute type exists, because each InstallConverter call
				// throws when either named type cannot be found.
				InstallStandardConverters();
			}
		}
		#endregion

		#region Old Interface Methods

		/// <summary />
		public  Elrevia.Eco.UmlRt.IClassifier GetClassifierByName(String Name)
		{
			// Returns null for a system built from a model with errors.
			if (classifiersByName == null)
				return null;

			// The full expression name is tried first; the short-name table is consulted only when
			// that misses.
			IClassifier value = classifiersByName[Name] as IClassifier;
			if (value == null && classifiersByShortName != null)
			{
				value = classifiersByShortName[Name] as IClassifier;
				// An ambiguous short name is reported as not found; the fully qualified name still
				// resolves the classifier.
				if (object.ReferenceEquals(value, AmbiguousSentinel)) // marker for unqualified classes spanning >1 package
					value = null;
			}
			return value;
		}

		/// <summary />
		public  Elrevia.Eco.UmlRt.IClassifier GetClassifierByType(System.Type t)
		{
			// The Hashtable indexer yields null for an unknown type, and the as-cast turns that
			// into a null result.
			return GetClassifierTypeTable()[t] as IClassifier;
		}
		#endregion


		#region IModelElement
		/// <summary />
		public bool get_IsRunnable()
		{
			return GetElementFlag(IsRunnableFlag);
		}

		/// <summary />
		public string get_NonRunnableReason()
		{
			// All recorded reasons are joined into one string by BoldUtils.
			return BoldUtils.StringCollectionToString(nonRunnableReasons);
		}
		#endregion

		#region IEcoTypeSystem
		/// <summary />
		public new Elrevia.Eco.UmlRt.IClassifierCollection get_AllClasses()
		{
			// The top-sorted class list is what callers receive as AllClasses.
			return TopSortedClasses;
		}
		/// <summary />
		Elrevia.Eco.UmlRt.IClassifierCollection Elrevia.Eco.UmlRt.IEcoTypeSystem.AllDatatypes
		{
			get
			{
				return attributeTypeList;
			}
		}


		/// <summary />
		public Elrevia.Eco.UmlRt.IEcoPredefinedTypes get_PredefinedTypes()
		{
			return predefinedTypes;
		}

		/// <summary />
		public bool get_GenerateDefaultRegions()
		{
			return GetElementFlag(GenerateDefaultRegionsFlag);
		}
		#endregion

		#region New Interface Methods
		/// <summary>
		/// Backs the name indexer, so name lookups cover only entries in the attribute type list.
		/// </summary>
		private TBoldAttributeTypeInfo GetAttributeTypeByName([In] string Name)
		{
			return attributeTypeList.GetAttributeTypeInfoByName(Name);
		}

		private TBoldClassTypeInfo FindClassTypeInfo([In] string Name)
		{
			return TopSortedClasses.get_ItemsByExpressionName(Name);
		}
		#endregion

		/// <summary>
		/// Setup the converters for the Delphi and .NET types.
		/// </summary>
		private void InstallStandardConverters()
		{
			// Each Delphi type gets converters in both directions, but only if the model defines
			// that type; the numeric conversions further down are unconditional, so their System
			// types must be present.
			if (this["Elrevia.Delphi.ShortString"] != null)
			{
				InstallConverter("Elrevia.Delphi.ShortString", "System.String", new EmptyTypeConverter());
				InstallConverter("System.String", "Elrevia.Delphi.ShortString", new StringToShortStringConverter());
			}

			if (this["Elrevia.Delphi.ByteBool"] != null)
			{
				InstallConverter("Elrevia.Delphi.ByteBool", "System.Boolean", new ByteBoolToBoolConverter());
				InstallConverter("System.Boolean", "Elrevia.Delphi.ByteBool", new BoolToByteBoolConverter());
			}

			if (this["Elrevia.Delphi.WordBool"] != null)
			{
				InstallConverter("Elrevia.Delphi.WordBool", "System.Boolean", new TypeConverter05());
				InstallConverter("System.Boolean", "Elrevia.Delphi.WordBool", new BoolToWordBoolConverter());
			}

			if (this["Elrevia.Delphi.LongBool"] != null)
			{
				InstallConverter("Elrevia.Delphi.LongBool", "System.Boolean", new LongBoolToBoolConverter());
				InstallConverter("System.Boolean", "Elrevia.Delphi.LongBool", new TypeConverter08());
			}

			// Each pair installs a plain conversion from a source type to a destination type such
			// as Int32 or Double.
			InstallConverter("System.Byte", "System.Int32", new TypeConverter09());
			InstallConverter("System.Byte", "System.Double", new TypeConverter10());

			InstallConverter("System.SByte", "System.Int32", new TypeConverter11());
			InstallConverter("System.SByte", "System.Double", new TypeConverter12());

            InstallConverter("System.Int16", "System.Int32", new TypeConverter13());
            InstallConverter("System.Int16", "System.Double", new TypeConverter14());

			InstallConverter("System.UInt16", "System.Int32", new TypeConverter15());
			InstallConverter("System.UInt16", "System.Double", new TypeConverter16());

			InstallConverter("System.Int32", "System.Double", new TypeConverter17());
			InstallConverter("System.Int32", "System.Int64", new TypeConverter18());

			InstallConverter("System.UInt32", "System.Int64", new TypeConverter19());
			InstallConverter("System.UInt32", "System.Double", new TypeConverter20());

			InstallConverter("System.Int64", "System.Double", new TypeConverter21());

			InstallConverter("System.Int32", "System.Single", new TypeConverter22());
			InstallConverter("System.Single", "System.Double", new TypeConverter23());

			// Assign conversions run from a wider to a narrower type, for example Int64 to Int32,
			// and require a primitive source type.
			InstallAssignConverter("System.Int32", "System.SByte", new TypeConverter24());
			InstallAssignConverter("System.Int32", "System.Byte", new TypeConverter25());
            InstallAssignConverter("System.Int32", "System.Int16", new Int16TypeConverter());
			InstallAssignConverter("System.Int32", "System.UInt16", new TypeConverter27());
			InstallAssignConverter("System.Double", "System.Single", new SingleTypeConverter());
			InstallAssignConverter("System.Int64", "System.Int32", new Int32TypeConverter());
			InstallAssignConverter("System.Int64", "System.UInt32", new TypeConverter30());
		}

		private Hashtable GetClassifierTypeTable()
		{
			return classifiersByType;
		}

		internal void AddNonRunnableReason([In] string format, params object[] args)
		{
			// The format is applied with its arguments before the text is stored; nothing in this
			// class sets the runnable flag back to true afterwards.
			nonRunnableReasons.Add(BoldUtils.Format(format, args));
			SetElementFlag(IsRunnableFlag, false);
		}

		internal TBoldMultiplicityAdapter GetMultiplicityAdapter(string multiplicity)
		{
			// A missing key gives null, so the first request for a multiplicity string creates the
			// adapter and later requests return that same instance.
			TBoldMultiplicityAdapter result = (TBoldMultiplicityAdapter)multiplicityAdapters[multiplicity];
			if (result == null)
			{
				result = new TBoldMultiplicityAdapter(multiplicity);
				multiplicityAdapters[multiplicity] = result;
			}
			return result;
		}

		/// <summary />
		public void InstallAssignConverter(String FromExpressionName, String ToExpressionName, Elrevia.Eco.UmlRt.ITypeConverter Converter)
		{
			// A missing type is null and fails the is-check, so an unknown name and a
			// non-primitive type both raise sTypeNotFound.
			TBoldAttributeTypeInfo FromType = this[FromExpressionName];
			if (!(FromType is Elrevia.Eco.Internal.TBoldPrimitiveTypeInfo))
				throw new EcoException(RTModelConst.sTypeNotFound,
					new object[] { GetType().Name, "InstallAssignConverter", FromExpressionName }, ExceptionOptions.Default);

			TBoldAttributeTypeInfo ToType = this[ToExpressionName];
			if (ToType == null)
				throw new EcoException(RTModelConst.sTypeNotFound,
					new object[] { GetType().Name, "InstallAssignConverter", ToExpressionName }, ExceptionOptions.Default);

			((TBoldPrimitiveTypeInfo)FromType).AddAssignConversion(ToType, Converter);
		}


		/// <summary />
		public void InstallConverter(String FromExpressionName, String ToExpressionName, Elrevia.Eco.UmlRt.ITypeConverter Converter)
		{
			// Both ends must resolve through the name indexer; either lookup failing raises
			// sTypeNotFound naming the missing type.
			TBoldAttributeTypeInfo FromType = this[FromExpressionName];
			if (FromType == null)
				throw new EcoException(RTModelConst.sTypeNotFound,
					new object[] { GetType().Name, "InstallConverter", FromExpressionName }, ExceptionOptions.Default);

			TBoldAttributeTypeInfo ToType = this[ToExpressionName];
			if (ToType == null)
				throw new EcoException(RTModelConst.sTypeNotFound,
					new object[] { GetType().Name, "InstallConverter", ToExpressionName }, ExceptionOptions.Default);

			// The conversion is kept by the source type and points to the destination type.
			FromType.AddConversion(ToType, Converter);
		}

		/// <summary />
		public Elrevia.Eco.UmlRt.ISimpleType GetEnsuredAttributeType(String name, System.Type Type, Object DefaultContent)
		{
			// An existing type with this name is returned as is, even if its CLR type differs from
			// the Type argument.
			Elrevia.Eco.UmlRt.ISimpleType result = this[name];
			if (result == null)
			{
				// A null default is replaced by an empty boxed value of the given Type.
				if (DefaultContent == null)
					//non-object isn't assigned means it doesn't contain any special value
					DefaultContent = TBoxed.CreateEmpty(Type);

				// Enum CLR types get a reflected enum type info; every other type becomes a
				// primitive type info.
				if (Type.IsEnum)
				{
					result = new TBoldValueReflectedEnumTypeInfo(name, Type, this, DefaultContent);
				}
				else
				{
					result = new TBoldPrimitiveTypeInfo(name, Type, this, DefaultContent);
				}
				// The new type is appended to the attribute list only, which makes later
				// name-indexer lookups find it.
				attributeTypeList.Add(result);
			}

			return result;
		}

		/// <summary />
		[IndexerName("AttributeTypeInfoByExpressionName")][Browsable(false)]
		public TBoldAttributeTypeInfo this[[In] String name]
		{
			get
			{
				// Looks only in the attribute type list, not in the class list.
				return GetAttributeTypeByName(name);
			}
		}

		/// <summary />
		[Browsable(false)]
		public TBoldAttributeTypeInfoList AttributeTypes
		{
			get
			{
				return attributeTypeList;
			}
		}

		/// <summary />
		public TBoldClassTypeInfo get_ClassTypeInfoByExpressionName([In] string name)
		{
			return FindClassTypeInfo(name);
		}

		/// <summary />
		[Browsable(false)]
		public TBoldClassTypeInfoList TopSortedClasses
		{
			get
			{
				// The same list object is returned by get_AllClasses and by this property.
				return classTypeList;
			}
		}
		/// <summary>
		/// Returns true if Value is the same type element as current element.
		/// </summary>
		/// <param name="Value">
		/// The other element.
		/// </param>
		/// <returns>
		/// True if the same, false otherwise.
		/// </returns>
		public new bool IsSame(Elrevia.Eco.UmlRt.IModelElement Value)
		{
			return base.IsSame(Value);
		}

		/// <summary>
		/// Returns the hashcode used for IsSame().
		/// </summary>
		/// <returns>
		/// The hashcode.
		/// </returns>
		public new int GetIsSameHashCode()
		{
			return base.GetIsSameHashCode();
		}

		/// <summary />
		public new string get_Name()
		{
			// These hiding methods supply the values for the explicit IModelElement members
			// declared at the top of the class.
			return base.Name;
		}

		/// <summary />
		public new Elrevia.Eco.UmlRt.IConstraintCollection get_Constraints()
		{
			return base.Constraints;
		}

		/// <summary />
		public new Elrevia.Eco.UmlRt.ITaggedValueCollection get_TaggedValues()
		{
			return base.TaggedValues;
		}
        #region Private methods
		/// <summary>
		/// Add a new Classifer to the hashtable.
		/// </summary>
		/// <param name="aBoldSystemTypeInfo">The system type.</param>
		/// <param name="ExpressionName">The expression name.</param>
		/// <param name="aClassifier">The classifier to add.</param>
		/// <remarks>
		/// If there are 2 or more Classifiers with the same name in the system type the classifiersByShortName table will
		/// return AmbiguousSentinel for all attempts to find the Classifier by it's unqualified name (which is what the key in this hashtable is).
		/// You can still use GetClassifierByName with the fully qualified name to get the Classifier.
		/// </remarks>
		private static void RegisterClassifier([In] TBoldSystemTypeInfo aBoldSystemTypeInfo, String ExpressionName, Elrevia.Eco.UmlRt.IClassifier aClassifier)
		{
			// Hashtable.Add throws if the same full expression name is registered twice.
			aBoldSystemTypeInfo.classifiersByName.Add(ExpressionName, aClassifier);

			// Search for '.'
			int position = ExpressionName.IndexOf('.');
			// Only dotted names get a short-name entry. For example, "Pkg.Sub.Customer" is added
			// under "Customer".
			if (position != -1)
			{
				// Add reference without the namespace
				string unqualifiedName = ExpressionName.Substring(ExpressionName.LastIndexOf('.') + 1);
				// If an key with that name already exists mark the name as ambigous

				// The classifier exists twice
				if (aBoldSystemTypeInfo.classifiersByShortName[unqualifiedName] != null)
				{
						// A second classifier with the same short name, such as "Other.Customer",
						// replaces the entry with the sentinel. Any further one finds a non-null
						// entry and leaves the sentinel in place.
						aBoldSystemTypeInfo.classifiersByShortName[unqualifiedName] = AmbiguousSentinel;
				}
				else
					aBoldSystemTypeInfo.classifiersByShortName.Add(unqualifiedName, aClassifier);
			}
		}
	#endregion

	}

    /// <summary />
	[TUnitName("Elrevia.Eco.Internal.BoldSystemRT")]
	public class TBoldClassTypeInfoList: TBoldMetaElementList, Elrevia.Eco.UmlRt.IClassifierCollection
	{
		// Interface members over the get_/set_ methods of this class.
		Elrevia.Eco.UmlRt.IClassifier IClassifierCollection.this[int Index] { get => get_Item(Index); }
		/// <summary>
		/// The count comes from the base element list.
		/// </summary>
		int IClassifierCollection.Count { get => get_Count(); }
		#region IModelElementCollection
		/// <summary />
		public Elrevia.Eco.UmlRt.IClassifier get_Item(int Index)
		{
			return this[Index];
		}

		/// <summary />
		public Elrevia.Eco.UmlRt.IClassifier GetItemByName(string Name)
		{
			// Name lookup here uses the expression name, the same key used by
			// get_ItemsByExpressionName.
			return get_ItemsByExpressionName(Name);
		}
		#endregion

		#region Private methods
		private TBoldClassTypeInfo GetItemAt(int Index)
		{
			// Items that are not TBoldClassTypeInfo come back as null because of the as-cast.
			return BaseGetItem(Index) as TBoldClassTypeInfo;
		}

		private TBoldClassTypeInfo FindItemByExpressionName([In] String ExpressionName)
		{
			// Returns null when no element with that expression name is a TBoldClassTypeInfo.
			return BaseGetItemByExpressionName(ExpressionName) as TBoldClassTypeInfo;
		}
		#endregion

		#region ModelElementCollection
        public int get_Count()
        {
            return base.Count;
        }
		#endregion


		#region Public methods
		/// <summary />
		[IndexerName("Items")]
		[Browsable(false)]
		public TBoldClassTypeInfo this[int index]
		{
			get
			{
				// Typed access used by the constructor and the interface indexer alike.
				return GetItemAt(index);
			}
		}

		/// <summary />
		public TBoldClassTypeInfo get_ItemsByExpressionName([In] string ExpressionName)
		{
			return FindItemByExpressionName(ExpressionName);
		}
		#endregion

	}
}
