/*
 * Acts as the object representation provider, object factory and content factory for domain
 * objects, tying cache locators to .NET objects. Setting TypeSystem builds one
 * ClassFrontsidePolicy per model class. Setting Cache subscribes to the cache's value and
 * existence events, which are forwarded to the affected DefaultFrontsideLocator. New domain
 * objects are made by reflection on a constructor taking the service provider, while CreateContent
 * creates the cache entry for an existing .NET object. TypeSystem must be set before
 * GetClassPolicy, CreateContent or the CreateNewObject overloads are used, because these read
 * classPolicies or TypeSystem.
 */
using System;
using Elrevia.Delphi;
using Elrevia.Eco.Cache;
using Elrevia.Eco.Framework;
using Elrevia.Eco.Internal.Units;
using Elrevia.Eco.ObjectImplementation;
using Elrevia.Eco.ObjectRepresentation;
using Elrevia.Eco.Services;
using Elrevia.Eco.UmlRt;
namespace Elrevia.Eco.Internal
{
    [TUnitName("Elrevia.Eco.Internal.FrontsidePolicy")]
    public class DefaultFrontsidePolicy : IInternalObjectContentFactory
                                        , IObjectRepresentationProvider, IObjectFactoryService
                                        , Elrevia.Eco.Internal.CoreGate.IDefaultFrontsidePolicy
    {
        /// <summary>
        /// A Locator is returned unchanged. Any other object is treated as a container: an empty
        /// one gives null, and otherwise its cloned value is cast to Locator. Null input throws
        /// ArgumentNullException.
        /// </summary>
        public Locator LocatorForIObject(IObject obj)
        {
            Locator result;
            if (obj == null)
            {
                throw new System.ArgumentNullException();
            }
            result = obj as Locator;
            if (result == null)
            {
                if (((IObjectContainer)obj).Count == 0)
                {
                    result = null;
                }
                else
                {
                    result = (Locator)((IElement)obj).CloneValue(true);
                }
            }
            return result;
        }

        /// <summary>
        /// This is a plain cast, so it only succeeds for locators that also implement IObject; a
        /// null locator gives null.
        /// </summary>
        public IObject IObjectForLocator(Locator locator)
        {
            return (IObject)locator;
        }

        public IContent CreateContent(object dotNetObject)
        {
            DefaultFrontsideLocator fslocator;
            IContent result;
            // Resolves the model class from the object's runtime type. A type that is not in the
            // model throws InvalidOperationException with the type name.
            IClass class_ = (IClass)TypeSystem.GetClassifierByType(dotNetObject.GetType());
            if (class_ == null)
            {
                throw new System.InvalidOperationException(BoldUtils.Format(BORepresentationConst.sClassIsNotInModel, new object[] {dotNetObject.GetType().ToString()}));
            }
            fslocator = (DefaultFrontsideLocator)Cache.CreateNewObject(class_);
            // Links the new cache entry back to the given .NET object, which must implement
            // ILoopBack. The entry is then marked existing and modified, as CreateNewLinkObject
            // does for link objects.
            fslocator.loopBack = (ILoopBack)dotNetObject;
            Cache.SetExistenceState(fslocator, ExistenceState.Existing);
            Cache.SetPersistenceState(fslocator, PersistenceState.Modified);
            result = fslocator;
            return result;
        }

        /// <summary>
        /// Undoes CreateContent by deleting the locator it made for the object whose creation
        /// failed.
        /// </summary>
        public void CreateContentFailed(IContent obj, object dotNetObject)
        {
            ((DefaultFrontsideLocator)obj).Delete();
        }

        /// <summary>
        /// The model class must map to a .NET type with a public constructor taking
        /// IEcoServiceProvider. That constructor is called with ServiceProvider, and the new
        /// object's IObject view is returned.
        /// </summary>
        public IObject CreateNewObject(IClass c)
        {
            Type type = c.ObjectType;
            if (type == null)
            {
                throw new System.InvalidOperationException(string.Format("Eco type {0} lacks corresponding .NET class", c.Name));
            }
            System.Reflection.ConstructorInfo c2 = type.GetConstructor(new[] { typeof(IEcoServiceProvider) });
            if (c2 == null)
            {
                throw new System.Exception(BORepresentationConst.sNoSuitableConstructorFound);
            }
            object obj = c2.Invoke(new object[] { ServiceProvider });
            return ((IObjectProvider)(ILoopBack)obj).AsIObject();
        }

        /// <summary>
        /// This overload and the by-name overload resolve the classifier first, then pass it to the
        /// IClass overload.
        /// </summary>
        public IObject CreateNewObject(System.Type t)
        {
            IObject result;
            result = CreateNewObject((IClass)TypeSystem.GetClassifierByType(t));
            return result;
        }

        public IObject CreateNewObject(string className)
        {
            return CreateNewObject((IClass)TypeSystem.GetClassifierByName(className));
        }

        public IObjectRepresentationProvider ObjectRepresentationProvider
        {
            get
            {
                return this;
            }
        }

        public IObjectFactoryService ObjectFactoryService
        {
            get
            {
                return this;
            }
        }

        public object LocatorOwner
        {
            get
            {
                return this;
            }
        }

        /// <summary>
        /// Cache value changes are forwarded to the locator, so every locator this cache raises
        /// events for is cast to DefaultFrontsideLocator.
        /// </summary>
        private void OnCacheValueChanged(Locator sender, IStructuralFeature eventMember)
        {
            ((DefaultFrontsideLocator)sender).MemberChanged(eventMember);
        }

        /// <summary>
        /// Existence changes are published under the static publisherKey, with the object as both
        /// sender and event argument.
        /// </summary>
        private void OnCacheExistenceChanged(Locator sender)
        {
            IObject updatedObject = IObjectForLocator(sender);
            ((DefaultFrontsideLocator)sender).Publishers.Send(publisherKey, updatedObject, new Elrevia.Eco.ObjectRepresentation.ElementChangedEventArgs(updatedObject));
        }

        /// <summary>
        /// Derived members report changes through the derived member manager instead of the cache,
        /// and are forwarded the same way.
        /// </summary>
        private void OnDerivedMemberValueChanged(IProperty sender, System.EventArgs e)
        {
            ((DefaultFrontsideLocator)sender.Owner).MemberChanged(sender.StructuralFeature);
        }

        public ICache Cache
        {
            get
            {
                return cache;
            }

            set
            {
                // Handlers are removed from the old cache before the new one is wired. Replacing
                // the cache therefore stops events from the old cache, and assigning the same
                // cache again still leaves one subscription.
                if (cache != null)
                {
                    cache.ValueChanged -= new Elrevia.Eco.Cache.ValueChangedDelegate(OnCacheValueChanged);
                    cache.ExistenceChanged -= new ExistenceChangedDelegate(OnCacheExistenceChanged);
                }
                cache = value;
                if (cache != null)
                {
                    cache.ValueChanged += new Elrevia.Eco.Cache.ValueChangedDelegate(OnCacheValueChanged);
                    cache.ExistenceChanged += new ExistenceChangedDelegate(OnCacheExistenceChanged);
                }
            }
        }

        public IEcoTypeSystem TypeSystem
        {
            get
            {
                return typeSystem;
            }

            // Each assignment rebuilds every class policy in AllClasses order, and null leaves an
            // empty table. A ClassFrontsidePolicy constructor that throws on conflicting loopback
            // indexes makes this setter throw as well.
            set
            {
                typeSystem = value;
                if (typeSystem != null)
                {
                    classPolicies = new ClassFrontsidePolicy[TypeSystem.AllClasses.Count];
                    for (int i = 0; i <= TypeSystem.AllClasses.Count - 1; i++)
                    {
                        classPolicies[i] = new ClassFrontsidePolicy((IClass)TypeSystem.AllClasses[i], this);
                    }
                }
                else
                {
                    classPolicies = new ClassFrontsidePolicy[0];
                }
            }
        }

        public void EnsureSameEcoSpace(Locator locator1, Locator locator2)
        {
            if ((locator1 != null) && (locator2 != null))
            {
                // A null on either side passes without a check. Otherwise both must be
                // DefaultFrontsideLocator instances whose Policy values compare equal, or an
                // EcoException is thrown.
                if (!(locator1 is DefaultFrontsideLocator) ||
                    !(locator2 is DefaultFrontsideLocator) ||
                    !(System.Object.Equals(((DefaultFrontsideLocator)locator1).Policy, ((DefaultFrontsideLocator)locator2).Policy)))
                {
                    throw new EcoException("Objects belong to different EcoSpaces");
                }
            }
        }

        static DefaultFrontsidePolicy()
        {
            // One publisher key object is shared by all instances.
            publisherKey = new object();
            syncLock = new object();
        }

        public DefaultFrontsidePolicy() : base()
        {
            // The manager's ValueChanged handler is wired once, for the life of the policy, and
            // string length enforcement starts off.
            derivedMemberManager = new Elrevia.Eco.Framework.DerivedMemberManager();
            derivedMemberManager.ValueChanged += new Elrevia.Eco.Framework.ValueChangedDelegate(OnDerivedMemberValueChanged);
            enforceStringLength = false;
        }

        public ClassFrontsidePolicy GetClassPolicy(IClass class_)
        {
            // Looks up by InternalIndex, so it returns the right policy only when that index
            // equals the class's position in AllClasses.
            return classPolicies[class_.EcoClass.InternalIndex];
        }

        public DefaultFrontsideLocator GetLocatorFromFrontendObject(object obj)
        {
            DefaultFrontsideLocator result;
            ILoopBack loopBack;
            // The direct cast throws InvalidCastException for a non-null object that is not an
            // ILoopBack, so only null input yields a null result.
            loopBack = (ILoopBack)obj;
            if (loopBack != null)
            {
                result = (DefaultFrontsideLocator)loopBack.AsIObject();
            }
            else
            {
                result = null;
            }
            return result;
        }

        [System.ComponentModel.Browsable(false)]
        public IDerivedMemberManager DerivedMemberManager
        {
            get
            {
                return derivedMemberManager;
            }
        }

        public Elrevia.Eco.Services.IUndoService UndoService
        {
            get
            {
                return undoService;
            }

            set
            {
                undoService = value;
            }
        }

        public Elrevia.Eco.ObjectRepresentation.IEcoServiceProvider ServiceProvider
        {
            get
            {
                return serviceProvider;
            }

            set
            {
                serviceProvider = value;
            }
        }

        public Elrevia.Eco.Framework.IPersistenceHandler PersistenceHandler
        {
            get
            {
                return persistenceHandler;
            }

            set
            {
                persistenceHandler = value;
            }
        }

        public bool EnforceStringLength
        {
            get
            {
                return enforceStringLength;
            }

            set
            {
                enforceStringLength = value;
            }
        }

        private ClassFrontsidePolicy[] classPolicies;
        private ICache cache;
        private IDerivedMemberManager derivedMemberManager;
        private IUndoService undoService;
        private IEcoServiceProvider serviceProvider;
        private IEcoTypeSystem typeSystem;
        private IPersistenceHandler persistenceHandler;
        private bool enforceStringLength;
        internal static object publisherKey;
        internal static object syncLock;
    }
}
