/*
 * A default locator that holds three untyped references (system, object and object id) and exposes
 * them through IDefaultCacheLocatorInternal by way of the get_/set_ methods. The owner passed to
 * the constructor goes to the DefaultFrontsideLocator base.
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
	public class TLocatorImpl : DefaultFrontsideLocator, IDefaultCacheLocatorInternal
	{
		// Interface members over the get_/set_ methods of this class.
		object IDefaultCacheLocatorInternal.System { get => get_System(); set => set_System(value); }
		object IDefaultCacheLocatorInternal.Object_ { get => get_Object_(); set => set_Object_(value); }
		object IDefaultCacheLocatorInternal.ObjectId { get => get_ObjectId(); set => set_ObjectId(value); }
		
		/// <summary>
		/// Plain holders with no checks. Each setter replaces the value and each getter returns it
		/// as stored, null until it is set.
		/// </summary>
		internal object systemRef;
		internal object objectRef;
		internal object objectIdRef;
		
		public object get_System()
		{
			return systemRef;
		}
		
		public void set_System(object value)
		{
			systemRef = value;
		}
		
		public object get_Object_()
		{
			return objectRef;
		}
		
		public void set_Object_(object value)
		{
			objectRef = value;
		}
		
		public object get_ObjectId()
		{
			return objectIdRef;
		}
		
		public void set_ObjectId(object value)
		{
			objectIdRef = value;
		}
		
		static TLocatorImpl()
		{
			// Makes DefaultCacheAndFrontsideLocator's type initializer run before this class is
			// used.
			RuntimeHelpers.RunClassConstructor(typeof(DefaultCacheAndFrontsideLocator).TypeHandle);
		}
		
		public TLocatorImpl(object owner) : 
				base(owner)
		{
		}
	}
}
