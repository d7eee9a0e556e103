/*
 * Two data holders for navigation: Route keeps a source, a route type and a payload, and
 * RouteEventArgs carries a source, a target, a route type and optional data for route events.
 */
using System;
using Priletro.Games.GameTwo.Shared.Base;
using Tordedex.Oase.Core;
using UnityEngine.Events;

namespace Priletro.Games.GameTwo.Shared.Routing {
    [Serializable]
    public class Route : IRoute {
        public Route(IRouteTarget source, RouteTypes type, object data) {
            Data = data;
            Type = type;
            Source = source;
        }

        /// <summary>
        /// Setters are protected, so only this class or a subclass can change a route after
        /// construction.
        /// </summary>
        public object Data { get; protected set; }
        public RouteTypes Type { get; protected set; }
        public IRouteTarget Source { get; protected set; }
    }

    public class RouteEventArgs {

        public RouteEventArgs(IRouteTarget source, IRouteTarget target, RouteTypes routeType) {
            Source = source;
            Target = target;
            RouteType = routeType;
        }

        /// <summary>
        /// Adds the payload; the three-argument constructor leaves Data null.
        /// </summary>
        public RouteEventArgs(IRouteTarget source, IRouteTarget target, RouteTypes routeType, object data)
            : this(source, target, routeType) {
            Data = data;
        }

        public IRouteTarget Source { get; private set; }
        public IRouteTarget Target { get; private set; }
        public RouteTypes RouteType { get; private set; }
        public object Data { get; private set; }
    }
}
