using System.Collections.Generic;

namespace Priletro.Games.GameTwo.Shared.Data
{
    /// <summary>
    /// The entries a ListUi shows.
    /// </summary>
    public interface IListDataProvider<T>
    {
        List<T> ItemDataList { get; }

        int Count { get; }
    }
}
