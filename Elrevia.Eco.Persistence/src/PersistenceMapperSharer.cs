using System;
using System.Collections;
using System.Threading;

using Elrevia.Eco.Persistence.Configuration;
using Elrevia.Eco.Persistence.Connection;
using Elrevia.Eco.Internal;
using Elrevia.Eco.Internal.DefaultImpl;
using System.ComponentModel;
using System.ComponentModel.Design;
using Elrevia.Eco.Persistence.ORMapping;
using Elrevia.Eco.DataRepresentation;

using Elrevia.Data.Common;

using System.Data;
using System.Data.SqlClient;
using Elrevia.Eco.Services;
using Elrevia.Eco.DesignTimeAttributes;
using Elrevia.Eco.Globalization;


namespace Elrevia.Eco.Persistence
{
	/// <summary>
	/// Base class for persistence mappers that store objects in a database.
	/// </summary>
	public abstract class PersistenceMapperDb : PersistenceMapper
	{
	    #region DesigntimeStuff

        [BrowsableAttribute(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Obsolete("Active property is obsolete. Setting or getting this property has no effect. Please remove code line.")]
        public bool Active
        {
            set
            {
            }
        }

        #endregion


		#region Connection Pooling Implementation
		
		/// <summary>
		/// This counts the adapters handed out and not yet returned. While it is above zero, every
		/// EnsureNotActive setter throws.
		/// </summary>
		private int referenceCount;
		private IPersistenceMapperWithIDatabase persistenceMapperWithIDatabase;
	    private ITypeSystemService typeSystemService;

		
		protected internal abstract IDatabase MakeDatabase();
		
		protected internal abstract void ReturnDatabase(IDatabase database);
		
		internal ITypeSystemService TypeSystemService
		{
			get { return typeSystemService;}
		}

		#endregion


		protected IPersistenceHandleDbImpl PersistenceHandleDb
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get { return persistenceHandleDb; }
		}

		protected void EnsureNotActive() 
		{
			if (referenceCount > 0)
				throw new InvalidOperationException(ResManager.GetString(typeof(PersistenceMapperDb), "sNoValueChangeOnActivePersistenceMapper"));
		}

        /// <summary>
        /// The default is zero ticks; the value is passed unchanged to the handle when a runtime
        /// mapper is built.
        /// </summary>
        private TimeSpan versionGranularity = TimeSpan.FromTicks(0);
		private SqlDatabaseConfig sqlDatabaseConfig;
	    private IORMappingProvider runTimeMappingProvider;
        private IORMappingProvider effectiveRunTimeMappingProvider;
        private IORMappingProvider oldMappingProvider;
        private IORMappingProvider effectiveOldMappingProvider;
        private IORMappingProvider newMappingProvider;
        private IORMappingProvider effectiveNewMappingProvider;
        
        

		/// <summary>
		/// This is passed to the handle together with VersionGranularity when the runtime mapper is
		/// built. Changing it later has no effect on a mapper that already exists.
		/// </summary>
		private GetDateTimeDelegate onGetCurrentTime = null;		
		private readonly SyncHandler syncHandler;
		private readonly ConnectionPool pool;
		private IPersistenceHandleDbImpl persistenceHandleDb;

		/// <summary>
		/// Sets up what every database mapper needs: the sync handler, the connection pool, the
		/// persistence implementation from the core, the database settings and the default
		/// mapping providers used when none is set.
		/// </summary>
		protected PersistenceMapperDb()
		{
			syncHandler = new SyncHandler();
			pool = new ConnectionPool(this);
			persistenceHandleDb = CoreGate.CreatePersistenceHandleDbImpl();
			sqlDatabaseConfig = new SqlDatabaseConfig();
			effectiveRunTimeMappingProvider = new DefaultORMappingBuilder();
			effectiveOldMappingProvider = new DefaultORMappingBuilder();
			effectiveNewMappingProvider = new DefaultORMappingBuilder();
		}

	    internal SyncHandler SyncHandler
	    {
	        get
	        {
	            return this.syncHandler;
	        }
	    }

