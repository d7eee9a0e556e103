using Priletro.Games.GameTwo.Shared.Base;

namespace Priletro.Games.GameTwo.Shared.Ui
{
    /// <summary>
    /// A page inside a window, shown and hidden by the window.
    /// </summary>
    public class PageUi : BaseUi
    {
        public virtual void Show()
        {
            gameObject.SetActive(true);
        }

        public virtual void Hide()
        {
            gameObject.SetActive(false);
        }
    }
}
