using System;
using System.Windows.Forms;
using Elrevia.Eco.Handles;

namespace Elrevia.Eco.Windows.Forms
{
	/// <summary>
	/// Base class for applications having forms.
	/// This class hooks an Idle event in the application and until this,
	/// all dequeuing of dirty element is made.
	/// </summary>
	public abstract class WinFormDequeuer
	{
		private static bool m_Active = false;
		/// <summary>
		/// Control if the idle event is hooked or not.
		/// This is made by the Form generating base class since different form generating
		/// applications may use different base classes for the forms.
		/// </summary>
		public static bool Active
		{
			get
			{
				return m_Active;
			}
			set
			{
				// Quick exit without taking the lock when the state already matches, so repeated
				// assignments of the same value cost nothing.
				if(value==m_Active)
					return;

				lock(m_ActiveLock)
				{
					// Checked again under the lock so two threads setting the same value cannot
					// both subscribe, which would refresh twice per idle.
					if(value!=m_Active)
					{
						if(value)
							Application.Idle += new EventHandler(OnIdle);
						else
							Application.Idle -= new EventHandler(OnIdle);

						m_Active = value;
					}
				}
			}
		}

		private static readonly object m_ActiveLock = new object();
	
		/// <summary>
		/// Runs on the UI thread each time the message queue empties, so the binding lists catch up
		/// before the next repaint.
		/// </summary>
		private static void OnIdle(object sender, EventArgs args)
		{
			ElementHandle.EnsureAllBindingLists();
		}
	}
}
