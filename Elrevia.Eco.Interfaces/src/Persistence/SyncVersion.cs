using System;

namespace Elrevia.Eco.Persistence
{
	/// <summary>
	/// Stores information so that transactions can be
	/// rolled forward correctly by <see cref="ITransactionHandling.BeginTransaction(IndependentTransactionMode,TransactionIsolationLevel,SyncVersionCollection)" version="3.2" />.
	/// </summary>
	[Serializable]
	public sealed class SyncVersion
	{
		/// <summary>
		/// Creates a new SyncVersion.
		/// </summary>
		/// <param name="version">The version number of the data.</param>
		/// <param name="guid">The Guid that identifies the data store.</param>
		/// <remarks>The Guid identifies the data store in which the version
		/// number exists. All the versions numbers stored in the database
		/// occupy a single name space</remarks>
		public SyncVersion(int version, Guid guid)
		{
			// Neither value is validated; a negative version is taken to mean none or invalid.
			m_Version = version;
			m_Guid = guid;
		}

		/// <summary>
		/// The version number of the data in the data store. A
		/// negative value indicates that there is no version
		/// specified, or that there is a problem with the value.
		/// </summary>
		/// <value>The version number.</value>
		/// <seealso cref="SyncVersion.None"/>
		public int Version
		{
			get
			{
				return m_Version;
			}
		}

		/// <summary>
		/// The Guid that identifies the data store in which the
		/// version number exists.
		/// </summary>
		/// <value>The Guid of the data store.</value>
		/// <seealso cref="SyncVersion.None"/>
		public Guid Guid
		{
			get
			{
				return m_Guid;
			}
		}

		/// <summary>
		/// Use this value if you want to
		/// <see cref="ITransactionHandling.BeginTransaction(IndependentTransactionMode,TransactionIsolationLevel,SyncVersionCollection)" version="3.2"/>
		/// to behave just like old <c>BeginTransaction</c> methods.
		/// </summary>
		/// <value>An integer value that is always less than zero.</value>
		public static SyncVersion None
		{
			get
			{
				return m_None;
			}
		}

		#region Private members

		readonly int m_Version;
		readonly Guid m_Guid;

		/// <summary>
		/// A single shared instance with version -1 and an empty Guid.
		/// </summary>
		static readonly SyncVersion m_None = new SyncVersion(-1, Guid.Empty);

		#endregion
	}
}
