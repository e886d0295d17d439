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
			TMoldMember __result = BaseGetItem( index) as TMoldMember;
			
			return __result;
			}			// GetItem
		

		/// <summary>
		/// Returns null when the named element is not a TMoldMember.
		/// </summary>
		protected TMoldMember GetItemByName([In] System.String name)
			{
			TMoldMember __result = BaseGetItemByName( name) as TMoldMember;
			
			return __result;
			}			// GetItemByName
		

		[IndexerName("Items")]
		[Browsable(false)]
		public TMoldMember this[int index]
			{
			get
				{
				TMoldMember __result = GetItem( index);
				
				return __result;
				}
			}
		

		[SpecialName]
		public TMoldMember get_ItemsByName([In] System.String name)
			{
			TMoldMember __result = GetItemByName( name);
			
			return __result;
			}			// get_ItemsByName
		

		static TMoldMemberList()
			{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Eco.Internal.Units.BoldMeta).TypeHandle);
			}
		}

	[TUnitName("Elrevia.Eco.Internal.BoldMeta")]
	public class TMoldAttributeList : TMoldElementList
		{

		/// <summary>
		/// Entries of another type come back as null.
		/// </summary>
		private TMoldAttribute GetAttributeAt(int index)
			{
			TMoldAttribute __result = BaseGetItem( index) as TMoldAttribute;
			
			return __result;
			}			// GetAttributeAt
		

		[IndexerName("Items")]
		[Browsable(false)]
		public TMoldAttribute this[int index]
			{
			get
				{
				TMoldAttribute __result = GetAttributeAt(index);
				
				return __result;
				}
			}
		

		static TMoldAttributeList()
			{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Eco.Internal.Units.BoldMeta).TypeHandle);
			}
		}

}
