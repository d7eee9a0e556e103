/*
 * Holds a game entry's Guid, package name, name, URL and minimum client version. The model stores
 * the URL as a Uri and the version as VersionInformation, while the transfer object carries both
 * as strings. Update parses the strings into those types, and ToTransferObject turns them back
 * with ToString, so the two methods form a round trip through text.
 */
using System;
using Tordedex.Oase;
using Tordedex.Oase.Data;
using Priletro.Games.GameTwo.Shared.Base;

namespace Priletro.Games.GameTwo.Shared.Data
{
    public class GamesDataModel : BaseDataModel<GamesDataModelTransferObject, GamesDataModel>
    {
        private Guid _uuid;
        private string _packageName;
        private string _name;
        private Uri _url;
        private VersionInformation _minClientVersion;

        public GamesDataModel(MainContext context)
            : base(context)
        {
        }

        #region Properties
        public Guid Uuid
        {
            get { return _uuid; }
            set { SetProperty("Uuid", ref _uuid, value); }
        }
        
        public string PackageName
        {
            get { return _packageName; }
            set { SetProperty("PackageName", ref _packageName, value); }
        }

        public string Name
        {
            get { return _name; }
            set { SetProperty("Name", ref _name, value); }
        }
        
        public Uri Url
        {
            get { return _url; }
            set { SetProperty("Url", ref _url, value); }
        }

        public VersionInformation MinClientVersion
        {
            get { return _minClientVersion; }
            set { SetProperty("MinClientVersion", ref _minClientVersion, value); }
        }
        #endregion Properties

        protected override void Update(GamesDataModelTransferObject data, Action disableChangeLogging)
        {
            Uuid = data.Uuid;
            PackageName = data.PackageName;
            Name = data.Name;
            // A null string leaves Url null. Any other string goes to the Uri(string) constructor,
            // which throws UriFormatException on relative or malformed input; that aborts the rest
            // of Update after Uuid, PackageName and Name are already set, leaving MinClientVersion
            // unchanged.
            Url = null == data.Url ? null : new Uri(data.Url);
            // The version string is handed to the VersionInformation constructor whatever it
            // holds, and ToTransferObject writes it back with ToString.
            MinClientVersion = new VersionInformation(data.MinClientVersion);
        }

        public override IDataModel<GamesDataModelTransferObject, GamesDataModel> Clone()
        {
            // Reuses the same Url and MinClientVersion values instead of reparsing text.
            return new GamesDataModel(Context)
                   {
                       Uuid = Uuid,
                       PackageName = PackageName,
                       Name = Name,
                       Url = Url,
                       MinClientVersion = MinClientVersion
                   };
        }

        public override GamesDataModelTransferObject ToTransferObject()
        {
            return new GamesDataModelTransferObject()
                   {
                       Uuid = Uuid,
                       PackageName = PackageName,
                       Name = Name,
                       Url = null == Url ? null : Url.ToString(),
                       MinClientVersion = MinClientVersion == null ? null : MinClientVersion.ToString()
                   };
        }
    }
}