		internal ConnectionPool ConnectionPool
		{
			get { return pool; }
		}

        /// <summary>
        /// Holds the runtime Mapper. The run time Mapper is implementing a 
        /// database to object mapping algorithm.
        /// </summary>
        [LocalizableCategory("sCategoryMapping"), LocalizableDescription("sPropertyRunTimeMappingProvider"), DefaultValue(null)]
	    public IORMappingProvider RunTimeMappingProvider
	    {
	        get
	        {
	            return runTimeMappingProvider;
	        }
	        set
	        {
	            EnsureNotActive();
	            runTimeMappingProvider = value;
	        }
	    }

        /// <summary>
        /// Return the set runtimeMappingProvider. If none was set, this returns the default
        /// runTime Mapper.
        /// </summary>
        [Browsable(false)]
	    public IORMappingProvider EffectiveRunTimeMappingProvider
	    {
	        get
	        {
	            // Falls back to the default provider made in the constructor when nothing is set.
	            if (RunTimeMappingProvider == null)
	                return effectiveRunTimeMappingProvider;
	            else
	                return RunTimeMappingProvider;
	        }
	    }

        /// <summary>
        /// holds the old mapper. It is used to convert the old mapping-information 
        /// to the mapping in the database at database evolution and to set up lookup 
        /// tables for synchronization.
        /// </summary>
        [LocalizableCategory("sCategoryMapping"), LocalizableDescription("sPropertyOldMappingProvider"), DefaultValue(null)]
	    public IORMappingProvider OldMappingProvider
	    {
	        get
	        {
	            return oldMappingProvider;
	        }
	        set
	        {
	            EnsureNotActive();
	            oldMappingProvider = value;
	        }
	    }

        /// <summary>
        /// Returns the current old mapping. If the oldMappingProvider is not set, the default old
        /// mapping is returned.
        /// </summary>
        [Browsable(false)]
        public IORMappingProvider EffectiveOldMappingProvider
	    {
	        get
	        {
	            if (OldMappingProvider == null)
	                return effectiveOldMappingProvider;
	            else
	                return OldMappingProvider;
	        }
	    }

        
        /// <summary>
        /// Holds the newMapper. It holds the new mapping and is used for database
        /// evolution. 
        /// </summary>
        [LocalizableCategory("sCategoryMapping"), LocalizableDescription("sPropertyNewMappingProvider"), DefaultValue(null)]
	    public IORMappingProvider NewMappingProvider
	    {
	        get
	        {
	            return newMappingProvider;
	        }
	        set
	        {
	            EnsureNotActive();
	            newMappingProvider = value;
	        }
	    }

        /// <summary>
        /// return the new mapping. If none was set, the default new mapping is
        /// returned.
        /// </summary>
        [Browsable(false)]
        public IORMappingProvider EffectiveNewMappingProvider
	    {
	        get
	        {
	            if (NewMappingProvider == null)
	                return effectiveNewMappingProvider;
	            else
	                return NewMappingProvider;
	        }
	    }

        
        /// <summary>
        /// Creates all tables, keys and indexes needed to store the EcoObjects described by the PersistenceState in the database.
        /// </summary>
        /// <param name="typeSystemService">typeSystemService to use</param>
        public void CreateDataBaseSchema(ITypeSystemService typeSystemService)
        {
            // The default clean-PS configuration is built with false, which per the overload's doc
            // means the clean-PS tables are created as well.
            CreateDataBaseSchema(typeSystemService, new DefaultCleanPsConfig(false));
        }

		/// <summary>
		/// Simulates a call to the method CreateDataBaseSchema and returns a StringCollection 
		/// including the SQL-statements, which would create tables and keys. The statement will
		/// not be executed on the database.
		/// </summary>
		/// <param name="typeSystemService"></param>
		/// <returns>StringCollection including the SQL statements to create tables and keys</returns>
        public System.Collections.Specialized.StringCollection CreateSchemaScript(ITypeSystemService typeSystemService)
		{
            return this.PersistenceHandleDb.CreateSchemaScript(typeSystemService, this.SqlDatabaseConfig, this.EffectiveNewMappingProvider, this.EffectiveOldMappingProvider);
		}
        
