/*
 * Parses a dotted version string into three integers and orders versions part by part. It is used
 * to compare the client's version with other versions, and the operators accept null on either
 * side.
 */
using System;

namespace Priletro.Games.GameTwo.Shared.Data
{
    /// <summary>
    /// A version "major.minor.build" as the backend and the build settings write it. Missing parts
    /// count as 0, and a null version is lower than every other.
    /// </summary>
    public class VersionInformation : IComparable<VersionInformation>
    {
        /// <summary>
        /// Always three parts, all 0 until parsed, so Major, Minor and Build are never out of
        /// range.
        /// </summary>
        private readonly int[] _parts = new int[3];

        public VersionInformation(string version)
        {
            if (string.IsNullOrEmpty(version))
            {
                return;
            }

            string[] parts = version.Split('.');
            for (int i = 0; i < parts.Length && i < _parts.Length; i++)
            {
                int.TryParse(parts[i], out _parts[i]);
            }
        }

        public int Major { get { return _parts[0]; } }
        public int Minor { get { return _parts[1]; } }
        public int Build { get { return _parts[2]; } }

        /// <summary>
        /// Compares major, then minor, then build, and the first part that differs decides. For
        /// example, 1.10.0 is greater than 1.9.0, because 10 is greater than 9.
        /// </summary>
        public int CompareTo(VersionInformation other)
        {
            if (other == null)
            {
                return 1;
            }

            for (int i = 0; i < _parts.Length; i++)
            {
                if (_parts[i] != other._parts[i])
                {
                    return _parts[i].CompareTo(other._parts[i]);
                }
            }

            return 0;
        }

        /// <summary>
        /// The class does not overload ==, so these null checks compare references. If b is null
        /// the result is false; if only a is null the result is true.
        /// </summary>
        public static bool operator <(VersionInformation a, VersionInformation b)
        {
            return b != null && (a == null || a.CompareTo(b) < 0);
        }

        /// <summary>
        /// Reuses &lt; with the operands swapped, so it handles null in the same way.
        /// </summary>
        public static bool operator >(VersionInformation a, VersionInformation b)
        {
            return b < a;
        }

        public override string ToString()
        {
            return Major + "." + Minor + "." + Build;
        }
    }
}
