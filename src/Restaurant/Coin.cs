/*
 * Integer currency. The operators return new Coin objects and leave both operands untouched. Add,
 * Minus and Multiple change this coin through the Value setter, so onValueChanged fires whenever
 * the amount actually changes. Minus and Multiple also return the new amount, so 10 after Minus(3)
 * returns 7.
 */
using System;

namespace Restaurant
{
    [Serializable]
    public class Coin : Currency<int>
    {
        public Coin(int val = 0) : base(CurrencyType.Coin, val)
        {
        }

        public static Coin operator +(Coin a, Coin b)
        {
            return new Coin(a.Value + b.Value);
        }
        
        public static Coin operator -(Coin a, int b)
        {
            return new Coin(a.Value - b);
        }

        public override void Add(int val)
        {
            Value += val;
        }
        
        public int Minus(int val)
        {
            return Value = Value - val;
        }

        public int Multiple(int val)
        {
            return Value = Value * val;
        }

        public bool IsEnough(int val)
        {
            return Value >= val;
        }
        
        /// <summary>
        /// A single shared instance; calling its mutators would change it for every reader.
        /// </summary>
        public static Coin Zero = new Coin(0);

        public override string ToFormatString()
        {
            return ToString();
        }
        
        public static bool operator >(Coin a, Coin b)
        {
            return a.Value > b.Value;
        }

        public static bool operator <(Coin a, Coin b)
        {
            // Defined through >, so the two comparisons always agree.
            return b > a;
        }
        
        public static bool operator >=(Coin a, Coin b)
        {
            return a.Value >= b.Value;
        }

        public static bool operator <=(Coin a, Coin b)
        {
            return a.Value <= b.Value;
        }
    }
}
