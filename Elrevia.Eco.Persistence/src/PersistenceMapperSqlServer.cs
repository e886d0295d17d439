namespace Elrevia.Eco.Persistence
{
  using System;
  using System.Data;
  using System.Data.SqlClient;
  using Elrevia.Eco.Persistence;
  using Elrevia.Eco.Persistence.Connection;
  using Elrevia.Eco.Handles;
  using Elrevia.Eco.Internal;
  using System.ComponentModel;
  using System.Drawing.Design;
  using System.Drawing;
  using Elrevia.Eco.DesignTimeAttributes;
  using Elrevia.Eco.Globalization;

  /// <summary>
  /// <para>
  /// <b>PersistenceMapperSqlServer</b> is a <see cref="PersistenceMapper"/> implementation
  /// that provides for persistence in a Microsoft<sup>&reg;</sup> SQL Server<sup>TM</sup>
  /// database using our direct ADO-based implementation.
  /// </para>
  /// </summary>
  [ToolboxBitmap(typeof(PersistenceMapperSqlServer), "Elrevia.Eco.Persistence.PersistenceMapperSqlServer.bmp")]
  [ToolboxItem(true)]
  [Designer("Elrevia.Eco.Persistence.Design.SqlServerPersistenceHandleDesigner, Elrevia.Eco.Handles.Design", typeof(System.ComponentModel.Design.IDesigner))]
  [ComponentHelp("Elrevia.Eco.Persistence.Design.PersistenceMapperSqlInspector", "Elrevia.Eco.Handles.Design")]
  public sealed class PersistenceMapperSqlServer : PersistenceMapperDb
  {
    private SqlConnection connection = null;
    /// <summary>
    /// Set by connection_Disposed for the current connection only. Once set, ReturnDatabase neither
    /// closes the shared connection nor clears shouldTryToGetClone.
    /// </summary>
    private bool connectionDisposed = false;

    /// <summary>
    /// Marks the assigned SqlConnection as checked out. While true, MakeDatabase hands out clones
    /// instead.
    /// </summary>
    private bool shouldTryToGetClone = false;

    /// <summary>
    /// Specifies the <see cref="SqlConnection"/> to use.
    /// </summary>
    [LocalizableDescription("sPropertyConnection")]
    [LocalizableCategory("sCategoryPersistence")]
    [DefaultValue((string)null)]
    public SqlConnection Connection
    {
      get { return connection; }
      set
      {
        EnsureNotActive();
        //If there is an assignent of a new connection to this component
        //and the current connection is not the same, there will be
        //a check if the component that had this connection is still
        //valid.
        if (connection != null)
        {
          // Detach from the previous connection so its disposal no longer affects
          // connectionDisposed.
          connection.Disposed -= new EventHandler(connection_Disposed);
        }
        connection = value;
        if (connection != null)
        {
          connection.Disposed += new EventHandler(connection_Disposed);
        }
        // Any newly assigned connection, or null, is treated as not disposed.
        connectionDisposed = false;
      }
    }

    private void connection_Disposed(object sender, EventArgs e)
    {
      if (sender == Connection)
      {
        connectionDisposed = true;
      }
    }

    /// <summary>
    /// Implementation of the
    /// <see cref="AbstractSqlDbPersistenceMapper.MakeDatabase"/>() method.
    /// </summary>
       protected internal override IDatabase MakeDatabase()
    {
      if (Connection == null)
      {
        throw new InvalidOperationException(ResManager.GetString(this, "sConnectionNotSet"));
      }

      // Lock on the connection so checking and setting shouldTryToGetClone happen as one step for
      // concurrent callers.
      lock (Connection)
      {
        //shouldTryToGetClone is set after the first time MakeDatabase is called.
        //It indicates that some other Persister is already siting on the Connection
        //that is in this component. Hence, a Clone will be created in such cases.
        if (shouldTryToGetClone)
        {
          // The clone is a separate connection object, so it never equals Connection and
          // ReturnDatabase disposes it.
          return new SqlIDatabaseImpl((SqlConnection)((ICloneable)Connection).Clone(), SqlDatabaseConfig);
        } 

        shouldTryToGetClone = true;
        return new SqlIDatabaseImpl(Connection, SqlDatabaseConfig);
      }
    }

    /// <summary>
    /// Implementation of the
    /// <see cref="AbstractSqlDbPersistenceMapper.ReturnDatabase"/> method.
    /// </summary>
    protected internal override void ReturnDatabase(IDatabase database)
    {
      //If the Connection the PersistenceMapper currently has is not the
      //same as the connection passed as a parameter,
      //this is the clone that was created when/because some other
      //Persister already has a hold of the Connection for this
      //component.
      //Hence, the clone needs be disposed.
      if(database.DbConnection != Connection)
      {
        // Dispose the clone outright. The shared connection is still in use, so
        // shouldTryToGetClone is left set.
        database.DisposeConnection();
        return;
      }

      if (!connectionDisposed)
      {
        database.Close();
        // The next MakeDatabase call may hand out the shared connection again.
        shouldTryToGetClone = false;
      }
    }
  }
}
