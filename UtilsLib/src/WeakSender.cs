/*
 * Publish/subscribe channel in which the sender holds its receivers only through weak references,
 * so a receiver with no other references can be collected. Send adds each message to the queue of
 * every live receiver, and each receiver handles its queue later, on its own schedule, through
 * Dispatch. With KeepHistory, every message sent is stored and replayed into a receiver's queue
 * when it registers. JustInited marks the first Dispatch after registration, which is the one that
 * carries any replayed messages.
 */
using System;
using System.Collections.Generic;

namespace UtilsLib
{
    public class WeakReceiver<T>
    {
        public readonly Queue<T> Queue = new Queue<T>();
        internal bool JustInited = false;
        internal WeakSender<T> Sender = null;

        public WeakReceiver()
        {
        }

        public bool Registered
        {
            get; internal set;
        }

        internal void Add(T message)
        {
            Queue.Enqueue(message);
        }

        /// <summary>
        /// Calls action on every queued message, even after one returns true, and returns true if
        /// any call did. The queue is emptied and JustInited cleared afterwards, so later calls see
        /// only newer messages.
        /// </summary>
        public bool Dispatch(Func<T, bool, bool> action)
        {
            bool result = false;
            foreach (T message in Queue)
            {
                if (action(message, JustInited))
                {
                    result = true;
                }
            }

            Queue.Clear();
            JustInited = false;

            return result;
        }

        /// <summary>
        /// Asks the sender to drop this receiver, then clears the link so further calls do nothing.
        /// </summary>
        public void Unregister()
        {
            if (Registered)
            {
                Sender.Unregister(this);

                Registered = false;
                JustInited = false;
                Sender = null;
            }
        }
    }

    public class WeakSender<T>
    {
        readonly List<WeakReference> ReceiverList = new List<WeakReference>();

        readonly List<T> History = new List<T>();

        readonly bool KeepHistory;
        public WeakSender(bool keepHistory)
        {
            this.KeepHistory = keepHistory;
        }

        /// <summary>
        /// Registering the same receiver twice adds two references, so each later message is queued
        /// twice.
        /// </summary>
        public void Register(WeakReceiver<T> receiver)
        {
            // The second argument makes the weak reference track resurrection.
            ReceiverList.Add(new WeakReference(receiver, true));
            receiver.Registered = true;
            receiver.JustInited = true;
            receiver.Sender = this;
            if (KeepHistory)
            {
                foreach (var message in History)
                {
                    receiver.Add(message);
                }
            }
        }

        public void Send(T message)
        {
            if (KeepHistory)
            {
                History.Add(message);
            }
            // References to collected receivers are removed before delivery, so the loop reaches
            // only receivers that were alive when this check ran.
            ReceiverList.RemoveAll(reference => !reference.IsAlive);
            foreach (WeakReference reference in ReceiverList)
            {
                WeakReceiver<T> receiver = reference.Target as WeakReceiver<T>;
                receiver.Add(message);
            }
        }

        /// <summary>
        /// Matches by reference identity; the receiver's own flags are reset by
        /// WeakReceiver.Unregister, not here.
        /// </summary>
        public void Unregister(WeakReceiver<T> receiver)
        {
            ReceiverList.RemoveAll(reference => reference.Target == receiver);
        }
    }
}
