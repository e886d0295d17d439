/*
 * Runs persistence calls against a mapper in another process, reached through .NET Remoting at
 * Url. PersistenceMapperClient hands out ClientMapperImpl wrappers, tracks them in _MapperList,
 * and lets them share one cached server proxy, which is dropped when the last wrapper is returned.
 * Each wrapper forwards calls to that proxy. Read calls first go straight through, and on a
 * RemotingException they retry after renewing the proxy's lease, which reconnects if renewal
 * fails. Updates always renew the lease first. All outstanding wrappers of one client must use the
 * same type system service.
 */
namespace Elrevia.Eco.Persistence.Remoting
{
  using System;
  using System.Collections;
  using System.ComponentModel;
  using System.Drawing;
  using System.Runtime.Remoting;
  using System.Runtime.Remoting.Lifetime;

  using Elrevia.Eco.DataRepresentation;
  using Elrevia.Eco.Globalization;
  using Elrevia.Eco.Handles;
  using Elrevia.Eco.Services;


  [ToolboxItem(true)]
  [ToolboxBitmap(typeof(PersistenceMapperClient), "Elrevia.Eco.Persistence.Remoting.PersistenceMapperClient.bmp")]
  public sealed class PersistenceMapperClient : PersistenceMapper
  {
    /// <summary>
    /// This proxy is shared by every ClientMapperImpl of this client. It is null until the first
    /// call and is reset when the last mapper is returned.
    /// </summary>
    private IPersistenceMapper _PersistenceMapperServerConnection;

    [DefaultValue("")]
    [LocalizableCategory("sCategoryRemoting")]
    [LocalizableDescription("sPropertyUrl")]
    [Browsable(true)]
    public string Url
    {
      get {return _Url;}
      // Setting the address does not drop a cached connection, so a new Url only takes effect at
      // the next connect.
      set {_Url = value;}
    }
    
    /// <summary>
    /// It connects only when no proxy is cached or the caller forces a reconnect, so repeated calls
    /// reuse one proxy. The remote object at Url is cast to IRemotePersistenceMapperProvider and
    /// asked for the mapper that becomes the cached connection.
    /// </summary>
    private IPersistenceMapper GetServerConnection(bool forceReconnect)
    {
      if(_PersistenceMapperServerConnection == null || forceReconnect)
      {
        IRemotePersistenceMapperProvider theProvider = 
          (IRemotePersistenceMapperProvider) RemotingServices.Connect(typeof(IPersistenceMapper), Url);
        _PersistenceMapperServerConnection = theProvider.GetPersistenceMapper(-1);
      }
      return _PersistenceMapperServerConnection;
    }
    
    public override IPersistenceMapper GetPersistenceMapper(ITypeSystemService typeSystemService)
    {
      lock(this)
      {
        // A second type system is refused while mappers from the first are still out. Once all
        // have been returned and the count is 0, any type system is accepted and replaces the
        // stored one.
        if(_TypeSystemSevice != typeSystemService && _MapperList.Count > 0)
          throw new InvalidOperationException(
            ResManager.GetString(this, "sPersistenceMapperInUseWithOtherTypeSystem"));
      
        _TypeSystemSevice = typeSystemService;
        IPersistenceMapper theMapper = new ClientMapperImpl(this);
        // The wrapper is its own key, so ReturnPersistenceMapper can remove it by reference.
        _MapperList.Add(theMapper, theMapper);
        return theMapper;
      }
    }

    /// <summary>
    /// Only mappers made by GetPersistenceMapper can be returned, because the cast to
    /// ClientMapperImpl throws InvalidCastException for any other. After DeActivate the wrapper has
    /// no parent, so any later call on it throws NullReferenceException.
    /// </summary>
    public override void ReturnPersistenceMapper(IPersistenceMapper persistenceMapper)
    {
      lock(this)
      {
        ((ClientMapperImpl) persistenceMapper).DeActivate();
        _MapperList.Remove(persistenceMapper);
        // With no mappers left the proxy is dropped, so the next mapper handed out opens a fresh
        // connection.
        if(_MapperList.Count == 0)
          _PersistenceMapperServerConnection = null;
      }
    }

    private string _Url = "";
    private ITypeSystemService _TypeSystemSevice = null;
    /// <summary>
    /// Holds the outstanding mappers, each keyed by itself, and is read and changed only under
    /// lock(this).
    /// </summary>
    private readonly Hashtable _MapperList = new Hashtable();

