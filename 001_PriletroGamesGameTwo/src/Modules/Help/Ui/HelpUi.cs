/*
 * Help window with info, FAQ, support and license tabs chosen by toggles; turning a toggle on
 * activates its panel and deactivates the other three. Initialize needs InfoDataProvider and
 * FaqDataProvider assigned beforehand, because it passes them to the two lists. It also shows only
 * the store button group for the current platform, then wires the back, mail and privacy buttons
 * and the toggles. The remaining public methods open external pages: a per-culture privacy page, a
 * prefilled support mail, two fixed links and the platform's store page.
 */
using Priletro.Games.GameTwo.Modules.Help.Data;
using Priletro.Games.GameTwo.Shared;
using Priletro.Games.GameTwo.Shared.Data;
using Priletro.Games.GameTwo.Shared.Ui;
using Priletro.Games.GameTwo.Shared.Utils;
using System.Collections.Generic;
using Priletro.Games.GameTwo.Shared.Proxies;
using UnityEngine;
using UnityEngine.UI;
using Tordedex.Library.Utils;

namespace Priletro.Games.GameTwo.Modules.Help.Ui
{
	public class HelpUi : WindowUi
	{
		#region Members declaration

		public RoutableButtonUi BackButton;

		public Toggle InfoToggle;
		public Toggle FaqToggle;
		public Toggle SupportToggle;
		public Toggle LicenseToggle;

		public InfoListUi InfoListUi;
		public InfoItemDataProvider InfoDataProvider;

		public FaqListUi FaqListUi;
		public FaqItemDataProvider FaqDataProvider;

		public GameObject SupportUi;
		public GameObject LicenseUi;

		public Button PrivacyPoliciesButton;
		public Button SupportMailButton;

		public RectTransform AppleButtons;
		public RectTransform AndroidButtons;

		public InfoItemData[] InfoItems;
		public FaqItemData[] FaqItems;

		private string _dalvanoLink = "http://sponsor.example";
		private string _landingPageLink = "http://game.example/";
		private string _appleStoreLink = "https://itunes.apple.com/app/apple-store/idYOUR_APP_ID?mt=8";
		private string _googleStoreLink = "https://play.google.com/store/apps/details?id=YOUR_PACKAGE_ID";

		public HelpViewModel ViewModel { get; set; }

		#endregion

		#region Class implement

		public override void Initialize(MainContext context)
		{
			if (IsInitialized) { return; }
			base.Initialize(context);

			InfoListUi.Initialize(Context);
			InfoListUi.DataProvider = InfoDataProvider;

			FaqListUi.Initialize(Context);
			FaqListUi.DataProvider = FaqDataProvider;

			// The platform comes from DevicePlatform; a value other than apple or google leaves
			// both store button groups hidden.
			AppleButtons.gameObject.SetActive(IsIos());
      AndroidButtons.gameObject.SetActive(IsAndroid());

			InitializeButtons();
		}

    public void ResetScrollContentPositions()
		{
			InfoListUi.ResetContentPosition();
			FaqListUi.ResetContentPosition();
		}

		public void PrivacyButtonClicked()
		{
			var culture = Localization.GetInstance().CurrentCulture.Name;
			// The current culture name is part of the page name, so each culture needs its own
			// policy page.
			Application.OpenURL(string.Format("http://game.example/policy_{0}.html", culture));
		}

		public void SupportButtonClicked()
		{
			var projInfo = MainComponent.GetInstance().ProjectInformation;

      var subject = WWW.EscapeURL(Localization.GetInstance().Translate("help.support.mailForm.subject"));

			// Placeholders in the translated body are replaced with the client version, server
			// version and backend mode before the body is escaped.
			var replacement = new Dictionary<string, string> {
				{ "{clientVersion}", projInfo.Version.ToString() },
				{ "{serverVersion}", Context.GetProxy<BackendProxy>().ServerVersion },
				{ "{serverModus}", projInfo.Backend.ToString() }
			};
      var body = WWW.EscapeURL(Localization.GetInstance().Translate("help.support.mailForm.body", replacement));

			var url = string.Format("mailto:support@game.example?subject={0}&body={1}", subject, body);
		  // EscapeURL turns spaces into plus signs, which mailto does not read as spaces; literal
		  // plus signs were already escaped, so only spaces become %20.
		  Application.OpenURL(url.Replace("+", "%20"));
		}

		public void OpenLandingpage()
    {
      Application.OpenURL(_landingPageLink);
		}

	  public void OpenDalvano()
	  {
	    Application.OpenURL(_dalvanoLink);
    }

    public void OpenAppStore()
		{
			// Any platform other than apple gets the Google Play link.
			var url = IsIos() ? _appleStoreLink : _googleStoreLink;
			Application.OpenURL(url);
		}

		public bool IsAndroid()
		{
			return DevicePlatform.GetInstance().Platform == "google";
		}

		public bool IsIos()
		{
			return DevicePlatform.GetInstance().Platform == "apple";
		}

		private void InitializeButtons()
		{
			BackButton.ExecuteRoute += UiOnExecuteRoute;

			SupportMailButton.onClick.AddListener(SupportButtonClicked);
			PrivacyPoliciesButton.onClick.AddListener(PrivacyButtonClicked);

			SupportToggle.onValueChanged.AddListener(OnSupportToggled);
			FaqToggle.onValueChanged.AddListener(OnFaqToggled);
			InfoToggle.onValueChanged.AddListener(OnInfoToggled);
			LicenseToggle.onValueChanged.AddListener(OnLicensesToggled);
		}

		private void OnLicensesToggled(bool selected)
		{
			// Calls with false are ignored, so only turning a tab on switches panels.
			if (!selected)
			{
				return;
			}

			LicenseUi.gameObject.SetActive(true);
			FaqListUi.gameObject.SetActive(false);
			SupportUi.gameObject.SetActive(false);
			InfoListUi.gameObject.SetActive(false);
		}

		private void OnInfoToggled(bool selected)
		{
			if (!selected)
			{
				return;
			}

			// The list position is reset before the panel is activated, so the tab reopens reset
			// rather than where it was left.
			InfoListUi.ResetContentPosition();

			InfoListUi.gameObject.SetActive(true);
			FaqListUi.gameObject.SetActive(false);
			SupportUi.gameObject.SetActive(false);
			LicenseUi.gameObject.SetActive(false);
		}

		private void OnFaqToggled(bool selected)
		{
			if (!selected) { return; }

			FaqListUi.ResetContentPosition();

			FaqListUi.gameObject.SetActive(true);
			InfoListUi.gameObject.SetActive(false);
			SupportUi.gameObject.SetActive(false);
			LicenseUi.gameObject.SetActive(false);
		}

		private void OnSupportToggled(bool selected)
		{
			if (!selected) { return; }
			SupportUi.gameObject.SetActive(true);

			InfoListUi.gameObject.SetActive(false);
			FaqListUi.gameObject.SetActive(false);
			LicenseUi.gameObject.SetActive(false);
		}

		#endregion
	}
}
