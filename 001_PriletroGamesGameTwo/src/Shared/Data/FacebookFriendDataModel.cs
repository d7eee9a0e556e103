/*
 * Holds one friend's id, name, nation and profile image URL, each set through SetProperty, and
 * converts to and from FacebookFriendTransferObject. Clone goes through ToTransferObject and then
 * Update on a new model with the same context. A change to how fields are copied therefore only
 * needs to be made in those two methods.
 */
using System;
using Tordedex.Oase;
using Tordedex.Oase.Data;
using Priletro.Games.GameTwo.Shared.Base;

namespace Priletro.Games.GameTwo.Shared.Data
{
    public class FacebookFriendDataModel : BaseDataModel<FacebookFriendTransferObject, FacebookFriendDataModel>
    {
        private string _facebookId;
        private string _name;
        private string _nation;
        private string _profileImageUrl;

        public FacebookFriendDataModel(MainContext context)
            : base(context)
        {
        }

        #region Properties
        public string FacebookId
        {
            get { return _facebookId; }
            set { SetProperty("FacebookId", ref _facebookId, value); }
        }

        public string Name
        {
            get { return _name; }
            set { SetProperty("Name", ref _name, value); }
        }

        public string Nation
        {
            get { return _nation; }
            set { SetProperty("Nation", ref _nation, value); }
        }

        public string ProfileImageUrl
        {
            get { return _profileImageUrl; }
            set { SetProperty("ProfileImageUrl", ref _profileImageUrl, value); }
        }
        #endregion Properties

        /// <summary>
        /// Copies all four fields. FacebookConnectDataModel and HighscoreDataModel reach this
        /// through Update(element) when they rebuild friends or a profile.
        /// </summary>
        protected override void Update(FacebookFriendTransferObject data, Action disableChangeLogging)
        {
            FacebookId = data.FacebookId;
            Name = data.Name;
            Nation = data.Nation;
            ProfileImageUrl = data.ProfileImageUrl;
        }
        public override IDataModel<FacebookFriendTransferObject, FacebookFriendDataModel> Clone()
        {
            FacebookFriendDataModel model = new FacebookFriendDataModel(Context);
            model.Update(ToTransferObject());
            return model;
        }

        public override FacebookFriendTransferObject ToTransferObject()
        {
            return new FacebookFriendTransferObject()
                   {
                       FacebookId = FacebookId, 
                       Name = Name, 
                       Nation = Nation, 
                       ProfileImageUrl = ProfileImageUrl
                   };
        }

        /// <summary>
        /// Each field is wrapped in quotes, and a null field shows as '' just like an empty string,
        /// because concatenation treats null as empty.
        /// </summary>
        public override string ToString()
        {
            return "[" + GetType().Name + " FacebookId: '" + FacebookId + "' Name: '" + Name + "' Nation: '" + Nation + "' ProfileImageUrl: '" + ProfileImageUrl + "']";
        }
    }
}
