/*
 * Drives the ambassador picker window: a row of toggles, one per ambassador, plus previous and
 * next buttons that cycle through them with wrap-around. The selection flows two ways. ViewModel
 * changes call Select to set the toggles, while toggle and arrow input update selectedIndex and
 * raise SelectionChanged. AmbassadorsMediator handles that event by saving the choice and writing
 * it back to the view model. ViewModel must be assigned before Initialize, as the mediator does.
 * The play, tutorial and training handlers only record run settings in GameStats and do no
 * routing.
 */
using Priletro.Games.GameTwo.Modules.Ambassadors.Data;
using Priletro.Games.GameTwo.Shared;
using Priletro.Games.GameTwo.Shared.Data;
using Priletro.Games.GameTwo.Shared.Data.Stats;
using Priletro.Games.GameTwo.Shared.Proxies;
using Priletro.Games.GameTwo.Shared.Ui;
using UnityEngine;
using UnityEngine.UI;

namespace Priletro.Games.GameTwo.Modules.Ambassadors.Ui
{
    /// <summary>
    /// Defines the <see cref="AmbassadorsUi" />
    /// </summary>
    public class AmbassadorsUi : WindowUi
    {
        #region Fields

        public AmbassadorsViewModel ViewModel;

        public RoutableButtonUi BackButton;

        // main menu buttons
        public RoutableButtonUi StartButton;
        public RoutableButtonUi StartTutorialButton;

        // training menu
        public RoutableButtonUi[] TrainingButtons;
        public GameObject TrainingButtonContainer;

        public AmbassadorElementUi[] AmbassadorElements;
        
        public Button LeftButton;

        public Button RightButton;

        public SelectionChangedHandler SelectionChanged;

        /// <summary>
        /// Index into AmbassadorElements of the current pick; it starts at 0, and the arrow
        /// handlers keep it in range by wrapping.
        /// </summary>
        private int selectedIndex;

        #endregion

        #region Properties

        private int SelectedIndex
        {
            get { return selectedIndex; }
            set
            {
                if (value == selectedIndex)
                    return;

                selectedIndex = value;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Initializes the AmbassadorsUi instance.
        /// </summary>
        /// <param name="context">The context<see cref="MainContext"/>.</param>
        public override void Initialize(MainContext context)
        {
            if (IsInitialized)
                return;

            base.Initialize(context);

            // Subscribe to viewmodel changes
            ViewModel.PropertyChanged += OnViewModelChanged;
                        
            // buttons
            InitializeButtons();

            InitializeAmbassadorsUi();
        }

        /// <summary>
        /// Any view model property change re-applies the ambassador, whichever property changed.
        /// </summary>
        private void OnViewModelChanged(object sender, Tordedex.Library.Data.PropertyChangedEventArgs e)
        {
            Select(ViewModel.Ambassador);
        }

        private void InitializeAmbassadorsUi()
        {
            // Select runs before the toggle listeners are added, so setting up the initial toggles
            // does not raise SelectionChanged.
            Select(ViewModel.Ambassador);

            foreach (AmbassadorElementUi ambassadorElement in AmbassadorElements)
            {
                ambassadorElement.Toggle.onValueChanged.AddListener(OnSelectionChanged);
            }
        }

        private void OnSelectionChanged(bool selected)
        {
            // Toggles also raise this event when turned off; those calls are ignored.
            if (!selected)
                return;

            // Every element's content visibility is synced to its toggle, and SelectedIndex ends
            // at the last element whose toggle is on.
            for (var i = 0; i < AmbassadorElements.Length; i++)
            {
                var ambassador = AmbassadorElements[i];

                ambassador.Content.SetActive(ambassador.Toggle.isOn);

                if (ambassador.Toggle.isOn)
                {
                    SelectedIndex = i;
                }
            }

            if (SelectionChanged != null)
            {
                SelectionChanged(AmbassadorElements[selectedIndex].Ambassador);
            }
        }

        public void OnPreviousButtonClicked()
        {
            // Wraps from the first element to the last: with three elements, index 0 becomes 2.
            var newIndex = SelectedIndex - 1;

            if (newIndex < 0)
            {
                newIndex = AmbassadorElements.Length - 1;
            }

            ButtonClicked(newIndex);
        }

        public void OnNextButtonClicked()
        {
            // Wraps past the end: with three elements, index 2 becomes 0.
            var newIndex = SelectedIndex + 1;

            if (newIndex >= AmbassadorElements.Length)
            {
                newIndex = 0;
            }

            ButtonClicked(newIndex);
        }

        private void ButtonClicked(int newIndex)
        {
            // Setting isOn on a toggle that was off raises its onValueChanged. That runs
            // OnSelectionChanged and updates selectedIndex before the event below reads it.
            SelectToggle(newIndex);

            if (SelectionChanged != null)
            {
                SelectionChanged(AmbassadorElements[selectedIndex].Ambassador);
            }
        }

        public void OnTrainingButtonClicked(int trackListId)
        {
            // Training runs also record which track list was chosen, and the track picker is
            // closed.
            GameStats.Instance.RunType = RunTypes.Training;
            GameStats.Instance.TrackListId = trackListId;
            TrainingButtonContainer.SetActive(false);
        }

        public void OnPlayButtonClicked()
        {
            GameStats.Instance.RunType = RunTypes.Normal;
        }

        public void OnPlayTutorialButtonClicked()
        {
            Context.GetProxy<BackendProxy>().IsFirstLogin = true;
            GameStats.Instance.RunType = RunTypes.Tutorial;
        }

        public void OnTrainingSelectionButtonClicked()
        {
            TrainingButtonContainer.SetActive(!TrainingButtonContainer.activeSelf);
        }

        private void Select(AmbassadorTypes ambassador)
        {
            // Turns on every element matching the ambassador and turns off all the others. If
            // several elements match, SelectedIndex ends on the last of them.
            for (int i = 0; i < AmbassadorElements.Length; i++)
            {
                if (AmbassadorElements[i].Ambassador == ambassador)
                {
                    SelectedIndex = i;
                    SelectToggle(i);
                }
                else
                {
                    UnselectToggle(i);
                }
            }
        }

        private void SelectToggle(int index)
        {
            AmbassadorElements[index].Toggle.isOn = true;
            AmbassadorElements[index].Content.SetActive(true);
        }

        private void UnselectToggle(int index)
        {
            AmbassadorElements[index].Toggle.isOn = false;
            AmbassadorElements[index].Content.SetActive(false);
        }

        /// <summary>
        /// initialize the buttons with the routing listener
        /// </summary>
        private void InitializeButtons()
        {
            BackButton.ExecuteRoute += UiOnExecuteRoute;

            StartButton.ExecuteRoute += UiOnExecuteRoute;
            StartTutorialButton.ExecuteRoute += UiOnExecuteRoute;

            foreach (var item in TrainingButtons)
            {
                item.ExecuteRoute += UiOnExecuteRoute;
            }
        }

        /// <summary>
        /// Serializable so Unity can edit the element array in the inspector. Each entry ties one
        /// ambassador value to its toggle and to the content shown while it is selected.
        /// </summary>
        [System.Serializable]
        public class AmbassadorElementUi
        {
            public AmbassadorTypes Ambassador;
            public Toggle Toggle;
            public GameObject Content;
        }

        #endregion
    }
}
