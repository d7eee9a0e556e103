/*
 * Wraps HttpWebRequest in an asynchronous send that reports through events and builds a
 * WebResponse. Send starts a timeout timer and then either calls BeginGetRequestStream, whose
 * callback writes Body and calls BeginGetResponse, or calls BeginGetResponse directly. The
 * response callback reads the whole body as text and raises StatusChanged, Completed, then
 * Succeeded or Failed. A WebException from either callback goes to ResolveRequestException, which
 * marks the request invalid so later Send calls throw. The timeout timer and the response callback
 * race through a lock on the instance, and whichever clears or checks _inProgress first decides
 * the outcome.
 */
using System;
using System.Text;
using System.Net;
using System.IO;
using System.Threading;

namespace Tordedex.Library.Web
{
	public delegate void WebRequestEventHandler(WebRequest sender, WebRequestEventArgs eventArgs);
	
	public class WebRequest
	{
		public const String METHOD_OPTIONS = "OPTIONS";
		public const String METHOD_GET = "GET";
		public const String METHOD_HEAD = "HEAD";
		public const String METHOD_POST = "POST";
		public const String METHOD_PUT = "PUT";
		public const String METHOD_DELETE = "DELETE";
		public const String METHOD_TRACE = "TRACE";
		public const String METHOD_CONNECT = "CONNECT";
		
		#region Events
		
		public event WebRequestEventHandler StatusChanged;
		public event WebRequestEventHandler Completed;
		public event WebRequestEventHandler Succeeded;
		public event WebRequestEventHandler Failed;
		public event WebRequestEventHandler Aborted;
		
		#endregion
		
		#region Getters - Setters
		
		public String UserAgent
		{
			get { return HttpRequest.UserAgent; }
			set { HttpRequest.UserAgent = value; }
		}
		
		public String ContentType
		{
			get { return HttpRequest.ContentType; }
			set { HttpRequest.ContentType = value; }
		}
		
		public long ContentLength
		{
			get { return HttpRequest.ContentLength; }
			set { HttpRequest.ContentLength = value; }
		}
		
		public String Method
		{
			get { return HttpRequest.Method; }
			set { HttpRequest.Method = value; }
		}
		
		public ICredentials Credentials
		{
			get { return HttpRequest.Credentials; }
			set { HttpRequest.Credentials = value; }
		}
		
		public WebHeaderCollection Headers
		{
			get { return HttpRequest.Headers; }
			set { HttpRequest.Headers = value; }
		}
		
		/// <summary>
		/// Reports Accepted while no HttpWebResponse is stored, for example before the response
		/// arrives or after Dispose.
		/// </summary>
		public HttpStatusCode StatusCode { get { return HttpResponse != null ? HttpResponse.StatusCode : HttpStatusCode.Accepted; } }
			
		public bool Logging { get; set; }
		
		public String Url { get; protected set; }
		public bool Timedout { get; protected set; }
		public WebResponse Response { get; protected set; }
		public HttpWebRequest HttpRequest { get; protected set; }
		public HttpWebResponse HttpResponse { get; protected set; }
		
		/// <summary>
		/// In seconds; values above 100 are lowered to 100, so setting 300 stores 100.
		/// </summary>
		public int Timeout { get { return _timeout; } set { _timeout = Math.Min(value, 100); } }
		
		public bool HasResponse { get { return Response != null; } }
		#endregion
		
		#region Fields
		
		private byte[] _body = null;
		public byte[] Body { get { return _body; } set { _body = value; } }
		
		protected bool _inProgress;
		protected bool _invalidByError;
		
		protected bool _supressEvents;
		
		protected Timer _timeoutTimer;
		protected int _timeout;
		
		#endregion
		
	#region Constructors
		public WebRequest(string url)
		{
			Url = url;
			Logging = false;
			Timeout =15;
			Timedout = false;
			
			_body = null;
			
			_supressEvents = false;
			_inProgress = false;
			_invalidByError = false;
			
			// The underlying request is created here, so the header, method and credential
			// properties work before Send.
			HttpRequest = (HttpWebRequest)System.Net.WebRequest.Create(Url);
		}
		
	#endregion
		
	#region Interface
		
