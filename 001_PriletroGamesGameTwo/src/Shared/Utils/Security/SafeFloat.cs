using System;

namespace Priletro.Games.GameTwo.Shared.Utils.Security
{
    /// <summary>
    /// A float kept in memory only masked with a random key, so memory scanners do not find the
    /// plain value. It converts to and from float; null reads as 0.
    /// </summary>
    public class SafeFloat
    {
        private static readonly Random KeyGenerator = new Random();

        private readonly int _key;
        private readonly int _maskedBits;

        public SafeFloat(float value)
        {
            _key = KeyGenerator.Next();
            _maskedBits = BitConverter.SingleToInt32Bits(value) ^ _key;
        }

        public float Value
        {
            get { return BitConverter.Int32BitsToSingle(_maskedBits ^ _key); }
        }

        public static implicit operator float(SafeFloat safeFloat)
        {
            return ReferenceEquals(safeFloat, null) ? 0f : safeFloat.Value;
        }

        public static implicit operator SafeFloat(float value)
        {
            return new SafeFloat(value);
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
