using System;
using Elrevia.Eco.Subscription;

namespace Elrevia.Eco.Support.Deriver
{
	/// <summary>
	///	The base class for all derived report properties
	/// </summary>
	public abstract class AbstractDeriver
	{
		/// <summary>
		/// Starts as SubscriptionOutOfDate, so the first EnsureCurrent both derives and subscribes.
		/// </summary>
		private State m_DeriverState = State.SubscriptionOutOfDate;
    private ResubscribeAdapterClass m_ResubscribeAdapter;

    //-----------------------------------------------------------------
    //- Interface to override by subclasses
    //-----------------------------------------------------------------
    /// <summary>
    /// Override to do the deriving.
    /// </summary>
    /// <param name="subscribe">Whether to subscribtion. If subscribe
    ///  is true, then this method may be called multiple times</param>
    protected abstract void DoDeriveAndSubscribe(bool subscribe);

    //-----------------------------------------------------------------
    //- Subscription methods
    //-----------------------------------------------------------------
    private void Reevaluate()
    {
      // Only a current value is downgraded; a pending resubscribe or a derive in progress is left
      // as it is.
      if (DeriverState == State.Current)
      {
        DeriverState = State.ValueOutOfDate;
      }
    }

    private void Resubscribe() 
    {
      // Deriving states are left untouched, so a resubscribe notification raised during derivation
      // does not cancel the derive in progress.
      switch(DeriverState)
      {
        case State.Current:
        case State.ValueOutOfDate:
          DeriverState = State.SubscriptionOutOfDate;
          break;
      }
    }

    //-----------------------------------------------------------------
    //- State management
    //-----------------------------------------------------------------
    private bool OutOfDate(State s)
    {
      return (s == State.ValueOutOfDate || s == State.SubscriptionOutOfDate);
    }

    private State DeriverState
    {
      get {return m_DeriverState;}
      set 
      {
        // Setting the same state again has no effect, so nothing is cancelled, notified or derived
        // twice.
        if (value != DeriverState)
        {
          State OldState = m_DeriverState;
          m_DeriverState = value;
          // Entering SubscriptionOutOfDate always drops the current subscriptions, so later change
          // notifications from them no longer reach this deriver.
          if (DeriverState == State.SubscriptionOutOfDate)
          {
            CancelAllSubscriptions();
          }
          // Notifies only on the step from a fresh state into an out-of-date one, not when it
          // moves from one out-of-date state to the other.
          if (!OutOfDate(OldState) && OutOfDate(value))
          {
            DoNotifyOutOfDate();
          }
          // Entering a deriving state runs the derivation at once, inside the setter.
          switch(DeriverState)
          {
            case State.DerivingAndSubscribing:
              DoDeriveAndSubscribe(true);
              break;
            case State.Deriving:
              DoDeriveAndSubscribe(false);
              break;
          };
        }
      }
    }

    /// <summary>
    /// Override this method to perform some action when the value or
    /// subscriptions are out of date. When this method is called the
    /// value in the deriver is marked as not current, so getting the
    /// value will cause it to be rederived.
    /// </summary>
    protected virtual void DoNotifyOutOfDate()
    {
    }

    /// <summary>
    /// Cancel all subscriptions.
    /// </summary>
    protected void CancelAllSubscriptions()
    {
      if (m_ResubscribeAdapter  != null)
      {
        m_ResubscribeAdapter.Deactivate();
        m_ResubscribeAdapter = null;
      }
    }

    //-----------------------------------------------------------------
    //- Subscriber adapter
    //-----------------------------------------------------------------
    private sealed class ReevaluateAdapterClass :
      SubscriberAdapterBase
    {
      public ReevaluateAdapterClass(object subscriber) : 
        base(subscriber)
      {
      }

      protected override void  DoReceive(object sender, EventArgs e, 
        object actualSubscriber)
      {
        (actualSubscriber as AbstractDeriver).Reevaluate();
      }

    }

    /// <summary>
    /// Handles both notifications: a resubscribe notice goes to this object, and a reevaluate
    /// notice goes to the inner adapter, which is looked up through the same subscriber reference.
    /// </summary>
    private sealed class ResubscribeAdapterClass : ISubscriber
    {
      private ReevaluateAdapterClass m_ReevaluateAdapter;

