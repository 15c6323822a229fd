/*
 * Fibonacci helpers: fib returns the nth number with fib(0) = 0, fib(1) = 1 and fib(5) = 5,
 * returns 0 for negative n, and wraps past int range from n = 47.
 */
using UnityEngine;

namespace TalteNor.Math
{
    // 斐波那契计算
    public static class MathLib
    {
        public static int fib(int n)
        {
            var prev = 0;
            var cur = 1;
            for (int i = 0; i < n; ++i)
            {
                var tmp = prev;
                prev = cur;
                cur += tmp;
            }
            return prev;
        }

        /// <summary>
        /// A scaled variant: n ≤ 1 returns baseVal; with base 10 and add 5, n = 2, 3, 4 give 15,
        /// 30, 50.
        /// </summary>
        public static float fib2(int n, float baseVal, float addVal)
        {
            var prev = baseVal;
            var cur = baseVal + addVal;
            for (int i = 1; i < n; ++i)
            {
                var tmp = prev + addVal;
                prev = cur;
                cur += tmp;
            }
            return prev;
        }

        /// <summary>
        /// One shared Fibonacci instance for all callers.
        /// </summary>
        public static readonly Fibonacci Fibonacci = new Fibonacci();
    }
}
