using Priletro.Games.GameTwo.Shared.Base;

namespace Priletro.Games.GameTwo.Shared.Ui
{
    /// <summary>
    /// One row of a ListUi: the data it shows and its 0-based position in the list.
    /// </summary>
    public abstract class ListItemUi<T> : BaseUi
    {
        public T Data { get; set; }

        public int Index { get; set; }

        public virtual void UpdateUi()
        {
        }
    }
}