        /// <summary>
        /// creates only the tables needed for cleanPS when the flag tableNotExistsInDBAlready is
        /// set to <code>false</code>.
        /// </summary>
        /// <param name="typeSystemService">typeSystemService to use</param>
        /// <param name="configureCleanPS">configureCleanPS to use</param>
        public void CreateDataBaseSchema(ITypeSystemService typeSystemService, IConfigureCleanPS configureCleanPS)
        {
            if (configureCleanPS == null)
                throw new ArgumentNullException("configureCleanPS");
            if (typeSystemService == null)
                throw new ArgumentNullException("typeSystemService");

            IDatabase db = null;
            try
            {
                // Schema work needs an exclusive connection, so this throws if any pooled
                // connection is currently handed out, including ones held by active mappers.
                db = pool.RetrieveDatabaseConnection(true);
                this.PersistenceHandleDb.CreateDataBaseSchema(typeSystemService, db, this.SqlDatabaseConfig, this.EffectiveNewMappingProvider, this.EffectiveOldMappingProvider, configureCleanPS);
            }
            finally
            {
                // The connection is closed before it goes back to the pool, so the next user
                // reopens it; RetrieveDatabaseConnection opens any connection that is not
                // connected.
                if (db != null)
                {
                    db.Close();
                    pool.Return(db);
                }
            }
        }
        
        
        /// <summary>
        /// Saves the mapping defined in the mapping hint DataTable. 
        /// Do not forget to update the database schema using the PersistenceState 
        /// after the mapping has been changed. Otherwise the Mapper will throw
        /// exceptions. 
        /// To be more flexible, the new mapping is not saved when the database
        /// connection is opened, but when this method is called on the live
        /// mapping (it is merged into the hint and vice versa, so there is
        /// no redundant information).
        /// </summary>
        /// <param name="typeSystemService">TypeSystemservice to use</param>
        public void SaveMappingInfo (ITypeSystemService typeSystemService)
        {
            if (typeSystemService == null)
                throw new ArgumentNullException("typeSystemService");
            IDatabase db = null;
            try
            {
                db = pool.RetrieveDatabaseConnection(true);
                // The runtime mapping must be initialized against this database before its Mapping
                // can be read and merged into the stored old mapping; the old provider gets the
                // settings it stores with, as when the schema is created.
                EffectiveRunTimeMappingProvider.Initialize(typeSystemService.TypeSystem, db, SqlDatabaseConfig);
                EffectiveOldMappingProvider.Initialize(null, null, SqlDatabaseConfig);
                EffectiveOldMappingProvider.SaveMappingInfo(db, SqlDatabaseConfig, EffectiveRunTimeMappingProvider.Mapping);
            }
            finally
            {
                if (db != null)
                {
                    db.Close();
                    pool.Return(db);
                }
            }
        }
        
        
        /// <summary>
		/// This Method checks if a table with the given table name exists in the database.
		/// </summary>
		/// <param name="tableName">table name (without prefix) to check</param>
		/// <returns><code>true</code> if table exists in the database, <code>false</code> otherwise.</returns>
		public bool DatabaseHasTable(string tableName)
		{
			IDatabase db = null;
			bool result = false;

			try
			{
				db = pool.RetrieveDatabaseConnection(true);
                // Exactly one match counts as present; zero matches, or several matches from the
                // name filter, give false.
                result = (db.AllTableNames(tableName, false).Count == 1);
			}
			finally
			{
				if (db != null)
				{
					db.Close();
					pool.Return(db);
				}
			}
			return result;
		}
		
