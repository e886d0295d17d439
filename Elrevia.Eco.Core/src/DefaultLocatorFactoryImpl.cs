/*
 * Supplies default cache locators. CreateLocator builds a TLocatorImpl around the object currently
 * stored as the locator owner. The IDefaultLocatorFactory members expose that owner, and the
 * factory itself, through the get_/set_ methods. Set the owner before creating locators, because
 * each locator receives the field's value at the moment it is created.
 */
namespace Elrevia.Eco.Internal
{
	using Elrevia.Delphi;
	using System.Runtime.CompilerServices;
	using Elrevia.Eco.UmlRt;
	using Elrevia.Eco.Cache;
	using Elrevia.Eco.Internal.CoreGate;
	using Elrevia.Eco.Internal.Units;
	
	[TUnitNameAttribute("Elrevia.Eco.Internal.DefaultCacheAndFrontsideLocator")]
	public class DefaultLocatorFactoryImpl : AbstractDefaultCacheLocatorFactory, IDefaultLocatorFactory
	{
		// Interface members over the get_/set_ methods of this class.
		object IDefaultLocatorFactory.LocatorOwner { get => get_LocatorOwner(); set => set_LocatorOwner(value); }
		AbstractDefaultCacheLocatorFactory IDefaultLocatorFactory.Factory { get => get_Factory(); }
		
		internal object locatorOwner;
		
		public override IDefaultCacheLocatorInternal CreateLocator()
		{
			return new TLocatorImpl(locatorOwner);
		}
		
		[System.Runtime.CompilerServices.SpecialName]
		public object get_LocatorOwner()
		{
			return locatorOwner;
		}
		
		[System.Runtime.CompilerServices.SpecialName]
		public void set_LocatorOwner(object Value)
		{
			locatorOwner = Value;
		}
		
		public AbstractDefaultCacheLocatorFactory get_Factory()
		{
			// Returns the instance itself, so a caller that holds only the interface reaches the
			// abstract factory base without a cast.
			return this;
		}
		
		static DefaultLocatorFactoryImpl()
		{
			// Makes DefaultCacheAndFrontsideLocator's type initializer run before this class is
			// used.
			RuntimeHelpers.RunClassConstructor(typeof(DefaultCacheAndFrontsideLocator).TypeHandle);
		}
	}
}
