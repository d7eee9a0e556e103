/*
 * Holds startup progress as two integers, a step total and the current step. StartupUi binds them
 * by property name to set its progress bar's range and position.
 */
using Priletro.Games.GameTwo.Shared.Base;
using Tordedex.Oase.Data;

namespace Priletro.Games.GameTwo.Modules.Startup.Data
{
    public class StartupViewModel : BaseViewModel
    {
        private int _totalSteps;
        private int _currentStep;

        public StartupViewModel()
        {
        }

        public int TotalSteps
        {
            get => _totalSteps;
            set => SetProperty(nameof(TotalSteps), ref _totalSteps, value);
        }

        public int CurrentStep
        {
            get => _currentStep;
            set => SetProperty(nameof(CurrentStep), ref _currentStep, value);
        }
    }
}
