namespace Elrevia.Eco.UmlRt
{
	/// <summary>
	/// The Eco-specific part of a structural feature: attribute or association end.
	/// </summary>
	public interface IEcoStructuralFeature
	{
		int IndexInAllStructuralFeatures { get; }
		bool IsStoredInObject { get; }
		bool Persistent { get; }
		bool IsDelayedFetch { get; }
		string DerivationOcl { get; }
		SaveAction SaveAction { get; }
		bool IsDerived { get; }
		bool IsReverseDerived { get; }
		int LoopbackIndex { get; }
		bool CanHaveOldValue { get; }
		bool EncouragesOptimisticLockingOnDeletedOnly { get; }
	}
}
