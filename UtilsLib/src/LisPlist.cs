/*
 * Provides a Lisp-style view as a struct holding a shared List and a start index, so head, tail
 * and sublists change only the index and copy no elements. Every view over the same List sees
 * changes made to that List. Length, nil checks and enumeration all count from the index to the
 * end.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UtilsLib
{
    public struct LispList<T>  : IEnumerable<T>
    {
        private readonly List<T> List ;
        private readonly int Index;

        /// <summary>
        /// Copies the source once with ToList and starts at index 0.
        /// </summary>
        public LispList(IEnumerable<T> list)
            : this(list.ToList(), 0)
        {
            
        }

        public LispList(List<T> list, int index)
        {
            List = list;
            Index = index;
        }

        public LispList<T> GetSublist(int offset = 0)
        {
            return new LispList<T>(List, Index + offset);
        }

        /// <summary>
        /// Returns the view starting at the first element, from the index on, that equals t; throws
        /// when no element matches.
        /// </summary>
        public LispList<T> FindSublist(T t)
        {
            foreach (var i in Enumerable.Range(Index, List.Count - Index))
            {
                if (List[i].Equals(t))
                    return new LispList<T>(List, i);
            }
            throw new Exception();
        }

        /// <summary>
        /// Skips offset + 1 items, so GetTail() drops the head.
        /// </summary>
        public LispList<T> GetTail(int offset = 0)
        {
            return new LispList<T>(List, Index + offset + 1);
        }

        public T GetHead(int offset = 0)
        {
            return List[Index + offset];
        }

        public bool IsNil()
        {
            return Index >= List.Count;
        }

        /// <summary>
        /// Yields the view at every position from the index to the end; a nil view yields nothing.
        /// </summary>
        public IEnumerable<LispList<T>> TraverseSublist()
        {
            if (List.Count - Index > 0)
            {
                foreach (var i in Enumerable.Range(Index, List.Count - Index))
                {
                    yield return new LispList<T>(List, i);
                }
            }
        }

        public int GetLength()
        {
            return List.Count - Index;
        }

        public IEnumerator<T> GetEnumerator()
        {
            foreach (var i in Enumerable.Range(Index, List.Count - Index))
            {
                yield return List[i];
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
