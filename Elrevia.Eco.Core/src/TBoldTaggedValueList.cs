/*
 * Holds tag/value definitions in two views over the same objects: an ArrayList in insertion order
 * for index access, and a Hashtable keyed by the bare tag for lookup. Add builds each
 * TBoldTaggedValueDefinition and puts it in both. Each definition reports its tag with "Eco." in
 * front, and GetItemByTag strips that prefix again, so the stored key and the visible tag differ
 * by exactly those four characters. Both classes make the unit type's class constructor run before
 * their own statics are used.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Collections;
using System.ComponentModel;
using System.Runtime.CompilerServices;

using Elrevia.Delphi;
using Elrevia.Delphi.Units;
using Elrevia.Delphi.Exceptions;
using Elrevia.Eco.Internal.Units;
namespace Elrevia.Eco.Internal
{
	/// <summary>Implements Tag/Value pairs that evolve to umlrt ITaggedValues
	/// Contains a collection of TBoldTaggedValueDefinition</summary>
	[TUnitName("Elrevia.Eco.Internal.BoldTaggedValueList")]
	public partial class TBoldTaggedValueList : Elrevia.Eco.UmlRt.ITaggedValueCollection
		{
		// Interface members over the get_/set_ methods of this class.
		Elrevia.Eco.UmlRt.ITaggedValue Elrevia.Eco.UmlRt.ITaggedValueCollection.this[int index] { get => get_Item(index); }
		/// <summary>
		/// Count comes from the ArrayList, so an Add with a tag that is already present still
		/// raises it, even though the Hashtable keeps one entry per tag.
		/// </summary>
		int Elrevia.Eco.UmlRt.ITaggedValueCollection.Count { get => get_Count(); }

		/// <summary>
		/// Every definition, in the order Add received it; get_Item and get_Count read this list.
		/// </summary>
		internal ArrayList taggedValues;
		/// <summary>
		/// Maps the bare tag (without "Eco.") to its definition; a later Add with the same tag
		/// replaces the earlier entry here.
		/// </summary>
		internal Hashtable definitionsByTag;
		/// <summary>
		/// Looks up by the tag as get_Tag reports it: "Eco.Persistence" loses its four-character
		/// prefix and finds the entry added as "Persistence". The prefix test is case-sensitive, so
		/// "eco.Persistence" returns null. A tag without the prefix, or an unknown bare tag, also
		/// returns null, because the Hashtable indexer gives null for a missing key. A null tag
		/// throws NullReferenceException at StartsWith.
		/// </summary>
		public Elrevia.Eco.UmlRt.ITaggedValue GetItemByTag(System.String tag)
			{
			Elrevia.Eco.UmlRt.ITaggedValue __result;
			if ((tag.StartsWith("Eco.")) )
				{
				__result = (TBoldTaggedValueDefinition) (definitionsByTag[tag.Substring("Eco.".Length)]);
				}
			else
				{
				__result = null;
				}
			
			return __result;
			}			// GetItemByTag
		

		/// <summary>Get taggedvalue via index</summary>
		public Elrevia.Eco.UmlRt.ITaggedValue get_Item(int index)
			{
			// The index must be 0 to Count-1; otherwise the ArrayList throws
			// ArgumentOutOfRangeException.
			return (TBoldTaggedValueDefinition) (taggedValues[index]);
			}			// get_Item
		

		/// <summary>The number of items in this collection</summary>
		public int get_Count()
			{
			return taggedValues.Count;
			}			// get_Count
		

		/// <summary>main constructor</summary>
		public TBoldTaggedValueList() 
			{

			taggedValues = new ArrayList(1);
			definitionsByTag = new Hashtable();
			}			// Create
		

		/// <summary>Adds a default tagvalue to this list.
		/// </summary>
		public void Add([In] System.String TypeName, [In] System.String Tag, [In] System.String DefaultValue)
			{
			TBoldTaggedValueDefinition TVD;

			TVD = new TBoldTaggedValueDefinition( TypeName, Tag,  DefaultValue );
			taggedValues.Add( TVD );
			// The entry is keyed by the bare Tag, which is what GetItemByTag looks up after
			// removing "Eco.", so the pair round-trips: Add("String", "Foo", "x") is found by
			// GetItemByTag("Eco.Foo"), whose Tag reads "Eco.Foo".
			definitionsByTag[Tag] = TVD;
			}			// Add
		

		/// <summary>
		/// Free, ClassType and the static class-level members below pass this instance or the
		/// factory reference straight to TObjectHelper.
		/// </summary>
		public void Free()
			{
			TObjectHelper.Free( this);
			}

		/// <summary>
		/// Used only as the type of the Self parameter of the static members that follow.
		/// </summary>
		public class TBoldTaggedValueListFactory : ClassReference {}

		[return: TAliasTypeAttribute(typeof(ClassReference))]
		public ClassReference ClassType()
			{
			return TObjectHelper.ClassType( this);
			}

		[TMethodAttribute((uint) 4)]
		static public System.String ClassName(TBoldTaggedValueList.TBoldTaggedValueListFactory Self)
			{
			return TObjectHelper.ClassName( Self);
			}

		[TMethodAttribute((uint) 4)]
		static public System.Boolean ClassNameIs(TBoldTaggedValueList.TBoldTaggedValueListFactory Self, [In] System.String Name)
			{
			return TObjectHelper.ClassNameIs( Self, Name);
			}

		[TMethodAttribute((uint) 4)]
		[return: TAliasTypeAttribute(typeof(ClassReference))]
		static public ClassReference ClassParent(TBoldTaggedValueList.TBoldTaggedValueListFactory Self)
			{
			return TObjectHelper.ClassParent( Self);
			}

		[TMethodAttribute((uint) 4)]
		static public Type ClassInfo(TBoldTaggedValueList.TBoldTaggedValueListFactory Self)
			{
			return TObjectHelper.ClassInfo( Self);
			}

		[TMethodAttribute((uint) 4)]
		static public System.Boolean InheritsFrom(TBoldTaggedValueList.TBoldTaggedValueListFactory Self, ClassReference AClass)
			{
			return TObjectHelper.InheritsFrom( Self, AClass);
			}

		[TMethodAttribute((uint) 4)]
		static public MemberInfo MethodAddress(TBoldTaggedValueList.TBoldTaggedValueListFactory Self, [In] System.String AName)
			{
			return TObjectHelper.MethodAddress( Self, AName);
			}

		[TMethodAttribute((uint) 4)]
		static public System.String MethodName(TBoldTaggedValueList.TBoldTaggedValueListFactory Self, MemberInfo ACode)
			{
			return TObjectHelper.MethodName( Self, ACode);
			}

		public System.Object FieldAddress([In] System.String AName)
			{
			return TObjectHelper.FieldAddress( this, AName);
			}

		public void Dispatch(ref Object Message)
			{
			TObjectHelper.Dispatch( this, ref Message);
			}

		/// <summary>
		/// Runs the class constructor of the BoldTaggedValueList unit type before this class's
		/// statics are touched; RunClassConstructor does nothing if that constructor has already
		/// run.
		/// </summary>
		static TBoldTaggedValueList()
			{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Eco.Internal.Units.BoldTaggedValueList).TypeHandle);
			}
		}

	/// <summary>Implements TagValue pairs.
	/// Implements the ITaggedValue layer.
	/// The Tag is returned prepended with Eco.</summary>
	[TUnitName("Elrevia.Eco.Internal.BoldTaggedValueList")]
	public partial class TBoldTaggedValueDefinition : Elrevia.Eco.UmlRt.ITaggedValue
		{
		// Interface members over the get_/set_ methods of this class.
		System.String Elrevia.Eco.UmlRt.ITaggedValue.Value { get => get_Value(); }
		/// <summary>
		/// Maps to get_Tag, so interface callers always see the "Eco."-prefixed form and never the
		/// stored tagName.
		/// </summary>
		System.String Elrevia.Eco.UmlRt.ITaggedValue.Tag { get => get_Tag(); }

		/// <summary>
		/// Stored without the prefix; get_Tag adds it on every read.
		/// </summary>
		internal System.String tagName;
		/// <summary>
		/// Set once by the constructor and returned as the value; no member here changes it.
		/// </summary>
		internal System.String defaultValue;
		internal System.String typeName;
		/// <summary>
		/// The tagged value's value is the default given at construction, so every reader sees that
		/// same string.
		/// </summary>
		public System.String get_Value()
			{
			return defaultValue;
			}			// get_Value
		

		/// <summary>returns tag prefixed with Eco.</summary>
		public System.String get_Tag()
			{
			// A null tagName yields just "Eco.", because string concatenation treats null as
			// empty.
			return "Eco." + tagName;
			}			// get_Tag
		

		/// <summary>main constructor</summary>
		public TBoldTaggedValueDefinition([In] System.String TypeName, [In] System.String Tag, [In] System.String DefaultValue) 
			{

			// Tag is kept bare; the list uses the same bare string as its Hashtable key.
			tagName = Tag;
			typeName = TypeName;
			defaultValue = DefaultValue;
			}			// Create
		

		/// <summary>The defaultvalue for this taggedvalue</summary>
		[Browsable(false)]
		public System.String DefaultValue
			{
			get
				{
				return get_Value();
				}
			}
		

		/// <summary>This taggedvalue's type name.</summary>
		[Browsable(false)]
		public System.String TypeName
			{
			get
				{
				return typeName;
				}
			}
		

		public void Free()
			{
			TObjectHelper.Free( this);
			}

		public class TBoldTaggedValueDefinitionFactory : ClassReference {}

		[return: TAliasTypeAttribute(typeof(ClassReference))]
		public ClassReference ClassType()
			{
			return TObjectHelper.ClassType( this);
			}

		[TMethodAttribute((uint) 4)]
		static public System.String ClassName(TBoldTaggedValueDefinition.TBoldTaggedValueDefinitionFactory Self)
			{
			return TObjectHelper.ClassName( Self);
			}

		[TMethodAttribute((uint) 4)]
		static public System.Boolean ClassNameIs(TBoldTaggedValueDefinition.TBoldTaggedValueDefinitionFactory Self, [In] System.String Name)
			{
			return TObjectHelper.ClassNameIs( Self, Name);
			}

		[TMethodAttribute((uint) 4)]
		[return: TAliasTypeAttribute(typeof(ClassReference))]
		static public ClassReference ClassParent(TBoldTaggedValueDefinition.TBoldTaggedValueDefinitionFactory Self)
			{
			return TObjectHelper.ClassParent( Self);
			}

		[TMethodAttribute((uint) 4)]
		static public Type ClassInfo(TBoldTaggedValueDefinition.TBoldTaggedValueDefinitionFactory Self)
			{
			return TObjectHelper.ClassInfo( Self);
			}

		[TMethodAttribute((uint) 4)]
		static public System.Boolean InheritsFrom(TBoldTaggedValueDefinition.TBoldTaggedValueDefinitionFactory Self, ClassReference AClass)
			{
			return TObjectHelper.InheritsFrom( Self, AClass);
			}

		[TMethodAttribute((uint) 4)]
		static public MemberInfo MethodAddress(TBoldTaggedValueDefinition.TBoldTaggedValueDefinitionFactory Self, [In] System.String AName)
			{
			return TObjectHelper.MethodAddress( Self, AName);
			}

		[TMethodAttribute((uint) 4)]
		static public System.String MethodName(TBoldTaggedValueDefinition.TBoldTaggedValueDefinitionFactory Self, MemberInfo ACode)
			{
			return TObjectHelper.MethodName( Self, ACode);
			}

		public System.Object FieldAddress([In] System.String AName)
			{
			return TObjectHelper.FieldAddress( this, AName);
			}

		public void Dispatch(ref Object Message)
			{
			TObjectHelper.Dispatch( this, ref Message);
			}

		/// <summary>
		/// Runs the same unit type as the list class does, so whichever class is touched first
		/// triggers it.
		/// </summary>
		static TBoldTaggedValueDefinition()
			{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Eco.Internal.Units.BoldTaggedValueList).TypeHandle);
			}
		}

}
