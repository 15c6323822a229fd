/*
 * A binary-heap priority queue of indexed objects, smallest first. Each
 * item keeps its heap position in Index, so that Update can move it up after its key decreased.
 */
using System;
using System.Collections.Generic;

namespace SettlersEngine
{
    public class PriorityQueue<T> where T : IIndexedObject
    {
        private readonly List<T> heap = new List<T>();
        private readonly Comparison<T> compare;

        public PriorityQueue(Comparison<T> inCompare)
        {
            compare = inCompare;
        }

        public int Count => heap.Count;

        /// <summary>
        /// The new item is appended at the last slot, and Update then sifts it up. Its Index has to
        /// be set first, because Update starts from it.
        /// </summary>
        public void Push(T item)
        {
            item.Index = heap.Count;
            heap.Add(item);
            Update(item);
        }

        /// <summary>
        /// Popping an empty queue throws, because heap[0] is read first. The last item is removed
        /// and sifted down from the root: at each level the smaller child moves up one slot, until
        /// the item is no larger than that child.
        /// </summary>
        public T Pop()
        {
            T top = heap[0];
            T item = heap[heap.Count - 1];
            heap.RemoveAt(heap.Count - 1);
            if (heap.Count == 0)
                return top;
            int i = 0;
            for (int child = 1; child < heap.Count; child = 2 * i + 1)
            {
                if (child + 1 < heap.Count && compare(heap[child + 1], heap[child]) < 0)
                    child++;
                if (compare(item, heap[child]) <= 0)
                    break;
                Place(heap[child], i);
                i = child;
            }
            Place(item, i);
            return top;
        }

        /// <summary>
        /// This only sifts up, so it is correct only after a key has decreased. The parent of slot
        /// i is (i-1)/2, so an item at slot 5 is compared with slot 2 and then with slot 0.
        /// </summary>
        public void Update(T item)
        {
            int i = item.Index;
            while (i > 0 && compare(item, heap[(i - 1) / 2]) < 0)
            {
                Place(heap[(i - 1) / 2], i);
                i = (i - 1) / 2;
            }
            Place(item, i);
        }

        private void Place(T item, int i)
        {
            heap[i] = item;
            item.Index = i;
        }
    }
}
