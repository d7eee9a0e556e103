using Priletro.Games.GameTwo.Shared.Base;
using UnityEngine.UI;

namespace Priletro.Games.GameTwo.Shared.Ui
{
    /// <summary>
    /// Switches all selectables below it (buttons, toggles) on or off at once.
    /// </summary>
    public class SelectableContainerUi : BaseUi
    {
        public bool IsInteractable
        {
            set
            {
                foreach (Selectable selectable in GetComponentsInChildren<Selectable>(true))
                {
                    selectable.interactable = value;
                }
            }
        }
    }
}
