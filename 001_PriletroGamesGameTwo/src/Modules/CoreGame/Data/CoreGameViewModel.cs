/*
 * A view model for the core game built on BaseViewModel, adding no state of its own and only a
 * parameterless constructor.
 */
using Priletro.Games.GameTwo.Shared.Base;
using System;
using Tordedex.Oase.Data;

namespace Priletro.Games.GameTwo.Modules.CoreGame.Data
{
    public class CoreGameViewModel : BaseViewModel
    {
        #region Constructors

        public CoreGameViewModel()
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Implements the Clone method
        /// </summary>
        /// <returns>The a deep cloned object</returns>
        public override ITransferObject Clone()
        {
            throw new System.NotImplementedException();
        }

        #endregion
    }
}
