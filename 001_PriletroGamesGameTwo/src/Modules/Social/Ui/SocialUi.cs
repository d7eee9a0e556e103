/*
 * Runs the social window, switching between a login page and a friend list page according to the
 * Facebook login state. It also shows the friend count and the extra-life bonus that count yields.
 * Initialize subscribes to the profile model's property changes and the friends model's change
 * event, wires the buttons and hands the friends model to the friend list as its data source. A
 * change of IsLoggedIn, a call to Show or a confirmed logout toggles the pages. Each friends-model
 * change hides the loading text and refreshes the list and bonus. Logout, invite and help clicks
 * are passed out through public Action fields.
 */
using System;
using Priletro.Games.GameTwo.Modules.Social.Data;
using Priletro.Games.GameTwo.Shared;
using Priletro.Games.GameTwo.Shared.Data;
using Priletro.Games.GameTwo.Shared.Ui;
using UnityEngine;
using UnityEngine.UI;
using Tordedex.Oase.Data;
using Tordedex.Oase.Unity.Extensions;

namespace Priletro.Games.GameTwo.Modules.Social.Ui
{
    public class SocialUi : WindowUi
    {
        /// <summary>
        /// These are plain delegate fields rather than events, so any holder can assign or replace
        /// them; OnUiAction invokes them only when they are set.
        /// </summary>
        public Action LogoutClicked;

        public Action InviteClicked;

        public Action HelpClicked;

        public Text LoadingText;

        public RoutableButtonUi BackButton;

        public RoutableButtonUi FacebookLoginButton;

        public Button FacebookLogoutButton;

        public Button FacebookInviteButton;

        public Button HelpButton;

        public Text FriendsCountText;

        public Text ExtraLivePercentageText;

        public FacebookProfileDataModel FacebookProfileDataModel;

        public FacebookConnectDataModel FacebookConnectDataModel;

        public SocialViewModel SocialViewModel;

        public PageUi LoginPageUi;

        public PageUi FriendlistPageUi;

        public FacebookFriendlistUi FriendlistUi;

        private float ExtraLifeChance
        {
            // Friend count times the per-friend chance in percent; for example, 4 friends at 0.05
            // each give 4 * 5 = 20, which UpdateFriendsBoostUi shows as "+20%" after rounding to a
            // whole number.
            get { return FacebookConnectDataModel.Count * (SocialViewModel.ExtraLiveChancePerFriend * 100); }
        }

        public override void Initialize(MainContext context)
        {
            if (IsInitialized) return;
            base.Initialize(context);

            FacebookProfileDataModel.PropertyChanged += FacebookProfileDataModelOnPropertyChanged;
            FacebookConnectDataModel.ModelChanged += FacebookFriendsDataModelOnModelChanged;

            InitializeButtons();

            // DataProvider is set before FriendlistUi.Initialize so the list has its source when
            // it initializes.
            FriendlistUi.DataProvider = FacebookConnectDataModel;
            FriendlistUi.Initialize(Context);

            // initial loading
            if(FacebookProfileDataModel.IsLoggedIn) LoadingText.gameObject.SetActive(true);
        }

        private void FacebookFriendsDataModelOnModelChanged(object sender, DataModelChangedEvent<FacebookConnectDataModel> evt)
        {
            // The three updates are run through Synchronize; the loading text shown at
            // initialization stays visible until the first model change arrives.
            Synchronize(() =>
            {
                LoadingText.gameObject.SetActive(false);
                FriendlistUi.UpdateUi();
                UpdateFriendsBoostUi();
            });
        }

        private void OnUiAction(Delegate action, params object[] eventParams)
        {
            if (null != action) action.DynamicInvoke(eventParams);
        }

        private void FacebookProfileDataModelOnPropertyChanged(object sender, Tordedex.Library.Data.PropertyChangedEventArgs evt)
        {
            // Only the IsLoggedIn property matters here, and it is matched by its string name.
            if (evt.PropertyName == "IsLoggedIn")
                ToggleFriendList();
        }

        private void ToggleFriendList()
        {
            bool isLoggedIn = FacebookProfileDataModel.IsLoggedIn;
            FacebookLoginButton.gameObject.SetActive(!isLoggedIn);
            if (isLoggedIn)
            {
                LoginPageUi.Hide();
                FriendlistPageUi.Show();
            }
            else
            {
                FriendlistPageUi.Hide();
                LoginPageUi.Show();
            }

        }

        public override void Show()
        {
            // Pages are brought in line with the current login state before the window becomes
            // visible.
            ToggleFriendList();

            base.Show();
        }

        public void ResetScrollContentPosition()
        {
            FriendlistUi.ResetContentPosition();
        }

        private void InitializeButtons()
        {
            BackButton.ExecuteRoute += UiOnExecuteRoute;
            FacebookLoginButton.ExecuteRoute += UiOnExecuteRoute;
            FacebookLoginButton.gameObject.SetActive(!FacebookProfileDataModel.IsLoggedIn);

            FacebookLogoutButton.onClick.AddListener(LogoutClickedHandler);
            FacebookInviteButton.onClick.AddListener(InviteClickedHandler);
            HelpButton.onClick.AddListener(HelpClickedHandler);
        }

        private void UpdateFriendsBoostUi()
        {
            FriendsCountText.text = FacebookConnectDataModel.Count.ToString();
            ExtraLivePercentageText.text = "+" + ExtraLifeChance.ToString("0") + "%";
        }

        private void HelpClickedHandler()
        {
            OnUiAction(HelpClicked);
        }

        private void InviteClickedHandler()
        {
            OnUiAction(InviteClicked);
        }

        private void LogoutClickedHandler()
        {
            MessageBoxUi.ShowMessageBox(MessageBoxType.OkCancel, this.Translate("facebook.logOut.security.desc"), result =>
            {
                // Any result other than OK, including Cancel, leaves the login untouched.
                if (result != MessageBoxResult.OK) return;
                ExecuteLogout();
            }, this.Translate("facebook.title"));
        }

        private void ExecuteLogout()
        {
            FacebookProfileDataModel.IsLoggedIn = false;
            // Pages are switched directly here, before LogoutClicked is raised, so listeners find
            // the login page already showing.
            ToggleFriendList();
            OnUiAction(LogoutClicked);
        }

        public void ClearFriendList()
        {
            FriendlistUi.ClearUi();
        }

    }
}
