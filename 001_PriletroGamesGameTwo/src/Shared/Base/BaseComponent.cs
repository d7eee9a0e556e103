/*
 * Provides the shared base for this game's components. Awake initializes a component from the
 * MainComponent instance's context unless it is already set up. Initialize collects the delegate
 * interests declared by attributes on the component and registers them with the context. Dispose
 * unregisters and clears them, and OnDestroy calls Dispose for a component not yet disposed, so
 * registration normally lasts from Awake to destruction.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using Tordedex.Oase.Core;
using Tordedex.Oase.Notifications;
using Tordedex.Oase.Reflections;
using Tordedex.Oase.Unity.Base;

namespace Priletro.Games.GameTwo.Shared.Base
{
    public abstract class BaseComponent : UnityComponent<MainContext, MainContextIdentifier, BaseComponent>, IInitializable<MainContext, MainContextIdentifier, BaseComponent>, INotificationListener<MainContext>, IDisposable
    {

        protected readonly List<IInterest<MainContext>> _notificationListeners = new List<IInterest<MainContext>>();

        protected BaseComponent()
        {
        }

        public event InitializableEventHandler<MainContext, MainContextIdentifier, BaseComponent> Initialized;
        public event InitializableEventHandler<MainContext, MainContextIdentifier, BaseComponent> Disposed;

        public bool IsDisposed
        {
            get;
            protected set;
        }

        public object InitSettings { get; protected set; }
        public Guid Guid { get; protected set; }
        public string Name { get; protected set; }

        public List<IInterest<MainContext>> NotificationListeners
        {
            get
            {
                return _notificationListeners;
            }
        }

        public override void Initialize(MainContext context)
        {
            if (IsInitialized)
            {
                return;
            }

            base.Initialize(context);

            // The parser reads the interest attributes declared on this instance, and the
            // resulting listeners are kept so Dispose can remove exactly the same set.
            _notificationListeners.AddRange(AttributeParser<MainContext, MainContextIdentifier, BaseComponent>.GetInstance(Context).ParseDelegateInterestAttributes(this));

            Add(_notificationListeners);
        }

        public virtual void Dispose()
        {
            if (IsDisposed)
            {
                return;
            }

            // The flag is set before the context check, so a component that never got a context is
            // still marked disposed and returns early on later calls.
            IsDisposed = true;

            if (null == Context)
            {
                return;
            }

            Remove(_notificationListeners);

            _notificationListeners.Clear();
        }

        protected virtual void Awake()
        {
            // Lets a component placed in a scene initialize itself; code that calls Initialize
            // first makes this a no-op.
            if (!IsInitialized)
                Initialize(MainComponent.GetInstance().Context);
        }

        protected virtual void OnDestroy()
        {
            if (!IsDisposed)
                Dispose();
        }

        bool IInitializable<MainContext, MainContextIdentifier, BaseComponent>.IsInitialized
        {
            get { return IsInitialized; }
        }

        MainContext IContextual<MainContext, MainContextIdentifier, BaseComponent>.Context
        {
            get { return Context; }
        }

        /// <summary>
        /// This explicit interface version only stores the settings. It does not run
        /// Initialize(MainContext) or register any listeners.
        /// </summary>
        IInitializable<MainContext, MainContextIdentifier, BaseComponent> IInitializable<MainContext, MainContextIdentifier, BaseComponent>.Initialize<T>(T initSettings)
        {
            InitSettings = initSettings;
            return this;
        }
    }
}
