namespace Elrevia.Eco.Persistence
{
  using System;
  using System.Data;
  using Elrevia.Data.Provider;
  using System.ComponentModel;
  using System.Drawing.Design;
  using System.Drawing;
  using Elrevia.Eco.Services;
  using Elrevia.Eco.Persistence;
  using Elrevia.Eco.Persistence.Connection;
  using Elrevia.Eco.Handles;
  using Elrevia.Eco.Internal;
  using Elrevia.Data.Common;
  using Elrevia.Eco.DesignTimeAttributes;
  using Elrevia.Eco.Globalization;

  /// <summary>
  /// <b>PersistenceMapperRenverel</b> is a PersistenceMapperbackend designed for working
  /// with any RenverelConnection.
  /// </summary>
  /// <remarks>
  /// The standard provider-specific PersistenceMapper backends installed with the product uses
  /// implementation-dependent features to ensure optimal performance with the concerned
  /// database vendor.
  /// </remarks>

  [ComponentHelp("Elrevia.Eco.Persistence.Design.PersistenceMapperRenverelInspector", "Elrevia.Eco.Handles.Design")]
  [Designer("Elrevia.Eco.Persistence.Design.RenverelPersistenceHandleDesigner, Elrevia.Eco.Handles.Design", typeof(System.ComponentModel.Design.IDesigner))]
  [ToolboxItem(true)]
  [ToolboxBitmap(typeof(PersistenceMapperRenverel), "Elrevia.Eco.Persistence.PersistenceMapperRenverel.bmp")]
  public sealed class PersistenceMapperRenverel : PersistenceMapperDb
  {
    private RenverelConnection connection = null;
    /// <summary>
    /// Set once the assigned connection raises Disposed. ReturnDatabase then leaves it unclosed.
    /// </summary>
    private bool connectionDisposed = false;

    /// <summary>
    /// True while the assigned connection is handed out, and meanwhile callers get clones. Reset
    /// only when that connection is returned.
    /// </summary>
    private bool shouldTryToGetClone = false;

    /// <summary>
    /// Specifies the <see cref="RenverelConnection"/> to use.
    /// </summary>
    [LocalizableCategory("sCategoryPersistence")]
    [DefaultValue((string)null)]
    [LocalizableDescription("sPropertyConnection")]
    public RenverelConnection Connection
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
          // Unhook the old connection so its later disposal cannot mark the new one as disposed.
          connection.Disposed -= new EventHandler(connection_Disposed);
        }
        connection = value;
        if (connection != null)
        {
          connection.Disposed += new EventHandler(connection_Disposed);
        }
        // A newly assigned connection starts out not disposed.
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

      // Locking makes testing and setting shouldTryToGetClone one step, so two concurrent callers
      // cannot both receive the shared connection.
      lock (Connection)
      {
        //shouldTryToGetClone is set after the first time MakeDatabase is called.
        //It indicates that some other Persister is already siting on the Connection
        //that is in this component. Hence, a Clone will be created in such cases.
        if (shouldTryToGetClone)
        {
          // The connection must implement ICloneable, otherwise the cast throws.
          return new RenverelIDatabaseImpl((RenverelConnection)((ICloneable)Connection).Clone(), SqlDatabaseConfig);
        } 
        shouldTryToGetClone = true;
        return new RenverelIDatabaseImpl(Connection, SqlDatabaseConfig);
      }
    }

    /// <summary>
    /// Implementation of the
    /// <see cref="AbstractSqlDbPersistenceMapper.ReturnDatabase"/>IDatabase) method.
    /// </summary>
    protected internal override void ReturnDatabase(IDatabase database)
    {
      //If the Connection the PersistenceMapper currently has is not the
      //same as the connection passed as a parameter,
      //this is the clone that was created when/because some other
      //Persister already has a hold of the Connection for this
      //component.
      //Hence, the clone needs be disposed.
      if (database.DbConnection != Connection)
      {
        // A clone belongs to one caller and is disposed. shouldTryToGetClone stays set because the
        // shared connection is still out.
        database.DisposeConnection();
        return;
      }

      if (!connectionDisposed)
      {
        database.Close();
        // The shared connection is free again, so the next MakeDatabase reuses it instead of
        // cloning.
        shouldTryToGetClone = false;
      }
    }
  }

}
