using UnityEngine;

namespace Priletro.Games.GameTwo.Shared.Ui
{
    /// <summary>
    /// The loading screen shown while the SceneLoader route loads a scene.
    /// </summary>
    public class SceneLoaderUi : WindowUi
    {
        public Transform LoadingSpinnerUi;
        public SceneLoaderUi() { }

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
