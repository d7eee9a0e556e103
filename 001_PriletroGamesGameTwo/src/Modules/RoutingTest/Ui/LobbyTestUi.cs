/*
 * Window UI for the lobby test view. Initialize returns early when IsInitialized is true and
 * otherwise hands the context to WindowUi.
 */
namespace Priletro.Games.GameTwo.Modules.RoutingTest.Ui
{
    using Priletro.Games.GameTwo.Shared;
    using Priletro.Games.GameTwo.Shared.Ui;

    /// <summary>
    /// LobbyTestUi.
    /// </summary>
    public class LobbyTestUi : WindowUi
    {
        #region Constructors

        public LobbyTestUi()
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
