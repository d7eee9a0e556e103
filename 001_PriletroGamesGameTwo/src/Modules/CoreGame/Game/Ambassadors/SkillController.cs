/*
 * Builds one AmbassadorSkill per configured ambassador and switches between them. The constructor
 * turns each SkillConfig into an AmbassadorSkill whose skills are made from its properties and
 * bound to the shared ball, time-scale and score settings or to game element data. Each skill
 * records the setting's current value as its default when it is constructed, before any skill is
 * active. ActivateSkill enables one ambassador's skills and disables the rest, and Reset disables
 * them all, which writes those defaults back. Because several ambassadors' skills can write the
 * same settings object, the order of switching matters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Priletro.Games.GameTwo.Modules.Ambassadors;
using Priletro.Games.GameTwo.Modules.CoreGame.Game.Ambassadors.Skills;
using Priletro.Games.GameTwo.Modules.CoreGame.Game.Core.GameElements;
using Priletro.Games.GameTwo.Modules.CoreGame.Game.Core.Scoring;
using Priletro.Games.GameTwo.Modules.CoreGame.Game.Core.Settings;

namespace Priletro.Games.GameTwo.Modules.CoreGame.Game.Ambassadors
{
    public class SkillController
    {
        /// <summary>
        /// Keyed by ambassador type; Dictionary.Add throws if two configs name the same ambassador.
        /// </summary>
        private Dictionary<AmbassadorTypes, AmbassadorSkill> ambassadorSkillMap = new Dictionary<AmbassadorTypes, AmbassadorSkill>();
        
        public SkillController(SkillConfig[] skillConfig, BallSettings ballSettings, TimeScaleSettings timeSettings, ScoreSettings scoreSettings)
        {
            BuildSkillMap(skillConfig, ballSettings, timeSettings, scoreSettings);
        }

        public void ActivateSkill(AmbassadorTypes ambassador)
        {
            // the chosen skills come last, so no other skill's restored default overwrites them
            foreach (var type in ambassadorSkillMap.Keys.OrderBy(t => t == ambassador))
            {
                // OrderBy is stable and puts false before true, so the other types keep their
                // enumeration order and the chosen one comes last. If the ambassador has no entry,
                // every skill is simply disabled.
                ambassadorSkillMap[type].IsActive = type == ambassador;
            }
        }

        /// <summary>
        /// Disables every ambassador, so each active skill writes its default back; skills that are
        /// already inactive are skipped by the IsActive guard.
        /// </summary>
        public void Reset()
        {
            foreach (var skill in ambassadorSkillMap.Values)
            {
                skill.IsActive = false;
            }
        }

        /// <summary>
        /// Called only from the constructor, and the map is never cleared, so a SkillController
        /// keeps the skills built at construction.
        /// </summary>
        private void BuildSkillMap(SkillConfig[] skillConfigutations, BallSettings ballSettings, TimeScaleSettings timeSettings, ScoreSettings scoreSettings)
        {
            foreach (var skillConfig in skillConfigutations)
            {
                ambassadorSkillMap.Add(skillConfig.Ambassador, new AmbassadorSkill
                {
                    AmbassadorType = skillConfig.Ambassador,
                    Skills = GetSkills(skillConfig, ballSettings, timeSettings, scoreSettings),
                });
            }
        }

        /// <summary>
        /// Creates one skill per property, in property order; an entry stays null only for a
        /// property type that GetSkill does not handle.
        /// </summary>
        private BaseSkill[] GetSkills(SkillConfig skillConfig, BallSettings ballSettings, TimeScaleSettings timeSettings, ScoreSettings scoreSettings)
        {
            var skills = new BaseSkill[skillConfig.Properties.Length];

            for (int i = 0; i < skills.Length; i++)
            {
                skills[i] = GetSkill(skillConfig.Properties[i], ballSettings, timeSettings, scoreSettings);
            }
            
            return skills;
        }

        /// <summary>
        /// Maps each property type to the skill that owns the matching setting. Air control and
        /// swipe force use the ball settings, and the combo timer uses the ComboSettings inside
        /// ScoreSettings. The CCC and combo-start multipliers use ScoreSettings, the border
        /// speed-up uses the time-scale settings, and the five value types use game element data.
        /// Any other type yields null.
        /// </summary>
        private BaseSkill GetSkill(SkillProperty skillProperty, BallSettings ballSettings, TimeScaleSettings timeSettings, ScoreSettings scoreSettings)
        {
            switch (skillProperty.Type)
            {
                case SkillProperty.PropertyType.AirControl:
                    return new AirControlSkill(skillProperty, ballSettings);
                case SkillProperty.PropertyType.SwipeForce:
                    return new SwipeForceSkill(skillProperty, ballSettings);
                case SkillProperty.PropertyType.ComboTimer:
                    return new ComboChainSkill(skillProperty, scoreSettings.ComboSettings);
                case SkillProperty.PropertyType.CccMultiplier:
                    return new CccMultiplierSkill(skillProperty, scoreSettings);
                case SkillProperty.PropertyType.CountryBorderSpeedUp:
                    return new SpeedIncreaseSkill(skillProperty, timeSettings);
                
                case SkillProperty.PropertyType.ComboStartMultiplier:
                    return new ComboStartMultiplierSkill(skillProperty, scoreSettings);
                
                case SkillProperty.PropertyType.CoinValue:
                case SkillProperty.PropertyType.SuperCoinValue:
                case SkillProperty.PropertyType.CccValue:
                case SkillProperty.PropertyType.ExtraLifeValue:
                case SkillProperty.PropertyType.ScoreMultiplierValue:
                    return new GameElementValueSkill(skillProperty, GetGameElementType(skillProperty.Type));
                default:
                    return null;
            }
        }

        /// <summary>
        /// Returns the element type whose value a GameElementValueSkill overrides; CoinValue, like
        /// any type not listed, falls through to BasicCoin.
        /// </summary>
        private GameElementTypes GetGameElementType(SkillProperty.PropertyType type)
        {
            switch (type)
            {
                case SkillProperty.PropertyType.CccValue:
                    return GameElementTypes.CountryCollectionCoin;
                case SkillProperty.PropertyType.SuperCoinValue:
                    return GameElementTypes.SuperCoin;
                case SkillProperty.PropertyType.ExtraLifeValue:
                    return GameElementTypes.ExtraLife;
                case SkillProperty.PropertyType.ScoreMultiplierValue:
                    return GameElementTypes.ScoreMultiplier;

                default:
                    return GameElementTypes.BasicCoin;
            }
        }
    }
}
