/*
 * Window for the Facebook login overlay with two pages: the login page, where a nation is chosen
 * and login is started, and the result page, which shows success, failure or cancel. Page events
 * are re-raised as this window's own events for the mediator, and each handler switches the
 * visible page through ShowPage, which keys the pages as Page1 and Page2. The mediator reports the
 * outcome by calling LoginSuccess, LoginError or LoginCanceled. A PropertyChanged binding on the
 * shared profile model keeps the result page's name and picture current, and returns to the login
 * page when IsLoggedIn turns false.
 */
using System;
using System.Collections.Generic;
using Priletro.Games.GameTwo.Shared;
using Priletro.Games.GameTwo.Shared.Base;
using Priletro.Games.GameTwo.Shared.Data;
using UnityEngine;
using UnityEngine.UI;
using Priletro.Games.GameTwo.Shared.Ui;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Facebook.Unity;
using Tordedex.Oase.Unity.Extensions;

namespace Priletro.Games.GameTwo.Modules.Social.Ui
{
	public class FacebookLoginUi : WindowUi
	{
		#region Components

		public FacebookProfileDataModel FacebookProfileDataModel;

		public LoginPage LoginPage;
		public LoginResultPage LoginResultPage;

        public Text HelpText;
        /// <summary>
        /// Key passed through Translate into HelpText when login succeeds.
        /// </summary>
        public string LoginCompletedText;
	    /// <summary>
	    /// Help texts cycled by the nation help button; the array must hold at least one entry,
	    /// since HelpInfoText indexes it directly.
	    /// </summary>
	    public string[] InfoTexts;
        public Button NationSelectionHelpButton;

		#endregion

		#region Fields

	    private string _selectedNationName;
	    private RectTransform _selectedNationImage;

		private Dictionary<string, PageUi> _pageMap = new Dictionary<string, PageUi>();
		private PageUi _activePage;

        /// <summary>
        /// Index into InfoTexts for the current help text; the help click handler keeps it within 0
        /// to InfoTexts.Length - 1.
        /// </summary>
        private int helpTextIndex = 0;

		#endregion

		#region Constructors

		public FacebookLoginUi()
		{
		}

		#endregion

		#region Events

		public event Action LoginClicked;
		public event Action PlayWithoutFacebookClicked;
		public event Action PlayWithFacebookClicked;
        public event Action<string> NationSelected;
        public event Action ConfirmClicked;

		#endregion

		#region Properties

        public string SelectedNation
	    {
            get { return _selectedNationName; }
	    }

        public string HelpInfoText
        {
            get { return InfoTexts[helpTextIndex]; }
        }

        #endregion
		
        #region Public Methods
		
		public override void Initialize( MainContext context )
		{
			if ( IsInitialized )
			{
				return;
			}

			base.Initialize( context );

            // Order matters: pages are wired before bindings, and the bindings need
            // FacebookProfileDataModel, which the mediator assigns before it calls Initialize.
            InitializeButtons();
			InitializePages();
            InitializeBindings();
		}
		
        public void LoginError( ILoginResult result = null )
        {
            LoginResultPage.FacebookFailed();
        }

		public void LoginSuccess()
		{
            HelpText.text = this.Translate( LoginCompletedText );
            LoginResultPage.FacebookSuccesseded();

			LoginResultPage.ProfileName.text = FacebookProfileDataModel.Name;
			// Without a loaded sprite the existing picture stays; a later ImageSprite change fills
			// it in through the property handler.
			if ( null != FacebookProfileDataModel.ImageSprite )
			{
				LoginResultPage.ProfileImage.sprite = FacebookProfileDataModel.ImageSprite;
			}

            LoginResultPage.ProfileNationImage.sprite = MainCanvas.GetNationFlagSprite(FacebookProfileDataModel.Nation);
		}

		public void LoginCanceled()
        {
            LoginResultPage.FacebookCanceled();
        }

        #endregion
		
        #region Private Mehtods

