using System;
using Elrevia.Eco.UmlRt;

namespace Elrevia.Eco.Internal
{
	/// <summary>
	/// Common base of the attribute mappers that take their columns and value conversion from an
	/// attribute mapping of the database configuration.
	/// </summary>
	public abstract class TBoldAbstractGenericAttributeMapper : TBoldMemberPersistenceMapper
	{
		public TBoldAbstractGenericAttributeMapper(TMoldMember moldMember, TMoldClass moldClass, TBoldObjectPersistenceMapper Owner, int MemberIndex, IStructuralFeature StructuralFeature) :
				base(moldMember, moldClass, Owner, MemberIndex, StructuralFeature)
		{
		}
	}
}
