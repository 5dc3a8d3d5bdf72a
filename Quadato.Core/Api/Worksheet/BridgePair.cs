/*
 * Holds an ordered pair of pole numbers that can be compared for equality and sorted by first
 * pole, then second.
 */
using System;

namespace Quadato.Core.Api.Worksheet
{
    [Serializable]
    public class BridgePair : IEquatable<BridgePair>,IComparable<BridgePair>
    {
        private int _pole1;
        private int _pole2;

        /// <summary>
        /// Leaves both poles at 0 until the properties are set.
        /// </summary>
        public BridgePair() { }
        public BridgePair(int pole1,int pole2)
        {
            _pole1 = pole1;
            _pole2 = pole2;
        }

        public int Pole1
        {
            get { return _pole1; }
            set { _pole1 = value; }
        }

        public int Pole2
        {
            get { return _pole2; }
            set { _pole2 = value; }
        }

        /// <summary>
        /// Compares both poles in order, so (1,2) and (2,1) differ.
        /// </summary>
        public bool Equals(BridgePair other)
        {
            // A null argument throws here, since other's fields are read directly.
            return other._pole1 == _pole1 && other._pole2 == _pole2;
        }

        public int CompareTo(BridgePair other)
        {
            // Orders by the first pole, then the second.
            int erg = _pole1 - other._pole1;
            // Example: (3,5) against (1,9) gives 3 minus 1, which is 2, so (3,5) sorts after.
            if (erg != 0) return erg;
            else
                return _pole2 - other._pole2;
        }
    }
}
