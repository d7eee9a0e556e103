using UnityEngine;
using UnityEngine.UI;
using Tordedex.Oase.Core;
using Tordedex.Oase.Reflections;
using Tordedex.Oase.Builders;
using Priletro.Games.GameTwo.Shared;
using Priletro.Games.GameTwo.Shared.Ui;
using Priletro.Games.GameTwo.Shared.Utils;
using Priletro.Games.GameTwo.Shared.Base;

namespace Priletro.Games.GameTwo.Modules.Lobby.Ui
{
    public class GameLoaderUi : WindowUi
    {
        public Transform LoadingSpinnerUi;
        public GameLoaderUi() { }

        public override void Initialize(MainContext context)
        {
            if (IsInitialized) return;
            base.Initialize(context);
        }

        public override void Show()
        {
            LoadingSpinnerUi.gameObject.SetActive(true);
            base.Show();
        }
    }
}
