/*
 * Window UI for the game result test view. Its Initialize returns early when IsInitialized is true
 * and otherwise hands the context to WindowUi.
 */
namespace Priletro.Games.GameTwo.Modules.RoutingTest.Ui
{
    using Tordedex.Oase.Reflections;
    using Priletro.Games.GameTwo.Shared;
    using Priletro.Games.GameTwo.Shared.Ui;
    
    /// <summary>
    /// GameResultTestUi.
    /// </summary>
    public class GameResultTestUi : WindowUi
    {
        #region Constructors

        public GameResultTestUi()
            : base()
        {
        }

        public override void Initialize(MainContext context)
        {
            if (this.IsInitialized)
            {
                return;
            }

            base.Initialize(context);
        }

        #endregion
    }
}