        private void InitializePages()
        {
            // The page's nation choice is forwarded unchanged, and the mediator writes it to the
            // profile model's Nation.
            LoginPage.NationSelected += s =>
                {
                    OnUiAction(NationSelected, s);
                };

			LoginPage.LoginClicked += LoginClickHandler;
			LoginPage.PlayWithoutFacebookClicked += PlayWithoutFacebookClickedHandler;
            LoginPage.Initialize( Context );

			LoginResultPage.ConfirmClicked += WaitingOverlayCancelClickedHandler;
			LoginResultPage.PlayWithFacebookClicked += () =>
				{
					OnUiAction( PlayWithFacebookClicked );
				};
			
			LoginResultPage.Initialize( Context );

			// The login page is the starting page; ShowPage hides whichever page is active and
			// shows the requested one.
			_activePage = LoginPage;

			// Dictionary.Add throws on a repeated key, so this setup must run only once per
			// instance, which relies on the IsInitialized check in Initialize.
			_pageMap.Add("Page1", LoginPage );
			_pageMap.Add("Page2", LoginResultPage );
		}

        private void InitializeButtons()
        {
            NationSelectionHelpButton.onClick.AddListener(NationSelectionHelpClickedHandler);
        }

        private void NationSelectionHelpClickedHandler()
        {
            helpTextIndex ++;

            // Wraps around: with three texts the index goes 0, 1, 2, 0.
            if(helpTextIndex >= InfoTexts.Length)
            {
                helpTextIndex = 0;
            }

            HelpText.text = this.Translate( HelpInfoText );
        }

		private void InitializeBindings()
		{
			if ( null == FacebookProfileDataModel )
			{
				return;
			}

			FacebookProfileDataModel.PropertyChanged += FacebookProfileDataModelOnPropertyChanged;
		}

		#endregion

		#region Event Handler

		private void FacebookProfileDataModelOnPropertyChanged( object sender, Tordedex.Library.Data.PropertyChangedEventArgs evt )
		{
			// Properties are matched by their name strings, so renaming them on the model silently
			// stops these updates.
			if ( evt.PropertyName == "IsLoggedIn" )
			{
				LoggedInChangedHandler( FacebookProfileDataModel.IsLoggedIn );
			}

			if ( evt.PropertyName == "Name" )
			{
				LoginResultPage.ProfileName.text = FacebookProfileDataModel.Name;
			}

			if ( evt.PropertyName == "ImageSprite" )
			{
				if ( null != FacebookProfileDataModel.ImageSprite )
				{
					LoginResultPage.ProfileImage.sprite = FacebookProfileDataModel.ImageSprite;
				}
			}
		}

		private void LoggedInChangedHandler( bool status )
		{
			// Only a logout acts here, resetting the result page and showing the login page; a
			// true value changes nothing.
			if ( !status )
			{
				LoginResultPage.ResetUi();
				ShowPage( "Page1" );
			}
		}

		private void WaitingOverlayCancelClickedHandler()
		{
			// ConfirmClicked is raised before switching back to Page1, so the overlay reopens on
			// the login page.
			OnUiAction( ConfirmClicked );

			ShowPage( "Page1" );
		}

		private void PlayWithoutFacebookClickedHandler()
		{
			OnUiAction( PlayWithoutFacebookClicked );
			ShowPage("Page1");
		}

		private void LoginClickHandler()
		{
			OnUiAction( LoginClicked );
			// The result page is shown as soon as the login request is raised, while the result is
			// still pending.
			ShowPage("Page2");
		}

		#endregion
		
		#region Methods

		private void OnUiAction( Delegate action, params object[] eventParams )
		{
			if ( action != null )
			{
				action.DynamicInvoke( eventParams );
			}
		}
		
		public void ShowPage( string name )
		{
			// An unknown name throws KeyNotFoundException from the dictionary indexer, and asking
			// for the already active page does nothing.
			if ( _activePage == _pageMap[name] )
			{
				return;
			}

			_activePage.Hide();
			_activePage = _pageMap[name];
			_activePage.Show();
		}

		#endregion
	}
}
