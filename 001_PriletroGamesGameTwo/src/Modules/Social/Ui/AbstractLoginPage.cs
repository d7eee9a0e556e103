/*
 * Base class for the login window's pages; subclasses must provide ResetUi, which the login
 * mediator calls on both pages when the back button closes the overlay.
 */
using System;
using Priletro.Games.GameTwo.Shared.Ui;
using UnityEngine.UI;

namespace Priletro.Games.GameTwo.Modules.Social.Ui
{
	public abstract class AbstractLoginPage: PageUi
	{
		public abstract void ResetUi();

		#region Constructors
		
		protected AbstractLoginPage()
		{
		}
		
		#endregion

		#region Protected Methods

		/// <summary>
		/// Empty override, so PageUi's own Awake does not run for these pages.
		/// </summary>
		protected override void Awake()
		{
		}

		protected virtual void OnUiAction( Delegate action, params object[] eventParams )
		{
			if ( action != null )
			{
				action.DynamicInvoke( eventParams );
			}
		}

		#endregion
	}
}
