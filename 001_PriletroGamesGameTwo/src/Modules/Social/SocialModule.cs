/*
 * Social feature module with the lifecycle Initialize, Start and Stop. Initialize sets up the base
 * module once, and Start and Stop only flip IsStarted and raise OnStarted or OnStopped.
 */
using System;
using Priletro.Games.GameTwo.Modules.Social.Mediators;
using Priletro.Games.GameTwo.Modules.Social.Proxies;
using Priletro.Games.GameTwo.Modules.Social.Ui;
using Priletro.Games.GameTwo.Shared;
using Priletro.Games.GameTwo.Shared.Base;
using Tordedex.Oase.Data;
using Tordedex.Oase.Modules;
using Tordedex.Oase.Reflections;

namespace Priletro.Games.GameTwo.Modules.Social
{
	[FactoryEntry( MainContextIdentifier.Main )]
	public class SocialModule : BaseModule
	{
		#region Constructors

		public SocialModule( MainContext context, string name, BaseComponent component )
			: base( context, name, component )
		{
		}

		#endregion

		private SocialProxy SocialProxy { get; set; }

		private SocialUiMediator SocialUiMediator { get; set; }

		private SocialUi SocialUi { get; set; }

		#region Module Members

		public override IModule<MainContext, MainContextIdentifier, BaseComponent> Initialize( object initSettings )
		{
			if ( ValidateIsInitialized( initSettings ) )
			{
				return this;
			}

			base.Initialize( initSettings );

			UnityEngine.Debug.Log("SocialModule.Initialize()");

			return this;
		}

		public override void Start()
		{
			// Start and Stop both require a prior Initialize and otherwise throw
			// TypeInitializationException carrying this type's full name.
			if ( IsInitialized == false )
			{
				throw new TypeInitializationException( GetType().FullName, null );
			}

			UnityEngine.Debug.Log("SocialModule.Start()");

			IsStarted = true;
			OnStarted();
		}

		public override void Stop()
		{
			if ( IsInitialized == false )
			{
				throw new TypeInitializationException( GetType().FullName, null );
			}

			UnityEngine.Debug.Log("SocialModule.Stop()");

			IsStarted = false;
			OnStopped();

			// Stop disposes the module last, after IsStarted is cleared and OnStopped has run.
			Dispose();
		}

		protected override void Dispose( bool disposing )
		{
			base.Dispose( disposing );
		}
		#endregion
	}
}
