using Elrevia.Eco.Internal.CoreGate;

namespace Elrevia.Eco.Internal
{
	/// <summary>
	/// The controller of the opposite end of a link: a single-link controller tells it when this
	/// end starts or stops pointing at OwningObject. The _cache forms change only the current
	/// value; the _fcache forms also keep the fetched (old) value in step.
	/// </summary>
	public interface IOtherEndController
	{
		void LinkTo_cache(IDefaultCacheLocatorInternal NewLocator, TBoldObject OwningObject);
		void LinkTo_fcache(IDefaultCacheLocatorInternal NewLocator, TBoldObject OwningObject);
		void Unlink_cache(IDefaultCacheLocatorInternal OldLocator, TBoldObject OwningObject);
		void Unlink_fcache(IDefaultCacheLocatorInternal OldLocator, TBoldObject OwningObject);
	}

	/// <summary>
	/// The controller of an end that reaches its objects through link (association class)
	/// objects; a link object reports when the object it refers to is added or removed.
	/// </summary>
	public interface IIndirectController
	{
		void AdjustIndirectAdd(IDefaultCacheLocatorInternal ReferredLocator, TBoldObject OwningObject);
		void AdjustIndirectRemove(IDefaultCacheLocatorInternal ReferredLocator, TBoldObject OwningObject);
	}
}
