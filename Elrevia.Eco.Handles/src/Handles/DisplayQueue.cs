/*
 * Holds INotifyOnIdle objects waiting to be told the application is idle, in one static queue
 * shared by the whole process. Add and Remove change it under a lock. OnIdle is an event handler
 * that calls DisplayAll, which drains the queue.
 */
using System;
using System.Collections;

namespace Elrevia.Eco.Handles
{
	internal abstract class DisplayQueue
	{
		private static ArrayList m_DisplayQueue = new ArrayList();
		private static readonly Object m_DisplayQueueLock = new Object();

    public static void OnIdle(Object sender, EventArgs args)
    {
      DisplayAll();
    }

    public static void Remove(INotifyOnIdle displayable)
    {
      lock (m_DisplayQueueLock)
      {
        m_DisplayQueue.Remove(displayable);
      }
    }

    public static void Add(INotifyOnIdle displayable)
    {
      lock (m_DisplayQueueLock)
      {
        m_DisplayQueue.Add(displayable);
      }
    }

    public static void DisplayAll()
    {
      while (m_DisplayQueue.Count > 0)
      {
        ArrayList displaysOnIdle;
        // The list is swapped for a new one under the lock and notified outside it, so
        // NotifyOnIdle can call Add without changing the list being walked; the outer while then
        // drains anything added during notification.
        lock (m_DisplayQueueLock)
        {
          displaysOnIdle = m_DisplayQueue;
          m_DisplayQueue = new ArrayList();
        }
        for (int i = 0; i < displaysOnIdle.Count; i++)
        {
          ((INotifyOnIdle) displaysOnIdle[i]).NotifyOnIdle();
        }
      }
    }
  }
}
