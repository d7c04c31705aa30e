/*
 * A thread-safe FIFO queue of reference-type items, where producers enqueue under a lock and then
 * signal an auto-reset event. Consumers either poll with DequeueNonBlocking or block in Dequeue
 * (optionally with a timeout), which wakes on that signal or on the shutdown handle. Null means
 * empty, timed out or shut down, which is why T is limited to classes. Close releases blocked
 * readers and marks the queue disposed, so later calls throw ObjectDisposedException.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace MIVEFEN.Networking
{
	sealed class BlockingQueue<T> : IBlockingQueue<T>, IDisposable where T : class
	{
		bool disposed;

		internal BlockingQueue ()
		{
			_queue = new Queue<T> ();
			_shutdownHandle = new ManualResetEvent (false);
		}

		public void Enqueue (T message)
		{
			if (disposed)
				throw new ObjectDisposedException ("MessageQueue.waitHandle");
			lock (_lock)
			{
				_queue.Enqueue (message);
			}
			// The event is signalled outside the lock; one waiting Dequeue wakes and retries under
			// the lock.
			_waitHandle.Set ();
		}

		public T DequeueNonBlocking ()
		{
			if (disposed)
				throw new ObjectDisposedException ("MessageQueue.waitHandle");
			lock (_lock)
			{
				try
				{
					// Queue.Dequeue throws on an empty queue, and that exception becomes a null
					// return.
					return _queue.Dequeue ();
				}
				catch (InvalidOperationException) // Queue is empty
				{
					return null;
				}
			}
		}

		public T Dequeue ()
		{
			if (disposed)
				throw new ObjectDisposedException ("MessageQueue.waitHandle");
			T message = null;
			while (true)
			{
				lock (_lock)
				{
					try
					{
						message = _queue.Dequeue ();
					}
					catch (InvalidOperationException) // Queue is empty
					{
					}
				}
				if (message != null)
					return message;
				// Index 1 is the shutdown handle. Index 0 only means an item may be ready, and
				// another reader may have taken it, so the loop tries again.
				if (WaitHandle.WaitAny (new WaitHandle[] { _waitHandle, _shutdownHandle }) == 1)
					return null;
			}
		}

		public T Dequeue (int timeout)
		{
			if (disposed)
				throw new ObjectDisposedException ("MessageQueue.waitHandle");
			T message = null;
			while (true)
			{
				lock (_lock)
				{
					try
					{
						message = _queue.Dequeue ();
					}
					catch (InvalidOperationException) // Queue is empty
					{
					}
				}
				// did we get a message?
				if (message != null)
					return message;
				// The timeout is in milliseconds and applies to each wait, so a wake that finds no
				// item starts a fresh full wait.
				int index = WaitHandle.WaitAny (new WaitHandle[] { _waitHandle, _shutdownHandle }, timeout);
				// return null if the queue is being disposed (258 = timeout)
				if (index == 1 || index == WaitHandle.WaitTimeout)
					return null;
			}
		}

		public IBlockingQueue<T> GetForNewPeer ()
		{
			// Every peer gets this same instance, so they all share one queue.
			return this;
		}

		public void SetShutdownWaitHandle (EventWaitHandle shutdownHandle)
		{
			// This replaces the handle that Close sets; Dequeue rereads the field on each pass of
			// its loop.
			_shutdownHandle = shutdownHandle;
		}

		public void Close ()
		{
			// Wakes a blocked Dequeue, which then returns null.
			_shutdownHandle.Set ();
			// The item signal is cleared so waiters see only the shutdown handle.
			_waitHandle.Reset ();
			Dispose (true);
			GC.SuppressFinalize (this);
		}

		void IDisposable.Dispose ()
		{
			Close ();
		}

		private void Dispose (bool disposing)
		{
			if (disposing)
			{
				disposed = true;
				try
				{
					_waitHandle.Close ();
				}
				catch (Exception)
				{
				}
			}
		}

		private Queue<T> _queue = new Queue<T> ();
		private readonly object _lock = new object ();
		private readonly AutoResetEvent _waitHandle = new AutoResetEvent (false);
		private EventWaitHandle _shutdownHandle;
	}
}
