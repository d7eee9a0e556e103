/*
 * Registers the device and the game with the backend before login. Execute builds a device model
 * from the platform data and a game model from the project's own id, sends both in one Register
 * request and listens for the answer. On success it compares the client version with the minimum
 * the backend reports, logs when the client is older, and completes either way. A failed request
 * marks the backend offline and completes too.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using Priletro.Games.GameTwo.Shared;
using Priletro.Games.GameTwo.Shared.Commands;
using Priletro.Games.GameTwo.Shared.Data;
using Priletro.Games.GameTwo.Shared.Proxies;
using Priletro.Games.GameTwo.Shared.Services;
using UnityEngine;
using Tordedex.Library.Web;
using Tordedex.Oase.Commands;
using Tordedex.Oase.Notifications;

namespace Priletro.Games.GameTwo.Modules.Startup.Commands.Logon
{
    public class RegisterServiceCommand : AbstractServiceRequestCommand
    {
        public RegisterServiceCommand(MainContext context)
            : base(context)
        {
        }

        public RegisterServiceCommand(MainContext context, string name)
            : base(context, name)
        {
        }

        private BackendProxy BackendProxy
        {
            get { return Context.GetProxy<BackendProxy>(); }
        }

        private ProjectInformation ProjectInformation
        {
            get { return MainComponent.GetInstance().ProjectInformation; }
        }

        public override ICommand<MainContext, MainContextIdentifier, Shared.Base.BaseComponent> Initialize(object initSettings)
        {
            if (ValidateIsInitialized(initSettings)) return this;

            base.Initialize(initSettings);

            Debug.Log("RegisterServiceCommand.Initialize()");

            return this;
        }

        public override void Execute(INotification executionData)
        {
            if (ValidateIsExecuting(executionData)) return;

            Debug.Log("RegisterServiceCommand.Execute()");

            var registerDataModel = createRegisterDataModel();
            var gamesDataModel = createGamesDataModel();

            BackendProxy.Register(registerDataModel, gamesDataModel).AddRequestStateListener(this);
        }

        private RegisterDataModel createRegisterDataModel()
        {
            IPlatform platform = DevicePlatform.GetInstance();

            var model = new RegisterDataModel(Context);
            try
            {
                // A device id in a format that Guid accepts is used as is; anything else goes to
                // the catch below. A null id raises ArgumentNullException, which this catch does
                // not handle.
                model.Uuid = new Guid(platform.DeviceIdentifier);
            }
            catch (FormatException)
            {
                // MD5 yields exactly 16 bytes, the size the Guid byte constructor needs. An id
                // such as abc therefore maps to the same Guid on every run, which keeps the device
                // id stable.
                byte[] bytes = Encoding.UTF8.GetBytes(platform.DeviceIdentifier);
                byte[] hash = MD5.Create().ComputeHash(bytes);
                model.Uuid = new Guid(hash);
            }
            model.Model = platform.DeviceModel;
            model.Platform = platform.Platform;
            model.PlatformOs = platform.PlatformOs;
            model.PlatformOsVersion = platform.PlatformOsVersion;
            model.Locale = platform.DeviceLocale;
            
            return model;
        }

        private GamesDataModel createGamesDataModel()
        {
            // ProjectInformation.Uuid must parse as a Guid. Unlike the device id there is no
            // fallback, so a bad value throws out of Execute before the request is sent.
            return new GamesDataModel(Context)
            {
                Uuid = new Guid(ProjectInformation.Uuid)
            };
        }
        
        public override void Succeeded(RequestState requeststate, WebRequestEventArgs eventArgs)
        {
            VersionInformation thisVersion = ProjectInformation.Version;
            VersionInformation minVersion = BackendProxy.GamesDataModel.MinClientVersion;
            // The minimum is read from the proxy's GamesDataModel after the request has succeeded.
            // An outdated client is only logged and still goes on to base.Succeeded.
            if (thisVersion < minVersion)
            {
                Debug.LogError("Outdated version => ClientVersion '" + thisVersion + "' < MinimumVersion '" + minVersion + "'");
            }

            base.Succeeded(requeststate, eventArgs);
        }

        public override void Failed(RequestState requeststate, WebRequestEventArgs eventArgs)
        {
            // Without an account the game goes on offline, as after a failed ping.
            BackendProxy.IsOffline = true;
            Debug.LogError(this + ".Failed() message: " + requeststate.Response.Message);
            OnExecuted();
        }
    }
}