		/// <summary>
		/// Clears _inProgress before calling Dispose, so Dispose takes its cleanup branch instead
		/// of calling back into Abort.
		/// </summary>
		public virtual void Abort()
		{
			if (Logging) Log.Logger.Warning("Tordedex.Library.Web.WebRequest.Abort() Dismissing WebRequest.");
			
			_inProgress = false;
			
			OnAborted();
			Dispose();
		}
		
		public virtual void Reset()
		{
			// Terminate the connection.
			_inProgress = false;
			
			if (HttpRequest != null) HttpRequest.Abort();
			if (HttpResponse != null) HttpResponse.Close();
			if (Response != null) Response.Reset();
			
			ResetTimeoutTimer();
		}
		
		/// <summary>
		/// Disposing mid-request goes through Abort, which raises Aborted and re-enters here with
		/// _inProgress false; the cleanup branch also removes every event subscriber.
		/// </summary>
		public virtual void Dispose()
		{
			if (_inProgress) 
			{
				Abort();
			}
			else
			{
				if (Logging) Log.Logger.Debug("Tordedex.Library.Web.WebRequest.Dispose() Disposing WebRequest.");
				
				ResetTimeoutTimer();
				
				Url = String.Empty;
				Logging = false;
				Timeout = 15;
				Timedout = false;
				
				Body = null;
				
				_supressEvents = false;
				_inProgress = false;
				_invalidByError = false;
				
				if (HttpRequest != null) { HttpRequest.Abort(); HttpRequest = null; }
				if (HttpResponse != null) { HttpResponse.Close(); HttpResponse = null; }
				
				if (Response != null) { Response.Reset(); Response = null; }
				
				StatusChanged = null;
				Completed = null;
				Succeeded = null;
				Failed = null;
				Aborted = null;
			}
		}
		
		public virtual void Resend() { }
		
		public virtual void Send(String body) 
		{
			// Encodes as UTF-8; an empty string gives a zero-length body, which Send treats as no
			// body and goes straight to the response.
			Body = Encoding.UTF8.GetBytes(body);
			Send();
		}
		
		public virtual void Send(byte[] body)
		{
			Body = body;
			Send();
		}
		
		public virtual void Send()
		{
			// Only one send can run at a time, and after a WebException the instance refuses to
			// send again.
			if (_inProgress || _invalidByError)
			{
			 	if (Logging) Log.Logger.Error("Tordedex.Library.Web.WebRequest.Send() Could not Send the request it is allready InProgress(" + _inProgress.ToString() +") or InvalidByError(" + _invalidByError.ToString() + ")");
				throw new InvalidOperationException("Could not Send the request it is allready InProgress(" + _inProgress.ToString() +") or InvalidByError(" + _invalidByError.ToString() + ")");
			}
			
			_inProgress = true;
			
			InitializeTimeoutTimer();
			
			if (Logging) Log.Logger.Debug("Tordedex.Library.Web.WebRequest.Send() Sending request.");
			
			if (_body != null && _body.Length > 0)
			{
				if (Logging) Log.Logger.Debug("Tordedex.Library.Web.WebRequest.Send() Writing Body (length: " + _body.Length + ").");
				HttpRequest.BeginGetRequestStream(new AsyncCallback(GetRequestStreamHandler),this);
			}
			else
			{
				if (Logging) Log.Logger.Debug("Tordedex.Library.Web.WebRequest.Send() Completing.");
				HttpRequest.BeginGetResponse(new AsyncCallback(GetResponseHandler), this);
			}
		}
		
		protected virtual void InitializeTimeoutTimer()
		{
			ResetTimeoutTimer();
			
			Timedout = false;
			
			// One-shot timer: with the default of 15 it fires after 15000 ms and does not repeat.
			_timeoutTimer = new Timer((state) => TimeoutTimerElapsed(this), this, Timeout * 1000, System.Threading.Timeout.Infinite);
		}
		
		protected virtual void ResetTimeoutTimer()
		{
			if (_timeoutTimer != null)
			{
				_timeoutTimer.Dispose();
				_timeoutTimer = null;
			}
		}
		
		protected virtual void TimeoutTimerElapsed(WebRequest sender)
		{
			if (Logging) Log.Logger.Error("Tordedex.Library.Web.WebRequest.TimeoutTimerElapsed() Request timed out.");
			
			// Pairs with the lock in GetResponseHandler: if the response callback already cleared
			// _inProgress, the timeout does nothing.
			lock (this)
			{
				if (!_inProgress) return;
				Timedout = true;
			}
			
			HttpRequest.Abort();
			
			ResetTimeoutTimer();
			
			ErrorOnTimeout();
		}
		
