/*
 * The indexer returns the nth Fibonacci number, computed on each access by MathLib.fib; Size
 * reports the cache list's count and Reset clears it.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TalteNor.Math
{
    // 斐波那契计算
    public class Fibonacci
    {
        // 缓存的斐波那契数列
        List<int> cachedFibonacci = new List<int>();

        int MaxCachedIndex = -1;

        public int Size => cachedFibonacci.Count;

        public int this[int n] => Calc(n);

        int Calc(int n) => MathLib.fib(n);

        public void Reset()
        {
            MaxCachedIndex = -1;
            cachedFibonacci.Clear();
        }
    }
}
