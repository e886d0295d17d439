using Elrevia.Eco.UmlRt;
using Elrevia.Eco.DataRepresentation;
using Elrevia.Eco.Services;

namespace Elrevia.Eco.Internal.DefaultImpl
{
	/// <summary>
	/// To be used as return value of <see cref="ISubstantiate.CreateCommitBlock"/>.
	/// </summary>
	public class CommitBlock
	{
		/// <summary>
		/// Both blocks are held by reference exactly as given; neither is copied or checked for
		/// null.
		/// </summary>
		Datablock m_Changes;
		Datablock m_OldValues;

		/// <summary>
		/// The constructor to use when a commit block is created.
		/// </summary>
		/// <param name="changes">
		/// Changes as per <see cref="Changes"/>.
		/// </param>
		/// <param name="oldValues">
		/// Old values as per <see cref="OldValues"/>.
		/// </param>
		public CommitBlock(Datablock changes, Datablock oldValues)
		{
			// Changes and old values are expected to cover the same objects; the pairing is not
			// checked here.
			m_Changes = changes;
			m_OldValues = oldValues;
		}

		/// <summary>
		/// Changes(committed transient changes) of this commit block.
		/// </summary>
		/// <value>Changes.</value>
		public Datablock Changes
		{
			get {return m_Changes;}
		}

		/// <summary>
		/// Old values(original value of changed members) of this commit block.
		/// </summary>
		/// <value>Old values.</value>
		public Datablock OldValues
		{
			get {return m_OldValues;}
		}
	}
}
