/*
 * Keeps an object collection in step with deletions. While RemoveDeletedObjects is on, it holds
 * one ObjectDeletedAdapter. That adapter is subscribed to the extent service's object-removed
 * notifications for a single class that covers every held object, and each object it reports is
 * removed from the collection. Each added element may widen that class. MajorChange discards the
 * adapter and rebuilds the subscription from all current contents.
 */
using System;
using Elrevia.Eco.Services;
using Elrevia.Eco.Subscription;
using Elrevia.Eco.UmlRt;
using Elrevia.Eco.Globalization;

namespace Elrevia.Eco.ObjectRepresentation.Impl
{
  /// <summary>
  /// Common base for ObjectCollection implementations that support autoremove of deleted objcts.
  /// </summary>
  public abstract class ObjectCollectionAutoremoveImpl : ObjectCollectionImpl
  {
    /// <summary>
    /// Starts on. Changing it rebuilds the subscription through MajorChange, or drops it.
    /// </summary>
    private bool m_RemoveDeletedObjects = true;


    public ObjectCollectionAutoremoveImpl(ICollectionType umlCollectionType, object initialValue)
        : base(umlCollectionType, initialValue)
    {

    }

    public ObjectCollectionAutoremoveImpl(ObjectCollectionImpl value) : base(value)
    {
    }



    public override bool RemoveDeletedObjects
    {
      get { return m_RemoveDeletedObjects; }
      set
      {
        // Only a real change triggers the rebuild. With false, SubscribeToObject returns early, so
        // the rebuild leaves no adapter.
        if (value != m_RemoveDeletedObjects)
        {
          m_RemoveDeletedObjects = value;
          MajorChange();
        }

      }
    }


    protected override void ElementAdded(IElement element)
    {
      SubscribeToObject(element as IObject);
    }


    protected override void MajorChange()
    {
      // The old adapter is deactivated and subscribedClass is cleared, so the loop below works out
      // the watched class again from nothing.
      if (adapter != null)
      {
        adapter.Deactivate();
      }
      adapter = null;
      subscribedClass = null;
      // readd subscribers for all contained objecs
      int i = Count;
      while (i-- > 0)
      {
        SubscribeToObject(this[i] as IObject);
      }
    }

    private IClass subscribedClass = null;

    private void SubscribeToObject(IObject obj)
    {
      if (!m_RemoveDeletedObjects)
        return;

      // A null-object (Count 0) has no class to watch, and its ServiceProvider throws, so it is
      // skipped.
      if (obj.Count == 0)
        return;

      IClass objClass;
      if (subscribedClass == null)
      {
        objClass = obj.UmlClass;
      }
      else
      {
        // Example: after holding instances of classes A and B, the subscription moves to the class
        // LeastCommonType gives for A and B, so one adapter covers both.
        objClass = subscribedClass.EcoClass.LeastCommonType(obj.UmlClass) as IClass;
      }
      // An unchanged class means the current adapter already covers obj.
      if (subscribedClass != null && subscribedClass.IsSame(objClass))
        return;

      IExtentService extents = (IExtentService)obj.ServiceProvider.GetEcoService(typeof(IExtentService));
      // Without an extent service nothing is subscribed, and subscribedClass keeps its previous
      // value.
      if (extents == null)
        return;

      subscribedClass = objClass;

      if (adapter != null)
        adapter.Deactivate();

      adapter = new ObjectDeletedAdapter(this);
      extents.SubscribeToObjectRemoved(adapter, subscribedClass);

    }

    private ObjectDeletedAdapter adapter = null;

    private void _ReceiveObjectDeleted(IObject obj)
    {
      InternalRemove(obj, true);
    }

    sealed class ObjectDeletedAdapter : SubscriberAdapterBase
    {
      public ObjectDeletedAdapter(ObjectCollectionAutoremoveImpl subscriber)
        : base(subscriber)
      {
      }

      /// <summary>
      /// Casts the event to ElementChangedEventArgs and its element to IObject, then removes that
      /// object from the collection that owns this adapter.
      /// </summary>
      protected override void DoReceive(object sender, EventArgs e, object actualSubscriber)
      {
        ((ObjectCollectionAutoremoveImpl)(actualSubscriber))._ReceiveObjectDeleted((IObject)((ElementChangedEventArgs) (e)).Element);
      }
    }
  }
}
