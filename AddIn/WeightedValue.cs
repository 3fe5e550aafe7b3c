/*
 * An immutable pair of a value and its weight, compared field by field and hashed on Value.
 */
using System;

namespace Teldetix
{
    public class WeightedValue
    {
        public readonly double Value;
        public readonly double Weight;

        public WeightedValue(double value, double weight)
        {
            Value = value;
            Weight = weight;
        }

        public override bool Equals(object obj)
        {
            ContractLinq.AssumeType<WeightedValue>(obj);
            var wv = (WeightedValue) obj;
            // A difference below double.Epsilon can only be zero, so both fields must match
            // exactly, and NaN never matches.
            return Math.Abs(Value - wv.Value) < double.Epsilon &&
                   Math.Abs(Weight - wv.Weight) < double.Epsilon;
        }

        public override int GetHashCode()
        {
            return Value.GetHashCode();
        }
    }
}
