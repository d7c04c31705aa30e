namespace MIVEFEN.Networking
{
    /// <summary>
    /// A queue that one thread fills and another drains.
    /// </summary>
    public interface IBlockingQueue<T>
    {
        void Enqueue(T message);
        T DequeueNonBlocking();
    }
}
