using System.Collections.Generic;
using Priletro.Games.GameTwo.Shared.Base;
using Priletro.Games.GameTwo.Shared.Data;
using UnityEngine;
using UnityEngine.UI;

namespace Priletro.Games.GameTwo.Shared.Ui
{
    /// <summary>
    /// A scrolling list with one item per entry of its DataProvider, each a copy of ItemPrefab. Once
    /// initialized, it builds its items when it is given a DataProvider.
    /// </summary>
    public abstract class ListUi<TItem, TData> : BaseUi
        where TItem : ListItemUi<TData>
    {
        public TItem ItemPrefab;

        public ScrollRect ScrollRect;

        private readonly List<TItem> _items = new List<TItem>();

        private IListDataProvider<TData> _dataProvider;

        public IListDataProvider<TData> DataProvider
        {
            get { return _dataProvider; }
            set { _dataProvider = value; if (IsInitialized) UpdateUi(); }
        }

        /// <summary>
        /// Builds the items anew from the DataProvider.
        /// </summary>
        public virtual void UpdateUi()
        {
            ClearUi();

            for (int i = 0; i < DataProvider.Count; i++)
            {
                _items.Add(CreateItem(DataProvider.ItemDataList[i], i));
            }
        }

        public void ClearUi()
        {
            foreach (TItem item in _items)
            {
                Destroy(item.gameObject);
            }

            _items.Clear();
        }

        public void ResetContentPosition()
        {
            ScrollRect.content.anchoredPosition = Vector2.zero;
        }

        protected virtual TItem CreateItem(TData itemData, int idx)
        {
            TItem item = Instantiate(ItemPrefab);
            item.transform.SetParent(ScrollRect.content, false);
            item.Data = itemData;
            item.Index = idx;
            item.Initialize(Context);
            item.gameObject.SetActive(true);

            return item;
        }
    }
}
