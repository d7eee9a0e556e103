/*
 * Runs a paged tutorial window. Page changes reported by SnapScrollRect select the matching
 * pagination toggle. ToggleValueChanged records the page in index, shows its ambassador and
 * updates the navigation buttons. Button clicks either flip PageFlipper or hand control to the
 * game controller. The controller is looked up in Show, so the handlers that start or skip the run
 * rely on Show having been called first.
 */
using Priletro.Games.GameOne.Shared.Components;
using UnityEngine;
using UnityEngine.UI;
using Priletro.Games.GameTwo.Modules.CoreGame.Game.Core;
using Priletro.Games.GameTwo.Shared;
using Priletro.Games.GameTwo.Shared.Extensions;
using Priletro.Games.GameTwo.Shared.Ui;
using Priletro.Games.GameTwo.Shared.Utils.AnimationTween;

namespace Priletro.Games.GameTwo.Modules.CoreGame.Ui
{
	public class TutorialUi : WindowUi
	{
		#region Members declaration

		public ToggleGroup Pagination;
		public PageFlipper SnapScrollRect;

		public Button SkipTutorialButton;
		public Button NextButton;
		public Button PreviousButton;
		public Button StartGameButton;

		public PageFlipper PageFlipper;

		public FadeAnimation[] Ambassadors;

		public Animation NextButtonHighlightAnimation;

		public bool DisableNextButtonOnLastStep = true;
		public float NextHighlightAnimationSpeed = 1f;

		private GameController _gameController;
		/// <summary>
		/// Current page, written only by ToggleValueChanged and read by the step handlers to decide
		/// whether a flip is possible.
		/// </summary>
		private int index;
		#endregion

		#region Methods declaration

		#region Class implement

		public override void Initialize(MainContext context)
		{
			if (IsInitialized)
			{
				return;
			}

			base.Initialize(context);

			SnapScrollRect.SelectedChildIndexChanged += SnapScrollRect_SelectedChildIndexChanged;
			SnapScrollRect.LastPage += SnapScrollRect_LastPage;

			// Starts at 1, so the first ambassador keeps its state while all the others are
			// deactivated and made transparent.
			for (int i = 1; i < Ambassadors.Length; i++)
			{
				HideAmbassador(i);
			}

			NextButton.onClick.AddListener(OnShowNextStep);
			PreviousButton.onClick.AddListener(OnShowPreviousStep);
			SkipTutorialButton.onClick.AddListener(SkipTutorialButtonClicked);
			StartGameButton.onClick.AddListener(SkipTutorialButtonClicked);

			UpdateButtons(0);
			EnableButton(PreviousButton, false, 0f);
		}

		public override void Show()
		{
			base.Show();

			_gameController = FindObjectOfType<GameController>();

			if (NextButtonHighlightAnimation != null)
			{
				NextButtonHighlightAnimation.PlayDefault(NextHighlightAnimationSpeed);
			}
		}

		public override void Hide()
		{
			base.Hide();

			if (NextButtonHighlightAnimation != null)
			{
				NextButtonHighlightAnimation.Stop();
			}

			Reset();
		}

		private void OnShowPreviousStep()
		{
			int newIndex = index - 1;
			if (newIndex >= 0)
			{
				PageFlipper.FlipPage(-1);
			}
		}

	  private void OnShowNextStep()
		{
			int newIndex = index + 1;
			// Past the last page the click starts the tutorial run instead of flipping; with four
			// ambassadors, index 3 gives newIndex 4, which is not below 4.
			if (newIndex < Ambassadors.Length)
			{
				PageFlipper.FlipPage(1);
			}
			else
			{
				_gameController.StartTutorialRun();
			}
		}

	  private void SnapScrollRect_LastPage()
		{
			_gameController.StartTutorialRun();
		}

		private void SnapScrollRect_SelectedChildIndexChanged(int i)
		{
			SelectToggleByIndex(i);
		}

		private void SkipTutorialButtonClicked()
		{
			_gameController.SkipTutorial();
		}

		private Toggle SelectToggleByIndex(int i)
		{
			var toggle = Pagination.transform.GetChild(i).GetComponent<Toggle>();
			toggle.isOn = true;
			return toggle;
		}

		private void Reset()
		{
			PageFlipper.Reset();
		}

		public void ToggleValueChanged(int idx)
		{
			// Computed before index is overwritten: the ambassador is shown on every call, but the
			// buttons change only when the page is new.
			var hasChanged = idx != index;
			index = idx;

			ShowAmbassador(idx);
			ToggleAmbassador(idx);

			if (hasChanged)
			{
				UpdateButtons(idx);
			}
		}

		private void UpdateButtons(int idx)
		{
			if (idx == 0)
			{
				EnableButton(PreviousButton, false, 0.15f);
			}
			else
			{
				EnableButton(PreviousButton, true, 0.15f);
			}
			// On the last page the start button replaces the next button only if
			// DisableNextButtonOnLastStep is set; otherwise both keep their current state.
			if (idx == Ambassadors.Length - 1)
			{
				if (DisableNextButtonOnLastStep)
				{
					NextButton.gameObject.SetActive(false);
					NextButton.interactable = false;

					StartGameButton.gameObject.SetActive(true);
					StartGameButton.interactable = true;
				}
			}
			else
			{
				StartGameButton.gameObject.SetActive(false);
				StartGameButton.interactable = false;

				NextButton.gameObject.SetActive(true);
				NextButton.interactable = true;
			}
		}

		private void EnableButton(Button b, bool enable, float fadeDuration)
		{
			// Returns when the button already has the requested state, so repeated calls do not
			// restart its fade.
			if (b.interactable == enable)
			{
				return;
			}

			b.interactable = enable;
			var alpha = enable ? 1f : 0f;

			var graphics = b.GetComponentsInChildren<MaskableGraphic>();

			foreach (var graphic in graphics)
			{
				// Snaps each graphic to the opposite alpha, then fades to the target over
				// fadeDuration; the true argument makes the fade ignore Time.timeScale.
				graphic.CrossFadeAlpha(1f - alpha, 0f, true);
				graphic.CrossFadeAlpha(alpha, fadeDuration, true);
			}
		}

		private void ToggleAmbassador(int idx)
		{
			// Reads the toggle at index, which ToggleValueChanged has just set to idx: on shows
			// the ambassador again, off hides it.
			Toggle toggle = Pagination.transform.GetChild(index).GetComponent<Toggle>();
			if (toggle.isOn)
			{
				ShowAmbassador(idx);
			}
			else
			{
				HideAmbassador(idx);
			}
		}

		private void ShowAmbassador(int idx)
		{
			Ambassadors[idx].gameObject.SetActive(true);
			Ambassadors[idx].FadeIn();
		}

		private void HideAmbassador(int idx)
		{
			Ambassadors[idx].gameObject.SetActive(false);
			Ambassadors[idx].SetTransparent();
		}

		#endregion

		#endregion
	}
}
