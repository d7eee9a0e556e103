/*
 * Fills a Text component from a localization key. At runtime this happens once in Initialize. In
 * the editor OnValidate refreshes the text whenever the component is edited outside play mode. Its
 * Initialize sets the initialized state and context itself without calling the base, so no
 * notification interests are registered for this component.
 */
using UnityEngine;
using UnityEngine.UI;

using Priletro.Games.GameTwo.Shared.Base;

using Tordedex.Oase.Unity.Extensions;

namespace Priletro.Games.GameTwo.Shared.Components
{

    [RequireComponent(typeof(Text))]
    public class LocalizedTextComponent : BaseComponent
    {

        public string LocalizationKey;

        public Text _text;

        public override void Initialize(MainContext context)
        {
            if (IsInitialized)
            {
                return;
            }

            // Sets the flags directly instead of calling base.Initialize, which skips the
            // attribute parsing and listener registration that BaseComponent performs.
            IsInitialized = true;
            Context = context;

            _text.text = this.Translate(LocalizationKey);
        }

        public void OnValidate()
        {
            if (null == _text)
            {
                // RequireComponent guarantees a Text on the same object, so a missing reference is
                // filled from there.
                _text = gameObject.GetComponent<Text>();
            }

            // In play mode the editor refresh is skipped; the runtime text comes from Initialize.
            if (Application.isPlaying)
                return;

            UpdateText();
        }

        private void UpdateText()
        {
            _text.text = this.Translate(LocalizationKey);
        }
    }
}
