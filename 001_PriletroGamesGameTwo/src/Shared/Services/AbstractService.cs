/*
 * Base class for services that build web requests. ExecuteRequest creates a request and its
 * RequestState, and sets the authorization header, method, content type, body and timeout. It then
 * registers this service as the state's listener and returns the state without sending it. After
 * sending, the AfterSend hook attaches failure handling. The constructor also adds a certificate
 * check to the process-wide ServicePointManager, and AuthorizationCredentials produces the Basic
 * or Bearer header.
 */
using System;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.RegularExpressions;
using Priletro.Games.GameTwo.Shared.Base;
using UnityEngine;
using Tordedex.Library.Web;
using Tordedex.Oase.Core;

namespace Priletro.Games.GameTwo.Shared.Services {
    public abstract class AbstractService : IService, IRequestStateListener {
        public RequestStateHandlerProxy DefaultFailedHandler;

        protected AbstractService(ISerializer serializer, IEncrypter encrypter, ICompressor compressor) {
            Serializer = serializer;
            Encrypter = encrypter;
            Compressor = compressor;
            // Each constructed service adds another handler to the static callback; nothing here
            // removes it.
            System.Net.ServicePointManager.ServerCertificateValidationCallback += CertificateValidationCheck;
        }

        public AuthorizationCredentials Credentials { get; set; }
        public string UserAgent { get; set; }
        public string ContentType { get; set; }


        public ISerializer Serializer { get; private set; }
        public IEncrypter Encrypter { get; private set; }
        public ICompressor Compressor { get; private set; }

