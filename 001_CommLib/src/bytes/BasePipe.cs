/*
 * A first-in, first-out queue kept in a list: PipeIn appends at the tail and PipeOut removes from
 * the head. CmdPipe is the byte-array form.
 */
using System.Collections.Generic;

namespace CommLib.bytes
{
    public class BasePipe<T>
    {
        private readonly List<T> _list = new List<T>();

        public void PipeIn(T n)
        {
            _list.Add(n);
        }

        public T PipeOut()
        {
            // Callers must check IsEmpty or Count first, because on an empty pipe this index
            // throws.
            T n = _list[0];
            _list.Remove(n);
            return n;
        }

        public void Clear()
        {
            _list.Clear();
        }

        public int Count => _list.Count;

        public bool IsEmpty()
        {
            return _list.Count == 0;
        }
    }

    /// <summary>
    /// The queue of whole commands waiting to be sent.
    /// </summary>
    public class CmdPipe : BasePipe<byte[]>
    {
    }
}
