using System;
using System.Linq;

namespace Priletro.Games.GameTwo.Shared.Extensions
{
    public static class EnumExtensions
    {
        /// <summary>
        /// Gets the next enum value after the given
        /// </summary>
        /// <returns>the next enum value</returns>
        /// <param name="src">source enum value</param>
        /// <typeparam name="T">Enum type</typeparam>
        public static T Next<T>(this T src) where T : struct
        {
            if (!typeof(T).IsEnum)
                throw new ArgumentException(String.Format("Argumnent {0} is not an Enum", typeof(T).FullName));
            
            T[] Arr = ((T[])Enum.GetValues(src.GetType())).Distinct().ToArray();
            int j = Array.IndexOf<T>(Arr, src) + 1;

            return (Arr.Length == j) ? Arr[0] : Arr[j];           
        }
    }
}
