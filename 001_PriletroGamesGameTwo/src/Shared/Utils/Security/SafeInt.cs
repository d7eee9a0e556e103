using System;

namespace Priletro.Games.GameTwo.Shared.Utils.Security
{
    /// <summary>
    /// An int kept in memory only masked with a random key, so memory scanners do not find the
    /// plain value. It converts to and from int; null reads as 0.
    /// </summary>
    public class SafeInt
    {
        private static readonly Random KeyGenerator = new Random();

        private readonly int _key;
        private readonly int _maskedValue;

        public SafeInt(int value)
        {
            _key = KeyGenerator.Next();
            _maskedValue = value ^ _key;
        }

        public int Value
        {
            get { return _maskedValue ^ _key; }
        }

        public static implicit operator int(SafeInt safeInt)
        {
            return ReferenceEquals(safeInt, null) ? 0 : safeInt.Value;
        }

        public static implicit operator SafeInt(int value)
        {
            return new SafeInt(value);
        }

        public static SafeInt operator ++(SafeInt safeInt)
        {
            return new SafeInt((int)safeInt + 1);
        }

        public override string ToString()
        {
            return Value.ToString();
        }

        public string ToString(string format)
        {
            return Value.ToString(format);
        }
    }
}
