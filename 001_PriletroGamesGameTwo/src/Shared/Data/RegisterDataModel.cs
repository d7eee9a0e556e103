/*
 * Holds the device registration as a data model bound to a MainContext. Update fills it from a
 * RegisterDataModelTransferObject, Clone copies it, and ToTransferObject turns it back into a
 * transfer object. Every property writes its field through SetProperty with its own name, so each
 * change passes through the base class in the same way.
 */
using System;
using Tordedex.Oase.Data;
using Priletro.Games.GameTwo.Shared.Base;

namespace Priletro.Games.GameTwo.Shared.Data
{
    /// <summary>
    /// The registered device and the backend account the registration gave it.
    /// </summary>
    public class RegisterDataModel : BaseDataModel<RegisterDataModelTransferObject, RegisterDataModel>
    {
        /// <summary>
        /// Backing fields; they are written only through the property setters, so SetProperty sees
        /// every change.
        /// </summary>
        private Guid _uuid;
        private string _model;
        private string _platform;
        private string _platformOs;
        private string _platformOsVersion;
        private string _locale;
        private string _accountUser;
        private string _accountPassword;

        /// <summary>
        /// The context goes to the base class, and Clone passes the same Context on to the copy.
        /// </summary>
        public RegisterDataModel(MainContext context)
            : base(context)
        {
        }

        #region Properties
        /// <summary>
        /// A Guid is a value type, so an unset model holds Guid.Empty here rather than null.
        /// </summary>
        public Guid Uuid
        {
            get { return _uuid; }
            set { SetProperty("Uuid", ref _uuid, value); }
        }

        public string Model
        {
            get { return _model; }
            set { SetProperty("Model", ref _model, value); }
        }

        public string Platform
        {
            get { return _platform; }
            set { SetProperty("Platform", ref _platform, value); }
        }

        public string PlatformOs
        {
            get { return _platformOs; }
            set { SetProperty("PlatformOs", ref _platformOs, value); }
        }

        public string PlatformOsVersion
        {
            get { return _platformOsVersion; }
            set { SetProperty("PlatformOsVersion", ref _platformOsVersion, value); }
        }

        public string Locale
        {
            get { return _locale; }
            set { SetProperty("Locale", ref _locale, value); }
        }

        public string AccountUser
        {
            get { return _accountUser; }
            set { SetProperty("AccountUser", ref _accountUser, value); }
        }

        public string AccountPassword
        {
            get { return _accountPassword; }
            set { SetProperty("AccountPassword", ref _accountPassword, value); }
        }
        #endregion Properties

        /// <summary>
        /// Copies all eight device and account values through the setters, in declaration order, so
        /// each one is reported through SetProperty. The game object that the transfer object may
        /// carry is not read here.
        /// </summary>
        protected override void Update(RegisterDataModelTransferObject data, Action disableChangeLogging)
        {
            Uuid = data.Uuid;
            Model = data.Model;
            Platform = data.Platform;
            PlatformOs = data.PlatformOs;
            PlatformOsVersion = data.PlatformOsVersion;
            Locale = data.Locale;
            AccountUser = data.AccountUser;
            AccountPassword = data.AccountPassword;
        }

        /// <summary>
        /// Builds a new model on the same context and copies the eight values through the setters.
        /// The Guid is copied by value and strings are immutable, so changing the copy's properties
        /// leaves this model as it was.
        /// </summary>
        public override IDataModel<RegisterDataModelTransferObject, RegisterDataModel> Clone()
        {
            return new RegisterDataModel(Context)
                   {
                       Uuid = Uuid,
                       Model = Model,
                       Platform = Platform,
                       PlatformOs = PlatformOs,
                       PlatformOsVersion = PlatformOsVersion,
                       Locale = Locale,
                       AccountUser = AccountUser,
                       AccountPassword = AccountPassword
                   };
        }

        /// <summary>
        /// Fills only the device and account fields; the model holds no game, so the game property
        /// of the result stays unset.
        /// </summary>
        public override RegisterDataModelTransferObject ToTransferObject()
        {
            return new RegisterDataModelTransferObject()
                   {
                       Uuid = Uuid,
                       Model = Model,
                       Platform = Platform,
                       PlatformOs = PlatformOs,
                       PlatformOsVersion = PlatformOsVersion,
                       Locale = Locale,
                       AccountUser = AccountUser,
                       AccountPassword = AccountPassword
                   };
        }
    }
}
