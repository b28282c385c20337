/*
 * Stand-in for HALCON's HTuple (see HOperatorSet.cs): a list of ints, longs, doubles or strings.
 * An element read through the indexer is a tuple of one value.
 */
using System;
using System.Collections.Generic;

namespace HalconDotNet
{
    /// <summary>
    /// Scalar reads (I, S and the casts to int, long and double) always use the first element,
    /// converting it with Convert or a plain cast, so an empty tuple throws.
    /// </summary>
    public class HTuple : IDisposable
    {
        private readonly List<object> values = new List<object>();

        public HTuple()
        {
        }

        internal HTuple(params object[] items)
        {
            values.AddRange(items);
        }

        public static implicit operator HTuple(int value) { return new HTuple(value); }

        public static implicit operator HTuple(double value) { return new HTuple(value); }

        public static implicit operator HTuple(string value) { return new HTuple(value); }

        public static explicit operator int(HTuple tuple) { return tuple.I; }

        public static explicit operator long(HTuple tuple) { return Convert.ToInt64(tuple.values[0]); }

        public static explicit operator double(HTuple tuple) { return Convert.ToDouble(tuple.values[0]); }

        public int Length { get { return values.Count; } }

        public int I { get { return Convert.ToInt32(values[0]); } }

        public string S { get { return (string)values[0]; } }

        internal object Value(int index) { return values[index]; }

        /// <summary>Writing at Length appends the value.</summary>
        public HTuple this[int index]
        {
            get { return new HTuple(values[index]); }
            set
            {
                if (index == values.Count)
                    values.Add(value.values[0]);
                else
                    values[index] = value.values[0];
            }
        }

        public void Dispose()
        {
            values.Clear();
        }
    }
}
