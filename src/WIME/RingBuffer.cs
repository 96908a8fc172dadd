using System;

namespace WIME
{
    /// <summary>
    /// スレッド間の受け渡しバッファ。Put and Get may run on different threads; a Put that does not
    /// fit grows the buffer, so nothing is dropped.
    /// </summary>
    public class RingBuffer<T>
    {
        private readonly object sync = new object();
        private T[] buffer;
        private int head;
        private int count;

        public RingBuffer(int capacity)
        {
            buffer = new T[capacity];
        }

        public void Put(T[] data)
        {
            lock (sync)
            {
                if (count + data.Length > buffer.Length)
                {
                    T[] larger = new T[Math.Max(count + data.Length, buffer.Length * 2)];
                    for (int i = 0; i < count; i++)
                    {
                        larger[i] = buffer[(head + i) % buffer.Length];
                    }
                    buffer = larger;
                    head = 0;
                }
                foreach (T item in data)
                {
                    buffer[(head + count) % buffer.Length] = item;
                    count++;
                }
            }
        }

        /// <summary>
        /// Takes up to size items, oldest first; an empty array when there are none.
        /// </summary>
        public T[] Get(uint size)
        {
            lock (sync)
            {
                T[] data = new T[Math.Min(size, (uint)count)];
                for (int i = 0; i < data.Length; i++)
                {
                    data[i] = buffer[(head + i) % buffer.Length];
                }
                head = (head + data.Length) % buffer.Length;
                count -= data.Length;
                return data;
            }
        }
    }
}
