/*
 * Defines a transfer object and a matching model for a profile: id, name, locale, image URL,
 * nation, a Unity Sprite for the image, and two flags for initialization and login state. Both
 * classes route every setter through SetProperty with the property's name, and each offers a Clone
 * that copies all eight values. Update fills the model from the transfer object, and
 * ToTransferObject turns the model back into one. The two directions differ, because Update leaves
 * the two flags untouched while ToTransferObject carries them out.
 */
using System;
using UnityEngine;
using Tordedex.Oase;
using Tordedex.Oase.Data;
using Priletro.Games.GameTwo.Shared.Base;

namespace Priletro.Games.GameTwo.Shared.Data
{
    /// <summary>
    /// Transfer object for FacebookProfileDataModel; it derives from BaseTransferObject and sets
    /// every field through SetProperty as well.
    /// </summary>
    public class FacebookProfileDataModelTransferObject : BaseTransferObject
    {
        private string _id;
        private string _name;
        private string _locale;
        private string _imageUrl;
        private string _nation;
        /// <summary>
        /// Sprite is a Unity object reference, so Clone, Update and ToTransferObject hand on the
        /// same instance rather than a new image.
        /// </summary>
        private Sprite _imageSprite;
        private bool _isFacebookInitialized;
        private bool _isLoggedIn;

        public string Id
        {
            get { return _id; }
            set { SetProperty("Id", ref _id, value); }
        }

        public string Name
        {
            get { return _name; }
            set { SetProperty("Name", ref _name, value); }
        }

        public string Locale
        {
            get { return _locale; }
            set { SetProperty("Locale", ref _locale, value); }
        }

        public string ImageUrl
        {
            get { return _imageUrl; }
            set { SetProperty("ImageUrl", ref _imageUrl, value); }
        }

        public string Nation
        {
            get { return _nation; }
            set { SetProperty("Nation", ref _nation, value); }
        }

        public Sprite ImageSprite
        {
            get { return _imageSprite; }
            set { SetProperty("ImageSprite", ref _imageSprite, value); }
        }

        public bool IsFacebookInitialized
        {
            get { return _isFacebookInitialized; }
            set { SetProperty("IsFacebookInitialized", ref _isFacebookInitialized, value); }
        }

        public bool IsLoggedIn
        {
            get { return _isLoggedIn; }
            set { SetProperty("IsLoggedIn", ref _isLoggedIn, value); }
        }

        /// <summary>
        /// Returns the copy typed as ITransferObject, so callers that need the concrete type must
        /// cast it.
        /// </summary>
        public override ITransferObject Clone()
        {
            return new FacebookProfileDataModelTransferObject()
                   {
                       Id = Id,
                       Name = Name,
                       Locale = Locale,
                       ImageUrl = ImageUrl,
                       Nation = Nation,
                       ImageSprite = ImageSprite,
                       IsFacebookInitialized = IsFacebookInitialized,
                       IsLoggedIn = IsLoggedIn
                   };
        }
    }

    public class FacebookProfileDataModel : BaseDataModel<FacebookProfileDataModelTransferObject, FacebookProfileDataModel>
    {
        private string _id;
        private string _name;
        private string _locale;
        private string _imageUrl;
        private string _nation;
        private Sprite _imageSprite;
        private bool _isFacebookInitialized;
        private bool _isLoggedIn;

        public FacebookProfileDataModel(MainContext context)
            : base(context)
        {

        }

        #region Properties
        public string Id
        {
            get { return _id; }
            set { SetProperty("Id", ref _id, value); }
        }

        public string Name
        {
            get { return _name; }
            set { SetProperty("Name", ref _name, value); }
        }

        public string Locale
        {
            get { return _locale; }
            set { SetProperty("Locale", ref _locale, value); }
        }

        public string ImageUrl
        {
            get { return _imageUrl; }
            set { SetProperty("ImageUrl", ref _imageUrl, value); }
        }

        public string Nation
        {
            get { return _nation; }
            set { SetProperty("Nation", ref _nation, value); }
        }

        public Sprite ImageSprite
        {
            get { return _imageSprite; }
            set { SetProperty("ImageSprite", ref _imageSprite, value); }
        }

        public bool IsFacebookInitialized
        {
            get { return _isFacebookInitialized; }
            set { SetProperty("IsFacebookInitialized", ref _isFacebookInitialized, value); }
        }

        public bool IsLoggedIn
        {
            get { return _isLoggedIn; }
            set { SetProperty("IsLoggedIn", ref _isLoggedIn, value); }
        }

        #endregion Properties
        /// <summary>
        /// Copies six fields. IsFacebookInitialized and IsLoggedIn keep whatever values the model
        /// already had, so they change only through their setters or by Clone.
        /// </summary>
        protected override void Update(FacebookProfileDataModelTransferObject data, Action disableChangeLogging)
        {
            Id = data.Id;
            Name = data.Name;
            Locale = data.Locale;
            ImageUrl = data.ImageUrl;
            Nation = data.Nation;
            ImageSprite = data.ImageSprite;
        }

        /// <summary>
        /// Builds the copy directly from the properties rather than through ToTransferObject and
        /// Update, which is what lets the two flags reach the copy.
        /// </summary>
        public override IDataModel<FacebookProfileDataModelTransferObject, FacebookProfileDataModel> Clone()
        {
            return new FacebookProfileDataModel(Context)
                   {
                       Id = Id,
                       Name = Name,
                       Locale = Locale,
                       ImageUrl = ImageUrl,
                       Nation = Nation,
                       ImageSprite = ImageSprite,
                       IsFacebookInitialized = IsFacebookInitialized,
                       IsLoggedIn = IsLoggedIn
                   };
        }

        /// <summary>
        /// Includes both flags and the Sprite, so the result holds the full state, even though
        /// Update would not read the flags back from it.
        /// </summary>
        public override FacebookProfileDataModelTransferObject ToTransferObject()
        {
            return new FacebookProfileDataModelTransferObject()
                   {
                       Id = Id,
                       Name = Name,
                       Locale = Locale,
                       ImageUrl = ImageUrl,
                       Nation = Nation,
                       ImageSprite = ImageSprite,
                       IsFacebookInitialized = IsFacebookInitialized,
                       IsLoggedIn = IsLoggedIn
                   };
        }
    }
}
