/*
 * Keeps one shared router that maps each route type to one registered target and switches between
 * them. Execute turns the meta routes Back and Close into a real route type by popping a stack of
 * visited types, and refuses moves that clash with an open overlay. It then turns the new target
 * on and the old one off. Initialize must set the default route before Back or Close can fall back
 * to it, and targets must be added before they can be reached. Back on the default route with an
 * empty history quits the app instead.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Priletro.Games.GameTwo.Shared.Routing
{
 
	public class Router
	{

		/// <summary>
		/// Created on the first GetInstance call and shared after that.
		/// </summary>
		private static Router _instance;
     
        public bool IsInitialized { get; protected set; }

        public RouteTypes DefaultRoute { get; private set; }

        private IRouteTarget _activeRouteTarget;
        public IRouteTarget ActiveRouteTarget {
            get { return _activeRouteTarget; }
        }

        /// <summary>
        /// Holds one target per route type, and the first one added for a type keeps the slot.
        /// </summary>
        private readonly Dictionary<RouteTypes, IRouteTarget> _routeMap = new Dictionary<RouteTypes, IRouteTarget>();

        /// <summary>
        /// Holds the route types of archivable targets. Non-archivable targets push
        /// RouteTypes.None, which Back and Close skip over.
        /// </summary>
        private readonly Stack<RouteTypes> _history = new Stack<RouteTypes>();

        protected Router() {}
        
        public static Router GetInstance()
        {
            return _instance ?? (_instance = new Router());
        }

        /// <summary>
        /// Only the first call has any effect. initSettings must unbox to an int, or the cast
        /// throws.
        /// </summary>
        public Router Initialize(object initSettings) 
        {
            if (IsInitialized)
            {
                return this;
            }

            IsInitialized = true;
            DefaultRoute = (RouteTypes)(int) initSettings;

            return this;
        }

        /// <summary>
        /// A second target with a type already in the map is ignored.
        /// </summary>
        public void AddRouteTarget(IRouteTarget routeTarget)
        {
            if (_routeMap.ContainsKey(routeTarget.RouteType))
            {
                return;
            }
            Debug.Log("[Router] AddRouteTarget( " + routeTarget.RouteType + " );");
            _routeMap.Add(routeTarget.RouteType, routeTarget);
        }

        /// <summary>
        /// Drops the target and then rebuilds the history without any entry of its type. When no
        /// targets are left, the history is cleared as well.
        /// </summary>
        public void RemoveRouteTarget(IRouteTarget routeTarget)
        {
            if (!_routeMap.ContainsKey(routeTarget.RouteType))
            {
                return;
            }
            Debug.Log("[Router] RemoveRouteTarget( " + routeTarget.RouteType + " );");
            _routeMap.Remove(routeTarget.RouteType);

            if (_routeMap.Count <= 0)
            {
                _routeMap.Clear();
                _history.Clear();
                return;
            }

            RouteTypes[] arr = _history.ToArray();
            System.Array.Reverse(arr);
            _history.Clear();
            
            foreach (RouteTypes route in arr)
            {
                if (route == routeTarget.RouteType)
                {
                    continue;
                }

                _history.Push(route);
            }
        }

        public bool ExecuteDefaultRoute()
        {
            return Execute(new Route(null, DefaultRoute, null));
        }

	    /// <summary>
	    /// Returns true only when a target was switched. Back and Close consume history in
	    /// PrepareRoute even when a later check returns false.
	    /// </summary>
	    public bool Execute(IRoute newRoute)
	    {
            Debug.LogWarning("[Router] Execute( " + newRoute.Type + " ); activeRoute: " + (_activeRouteTarget != null ? "'" + _activeRouteTarget.RouteType + "'" : "'none'"));

	        // While an overlay is active, only Close is accepted, and Close is accepted only while
	        // an overlay is active.
	        if (_activeRouteTarget != null)
	        {
                if (
                    (newRoute.Type == RouteTypes.Close && !_activeRouteTarget.IsOverlay)
                    ||
                    (newRoute.Type != RouteTypes.Close && _activeRouteTarget.IsOverlay)
                    )
                {
                    Debug.LogError("[Router] newRoute: '" + newRoute.Type + "' is incompatible with activeRouteTarget: " + _activeRouteTarget.RouteType);
                return false;
            }
	        }
            

            RouteTypes actualType = PrepareRoute(newRoute);
            if (!_routeMap.ContainsKey(actualType))
            {
                Debug.LogWarning("[Router] trying to execute unknown newRoute: '" + actualType + "';");
                return false;
            }

	        // Checked after PrepareRoute has popped, so the history count here is what remains
	        // after the pop.
	        if (QuitApplication(newRoute))
	        {
                Debug.LogWarning("[Router] Quit application");
                Application.Quit();
                return false;
	        }

	        if (IsSameAsActiveRoute(actualType))
	        {
                Debug.LogWarning("[Router] same newRoute as activeRoute: '" + actualType + "';");
                return false;
	        }
			
			var finalRouteTarget = _routeMap[actualType] ?? _activeRouteTarget;
            var currentRouteTarget = _activeRouteTarget;
			var nextRouteTarget = _activeRouteTarget = finalRouteTarget;
            var e = new RouteEventArgs(newRoute.Source, nextRouteTarget, newRoute.Type, newRoute.Data);

            // Records where we are now, so a later Back pops this entry first.
            _history.Push(nextRouteTarget.IsArchivable ? actualType : RouteTypes.None);

			// Example: Menu is open and a non-archivable overlay is opened, so the history is Menu
			// then None. Close pops None and then Menu, makes Menu active and pushes it again.
			// Only the overlay is turned off, because Menu was never turned off when the overlay
			// opened.
			if (newRoute.Type == RouteTypes.Close && currentRouteTarget != null && currentRouteTarget.IsOverlay)
			{
				currentRouteTarget.Off(e);
				
				return true;
			}
			
			// Nested targets turn the old target off only when it is nested too.
			if (nextRouteTarget.IsNestedRouteTarget)
			{
                nextRouteTarget.On(e);
                
                if (currentRouteTarget != null && currentRouteTarget.IsNestedRouteTarget)
                {
                    currentRouteTarget.Off(e);
                }

	            return true;
			}

			_activeRouteTarget.On(e);

			// Opening an overlay leaves the screen beneath it on.
			if (currentRouteTarget != null && !nextRouteTarget.IsOverlay)
			{
			    currentRouteTarget.Off(e);
			}

	        return true;
	    }

        private bool IsSameAsActiveRoute(RouteTypes routeType)
        {
            return _activeRouteTarget != null && _activeRouteTarget.RouteType == routeType;
        }

        private bool QuitApplication(IRoute route)
        {
            return route.Type == RouteTypes.Back && _history.Count == 0 && _activeRouteTarget != null && _activeRouteTarget.RouteType == DefaultRoute;
        }

		private bool IsMetaRoute(IRoute route)
		{
            switch (route.Type)
            {
                case RouteTypes.Back:
                case RouteTypes.Open:
                case RouteTypes.Close:
		        case RouteTypes.Retry:
		        case RouteTypes.Continue:
		        case RouteTypes.Accept:
		        case RouteTypes.Decline:
                    return true;
                
				default:
					return false;
			}
		}

		/// <summary>
		/// Example: Home, Menu and Game were pushed, and Game is active. Back pops Game, which is
		/// its own entry, then pops Menu and returns it. If only the current entry was left, the
		/// default route is used.
		/// </summary>
		private RouteTypes PrepareRoute(IRoute route)
		{
			if (route.Type == RouteTypes.Back || route.Type == RouteTypes.Close )
			{
                if (_history.Count <= 0)
                {
                    return DefaultRoute;
                }
			    RouteTypes first = _history.Pop();

                if (_history.Count <= 0)
                {
                    return DefaultRoute;
                }			    

                if (first == RouteTypes.None)
                {
                    while (first == RouteTypes.None)
                    {
                        if (_history.Count <= 0)
                        {
                            return DefaultRoute;
                        }
                        first = _history.Pop();
                    }
                }
                else
                {
                    first = _history.Pop();
                }

                return first;
		    }

            return route.Type;
        }

        /// <summary>
        /// Lists the entries from the top of the stack down.
        /// </summary>
        private string GetHistory(string label = "")
        {
            string history = "History: " + label + "\n";
            foreach (RouteTypes type in _history.ToArray())
            {
                history += "  - " + type + "\n";
            }
            return history;
        }
	}
}
