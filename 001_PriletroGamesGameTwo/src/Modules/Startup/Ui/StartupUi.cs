/*
 * A window that shows startup progress on a Slider. Once a StartupViewModel is assigned, one-way
 * bindings copy TotalSteps into the slider's maximum and CurrentStep into its value. The view
 * model can be assigned only once; later assignments, including null, are ignored, so bindings are
 * created a single time.
 */
using Priletro.Games.GameTwo.Modules.Startup.Data;
using Priletro.Games.GameTwo.Shared.Ui;
using UnityEngine;
using UnityEngine.UI;
using Tordedex.Library.Utils;
using Tordedex.Oase.Reflections;
using Priletro.Games.GameTwo.Shared;

namespace Priletro.Games.GameTwo.Modules.Startup.Ui
{
    public class StartupUi : WindowUi
    {
        public Slider ProgressBar;
        private StartupViewModel _viewModel;

        public StartupUi()
        {
        }
        public StartupViewModel ViewModel
        {
            get => _viewModel;
            set
            {
                // The current model must still be null, so a second model cannot replace the
                // first. For example, assigning A and then B leaves A bound and B unused.
                if (ViewModel == null && value != null && value != _viewModel)
                {
                    _viewModel = value;
                    InitializeBindings();
                }
            }
        }

        public override void Initialize(MainContext context)
        {
            if (IsInitialized) return;
            base.Initialize(context);
        }

        private void InitializeBindings()
        {
            OneWayBinding.Bind(new OneWayBinding.BindingProperties<StartupViewModel>(ViewModel, nameof(ViewModel.TotalSteps)), TotalStepsChanged);
            OneWayBinding.Bind(new OneWayBinding.BindingProperties<StartupViewModel>(ViewModel, nameof(ViewModel.CurrentStep)), CurrentStepChanged);
        }

        private void TotalStepsChanged(object obj)
        {
            ProgressBar.maxValue = ViewModel.TotalSteps;
        }

        private void CurrentStepChanged(object obj)
        {
            ProgressBar.value = ViewModel.CurrentStep;
        }
    }
}
