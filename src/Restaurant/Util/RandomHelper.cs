/*
 * Weighted random selection: each element gets a slice of the range from 0 to the total weight,
 * sized by its weight, and a uniform draw in that range picks the element whose slice contains it.
 * GetRandom builds the table once and draws num times with replacement, so the result can repeat
 * elements.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


namespace Restaurant.Util
{
    /// <summary>
    /// 不要被代码吓倒 不好懂的
    /// 随机掉落
    /// </summary>
    public static class RandomHelper
    {
        public static T[] GetRandom<T>(List<T> elements, int num = 1) where T : IWeightRandomElement
        {
            return GetRandom(elements.ToArray(), num);
        }
        public static T[] GetRandom<T>(T[] elements, int num = 1) where T : IWeightRandomElement
        {
            WeightRandom<T> wr = new WeightRandom<T>(elements);
            T[] rsts = new T[num];
            for (int i = 0; i < num; i++)
            {
                rsts[i] = wr.Pick();
            }
            return rsts;
        }


        private class WeightRandom<T> where T : IWeightRandomElement
        {
            private class WeightElement
            {
                public int index;

                public int rangeMin;
                public int rangeMax;
            }
            int TotalWeight = 0;
            T[] Elements;
            WeightElement[] weightElements;
            public WeightRandom(T[] elements)
            {
                int len = elements.Length;
                Elements = elements;
                weightElements = new WeightElement[elements.Length];
                int lastMax = 0;
                // Builds cumulative ranges: weights 3, 1, 2 give [0,3), [3,4), [4,6) with
                // TotalWeight 6, and a draw of 4 picks the third element.
                for (int i = 0; i < len; i++)
                {
                    var element = elements[i];
                    TotalWeight += element.Weight;
                    weightElements[i] = new WeightElement
                    {
                        index = i,
                        rangeMax = TotalWeight,
                        rangeMin = lastMax,
                    };
                    lastMax = TotalWeight;

                }
            }

            public T Pick()
            {
                // The int overload excludes the max, so draws run from 0 to TotalWeight - 1; with
                // TotalWeight 0 it returns 0, which no empty range contains, so default is
                // returned.
                var random = UnityEngine.Random.Range(0, TotalWeight);

                foreach (WeightElement ele in weightElements)
                {
                    if (random >= ele.rangeMin && random < ele.rangeMax)
                    {
                        return this.Elements[ele.index];
                    }
                }
                return default;
            }
        }
    }
}