		/// <summary>
		/// This method returns the IDBEvolutor which can be used to manually evolutee
		/// a database. Be sure to call ReturnEvolutor when you are done, using the evolutor.
		/// </summary>
		/// <param name="typeSystemService">TypeSystemservice to use</param>
		/// <returns>IDBEvolutor to use for manual evolution</returns>
		public IDBEvolutor GetEvolutor(ITypeSystemService typeSystemService) 
		{
			if (typeSystemService == null)
				throw new ArgumentNullException("typeSystemService");
			IDatabase db = null;
            // On success the connection stays checked out inside the evolutor and must come back
            // through ReturnEvolutor. It is released here only when an exception is thrown.
            try
            {
                db = pool.RetrieveDatabaseConnection(true);
                return this.PersistenceHandleDb.GetEvolutor(typeSystemService, db, this.SqlDatabaseConfig, this.EffectiveNewMappingProvider, this.EffectiveOldMappingProvider);
            }
            catch
            {
                if (db != null)
                {
                    db.Close();
                    pool.Return(db);
                }
                throw;
            }
		}
		
		/// <summary>
		/// Returns the IDbEvolutor that was retrieved via GetEvolutor. Only use this method if you
		/// have called GetEvolutor before.
		/// </summary> 
		/// <param name="evolutor">IDBEvolutor to return</param>
		public void ReturnEvolutor(IDBEvolutor evolutor) 
		{
			if (evolutor == null)
				throw new ArgumentNullException("evolutor");

			// Only the evolutor's database is handed back. If it did not come from this pool,
			// Return throws an ArgumentException.
			IDatabase db = evolutor.Database;
			
			if (db != null) 
			{
				db.Close();
				pool.Return(db);
			}
		}
		
		
		/// <summary>
		/// Holds the SqlDatabaseSettings. 
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[LocalizableCategory("sCategoryPersistence"), LocalizableDescription("sPropertySqlDatabaseConfig")]
		public SqlDatabaseConfig SqlDatabaseConfig
		{
			get { return sqlDatabaseConfig; }
		}

		/// <summary>
		/// Holds the event where the user may pass his own defined OnGetCurrentTime
		/// function to define the timebase for timestamps for lookup tables.
		/// </summary>
		[DefaultValue(null)]
		[LocalizableCategory("sCategoryVersioning")]
		public GetDateTimeDelegate OnGetCurrentTime
		{
			get
			{
				return onGetCurrentTime;
			}
			set
			{
				EnsureNotActive();
				onGetCurrentTime = value;
			}
		}

		/// <summary>
		/// Determines the length of the time intervals used for Version Time conversion.
		/// </summary>
		[LocalizableDescription("sPropertyClockLogGranularity")]
		[LocalizableCategory("sCategoryVersioning")]
		public TimeSpan VersionGranularity
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get { return versionGranularity; }
			set
			{
				EnsureNotActive();
				versionGranularity = value;
			}
		}
		
		// Obsolete Properties
		#region Obsolete Properties