        /// <summary>
        /// Accepts when there are no policy errors and rejects a missing certificate or a name
        /// mismatch. For chain errors, every chain status must equal exactly NotValidForUsage,
        /// OfflineRevocation or NoError. Status is a flags value, so a single OfflineRevocation is
        /// accepted, while UntrustedRoot, or OfflineRevocation combined with another flag, is
        /// rejected.
        /// </summary>
        private bool CertificateValidationCheck(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors) {
            //no error ( or any error we do not "obey" )
            bool isOk = (sslPolicyErrors == SslPolicyErrors.None);
            if (isOk) {
                return true;
            }

            // set isOk to false for all errors we obey
            bool isMissing = (sslPolicyErrors & SslPolicyErrors.RemoteCertificateNotAvailable) == SslPolicyErrors.RemoteCertificateNotAvailable;
            bool isMismatched = (sslPolicyErrors & SslPolicyErrors.RemoteCertificateNameMismatch) == SslPolicyErrors.RemoteCertificateNameMismatch;
            if (isMissing || isMismatched) {
                return false;
            }

            // The sslPolicyErrors is a flags enumeration so we need to continue checking
            bool isChainErrors = (sslPolicyErrors & SslPolicyErrors.RemoteCertificateChainErrors) == SslPolicyErrors.RemoteCertificateChainErrors;
            if (isChainErrors) {
                foreach (var chainStatus in chain.ChainStatus) {
                    // check for wrong usage reason, e.g. if csr is enforced and not set via openssl
                    var notValidUsageFlag = chainStatus.Status == X509ChainStatusFlags.NotValidForUsage;
                    var offlineRevocationFlag = chainStatus.Status == X509ChainStatusFlags.OfflineRevocation;
                    var noErrorFlag = chainStatus.Status == X509ChainStatusFlags.NoError;
                    if (!notValidUsageFlag && !offlineRevocationFlag && !noErrorFlag) {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Deserializes the response body into T through GetPrepareData, which subclasses may
        /// override.
        /// </summary>
        public T GetData<T>(RequestState state) where T : BaseTransferObject {
            return GetPrepareData<T>(state.Response.Body);
        }

        /// <summary>
        /// Builds and configures the request but does not send it; the log line passes through
        /// HidePassword.
        /// </summary>
        protected virtual RequestState ExecuteRequest<TData, TReturn>(string requestId, string url, TData data, string method = null) {
            Debug.LogWarning(HidePassword(GetType().Name + ".ExecuteRequest( " +
                "requestId: '" + requestId + "', " +
                "url: '" + url + "', " +
                "method: '" + method + "', " +
                "data: " + data + " " +
                ")"));

            var request = new Tordedex.Library.Web.WebRequest(url);
            var state = new RequestState(request, requestId);
            SetCredentials(request);
            SetMethod(request, method);
            SetContentType(request, data);
            SetPrepareData(request, data);
            SetTimeOut(request);
            // Failure handling is attached in StateOnAfterSend, once the state reports it was
            // sent.
            state.AfterSend += StateOnAfterSend;
            state.AddRequestStateListener(this);

            return state;
        }

        /// <summary>
        /// Attaches this service's Failed method, and also attaches DefaultFailedHandler when
        /// HasListeners reports no Failed listeners.
        /// </summary>
        private void StateOnAfterSend(RequestState requestState) {
            // add failed handler and check listener exitsts, see AfterSend event
            requestState.Failed(Failed);
            if (!requestState.HasListeners(requestState.Failed)) {
                Debug.LogWarning("### Adding DefaultFailedHandler to request.");
                requestState.Failed(DefaultFailedHandler);
            }
        }

        private void SetCredentials(WebRequest request) {
            if (Credentials != null) {
                // Adds one header line such as "Authorization: Bearer abc".
                request.Headers.Add(Credentials.ToHeaderString());
            }
        }

        private void SetMethod(WebRequest request, string method) {
            // A null or empty method becomes "GET".
            request.Method = string.IsNullOrEmpty(method) ? "GET" : method;
        }

        private void SetContentType<T>(WebRequest request, T data) {
            // The content type is set only when there is a body; null data leaves it null.
            request.ContentType = data == null ? null : ContentType;
        }

        /// <summary>
        /// Strings are sent as they are and other values are serialized. The text becomes UTF-8
        /// bytes, is encrypted if an encrypter exists, and is then compressed if a compressor
        /// exists, so the receiver must decompress before decrypting. Null data leaves the body
        /// unset.
        /// </summary>
        protected virtual void SetPrepareData<T>(WebRequest request, T data) {
            if (data == null) {
                return;
            }

            string serializedData;
            if (typeof(string) == data.GetType()) {
                serializedData = data.ToString();
            }
            else {
                serializedData = Serializer.Serialize(data);
            }
            Debug.Log(HidePassword(serializedData));

            var bytes = Encoding.UTF8.GetBytes(serializedData);
            if (Encrypter != null) {
                bytes = Encrypter.Encrypt(bytes);
            }

            if (Compressor != null) {
                bytes = Compressor.Compress(bytes);
            }

            request.Body = bytes;
        }

        /// <summary>
        /// The form field password=... with its value hidden, for the log.
        /// </summary>
        private static string HidePassword(string text) {
            // "user=a&password=secret&x=1" becomes "user=a&password=***&x=1". The value ends at &
            // or whitespace, and \b keeps "oldpassword=" from matching.
            return Regex.Replace(text, @"(?<=\bpassword=)[^&\s]*", "***");
        }

        protected virtual T GetPrepareData<T>(string data) {
            return Serializer.Deserialize<T>(data);
        }


        private void SetTimeOut(WebRequest request) {
            request.Timeout = 10;
        }

        public virtual void StatusChanged(RequestState requestState, WebRequestEventArgs eventArgs) {
        }


        /// <summary>
        /// Only logs the request id and the response status and message.
        /// </summary>
        public virtual void Completed(RequestState requestState, WebRequestEventArgs eventArgs) {
            Debug.LogWarning(GetType().Name + ".Completed( " +
                "requestId: '" + requestState.RequestId + " ) " +
                "Status: " + eventArgs.Response.HttpStatus + "; " +
                "Message: " + eventArgs.Response.Message);
        }

        public virtual void Aborted(RequestState requestState, WebRequestEventArgs eventArgs) {
        }

        /// <summary>
        /// Logs the failure and then forwards it to DefaultFailedHandler when one is set.
        /// </summary>
        public virtual void Failed(RequestState requestState, WebRequestEventArgs eventArgs) {
            Debug.LogError(GetType().Name + ".Failed( " +
                "requestId: '" + requestState.RequestId + " ) " +
                "Status: " + eventArgs.Response.HttpStatus + "; " +
                "Message: " + eventArgs.Response.Message);
            if (DefaultFailedHandler != null) {
                DefaultFailedHandler(requestState, eventArgs);
            }
        }

        public virtual void Succeeded(RequestState requestState, WebRequestEventArgs eventArgs) {
        }

    }

    public class AuthorizationCredentials {
        public AuthorizationCredentials() {
        }

        /// <summary>
        /// Base64 of "user:password" from Encoding.Default bytes; for example "a" and "b" give
        /// "YTpi".
        /// </summary>
        public static AuthorizationCredentials Basic(string username, string password) {
            var bytes = Encoding.Default.GetBytes(username + ":" + password);
            return new AuthorizationCredentials {
                AuthorizationType = AuthorizationType.Basic,
                AuthorizationData = Convert.ToBase64String(bytes)
            };
        }

        /// <summary>
        /// The token is used unchanged as Bearer data.
        /// </summary>
        public static AuthorizationCredentials OAuth(string token) {
            return new AuthorizationCredentials {
                AuthorizationType = AuthorizationType.Bearer,
                AuthorizationData = token
            };
        }

        public AuthorizationType AuthorizationType { get; private set; }
        public string AuthorizationData { get; private set; }

        public string ToHeaderString() {
            // The enum name is written by string.Format, so Basic credentials give "Authorization:
            // Basic YTpi".
            return string.Format("Authorization: {0} {1}", AuthorizationType, AuthorizationData);
        }
    }
}
