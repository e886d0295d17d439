/*
 * Typed read-only views over the base element lists. Each indexer fetches the stored element by
 * position and casts it with as, so an entry of another type reads as null rather than throwing.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Runtime.CompilerServices;

using Elrevia.Delphi;
using Elrevia.Delphi.Units;
using Elrevia.Delphi.Exceptions;
using Elrevia.Eco.Internal.Units;
namespace Elrevia.Eco.Internal
{
	[TUnitName("Elrevia.Eco.Internal.BoldMeta")]
	public class TMoldMemberList : TMoldNamedElementList
		{

		protected TMoldMember GetItem(int index)
			{
			return BaseGetItem( index) as TMoldMember;
			}			// GetItem
		

		/// <summary>
		/// The name lookup is done by the base class; a match that is not a TMoldMember comes back
		/// as null.
		/// </summary>
		protected TMoldMember GetItemByName([In] System.String name)
			{
			return BaseGetItemByName( name) as TMoldMember;
			}			// GetItemByName
		

		[IndexerName("Items")]
		[Browsable(false)]
		public TMoldMember this[int index]
			{
			get
				{
				return GetItem( index);
				}
			}
		

		[SpecialName]
		public TMoldMember get_ItemsByName([In] System.String name)
			{
			return GetItemByName( name);
			}			// get_ItemsByName
		

		/// <summary>
		/// Both classes here run the BoldMeta unit type's class constructor before their statics
		/// are used.
		/// </summary>
		static TMoldMemberList()
			{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Eco.Internal.Units.BoldMeta).TypeHandle);
			}
		}

	[TUnitName("Elrevia.Eco.Internal.BoldMeta")]
	public class TMoldAttributeList : TMoldElementList
		{

		/// <summary>
		/// An out-of-range index throws from the base list's ArrayList; a stored element that is
		/// not an attribute comes back as null.
		/// </summary>
		private TMoldAttribute GetAttributeAt(int index)
			{
			return BaseGetItem( index) as TMoldAttribute;
			}			// GetAttributeAt
		

		[IndexerName("Items")]
		[Browsable(false)]
		public TMoldAttribute this[int index]
			{
			get
				{
				return GetAttributeAt(index);
				}
			}
		

		static TMoldAttributeList()
			{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Eco.Internal.Units.BoldMeta).TypeHandle);
			}
		}

}