      public ResubscribeAdapterClass(object subscriber)
      {
        m_ReevaluateAdapter = new ReevaluateAdapterClass(subscriber);
      }

      public bool Receive(object sender, EventArgs e)
      {
        object actualSubscriber = m_ReevaluateAdapter.ActualSubscriber;
        if (actualSubscriber != null)
        {
          (actualSubscriber as AbstractDeriver).Resubscribe();
        }
        // Returns false once the deriver is gone, which tells the sender that this subscriber is
        // dead.
        return (actualSubscriber != null);
      }

      public void Deactivate()
      {
        m_ReevaluateAdapter.Deactivate();
      }

      public bool IsAlive()
      {
        return m_ReevaluateAdapter.IsAlive();
      }

      public ISubscriber ResubscribeSubscriber
      {
        get
        {
          return this;
        }
      }

      public ISubscriber ReevaluateSubscriber
      {
        get
        {
          return m_ReevaluateAdapter;
        }
      }
    }

    private ResubscribeAdapterClass Adapter
    {
      get
      {
        // Recreated lazily after CancelAllSubscriptions has dropped the previous adapter, so new
        // subscriptions start from a fresh adapter.
        if (m_ResubscribeAdapter == null)
        {
          m_ResubscribeAdapter = new ResubscribeAdapterClass(this);
        }
        return m_ResubscribeAdapter;
      }
    }

    /// <summary>
    /// Get the subscriber that is used for the reevaluate notification
    /// </summary>
    protected ISubscriber ReevaluateSubscriber
    {
      get
      {
        return Adapter.ReevaluateSubscriber;
      }
    }

    /// <summary>
    /// Get the subscriber that is used for the resubscribe
    /// notification
    /// </summary>
    protected ISubscriber ResubscribeSubscriber
    {
      get
      {
        return Adapter.ResubscribeSubscriber;
      }
    }



    //-----------------------------------------------------------------
    //- Public methods
    //-----------------------------------------------------------------

    /// <summary>
    /// Mark the subscription as out of date. This will cause the
    /// derive and resubscribe code to be called when <see cref="EnsureCurrent"/>
    /// is called.
    /// </summary>
    public void MarkSubscriptionOutOfDate()
    {
      DeriverState = State.SubscriptionOutOfDate;
    }

    /// <summary> 
    /// Mark the value as out of date. This will cause the derive 
    /// to be called when <see cref="EnsureCurrent"/> is called, but 
    /// will not resubscribe
    /// </summary>
    public void MarkOutOfDate()
    {
      if (DeriverState == State.Current)
      {
        DeriverState = State.ValueOutOfDate;
      }
    }

    /// <summary>
    /// Ensure that the value is current
    /// </summary>
    public void EnsureCurrent()
    {
      if (OutOfDate(DeriverState))
      {
        Derive();
      }
    }

    private void Derive()
    {
      // Setting the state runs DoDeriveAndSubscribe. If a notification during that call moved the
      // state away from deriving, the value is stale, so subscriptions are cancelled and the loop
      // derives again.
      do
      {
        if (DeriverState == State.SubscriptionOutOfDate)
        {
          DeriverState = State.DerivingAndSubscribing;
        }
        else
        {
          DeriverState = State.Deriving;
        }
        if (!IsDeriving)
        {
          CancelAllSubscriptions();
        }
      } while (!IsDeriving);
      // Reached only after a derivation that ended with no intervening change.
      DeriverState = State.Current;
    }

    /// <summary>
    /// This will be true when the value is being derived
    /// </summary>
    public bool IsDeriving
    {
      get
      {
        return (DeriverState == State.Deriving || DeriverState == State.DerivingAndSubscribing);
      }
    }

    /// <summary>
    /// Current is the only state that is neither out of date nor deriving.
    /// </summary>
    private enum State {
      Current = 0,
      ValueOutOfDate,
      SubscriptionOutOfDate,
      Deriving,
      DerivingAndSubscribing
    };
	}
}
