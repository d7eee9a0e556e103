/*
 * Holds the text body and status of a finished or failed request, with a back-reference to the
 * request for the HTTP response's metadata. StatusType tells whether HttpStatus or ExceptionStatus
 * is the field to read.
 */
using System;
using System.Net;

namespace Tordedex.Library.Web
{
	public class WebResponse
	{
		
		#region Respone's HTTPResponse
		/// <summary>
		/// These three return placeholder text instead of throwing when no HttpWebResponse is
		/// stored.
		/// </summary>
		public String StatusDescription { get { return !HasHttpResponse ? "HttpResponse is null. StatusDescription n/a." : Request.HttpResponse.StatusDescription; } }
		public String ContentType { get { return !HasHttpResponse ? "HttpResponse is null. ContentType n/a." : Request.HttpResponse.ContentType; } }
		public String Method { get { return !HasHttpResponse ? "HttpResponse is null. Method n/a." : Request.HttpResponse.Method; } }
		
		/// <summary>
		/// These four catch any exception, such as a missing request or response, and return 0 or
		/// null.
		/// </summary>
		public long ContentLength { get { try { return Request.HttpResponse.ContentLength; } catch (Exception) { return 0; } } }
		public Uri ResponseUri { get { try { return Request.HttpResponse.ResponseUri; } catch (Exception) { return null; } } }
		public CookieCollection Cookies { get { try { return Request.HttpResponse.Cookies; } catch (Exception) { return null; } } }
		public WebHeaderCollection Headers { get { try { return Request.HttpResponse.Headers; } catch (Exception) { return null; } } }
		
		#endregion
		
		#region Respone Format
		
		public WebResponseStatusType StatusType { get; set; }
		
		public HttpStatusCode HttpStatus { get; set; }
		public WebExceptionStatus ExceptionStatus { get; set; }
		
		#endregion
		
		#region Response Controls
		
		public String Body { get; protected set; }
		public string Message { get; set; }
		
		public WebException Exception { get; protected internal set; }
		
		public WebRequest Request { get; protected set; }
		public bool HasHttpResponse { get { return Request != null && Request.HttpResponse != null; } }
		
		#endregion
		
		public WebResponse(String body, WebRequest request)
		{
			Body = body;
			Request = request;
		}
		
		public void Reset()
		{
			Body = String.Empty;
			Message = String.Empty;
			// Dropping the request makes HasHttpResponse false, so the metadata properties fall
			// back to their placeholders.
			Request = null;
			StatusType = WebResponseStatusType.HttpStatus;
			HttpStatus = (HttpStatusCode)0;
			ExceptionStatus = WebExceptionStatus.Success;
		}
	}
}
