/*
 * Double-valued currency with arithmetic, comparisons and a short display format. Operators build
 * new Money and leave operands unchanged. Add, Minus, Multiply and Division change this instance
 * through the Value setter, raising onValueChanged on a real change. FormatString shows amounts
 * below 1000 rounded to one decimal. Larger amounts become a truncated leading number with a unit
 * suffix.
 */
using System;
using Restaurant;

namespace Restaurant
{
    [Serializable]
    public class Money : Currency<double>
    {
        /// <summary>
        /// Suffix for each group of three digits beyond the first; the last entry is index 30, so
        /// the format covers numbers of up to 93 digits.
        /// </summary>
        private static String[] unit = {"", "K", "M", "B", "T", "aa", "bb", "cc", "dd", "ee", "ff", "gg", "hh", "ii", "jj", "kk", "ll", "mm", "nn", "oo", "pp", "qq", "rr", "ss", "tt", "uu", "vv", "ww", "xx", "yy", "zz"};
        
        public Money() : base(CurrencyType.Money, 0)
        {
        }
        
        public Money(Money m) : this(m.Value)
        {
        }

        /// <summary>
        /// Uses double.Parse with the current culture, so text that is not a number throws.
        /// </summary>
        public Money(string val) : this(double.Parse(val))
        {
            
        }

        public Money(double val) : base(CurrencyType.Money, val)
        {
            
        }

        public override void Add(double val)
        {
            Value += val;
        }
        public void Minus(Money money)
        {
            Value -= money.Value;
        }
        
        public void Multiply(double num)
        {
            Value *= num;
        }
        
        public void Division(double num)
        {
            Value /= num;
        }
        
        public override string ToString()
        {
            return base.ToString();
        }
        
        public static Money operator +(Money a, Money b)
        {
            return new Money(a.Value + b.Value);
        }
        public static Money operator -(Money a, Money b)
        {
            return new Money(a.Value - b.Value);
        }
        
        public static Money operator -(Money m)
        {
            return new Money(-m.Value);
        }

        public static Money operator *(Money m, float multi)
        {
            return new Money(m.Value * multi);
        }
        
        public static Money operator *(Money m, double multi)
        {
            return new Money(m.Value * multi);
        }
        
        public static Money operator /(Money m, float div)
        {
            return new Money(m.Value / div);
        }
        
        public static float operator /(Money m, Money dm)
        {
            // Ratio of two amounts narrowed to float; dividing by zero money gives infinity or NaN
            // instead of throwing.
            return (float) (m.Value / dm.Value);
        }
        
        public static bool operator >(Money a, Money b)
        {
            return a.Value > b.Value;
        }
        
        public static bool operator >(Money a, int b)
        {
            return a.Value > b;
        }
        
        public static bool operator <(Money a, int b)
        {
            return a.Value < b;
        }

        public static bool operator <(Money a, Money b)
        {
            return b > a;
        }
        
        public static bool operator >=(Money a, Money b)
        {
            return a.Value >= b.Value;
        }

        public static bool operator <=(Money a, Money b)
        {
            return b >= a;
        }
        /// <summary>
        /// 运算符重载，判断传入的对象是否为null
        /// </summary>
        public static implicit operator bool(Money money)
        {
            // Lets `if (money)` test for a non-null reference; with no == operator defined here,
            // the check compares references.
            return money != null;
        }
        
        public static implicit operator String (Money m)
        {
            return m.ToFormatString();
        }

        public static Money Min(Money a, Money b)
        {
            return new Money(Math.Min(a.Value, b.Value));
        }

        public override string ToFormatString()
        {
            return FormatString(Value);
        }

        public static string FormatString(double pValue)
        {
            if(pValue < 1000)
            {
                // Negative amounts also take this branch and are printed in full.
                return Math.Round(pValue, 1).ToString();
            }
            int pointLen = 3;
            String str = pValue.ToString("F0");
            // len counts the three-digit groups after the leading one and picks the suffix. The
            // leading digits plus two more are kept and divided by 100. So 123456789 gives "12345"
            // / 100 = 123.45 and "M", and 1999 gives 1.99K, truncated rather than rounded.
            int len = (str.Length - 1) / pointLen;
            return (float.Parse(str.Substring(0, str.Length - len * pointLen + (len == 0 ? 0 : 2))) / (len == 0 ? 1 : 100f)) + unit[len];
        }
        
        /// <summary>
        /// A single shared instance; mutating it would change Zero for every comparison against it.
        /// </summary>
        public static Money Zero = new Money(0);
    }
}
