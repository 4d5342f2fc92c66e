/*
 * Lets any thread queue UnityEvents that an active Loom component then invokes from its Update on
 * the main thread. The queue is static, so all Loom instances share it, and both sides lock on the
 * queue itself.
 */
using System.Collections.Generic;
using System.Threading;
using UnityEngine;
using UnityEngine.Events;

namespace com.quavovel.util
{
    public class Loom : MonoBehaviour
    {

        #region Public Methods

        public static void QueueOnMainThread(UnityEvent mainThreadDelegate)
        {
            Monitor.Enter(mainThreadQueue);
            try
            {
                mainThreadQueue.Enqueue(mainThreadDelegate);
            }
            finally
            {
                Monitor.Exit(mainThreadQueue);
            }
        }

        #endregion
        #region Private Methods

        private void Update()
        {
            // TryEnter keeps the frame from stalling: if another thread holds the lock, this frame
            // skips the queue and the next Update tries again.
            if (Monitor.TryEnter(mainThreadQueue))
            {
                try
                {
                    while (mainThreadQueue.Count > 0)
                    {
                        var mainThreadDelegate = mainThreadQueue.Dequeue();
                        mainThreadDelegate.Invoke();
                    }
                }
                finally
                {
                    Monitor.Exit(mainThreadQueue);
                }
            }
        }

        #endregion
        #region Private Members

        private static Queue<UnityEvent> mainThreadQueue = new Queue<UnityEvent>();

        #endregion
    }
}
