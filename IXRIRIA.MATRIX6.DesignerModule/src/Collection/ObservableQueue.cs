/*
 * Wraps a Queue in a collection that raises change notifications, trimming the oldest entries when
 * Limit is positive so the count stays within it. Enqueue, Dequeue and Clear each change the inner
 * queue first and then notify. Notification calls each subscriber in turn; a subscriber that is a
 * WPF dispatcher object on another thread is sent a Reset posted to its thread instead of the
 * original change.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Collections;
using System.Windows.Threading;

namespace IXRIRIA.MATRIX6.DesignerModule.Collection
{
    public class ObservableQueue<T> : INotifyCollectionChanged, IEnumerable<T>
    {
        public event NotifyCollectionChangedEventHandler CollectionChanged;

        protected void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            NotifyCollectionChangedEventHandler handler = CollectionChanged;

            if (handler != null)
            {
                // Handlers are called one by one so each can be routed to its own dispatcher
                // thread.
                Delegate[] arr = handler.GetInvocationList();

                for (int i = 0; i < arr.Length; i++)
                {
                    NotifyCollectionChangedEventHandler notifyHandler =
                        (NotifyCollectionChangedEventHandler)arr[i];

                    DispatcherObject dispObj =
                        notifyHandler.Target as DispatcherObject;

                    if (dispObj != null)
                    {
                        Dispatcher dispatcher = dispObj.Dispatcher;

                        if (dispatcher != null && !dispatcher.CheckAccess())
                        {
                            // Cross-thread subscribers get a Reset rather than the original args,
                            // posted at DataBind priority without waiting, so they re-read the
                            // whole collection when the post runs rather than applying a single
                            // item change.
                            dispatcher.BeginInvoke
                                (DispatcherPriority.DataBind,
                                    (Action)(() => notifyHandler(this,
                                        new NotifyCollectionChangedEventArgs(
                                            NotifyCollectionChangedAction.Reset))));

                            continue;
                        }
                    }

                    notifyHandler(this, e);
                }
            }
        }



        private readonly Queue<T> _queue = new Queue<T>();

        public int Limit { get; set; }

        public void Enqueue(T obj)
        {
            _queue.Enqueue(obj);
            List<T> removed = new List<T>();

            lock (this)
            {
                // A Limit of zero or below means no cap; with Limit 3 and a fourth item enqueued,
                // the oldest item is dequeued and reported as removed at index 0 before the Add is
                // reported.
                if (0 < Limit)
                    while (Limit < _queue.Count)
                        removed.Add(_queue.Dequeue());
            }

            foreach (T item in removed)
                OnCollectionChanged(
                    new NotifyCollectionChangedEventArgs(
                        NotifyCollectionChangedAction.Remove, item, 0));

            OnCollectionChanged(
                new NotifyCollectionChangedEventArgs(
                    NotifyCollectionChangedAction.Add, obj));
        }

        public T Dequeue()
        {
            // Throws on an empty queue, before any notification.
            T obj = _queue.Dequeue();

            OnCollectionChanged(
                new NotifyCollectionChangedEventArgs(
                    NotifyCollectionChangedAction.Remove, obj));

            return obj;
        }

        public void Clear()
        {
            _queue.Clear();
            OnCollectionChanged(
                new NotifyCollectionChangedEventArgs(
                    NotifyCollectionChangedAction.Reset, null));
        }


        public IEnumerator<T> GetEnumerator()
        {
            return _queue.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
