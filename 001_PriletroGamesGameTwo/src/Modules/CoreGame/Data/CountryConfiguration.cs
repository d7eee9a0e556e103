/*
 * Holds the per-country data asset and answers lookups by country code, falling back to a default
 * texture or name when a code is unknown. Initialize must run first: it builds the code-to-data
 * map the getters read and fills the spawn list that GetRandomCountryCode draws from. Random codes
 * are drawn without replacement, so every listed country comes up once before the list refills and
 * a new round starts.
 */
using UnityEngine;
using Priletro.Games.GameTwo.Modules.CoreGame.Game.Core.GameElements.Environment;
using System.Collections.Generic;

namespace Priletro.Games.GameTwo.Modules.CoreGame.Data
{
    public class CountryConfiguration : ScriptableObject
    {
        public CountryData[] Countries;
        public Texture DefaultTexture;

        private int[] _countryCodes;
        private List<int> _countryCodesToSpawn;
        /// <summary>
        /// Built from Countries by CreateCountryMap; when codes repeat, the first entry wins.
        /// </summary>
        private Dictionary<int, CountryData> _countryMap;

        public void Initialize()
        {
            CreateCountryMap();
            CreateCountryCodeArray();
            ResetCountriesToSpawnList();
        }

        /// <summary>
        /// For an unknown code this logs an error and returns null, so callers must check the
        /// result.
        /// </summary>
        public CountryData GetCountryData(int countryCode)
        {
            if (_countryMap.ContainsKey(countryCode))
            {
                return _countryMap[countryCode];
            }

            Debug.LogError(string.Format("No CountryData found for Country Code: {0} .", countryCode));

            return null;
        }

        public Texture GetBallTexture(int countryCode)
        {
            if (_countryMap.ContainsKey(countryCode))
            {
                // A known country with no ball texture also falls back to DefaultTexture.
                var texture = _countryMap[countryCode].BallTexture;
                if (texture != null)
                    return texture;
            }

            Debug.LogError(string.Format("No BallTexture found for Country Code: {0} . Using Default BallTexture.",
                countryCode));

            return DefaultTexture;
        }

        public Texture GetCountryBorderTexture(int countryCode)
        {
            if (_countryMap.ContainsKey(countryCode))
            {
                var texture = _countryMap[countryCode].CountryBorderTexture;
                if (texture != null)
                    return texture;
            }

            Debug.LogError(string.Format("No CountryBorderTexture found for Country Code: {0} . Using Default Texture.",
                countryCode));

            return DefaultTexture;
        }

        public string GetCountryName(int countryCode)
        {
            if (_countryMap.ContainsKey(countryCode))
            {
                return _countryMap[countryCode].Name;
            }

            Debug.LogError(string.Format("No Name found for Country Code: {0} . Using Default Name.",
                countryCode));

            return "Default Country";
        }

        public int GetRandomCountryCode()
        {
            // An emptied list is refilled here, starting a new round over all countries.
            if (_countryCodesToSpawn.Count <= 0)
                ResetCountriesToSpawnList();

            // Random.Range with int arguments excludes the upper bound, so the index is valid for
            // a non-empty list.
            int randomIndex = Random.Range(0, _countryCodesToSpawn.Count);
            int countryCode = _countryCodesToSpawn[randomIndex];
            // Removing the drawn code makes this a draw without replacement. With three countries,
            // calls one to three each return a different code, and the fourth call refills the
            // list.
            _countryCodesToSpawn.RemoveAt(randomIndex);
            Debug.Log(string.Format("Next country is: {0} . {1} countries are left until new iteration.",
                GetCountryName(countryCode), _countryCodesToSpawn.Count));

            return countryCode;
        }

        private void CreateCountryCodeArray()
        {
            _countryCodes = new int[Countries.Length];
            for (int i = 0; i < Countries.Length; i++)
            {
                _countryCodes[i] = Countries[i].Code;
            }
        }

        /// <summary>
        /// Adds every code as listed, so a code that appears twice in Countries can be drawn twice
        /// in one round, even though the map keeps only its first entry.
        /// </summary>
        private void ResetCountriesToSpawnList()
        {
            _countryCodesToSpawn = new List<int>();
            for (int i = 0; i < Countries.Length; i++)
            {
                _countryCodesToSpawn.Add(Countries[i].Code);
            }
        }

        private void CreateCountryMap()
        {
            _countryMap = new Dictionary<int, CountryData>();

            foreach (var countryData in Countries)
            {
                if (_countryMap.ContainsKey(countryData.Code))
                {
                    // Duplicates are logged and skipped, since Dictionary.Add would throw for a
                    // repeated key.
                    Debug.LogError(string.Format("Country Code {0} already exists", countryData.Code));
                    continue;
                }

                _countryMap.Add(countryData.Code, countryData);
            }
        }
    }

    [System.Serializable]
    public class CountryData
    {
        public int Code;
        public string Name;
        public Texture CountryBorderTexture;
        public Texture BallTexture;
        public Color[] Colors;
    }
}
