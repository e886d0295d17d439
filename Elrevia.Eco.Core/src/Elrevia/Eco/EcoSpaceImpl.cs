/*
 * Holds one TBoldSystem together with its undo handler, persistence handler, external id service
 * and undo cache, wires them to each other in the constructor, and exposes them through get_
 * methods and the explicit IDefaultEcoSpaceImpl members. The expected order is: set
 * TypeSystemService to an EcoServiceProvider, set the representation provider and other options,
 * then call Activate with a persistence mapper. DeActivate clears the active flag and hands the
 * mapper back. Both Activate and DeActivate notify the subscribers registered through
 * SubscribeToActive.
 */
namespace Elrevia.Eco{
   using System;
   using Elrevia.Eco.ObjectRepresentation;
   using Elrevia.Eco.UmlRt;
   using Elrevia.Eco.Framework;
   using Elrevia.Eco.Subscription;
   using Elrevia.Eco.Cache;
   using Elrevia.Eco.Services;
   using Elrevia.Eco.UmlCodeAttributes;
   using Elrevia.Eco.Persistence;
   using Elrevia.Eco.Internal;
   using Elrevia.Eco.Persistence.Configuration;
   using Elrevia.Eco.Internal.CoreGate;
     
   using Nullable = System.Nullable;
   
    public partial class EcoSpaceImpl : IDefaultEcoSpaceImpl {
        // Interface members over the get_/set_ methods of this class.
        ICache IDefaultEcoSpaceImpl.UndoCache { get => get_UndoCache(); }
        ICache IDefaultEcoSpaceImpl.Cache { get => get_Cache(); }
        IExternalIdService IDefaultEcoSpaceImpl.ExternalIdService { get => get_ExternalIdService(); }
        IUndoService IDefaultEcoSpaceImpl.UndoService { get => get_UndoService(); }
        IStateService IDefaultEcoSpaceImpl.StateService { get => get_StateService(); }
        IPersistenceService IDefaultEcoSpaceImpl.PersistenceService { get => get_PersistenceService(); }
        IVersionService IDefaultEcoSpaceImpl.VersionService { get => get_VersionService(); }
        IDirtyListService IDefaultEcoSpaceImpl.DirtyListService { get => get_DirtyListService(); }
        IExtentService IDefaultEcoSpaceImpl.ExtentService { get => get_ExtentService(); }
        IVariableFactoryService IDefaultEcoSpaceImpl.VariableFactoryService { get => get_VariableFactoryService(); }
        IPersistenceHandler IDefaultEcoSpaceImpl.PersistenceHandler { get => get_PersistenceHandler(); }
     /// <summary>
     /// Mirrors system.Active; Activate and DeActivate set both together.
     /// </summary>
     private bool  isActive;
     private TBoldSystem system;
     private Publisher publisher;
     private bool optimisticLocking;
     private bool updateWholeObjects;
     private IExternalIdService externalIdService;
     private ICache undoCache;
     private ITypeSystemService typeSystemService;
     private TBoldUndoHandler undoHandler;
     private TBoldSystemPersistenceHandler persistenceHandler;
     public IPersistenceHandler get_PersistenceHandler(){
         return  persistenceHandler;
     }
     /// <summary>
     /// Creates a new EcoServiceProvider on every call, so the model is read from the type's
     /// attributes and built again each time; nothing is cached here.
     /// </summary>
     public ITypeSystemService MakeTypeService(Type ecoSpaceType){
         return  new EcoServiceProvider(ecoSpaceType);
     }
     public bool  GetActive(){
         return  this.isActive;
     }
     /// <summary>
     /// If the type system is not runnable, throws EcoException carrying its NonRunnableReason
     /// before any state changes. TypeSystemService must already be set, and to an
     /// EcoServiceProvider, because it is read and cast here. Reading RegionDefinitions may parse
     /// them for the first time and so may throw EBoldBadLockExpression.
     /// </summary>
     public void  Activate(IPersistenceMapper PersistenceMapper){
         TBoldRegionFactory factory;
         EcoServiceProvider ts;
         if (!typeSystemService.TypeSystem.IsRunnable) {
             throw new EcoException(Elrevia.Eco.Internal.Units.BoldHandlesConst.sInitializationError, 					new object[] {"\n\r", typeSystemService.TypeSystem.NonRunnableReason}, ExceptionOptions.Default);
         }
         ts = (EcoServiceProvider) (typeSystemService);
         factory = new TBoldRegionFactory(ts.RegionDefinitions, typeSystemService.TypeSystem);
         system.Active = true;
         system.SystemPersistenceHandler = persistenceHandler;
         // OptimisticLocking and UpdateWholeObjects are copied into the system only here, so
         // changing those properties after Activate does not reach the running system through this
         // class.
         system.OptimisticLocking = this.OptimisticLocking;
         system.UpdateWholeObjects = this.UpdateWholeObjects;
         system.RegionFactory = factory;
         factory.ObjectRepresentationProvider = this.ObjectRepresentationProvider;
         persistenceHandler.PersistenceMapper = PersistenceMapper;
         persistenceHandler.System = system;
         // The flag is set before subscribers are notified, so a subscriber that calls GetActive
         // sees true.
         isActive=true;
         publisher.Send(this, EventArgs.Empty);
     }
     /// <summary>
     /// Returns the mapper that Activate installed, so a caller can pass it back to a later
     /// Activate; the persistence handler keeps its own reference to it.
     /// </summary>
     public IPersistenceMapper DeActivate(){
         IPersistenceMapper  result;
         result=persistenceHandler.PersistenceMapper;
         system.Active = false;
         isActive=false;
         publisher.Send(this, EventArgs.Empty);
         return result;
     }
     public void  SubscribeToActive(ISubscriber subscriber){
         publisher.AddSubscription(subscriber);
     }
     public bool  OptimisticLocking
     {
         get
         {
             return  this.optimisticLocking;
         }
         set
         {
             this.optimisticLocking = value;
         }
     }
     
