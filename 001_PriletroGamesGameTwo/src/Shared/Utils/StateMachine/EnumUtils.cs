/*
 * Enum helpers that list every value of an enum type and pick one at random.
 */
namespace Priletro.Games.GameTwo.Shared.Utils.StateMachine
{
    using System;
    using System.Linq;
    using System.Collections.Generic;
    using UnityEngine;

    public static class EnumUtils
    {  
        public static IEnumerable<T> GetValues<T>() 
        {
            return Enum.GetValues(typeof(T)).Cast<T>();
        }

        public static T GetRandomEnum<T>() 
        {
            IEnumerable<T> values = GetValues<T>();
            // The int overload of Random.Range excludes the maximum, so index runs from 0 to Count
            // minus 1; with four values it is 0, 1, 2 or 3.
            int index = UnityEngine.Random.Range(0, values.Count());
            return values.ElementAt(index);
        }
    }
}