		protected virtual void ErrorOnTimeout()
		{
			Response = new WebResponse(String.Empty, this);
			Response.StatusType = WebResponseStatusType.HttpStatus;
			Response.HttpStatus = HttpStatusCode.RequestTimeout;
			// Builds a message such as "RequestTimeout 408" from the enum name and its number.
			Response.Message = HttpStatusCode.RequestTimeout.ToString() + " " + (int)HttpStatusCode.RequestTimeout;
						
			if (HttpResponse != null) 
			{
				HttpResponse.Close();
			}
			
			OnStatusChanged();
			OnCompleted();
			OnFailed();
		}
		
		#endregion
		
	#region Methods
		protected static void GetRequestStreamHandler(IAsyncResult result)
		{
			WebRequest wRequest = (WebRequest)result.AsyncState;
			
			if (wRequest.Logging) Log.Logger.Debug("Tordedex.Library.Web.WebRequest.GetRequestStreamHandler() Setting Request Data.");
			
			// A timed-out request has already reported failure, so a late callback stops here.
			if (wRequest.Timedout) return;
			
			Stream requestStream = null;
									
			try 
			{
				requestStream = wRequest.HttpRequest.EndGetRequestStream(result);
				requestStream.Write(wRequest.Body, 0, wRequest.Body.Length);
				requestStream.Close();
				
				wRequest.HttpRequest.BeginGetResponse(new AsyncCallback(GetResponseHandler), wRequest);
				
			} catch (WebException e) { 
				ResolveRequestException(wRequest,e); 
			}
			finally { 
				if (requestStream != null) requestStream.Close();
			}
		}
		
		protected static void GetResponseHandler(IAsyncResult result)
		{
			WebRequest wRequest = (WebRequest)result.AsyncState;
			
			if (wRequest.Logging) Log.Logger.Debug("Tordedex.Library.Web.WebRequest.GetResponseHandler() Getting Response data.");
			
			// Marking the request finished under the lock stops a timer that fires now from also
			// reporting a timeout.
			lock (wRequest)
			{
				if (wRequest.Timedout) return;
				wRequest._inProgress = false;
			}
			
			Stream responseStream = null;
			StreamReader responseStreamReader = null;
			
			try
			{
				// Get the HttpWebResponse (always wrapped in an IAsyncResult, don't mind) and read the stream.
				wRequest.HttpResponse = (HttpWebResponse)wRequest.HttpRequest.EndGetResponse(result);
				responseStream =  wRequest.HttpResponse.GetResponseStream();
				responseStreamReader = new StreamReader(responseStream);
				
				String responseStreamData = responseStreamReader.ReadToEnd();
				responseStreamReader.Close();
				
				// Create a WebResponse
				wRequest.Response = new WebResponse(responseStreamData, wRequest);
				
				// Complete the WebResponse with HttpResponse data
				wRequest.Response.Message = wRequest.HttpResponse.StatusCode + " " + (int)wRequest.HttpResponse.StatusCode;
				wRequest.Response.StatusType = WebResponseStatusType.HttpStatus;
				wRequest.Response.HttpStatus = wRequest.HttpResponse.StatusCode;

				// Close streams; the HttpResponse stays open for its headers until Reset or Dispose.
				responseStream.Close();
				
				// A status of 0 raises no StatusChanged and counts as a failure below.
				if (!wRequest.Timedout && (int)wRequest.HttpResponse.StatusCode != 0) wRequest.OnStatusChanged();

				// Codes below 400 succeed: 200 or 304 raise Completed then Succeeded, while 404 or
				// 500 raise Completed then Failed.
				if (!wRequest.Timedout && ((int)wRequest.HttpResponse.StatusCode < 400 && (int)wRequest.HttpResponse.StatusCode != 0))
				{
					wRequest.OnCompleted();
					wRequest.OnSucceeded();
				}
				else
				if (!wRequest.Timedout && ((int)wRequest.HttpResponse.StatusCode >= 400 || wRequest.HttpResponse.StatusCode == 0))
				{
					wRequest.OnCompleted();
					wRequest.OnFailed();
				}
				
			} catch (WebException e) { 
				ResolveRequestException(wRequest,e); 
			}
			finally { 
				if (responseStream != null) responseStream.Close();
				if (responseStreamReader != null) responseStreamReader.Close();
			}
		}
		