     public bool  UpdateWholeObjects
     {
         get
         {
             return  this.updateWholeObjects;
         }
         set
         {
             this.updateWholeObjects = value;
         }
     }
     /// <summary>
     /// Construction order matters. The system must exist before the undo handler, which takes the
     /// system and its cache view through get_Cache. The undo cache wrapper is built last because
     /// it reads system.UndoHandler.
     /// </summary>
     public EcoSpaceImpl(){
         publisher = new Publisher();
         persistenceHandler = new TBoldSystemPersistenceHandler();
         system = new TBoldSystem();
         undoHandler = new TBoldUndoHandler(system, get_Cache());
         system.UndoHandler = undoHandler;
         externalIdService = new TBoldExternalIdServiceImpl(system);
         undoCache = new UndoCacheWrapper(system.AsIEcoCacheSpace, system.UndoHandler);
     }
     public ICache get_UndoCache(){
         return  undoCache;
     }
     public ICache get_Cache(){
         return  system.AsIEcoCacheSpace;
     }
     public IExternalIdService get_ExternalIdService(){
         return  this.externalIdService;
     }
     public IUndoService get_UndoService(){
         return  (IUndoService)system.UndoHandler;
     }
     public IStateService get_StateService(){
         return  system.StateService;
     }
     /// <summary>
     /// The system object itself serves as both the persistence service and the version service.
     /// </summary>
     public IPersistenceService get_PersistenceService(){
         return  system;
     }
     public IVersionService get_VersionService(){
         return  system;
     }
     public IDirtyListService get_DirtyListService(){
         return  system.DirtyListService;
     }
     public IExtentService get_ExtentService(){
         return  system.ExtentService;
     }
     /// <summary>
     /// The system receives this value from the TypeSystemService setter.
     /// </summary>
     public IVariableFactoryService get_VariableFactoryService(){
         return  system.VariableFactoryService;
     }
     public IObjectRepresentationProvider ObjectRepresentationProvider
     {
         get
         {
             return  system.ObjectRepresentationProvider;
         }
         // The value is set on both the system and the undo handler so the two stay in step;
         // Activate also passes the system's value on to the region factory.
         set
         {
             system.ObjectRepresentationProvider = value;
             undoHandler.ObjectRepresentationProvider = value;
         }
     }
     
     public IObjectFactoryService ObjectFactoryService
     {
         get
         {
             return  system.ObjectFactory;
         }
         set
         {
             system.ObjectFactory = value;
         }
     }
     
     public AbstractDefaultCacheLocatorFactory LocatorFactory
     {
         get
         {
             return  system.LocatorFactory;
         }
         set
         {
             system.LocatorFactory = value;
         }
     }
     
     public ITypeSystemService TypeSystemService
     {
         // A non-null value must be an EcoServiceProvider, because it is cast to one to reach its
         // TypeSystem and VariableFactoryService. The system and the undo handler then receive the
         // same type system and variable factory. Setting null clears the type system on both but
         // leaves the system's variable factory as it was.
         set
         {
             this.typeSystemService = (ITypeSystemService) (value);
             if (!(value == null)) {
                 system.TypeSystem = ((EcoServiceProvider) (value)).TypeSystem;
                 system.VariableFactoryService = ((EcoServiceProvider) (value)).VariableFactoryService;
                 undoHandler.TypeSystem = value.TypeSystem;
                 undoHandler.VariableFactory = system.VariableFactoryService;
             }
             else {
                 system.TypeSystem = null;
                 undoHandler.TypeSystem = null;
             }
         }
         get
         {
             return  this.typeSystemService;
         }
     }
     
     public IEcoServiceProvider EcoServiceProvider
     {
         get
         {
             return  system.EcoServiceProvider;
         }
         set
         {
             system.EcoServiceProvider = value;
         }
     }
     
     public IChangeHandler ChangeHandler
     {
         get
         {
             return  system.ChangeHandler;
         }
         set
         {
             system.ChangeHandler = value;
         }
     }
     
}
}
