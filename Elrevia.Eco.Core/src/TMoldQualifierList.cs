/*
 * Keeps model elements in an ArrayList inside TMoldElementList, which typed lists such as the
 * qualifier list read through BaseGetItem. A TMoldQualifier registers itself with its owning role
 * when it is built: the constructor stores the role first, then adds itself to that role's
 * Qualifiers, and it takes its model from the role. The list accepts any element and any number of
 * duplicates; typing is applied only when reading.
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
	[TUnitName("Elrevia.Eco.Internal.BoldMeta")]
	public class TMoldQualifierList : TMoldElementList
		{

		/// <summary>
		/// as returns null for a stored element that is not a qualifier.
		/// </summary>
		private TMoldQualifier GetQualifierAt(int index)
			{
			return BaseGetItem( index) as TMoldQualifier;
			}			// GetQualifierAt
		

		[IndexerName("Items")]
		[Browsable(false)]
		public TMoldQualifier this[int index]
			{
			get
				{
				return GetQualifierAt(index);
				}
			}
		

		static TMoldQualifierList()
			{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Eco.Internal.Units.BoldMeta).TypeHandle);
			}
		}

	[TUnitName("Elrevia.Eco.Internal.BoldMeta")]
	public partial class TMoldElementList
		{

		/// <summary>
		/// Insertion-ordered store, read by BaseGetItem and Count.
		/// </summary>
		private ArrayList elements;
		/// <summary>
		/// Throws ArgumentOutOfRangeException outside 0 to Count-1; an entry that is not a
		/// TMoldElement comes back as null.
		/// </summary>
		protected TMoldElement BaseGetItem(int index)
			{
			return elements[index] as TMoldElement;
			}			// GetItem
		

		public TMoldElementList() 
			{

			elements = new ArrayList();
			}			// Create
		

		[Browsable(false)]
		public int Count
			{
			get
				{
				return elements.Count;
				}
			}
		

		/// <summary>
		/// There is no null or duplicate check: ArrayList accepts both, and each Add raises Count
		/// by one.
		/// </summary>
		public void Add(TMoldElement MoldElement)
			{
			elements.Add( MoldElement);
			}			// Add
		

		public void Free()
			{
			TObjectHelper.Free( this);
			}

		/// <summary>
		/// Used only as the Self parameter type of the static members below, which forward to
		/// TObjectHelper.
		/// </summary>
		public class MoldElementListHandle : ClassReference {}

		[return: TAliasTypeAttribute(typeof(ClassReference))]
		public ClassReference ClassType()
			{
			return TObjectHelper.ClassType( this);
			}

		[TMethodAttribute((uint) 4)]
		static public System.String ClassName(TMoldElementList.MoldElementListHandle Self)
			{
			return TObjectHelper.ClassName( Self);
			}

		[TMethodAttribute((uint) 4)]
		static public System.Boolean ClassNameIs(TMoldElementList.MoldElementListHandle Self, [In] System.String Name)
			{
			return TObjectHelper.ClassNameIs( Self, Name);
			}

		[TMethodAttribute((uint) 4)]
		[return: TAliasTypeAttribute(typeof(ClassReference))]
		static public ClassReference ClassParent(TMoldElementList.MoldElementListHandle Self)
			{
			return TObjectHelper.ClassParent( Self);
			}

		[TMethodAttribute((uint) 4)]
		static public Type ClassInfo(TMoldElementList.MoldElementListHandle Self)
			{
			return TObjectHelper.ClassInfo( Self);
			}

		[TMethodAttribute((uint) 4)]
		static public System.Boolean InheritsFrom(TMoldElementList.MoldElementListHandle Self, ClassReference AClass)
			{
			return TObjectHelper.InheritsFrom( Self, AClass);
			}

		[TMethodAttribute((uint) 4)]
		static public MemberInfo MethodAddress(TMoldElementList.MoldElementListHandle Self, [In] System.String AName)
			{
			return TObjectHelper.MethodAddress( Self, AName);
			}

		[TMethodAttribute((uint) 4)]
		static public System.String MethodName(TMoldElementList.MoldElementListHandle Self, MemberInfo ACode)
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

		static TMoldElementList()
			{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Eco.Internal.Units.BoldMeta).TypeHandle);
			}
		}

	[TUnitName("Elrevia.Eco.Internal.BoldMeta")]
	public class TMoldQualifier : TMoldElement
		{

		private TMoldRole ownerRole;
		/// <summary>
		/// A qualifier has no model of its own; it uses its role's model, so MoldRole must be set.
		/// </summary>
		protected override TMoldModel GetModel()
			{
			return MoldRole.Model;
			}			// GetModel
		

		/// <summary>
		/// Qualifiers report the UML class name "Attribute".
		/// </summary>
		protected override System.String GetUMLClassName()
			{
			return "Attribute";
			}			// GetUMLClassName
		

		/// <summary>
		/// Order matters here: ownerRole is set before the Add, because MoldRole reads it. A null
		/// Parent throws NullReferenceException at that Add.
		/// </summary>
		public TMoldQualifier(TMoldRole Parent, [In] System.String Name) : base(Name)
			{

			ownerRole = Parent;
			MoldRole.Qualifiers.Add( this);
			}			// Create
		

		[Browsable(false)]
		public TMoldRole MoldRole
			{
			get
				{
				return ownerRole;
				}
			}
		

		/// <summary>
		/// Runs the BoldMeta unit type's class constructor before this class's statics are used.
		/// </summary>
		static TMoldQualifier()
			{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Eco.Internal.Units.BoldMeta).TypeHandle);
			}
		}

}