		protected static void ReadResponseStream(IAsyncResult result)
		{
		}
		
		protected static void ResolveRequestException(WebRequest request, WebException e)
		{
			if (request.Logging) Log.Logger.Error("Tordedex.Library.Web.WebRequest.GetRequestStreamHandler() ExceptionStatusCode: " + e.Status);
			
			// Null when the failure had no HTTP response, such as a connection error; reading the
			// stream then throws, the catch swallows it and the body stays empty.
			HttpWebResponse hResponse = e.Response as HttpWebResponse;
			String body = String.Empty;
			
			request._invalidByError = true;
			
			try
			{
				Stream respStream = hResponse.GetResponseStream();
				StreamReader respStreamReader = new StreamReader(respStream);
				body = respStreamReader.ReadToEnd();
				respStreamReader.Close();
				
			} catch (Exception) { /*there is no reason to close the HttpWebResponse here*/ }
			
			request.Response = new WebResponse(body, request);
			request.Response.Message = e.Message;
			request.Response.Exception = e;
			
			if (hResponse != null)
			{
				request.HttpResponse = hResponse;
				
				request.Response.StatusType = WebResponseStatusType.HttpStatus;
				request.Response.HttpStatus = hResponse.StatusCode;
				
				hResponse.Close();
			}
			else
			{
				request.Response.StatusType = WebResponseStatusType.WebExceptionStatus;
				request.Response.ExceptionStatus = e.Status;
			}
			
			// StatusChanged is raised here only for transport-level failures; HTTP error statuses
			// go straight to Completed and Failed.
			if (request.Response.StatusType == WebResponseStatusType.WebExceptionStatus && !request.Timedout) request.OnStatusChanged();
			
			if (!request.Timedout) 
			{
				request.OnCompleted();
				request.OnFailed();
			}
		}
		
	#endregion
		
	#region Event Methods
		
		public delegate void SupressEventHandler(bool supressEvents);
		/// <summary>
		/// Passed into event args so a handler can set SupressEvents and stop any Completed,
		/// Succeeded or Failed events that follow.
		/// </summary>
		protected virtual void SupressEventsHandler(bool _supressEvents)
		{
			this._supressEvents = _supressEvents;
		}
		
		/// <summary>
		/// Each On method first disposes the timeout timer, so the timer stops once an outcome is
		/// being reported.
		/// </summary>
		protected virtual void OnAborted()
		{
			ResetTimeoutTimer();
			
			if (Aborted != null)
			{
				WebRequestEventHandler abortedDelegate = Aborted;
				abortedDelegate(this, new WebRequestEventArgs(this, SupressEventsHandler));
			}
		} 
		
		/// <summary>
		/// Unlike Completed, Succeeded and Failed, this event and Aborted are raised even while
		/// events are suppressed.
		/// </summary>
		protected virtual void OnStatusChanged()
		{
			ResetTimeoutTimer();
			
			if (StatusChanged != null)
			{
				WebRequestEventHandler statusChangedDelegate = StatusChanged;
				statusChangedDelegate(this, new WebRequestEventArgs(this, SupressEventsHandler));
			}
		}
		
		protected virtual void OnCompleted()
		{
			ResetTimeoutTimer();
			
			if (_supressEvents) return;
			
			if (Completed != null)
			{
				WebRequestEventHandler completedDelegate = Completed;
				completedDelegate(this, new WebRequestEventArgs(this, SupressEventsHandler));
			}
		}
		
		protected virtual void OnSucceeded()
		{
			ResetTimeoutTimer();
			
			if (_supressEvents) return;
						
			if (Succeeded != null)
			{
				WebRequestEventHandler succeededDelegate = Succeeded;
				// Succeeded and Failed args carry no handler, so setting SupressEvents in these
				// handlers changes only the args object.
				succeededDelegate(this, new WebRequestEventArgs(this));
			}
		}
		
		protected virtual void OnFailed()
		{
			ResetTimeoutTimer();
			
			if (_supressEvents) return;
				
			if (Failed != null)
			{
				WebRequestEventHandler failedDelegate = Failed;
				failedDelegate(this, new WebRequestEventArgs(this));
			}
		}
			
	#endregion
	}
}
