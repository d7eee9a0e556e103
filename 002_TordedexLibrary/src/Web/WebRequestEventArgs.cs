/*
 * Event data carrying the request, its current response and a SupressEvents flag that is forwarded
 * to the request to silence its later events when a handler delegate was supplied.
 */
using System;

namespace Tordedex.Library.Web
{
	public class WebRequestEventArgs : EventArgs 
	{
		protected bool _supressEvents;
		
		public WebRequest Request { get; protected set; }
		public WebResponse Response { get { return Request.Response; } }
		
		public bool SupressEvents
		{
			get { return _supressEvents; }
			// Without a handler, as with the public constructor, setting the flag changes only
			// this object.
			set { _supressEvents = value; if (Handler != null) Handler(_supressEvents); }
		}
		
		/// <summary>
		/// Handle to Request.SupressEventHandler.
		/// </summary>
		protected WebRequest.SupressEventHandler Handler { get; set; }
		
		public WebRequestEventArgs(WebRequest request) 
			: this(request, null) { }
		
		protected internal WebRequestEventArgs(WebRequest request, WebRequest.SupressEventHandler handler)
		{
			Request = request;
			Handler = handler;
			_supressEvents = false;
		}
	}
}
