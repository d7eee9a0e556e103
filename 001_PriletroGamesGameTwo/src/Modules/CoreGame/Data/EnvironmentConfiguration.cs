/*
 * Holds the environment and country-decoration prefabs and creates fresh instances of randomly
 * chosen ones. Each call returns a new clone for the caller to own and leaves the prefabs
 * themselves unchanged.
 */
using UnityEngine;
using Priletro.Games.GameTwo.Modules.CoreGame.Game.Core.GameElements.Environment;

namespace Priletro.Games.GameTwo.Modules.CoreGame.Data
{
    public class EnvironmentConfiguration : ScriptableObject
    {
        public Environment[] EnvironmentPrefabs;

        public CountryDecorationContainer[] CountryDecorationPrefabs;
        public CountryDecoration CountryBorderPrefab;
        public bool SpawnAnimals;

        /// <summary>
        /// Returns a new environment instance with a random animal
        /// </summary>
        public Environment GetNewRandomEnvironment()
        {
            // Any prefab may be picked, since the integer form of Random.Range excludes its upper
            // bound.
            Environment environment = Instantiate(EnvironmentPrefabs[Random.Range(0, EnvironmentPrefabs.Length)]);
            environment.EnableRandomAnimal();
            return environment;
        }

        public CountryDecorationContainer GetNewRandomCountryDecoration()
        {
            return Instantiate(CountryDecorationPrefabs[Random.Range(0, CountryDecorationPrefabs.Length)]);
        }
    }
}
