/*
 * Holds a connection's nation, access token, refresh and expiration times, permission list and
 * friend models, and exposes the friends as a list provider through ItemDataList and Count. Update
 * sets the scalar properties and then rebuilds Friends from the transfer object's friend list.
 * Reset and Clear empty the friends through the same UpdateFriends path. Clone round-trips through
 * ToTransferObject and Update, so the copy gets fresh friend models instead of the original
 * instances.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Tordedex.Oase;
using Tordedex.Oase.Data;
using Priletro.Games.GameTwo.Shared.Base;

namespace Priletro.Games.GameTwo.Shared.Data
{
    public class FacebookConnectDataModel : BaseDataModel<FacebookConnectTransferObject, FacebookConnectDataModel>, IListDataProvider<FacebookFriendDataModel>
    {
        private string _nation;
        private string _accessToken;
        private DateTimeOffset? _lastRefresh;
        private DateTimeOffset _expiration;
        private string[] _permissions;
        private List<FacebookFriendDataModel> _friends;

        public FacebookConnectDataModel(MainContext context)
            : base(context)
        {
            // An empty list from the start keeps UpdateFriends, Count and ToTransferObject from
            // reading a null Friends.
            Friends = new List<FacebookFriendDataModel>();
        }

        #region Properties
        public string Nation
        {
            get { return _nation; }
            set { SetProperty("Nation", ref _nation, value); }
        }

        public string AccessToken
        {
            get { return _accessToken; }
            set { SetProperty("AccessToken", ref _accessToken, value); }
        }

        public DateTimeOffset? LastRefresh
        {
            get { return _lastRefresh; }
            // Nullable, unlike Expiration, so a model can carry no refresh time, while Expiration
            // holds the default DateTimeOffset until it is set.
            set { SetProperty("LastRefresh", ref _lastRefresh, value); }
        }

        public DateTimeOffset Expiration
        {
            get { return _expiration; }
            set { SetProperty("Expiration", ref _expiration, value); }
        }

        public string[] Permissions
        {
            get { return _permissions; }
            set { SetProperty("Permissions", ref _permissions, value); }
        }

        public List<FacebookFriendDataModel> Friends
        {
            get { return _friends; }
            set { SetProperty("Friends", ref _friends, value); }
        }
        #endregion Properties

        protected override void Update(FacebookConnectTransferObject data, Action disableChangeLogging)
        {
            Nation = data.Nation;
            AccessToken = data.AccessToken;
            LastRefresh = data.LastRefresh;
            Expiration = data.Expiration;
            Permissions = data.Permissions;
            UpdateFriends(data.Friends);
        }

        public override void Reset()
        {
            // Empties the friend list before the base reset runs.
            UpdateFriends(new List<FacebookFriendTransferObject>());
            base.Reset();
        }

        public void Clear()
        {
            // Empties the friends and then calls OnDataModelChanged directly, without going
            // through the base Reset.
            UpdateFriends(new List<FacebookFriendTransferObject>());
            OnDataModelChanged();
        }

        protected void UpdateFriends(List<FacebookFriendTransferObject> data)
        {
            // Clears in place and adds one new FacebookFriendDataModel per element, in the
            // incoming order. Because the Friends setter is bypassed, the entry below logs the
            // change by hand, with OldValue null.
            Friends.Clear();
            foreach (FacebookFriendTransferObject element in data)
            {
                FacebookFriendDataModel dataModel = new FacebookFriendDataModel(Context);
                dataModel.Update(element);
                Friends.Add(dataModel);
            }
            _changedProperties.Add(new ChangedPropertyEntry()
                                   {
                                       Model = this,
                                       NewValue = _friends,
                                       OldValue = null,
                                       PropertyName = "Friends"
                                   });
        }

        public override IDataModel<FacebookConnectTransferObject, FacebookConnectDataModel> Clone()
        {
            FacebookConnectDataModel model = new FacebookConnectDataModel(Context);
            model.Update(ToTransferObject());
            return model;
        }

        public override FacebookConnectTransferObject ToTransferObject()
        {
            return new FacebookConnectTransferObject()
                   {
                       Nation = Nation, 
                       AccessToken = AccessToken,
                       LastRefresh = LastRefresh,
                       Expiration = Expiration,
                       Permissions = Permissions,
                       Friends = Friends.Select(i => i.ToTransferObject()).ToList()
                   };
        }
        /// <summary>
        /// ItemDataList and Count serve the IListDataProvider contract, and both read the live
        /// Friends list, not a copy.
        /// </summary>
        public List<FacebookFriendDataModel> ItemDataList
        {
            get { return Friends; }
        }

        public int Count
        {
            get { return Friends.Count; }
        }
    }
}
