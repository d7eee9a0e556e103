namespace Priletro.Games.GameTwo.Modules.Social.Data
{
    using Tordedex.Oase.Data;
    using Priletro.Games.GameTwo.Shared.Base;

    /// <summary>
    /// Social view model class containing all necessary view related model data.
    /// </summary>
    public class SocialViewModel : BaseViewModel
    {
        public float ExtraLiveChancePerFriend;
    }
}