    public PersistenceMapperClient()
    {}
    
    private sealed class ClientMapperImpl : IPersistenceMapper
    {
      /// <summary>
      /// Each renewal extends the server object's lease to three minutes from the moment of the
      /// call.
      /// </summary>
      private static readonly TimeSpan _LeaseTime = TimeSpan.FromMinutes(3D);
      private PersistenceMapperClient _Parent = null;

      public ClientMapperImpl(PersistenceMapperClient owner) {_Parent = owner;}
      
      private IPersistenceMapper WithoutLease()
      {
        return _Parent.GetServerConnection(false);
      }

      /// <summary>
      /// A renewal failure of any kind is treated as a lost connection. The proxy is rebuilt and
      /// renewed once more, and a second failure propagates to the caller.
      /// </summary>
      private IPersistenceMapper WithLease()
      {
        IPersistenceMapper theMapper = _Parent.GetServerConnection(false);
        try
        {
          ((ILease) RemotingServices.GetLifetimeService((MarshalByRefObject) theMapper)).Renew(_LeaseTime);
        }
        catch
        {
          theMapper = _Parent.GetServerConnection(true);
          ((ILease) RemotingServices.GetLifetimeService((MarshalByRefObject) theMapper)).Renew(_LeaseTime);
        }
        return theMapper;
      }

      public void DeActivate() {_Parent = null;}
      
      /// <summary>
      /// The fetch, version and sync members all follow this pattern. They try the cached proxy
      /// without touching its lease, and only after a RemotingException retry through WithLease,
      /// which may reconnect. Other exceptions are not retried.
      /// </summary>
      void IPersistenceMapper.Fetch(ObjectIdList idList, out Datablock datablock, 
        int[] memberIdList)
      {
        try
        {
          WithoutLease().Fetch(idList, out datablock, memberIdList);
        }
        catch(RemotingException)
        {
          WithLease().Fetch(idList, out datablock, memberIdList);
        }
      }
      
      void IPersistenceMapper.FetchIDListWithCondition(AbstractCondition condition, 
        out ObjectIdList idList, int maxResults, int offset)
      {
        try
        {
          WithoutLease().FetchIDListWithCondition(condition, out idList, maxResults, offset);
        }
        catch(RemotingException)
        {
          WithLease().FetchIDListWithCondition(condition, out idList, maxResults, offset);
        }
      }

      void IPersistenceMapper.Update(Datablock datablock, UpdatePrecondition precondition, 
        out IdTranslationList TranslationList, 
        out int version, out SyncVersion syncVersion, out UpdateResult result)
      {
        // Updates never take the lease-free path and are not retried on a RemotingException. The
        // datablock is stripped before it is sent.
        datablock.Strip();
        WithLease().Update(datablock, precondition,
          out TranslationList, out version, out syncVersion, out result);
      }

      void IPersistenceMapper.VersionForTime(DateTime clockTime, out int version)
      {
        try
        {
          WithoutLease().VersionForTime(clockTime, out version);
        }
        catch(RemotingException)
        {
          WithLease().VersionForTime(clockTime, out version);
        }
      }

      void IPersistenceMapper.TimeForVersion(int version, out DateTime clockTime)
      {
        try
        {
          WithoutLease().TimeForVersion(version, out clockTime);
        }
        catch(RemotingException)
        {
          WithLease().TimeForVersion(version, out clockTime);
        }
      }

      bool IPersistenceMapper.SupportsSync
      {
        get
        {
          try
          {
            return WithoutLease().SupportsSync;
          }
          catch(RemotingException)
          {
            return WithLease().SupportsSync;
          }
        }
      }

      void IPersistenceMapper.GetChangesSince(SyncVersion syncVersion, 
        SyncVersion[] excludeList, 
        out DBChangeCollection changes, out SyncVersion lastSyncVersion)
      {
        try
        {
          WithoutLease().GetChangesSince(syncVersion, excludeList,
            out changes, out lastSyncVersion);
        }
        catch(RemotingException)
        {
          WithLease().GetChangesSince(syncVersion, excludeList,
            out changes, out lastSyncVersion);
        }
      }

      SyncVersion IPersistenceMapper.CurrentSyncVersion
      {
        get
        {
          try
          {
            return WithoutLease().CurrentSyncVersion;
          }
          catch(RemotingException)
          {
            return WithLease().CurrentSyncVersion;
          }
        }
      }
    }
  }
}
