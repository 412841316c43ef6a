using System;

namespace PortfolioManager.ImportTransaction.Core.TradeModel.Final
{
    /// <summary>
    /// Identity of one imported trade within the process: two keys are equal when their numbers
    /// are, so a key can stand in a set or dictionary for the trade that owns it.
    /// </summary>
    public struct TradeKey : IEquatable<TradeKey>
    {
        private readonly int number;

        public TradeKey(int number)
        {
            this.number = number;
        }

        public int Number
        {
            get { return number; }
        }

        public bool Equals(TradeKey other)
        {
            return number == other.number;
        }

        public override bool Equals(object obj)
        {
            return obj is TradeKey other && Equals(other);
        }

        public override int GetHashCode()
        {
            return number;
        }

        public override string ToString()
        {
            return number.ToString();
        }

        public static bool operator ==(TradeKey left, TradeKey right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(TradeKey left, TradeKey right)
        {
            return !left.Equals(right);
        }
    }
}
