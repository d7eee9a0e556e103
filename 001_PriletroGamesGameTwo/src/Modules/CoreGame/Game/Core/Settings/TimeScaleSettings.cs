/*
 * Holds two serializable float tunables with defaults: a per-country-border increase and a maximum
 * time scale.
 */
using System;
using UnityEngine;

namespace Priletro.Games.GameTwo.Modules.CoreGame.Game.Core.Settings
{
    [Serializable]
    public class TimeScaleSettings
    {
        public float IncreasePerCountryBorder = 0.05f;
        public float MaxTimeScale = 3;
    }
}
