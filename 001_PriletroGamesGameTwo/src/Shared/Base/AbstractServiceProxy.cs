/*
 * Gives backend-service proxies a common base whose two constructors pass the context, and an
 * optional name, straight to BaseProxy.
 */
using UnityEngine;
using Priletro.Games.GameTwo.Shared.Services;
using Tordedex.Oase.Notifications;
using Tordedex.Oase.Core;
using Tordedex.Oase.Reflections;
using Tordedex.Library.Web;
using Tordedex.Oase.Proxies;
using Priletro.Games.GameTwo.Shared.Data;
using System;

namespace Priletro.Games.GameTwo.Shared.Base
{
	public abstract class AbstractServiceProxy : BaseProxy
	{
		/// <summary>
		/// Never assigned in this class, so it stays null until a subclass sets it.
		/// </summary>
		protected AbstractService _service;

		protected AbstractServiceProxy(MainContext context) : base(context)
		{
			
		}

		protected AbstractServiceProxy(MainContext context, String name) : base(context, name)
		{
			
		}
	}
}
