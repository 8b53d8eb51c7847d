/*
 * Extends the generic range with a current value and derives limits from that value. GetUpperLimit
 * adds Max to the value and GetLowerLimit subtracts Min from it, so Min and Max act as offsets
 * here, while IsInRange still tests the value against Min and Max as absolute bounds. Byte types
 * are clamped to 0 and 255, other numeric types use dynamic arithmetic, and non-numeric types
 * throw.
 */
using Belrador.Common.Extensions.Information;
using System;

namespace Belrador.Common.Models
{
    /// <summary>
    /// Used for instrument controls and controller the valid range for a control.
    /// Similar to the Range type, but added the ability track a value for a control
    /// as well as to check the validity of the value. Also added methods to determine
    /// the limits of the control range.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class ControlRange<T> : Range<T> where T : System.IComparable<T>
    {
        private T _Value;

        public ControlRange(T value, T min, T max) : base(min, max)
        {
            // The value is stored without any range check; call IsInRange to test it.
            this.SetValue(value);
        }

        public T Value
        {
            get { return _Value; }
            private set { _Value = value; }
        }

        public void SetValue(T value)
        {
            this.Value = value;
        }

        public bool IsInRange()
        {
            // Inclusive, so a value equal to Min or Max counts as in range.
            return this.ContainsValue(this.Value, true);
        }

        public T GetLowerLimit()
        {
            return CalculateLowerLimit();
        }

        public T GetUpperLimit()
        {
            return CalculateUpperLimit();
        }

        public ControlRange<T> ShallowClone()
        {
            // Min, Max and Value are copied as they stand; for a reference-type T the clone shares
            // the same objects.
            return (ControlRange<T>)this.MemberwiseClone();
        }

        private T CalculateUpperLimit()
        {
            if (typeof(T).IsTypeNumeric())
            {
                if (typeof(T).IsTypeByte())
                {
                    byte valueForCalculation = System.Convert.ToByte(this.Value);
                    byte maxForCalculation = System.Convert.ToByte(this.Max);
                    // Summed as int so the addition cannot wrap: value 200 and Max 100 give 300,
                    // which is clamped to 255.
                    int newUpperLimit = valueForCalculation + maxForCalculation;
                    if (newUpperLimit >= byte.MaxValue)
                    {
                        return (T)System.Convert.ChangeType(byte.MaxValue, typeof(T));
                    }
                    else
                    {
                        return (T)System.Convert.ChangeType(newUpperLimit, typeof(T));
                    }
                }
                else
                {
                    // Resolved at runtime by dynamic, so T must support addition and the sum may
                    // overflow for fixed-size types.
                    return (T)((dynamic)this.Value + (dynamic)this.Max);
                }
            }
            else
            {
                // Thrown whenever T is not numeric, so GetUpperLimit must only be called on
                // numeric ranges.
                throw new TypeAccessException("CalculatLowerLimit");
            }
        }

        private T CalculateLowerLimit()
        {
            if (typeof(T).IsTypeNumeric())
            {
                if (typeof(T).IsTypeByte())
                {
                    byte valueForCalculation = System.Convert.ToByte(this.Value);
                    byte minForCalculation = System.Convert.ToByte(this.Min);
                    // Computed as int so a negative result is caught: value 10 and Min 20 give
                    // -10, which is clamped to 0.
                    int newLowerLimit = valueForCalculation - minForCalculation;
                    if (newLowerLimit <= 0)
                    {
                        return (T)System.Convert.ChangeType(0, typeof(T));
                    }
                    else
                    {
                        return (T)System.Convert.ChangeType(newLowerLimit, typeof(T));
                    }
                }
                else
                {
                    // Unclamped, so for non-byte types the lower limit can go below zero.
                    return (T)((dynamic)this.Value - (dynamic)this.Min);
                }
            }
            else
            {
                throw new TypeAccessException("CalculatLowerLimit");
            }
        }
    }
}
