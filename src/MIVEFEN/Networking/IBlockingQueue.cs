using System.Threading;

namespace MIVEFEN.Networking
{
    /// <summary>
    /// A queue that one thread fills and another drains, waiting when it is empty.
    /// </summary>
    public interface IBlockingQueue<T>
    {
        void Enqueue(T message);
        T DequeueNonBlocking();
        T Dequeue();
        T Dequeue(int timeout);
        IBlockingQueue<T> GetForNewPeer();
        void SetShutdownWaitHandle(EventWaitHandle shutdownHandle);
        void Close();
    }
}
