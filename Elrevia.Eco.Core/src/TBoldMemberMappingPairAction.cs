using Elrevia.Eco.Persistence.ORMapping;

namespace Elrevia.Eco.Internal
{
	/// <summary>
	/// Called for a feature of the old mapping and its counterpart in the new one, with the
	/// classes that hold them.
	/// </summary>
	public delegate void TBoldMemberMappingPairAction(ClassDefinition SrcCls, ClassDefinition DestCls, StructuralFeatureDefinition OldMm, StructuralFeatureDefinition NewMm, object UserInfo);

	/// <summary>
	/// Handler given the database before the system's database types are set up.
	/// </summary>
	public delegate void TBoldPreInitializeBoldDbType(Elrevia.Eco.Persistence.Connection.IDatabase Database);
}