        [Obsolete]
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	    public String ClockLogGranularity
	    {
	        set
	        {
	        }
	    }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Obsolete]
        public bool EvolutionSupport
        {
            set
            {
            }
        }

		#endregion


		// Synchronization stuff
		#region Synchronization

		[LocalizableCategory("sCategorySynchonization"), DefaultValue(false), LocalizableDescription("sPropertySyncActive")] 
		public bool SyncActive
		{
			get { return syncHandler.Active; }
			set
			{
				EnsureNotActive();			
				syncHandler.Active = value;
			}
		}
        
        /// <summary>
        /// The default shown here is only designer metadata; the actual initial value comes from
        /// SyncHandler.
        /// </summary>
        [LocalizableCategory("sCategorySynchonization"), DefaultValue(100000), LocalizableDescription("sPropertyHistoryLength")] 
		public int HistoryLength
		{
			get { return syncHandler.HistoryLength; }
			set
			{
				EnsureNotActive();			
				syncHandler.HistoryLength = value;
			}
        }
        
		#endregion

		/// <summary>
		/// The MaxOpenConnections property is used to specify the upper bound of open
		/// connections to the database and defaults to 1. When two ecospaces want to
		/// connect to the database at the same time and this property is not changed
		/// to 2, the latter one has to wait 'till the database becomes available again.
		/// </summary>
		[LocalizableCategory("sCategoryPooling")]
		[LocalizableDescription("sPropertyMaxOpenConnections")]
		[DefaultValue(1)]
		public int MaxOpenConnections
		{
			get
			{
				return pool.MaxOpenConnections;
			}
			set
			{
				EnsureNotActive();
				// This caps how many connections are checked out at once. Callers beyond it block
				// in RetrieveDatabaseConnection until one is returned.
				pool.MaxOpenConnections = value;
			}
		}

		[LocalizableCategory("sCategoryPooling")]
		[LocalizableDescription("sPropertyMaxOpenConnections")]
		[System.ComponentModel.DefaultValueAttribute(1)]
		public int MaxPoolConnections
		{
			get
			{
				return pool.MaxPoolConnections;
			}
			set
			{
				EnsureNotActive();
				// This caps how many idle connections stay queued for reuse; connections returned
				// beyond it are given back to the owner.
				pool.MaxPoolConnections = value;
			}
		}

		public void CloseConnections(bool force)
		{
			ConnectionPool.CloseConnections(force);
		}

		protected override void Dispose(bool disposing) 
		{
			if (disposing)
				CloseConnections(true);
            
			base.Dispose(disposing);
		}

        
		public override IPersistenceMapper GetPersistenceMapper(ITypeSystemService typeSystemService) 
		{
			lock(this)  
			{
				// The shared mapper is rebuilt only when none exists or the type system instance
				// changes, and a change is allowed only while nothing is checked out.
				if ( (persistenceMapperWithIDatabase == null) || (this.typeSystemService != typeSystemService))
				{
					if (referenceCount > 0)
						throw new InvalidOperationException(ResManager.GetString(typeof(PersistenceMapperDb), "sPersistenceMapperInUseWithOtherTypeSystem"));
					// Both fields are cleared before the rebuild, so a failed build leaves no
					// half-set state and the next call tries again.
					persistenceMapperWithIDatabase = null;
					this.typeSystemService = null;
					IDatabase db = null;
					try
					{
						db = pool.RetrieveDatabaseConnection(true);
						this.typeSystemService = typeSystemService;
						persistenceMapperWithIDatabase = this.PersistenceHandleDb.GetPersistenceMapper(this.typeSystemService, db, this.SqlDatabaseConfig, this.EffectiveRunTimeMappingProvider, this.VersionGranularity, this.OnGetCurrentTime);
					}
					finally
					{
						if (db != null)
						{
							// The connection is not closed here, unlike in the schema methods, so
							// the opened connection is kept in the pool for the adapters' reads.
							pool.Return(db);
						}
					}
				}

				referenceCount++;
				// Every call gives a new adapter wrapping the same shared mapper; each one must be
				// passed to ReturnPersistenceMapper to bring the count down.
				return new PersistenceMapperAdapter(persistenceMapperWithIDatabase, this);
			}
		}

		public override void ReturnPersistenceMapper(IPersistenceMapper persistenceMapper) 
		{
			lock(this)  
			{
				// The argument is ignored and the adapter is not deactivated. Returning more often
				// than acquiring drives the count below zero, which unblocks EnsureNotActive.
				referenceCount --;
				if (referenceCount == 0)
					pool.CloseConnections(false);
			}
		}
	}

	/// <summary>
	/// This class holds the implementation of the IPersistenceMapper interface.
	/// </summary>
	public sealed class PersistenceMapperAdapter : MarshalByRefObject, IPersistenceMapper
	{

        /// <summary>
        /// gets a database from the parent database pool.
        /// </summary>
		private IDatabase OpenDatabase()
		{
			// Non-exclusive, so adapters can share the pool up to MaxOpenConnections, but they
			// block while the pool is exhausted.
			return Owner.ConnectionPool.RetrieveDatabaseConnection(false);
		}
        
        /// <summary>
        /// returns the database to its parent database pool.
        /// </summary>
        /// <param name="db"></param>
		private void ReturnDatabase(IDatabase db)
		{
			Owner.ConnectionPool.Return(db);
		}
        
        /// <summary>
        /// constructor.
        /// </summary>
        /// <param name="persistenceMapperWithIDatabase"></param>
        /// <param name="persistenceMapperDb"></param>
		public PersistenceMapperAdapter(IPersistenceMapperWithIDatabase persistenceMapperWithIDatabase, PersistenceMapperDb persistenceMapperDb)
		{
			Owner = persistenceMapperDb;
			this.persistenceMapper = persistenceMapperWithIDatabase;
		}

        private readonly PersistenceMapperDb Owner = null;

        /// <summary>
        /// persistence mapper with database support
        /// </summary>
        private IPersistenceMapperWithIDatabase persistenceMapper;
        
        /// <summary>
        /// returns the persistence mapper with database support.
        /// </summary>
        /// <exception cref="System.Exception">If the persistence mapper is not initialized.</exception>
	    private IPersistenceMapperWithIDatabase PersistenceMapper
	    {
	        get
	        {
                if (this.persistenceMapper == null)
                    throw new Exception("Attempt to use deactivated PersistenceMapperAdapter");
	            return this.persistenceMapper;
	        }
	    }

		public void DeActivate()
		{
			this.persistenceMapper = null;
		}
        
		#region IPersistenceMapper interface

        #region Read Operations

        void IPersistenceMapper.Fetch(ObjectIdList idList, out Datablock datablock, int[] memberIdList)
        {
            IDatabase db = OpenDatabase();
            try
            {
                this.PersistenceMapper.Fetch(db, idList, out datablock, memberIdList);
                // Strip runs only after a successful fetch and before the connection goes back.
                datablock.Strip();
            }
            finally
            {
                ReturnDatabase(db);
            }
        }
        
        void IPersistenceMapper.FetchIDListWithCondition(AbstractCondition condition, out ObjectIdList idList, int maxResults, int offset)
        {
            IDatabase db = OpenDatabase();
            try
            {
                this.PersistenceMapper.FetchIDListWithCondition(db, condition, out idList, maxResults, offset);
            }
            finally
            {
                ReturnDatabase(db);
            }
        }
        
        #endregion

        #region Versioning
        void IPersistenceMapper.VersionForTime(DateTime clockTime, out int version)
        {
            IDatabase db = OpenDatabase();
            try
            {
                this.PersistenceMapper.VersionForTime(db, clockTime, out version);
            }
            finally
            {
                ReturnDatabase(db);
            }
        }
        
        void IPersistenceMapper.TimeForVersion(int version, out DateTime clockTime)
        {
            IDatabase db = OpenDatabase();
            try
            {
                this.PersistenceMapper.TimeForVersion(db, version, out clockTime);
            }
            finally
            {
                ReturnDatabase(db);
            }
        }
        #endregion

        #region update
        #region ISync Members

        bool IPersistenceMapper.SupportsSync
        {
            get
            {
                return Owner.SyncActive;
            }
        }

        void IPersistenceMapper.Update(Datablock datablock, UpdatePrecondition precondition,  out IdTranslationList TranslationList, out int Version,  out SyncVersion syncVersion, out UpdateResult result)
        {
            IDatabase db = OpenDatabase();
            try
            {
                // The sync handler is passed only while sync is active, so updates are logged for
                // GetChangesSince only in that case.
                this.PersistenceMapper.Update(db, datablock, precondition, out TranslationList, out Version, out result, out syncVersion, Owner.SyncHandler.Active ? Owner.SyncHandler : null);
            }
            finally
            {
                ReturnDatabase(db);
            }
        }
        
        void IPersistenceMapper.GetChangesSince(SyncVersion syncVersion, SyncVersion[] excludeList, out DBChangeCollection changes, out SyncVersion LastSyncVersion)
        {
            // This uses no connection; it reads from the handler's history and needs the owner's
            // current type system, which is null before the first GetPersistenceMapper.
            changes = Owner.SyncHandler.GetChangesSince(syncVersion, excludeList, out LastSyncVersion, Owner.TypeSystemService.TypeSystem) ;
        }
        
        SyncVersion IPersistenceMapper.CurrentSyncVersion
        {
            get
            {
                return Owner.SyncHandler.FetchFullSyncUpdate();
            }
        }
            

        #endregion
        #endregion
        
        #endregion
	}

	internal class ConnectionPool
	{
	    
	    private PersistenceMapperDb owner;

		public ConnectionPool(PersistenceMapperDb owner)
		{
			this.owner = owner;
		}

		private int maxOpenConnections = 1;
		public int MaxOpenConnections
		{
			get { return this.maxOpenConnections; }
			set { this.maxOpenConnections = value; }
		}
        
		private int maxPoolConnections = 1;
		public int MaxPoolConnections
		{
			get { return maxPoolConnections; }
			set { maxPoolConnections = value; }
		}
        
		private readonly Queue Pool = new Queue();
		private readonly ArrayList Used = new ArrayList();
		private int _WaitersCounter = 0;
        
		/// <summary>
		/// Gets a database connection from the pool.
		/// </summary>
		/// <param name="exclusive">If <code>true</code>, no other connection to the database may exist, 
		/// otherwise it is possible to have multiple connections.</param>
		public Elrevia.Eco.Persistence.Connection.IDatabase RetrieveDatabaseConnection(bool exclusive)
		{
			lock(this)
			{
				IDatabase retDatabase = null;

				// Exclusive access is refused, not waited for: the call fails at once if any
				// connection is checked out.
				if (exclusive && (Used.Count > 0))
					throw new InvalidOperationException(ResManager.GetString(typeof(PersistenceMapperDb), "sDatabaseAlreadyBusy"));

				// Idle pooled connections are reused first, then new ones are made up to the open
				// limit; otherwise the thread waits until Return pulses.
				while (retDatabase == null)
				{
					if (Pool.Count > 0)
					{
						retDatabase = (IDatabase) Pool.Dequeue();
					}
					else if (Used.Count < this.MaxOpenConnections)
					{
						retDatabase = owner.MakeDatabase();
					}
					else
					{
						_WaitersCounter ++;
						// Monitor.Wait releases the lock while waiting, so Return can run. The
						// loop re-checks the state after waking.
						Monitor.Wait(this);
						_WaitersCounter --;
					}
				}

				if (Used.Contains(retDatabase))
					throw new Exception("Internal error, connection already in use");

				Used.Add(retDatabase);

                if (!retDatabase.Connected)
				{
					try
					{
						retDatabase.Open();
					}
					catch
					{
						// A connection that fails to open is removed from Used again, so it does
						// not count against the limit. It may go back into the pool unopened.
						Return(retDatabase);
						throw; 
					}
				}
                
				return retDatabase;
			}
		}

		internal void Return(IDatabase database)
		{
			lock (this)
			{
				int i = Used.IndexOf(database);

				if (i == -1)
				{
					// Returning twice, or returning a foreign connection, is rejected here before
					// any waiter is pulsed.
					throw new ArgumentException(ResManager.GetString(typeof(PersistenceMapperDb), "sDatabaseNotFromPool"));
				}
				else
				{
					Used.RemoveAt(i);
					// Only one waiter is woken per return, since one connection has been freed up.
					if (_WaitersCounter > 0)
						Monitor.Pulse(this);
					if (database.InTransaction)
					{
						// A connection with an open transaction is discarded, not pooled, and the
						// caller still gets an exception.
						owner.ReturnDatabase(database);
						throw new ArgumentException(ResManager.GetString(typeof(PersistenceMapperDb), "sTransactionNotFinished"));
					}
					else
					{
						if (Pool.Count < maxPoolConnections)
							Pool.Enqueue(database);
						else
							owner.ReturnDatabase(database);
					}
				}
			}
		}

		internal void CloseConnections(bool force)
		{
			lock (this)
			{
				while (Pool.Count > 0)
				{
					owner.ReturnDatabase((IDatabase) Pool.Dequeue());
				}
                
				if (force)
				{
					// A forced close also discards connections that are still checked out. Their
					// later Return calls will then throw with "not from pool".
					foreach(IDatabase database in Used)
						owner.ReturnDatabase(database);

					Used.Clear();
				}
			}
		}
	}
}
