/*
 * Base for currencies. A non-generic type can be compared and formatted, and a generic one holds a
 * value of type T plus its currency kind, both kept through Unity serialization. Setting Value to
 * a different amount raises onValueChanged with the new value. Subclasses supply arithmetic by
 * overriding Add.
 */
using System;

namespace Restaurant
{
    public abstract class ICurrency: IComparable
    {
        public abstract int CompareTo(object obj);
        public abstract string ToFormatString();
    }

    [Serializable]
    public abstract class Currency<T> : ICurrency where T: struct, IComparable
    {
        [UnityEngine.SerializeField]
        protected CurrencyType currencyType;

        public CurrencyType Type => currencyType;

        [UnityEngine.SerializeField]
        private T value;

        public event EventHandler<CurrencyEventArgs> onValueChanged;

        public T Value
        {
            get => value;
            set
            {
                // Assigning an equal value does nothing, so listeners hear only about real
                // changes.
                if (this.value.Equals(value))
                {
                    return;
                }
                this.value = value;
                onValueChanged?.Invoke(this, new CurrencyEventArgs(value));
            }
        }

        public Currency(CurrencyType type, T val)
        {
            currencyType = type;
            // Writes the field directly, so construction raises no event.
            value = val;
        }

        public virtual void Add(T val)
        {
            // Subclasses must override this; Coin and Money do.
            throw new Exception("Not implement");
        }
        
        public virtual void Add(Currency<T> currency)
        {
            // Routes through the virtual Add(T), so one override handles both forms.
            Add(currency.value);
        }

        public override string ToString()
        {
            return value.ToString();
        }

        // 自定义货币事件参数类
        public class CurrencyEventArgs : EventArgs
        {
            public readonly T Value;

            public CurrencyEventArgs(T val)
            {
                Value = val;
            }
        }

        public override int CompareTo(object obj)
        {
            // obj must be a non-null Currency<T> with the same T; any other object throws.
            return value.CompareTo(((Currency<T>)obj).value);
        }
    }
}
