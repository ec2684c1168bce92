/*
 * Sends HTTP requests to one backend URI with one HTTP method, both fixed when the object is
 * built, and keeps the response headers in a dictionary the caller reads afterwards. The
 * constructor picks the URI: a GET for any action other than "systime" goes to a getchanges route,
 * with the sync context and body passed as query parameters. Any other call appends the action as
 * a path segment. Headers added through AddRequestHeader are copied into every request. There are
 * two transports: generic HttpClient methods that serialize objects and block on the async send,
 * and HttpWebRequest methods that take a raw JSON string.
 */
using ChunkClient;
using Mirrorplus.FrameWork;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Formatting;
using System.Text;
using System.Threading.Tasks;

namespace JaldeRio.WebApi.sdk
{
    /// <summary>
    /// Class to give access to backend methods that support bigdata methods.
    /// </summary>
    public class BigDataAccess : IDisposable
    {
        /// <summary>
        /// One value per header name, cleared and refilled by the request methods when a response
        /// arrives; read back through GetResponseHeaderValue and ResponseHeaderExists.
        /// </summary>
        IDictionary<string, string> responseHeaders;
        /// <summary>
        /// Copied into each outgoing request by both transports.
        /// </summary>
        IDictionary<string, string> requestHeaders;

        /// <summary>
        /// Constructor requires the service uri without trailing slashes and the http method to use
        /// </summary>
        /// <param name="uri"></param>
        /// <param name="method"></param>
        public BigDataAccess(string uri, string action, string method, string lastSyncContext = "", string requestBody = "")
        {
            // Create the service uri appending the routing parameter
            if (string.CompareOrdinal(method, "GET") == 0 && (string.CompareOrdinal("systime", action) != 0))
            {
                // The action is ignored here. For example, uri "base", method "GET", action "data"
                // and lastSyncContext "a b" give "base/getchanges?lastSyncTime=a+b&objectdata=",
                // because WebUtility.UrlEncode turns spaces into '+'.
                this.RequestUri = uri + "/getchanges?lastSyncTime=" + WebUtility.UrlEncode(lastSyncContext) + "&objectdata=" + WebUtility.UrlEncode(requestBody);
                this.RequestMethod = method;
            }
            else
            {
                // Both comparisons are ordinal and case-sensitive, so "get" lands here too. For
                // example, action "systime" gives "base/systime", and an empty or null action
                // leaves the uri unchanged.
                this.RequestUri = (string.IsNullOrEmpty(action) == false) ? uri + "/" + action : uri;
                this.RequestMethod = method;
            }
            // Dispose only clears these dictionaries, so they exist for the whole life of the
            // object.
            this.responseHeaders = new Dictionary<string, string>();
            this.requestHeaders = new Dictionary<string, string>();
        }

        #region Public Interface

        /// <summary>
        /// Service request url to send to the backend
        /// </summary>
        public string RequestUri { get; set; }

        /// <summary>
        /// Http method to use for the backend request
        /// </summary>
        public string RequestMethod { get; set; }

        /// <summary>
        /// Adds a header to send with the Http backend request
        /// </summary>
        /// <param name="headerKey">name of the header</param>
        /// <param name="headerValue">value of the header</param>
        public void AddRequestHeader(string headerKey, string headerValue)
        {
            // A later call with the same key replaces the earlier value. Keys use the default
            // case-sensitive comparer.
            if (this.requestHeaders.ContainsKey(headerKey) == false)
                this.requestHeaders.Add(headerKey, headerValue);
            else
                this.requestHeaders[headerKey] = headerValue;
        }

        /// <summary>
        /// Removing a key that is not present does nothing.
        /// </summary>
        public void RemoveRequestHeader(string headerKey)
        {
            if (this.requestHeaders.ContainsKey(headerKey))
                this.requestHeaders.Remove(headerKey);
        }

        /// <summary>
        /// Returns null, rather than throwing, when the header was not in the last response. The
        /// lookup is case-sensitive.
        /// </summary>
        public string GetResponseHeaderValue(string headerKey)
        {
            if (!this.responseHeaders.ContainsKey(headerKey)) return null;
            return this.responseHeaders[headerKey];
        }

        /// <summary>
        /// Prefix test with string.StartsWith, which is culture-sensitive and case-sensitive. An
        /// empty prefix returns true whenever any header was stored.
        /// </summary>
        public bool ResponseHeaderExists(string headerKeyStartsWith)
        {
            return responseHeaders.Keys.Any(k => k.StartsWith(headerKeyStartsWith));
        }

        /// <summary>
        /// Http request with the object serialized as the body response. The response content is not examined - only
        /// the request success is returned.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="value"></param>
        /// <returns></returns>
        public bool GetResponse<T>(T value)
        {
            // A new HttpClient and request are made for each call and disposed when it returns.
            using (HttpClient httpClient = new HttpClient())
            using (HttpRequestMessage request = CreateRequest())
            {
                bool success = false;
                // A null value sends no body. Otherwise the value is serialized as JSON with its
                // declared type T.
                if (value != null)
                    request.Content = new ObjectContent<T>(value, new JsonMediaTypeFormatter());
                // The send is async, but the method blocks on the continuation below. If the send
                // fails, taskwithmsg.Wait rethrows inside the continuation, and taskContinue.Wait
                // surfaces it as an AggregateException.
                Task<HttpResponseMessage> task = httpClient.SendAsync(request);
                // Continue with one thread to process the results
                Task taskContinue = task.ContinueWith((taskwithmsg) =>
                {
                    // Wait for the other executions to finish - syncing
                    taskwithmsg.Wait();
                    HttpResponseMessage response = taskwithmsg.Result;
                    // True only for a 2xx status. Response headers are recorded whatever the
                    // status.
                    success = response.IsSuccessStatusCode;
                    ExtractResponseHeaders(response);
                });
                taskContinue.Wait();

                return success;
            }
        }

        /// <summary>
        /// Http request with a response body returing an object of T. Optionally pass an object for the
        /// request body.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="value"></param>
        /// <returns></returns>
        public T GetResponseObject<T>(object value = null)
        {
            using (HttpClient httpClient = new HttpClient())
            using (HttpRequestMessage request = CreateRequest())
            {
                // Stays default(T) when the status is not 2xx, so callers cannot tell a failed
                // status from an empty result.
                T responseObject = default(T);
                if (value != null)
                {
                    // Register nulls so that we can export and import an empty change tree
                    JsonMediaTypeFormatter jsonFormater = new JsonMediaTypeFormatter() { SerializerSettings = { NullValueHandling = NullValueHandling.Include } };
                    // Serializes with the value's runtime type rather than object, so all members
                    // of the actual type are written.
                    request.Content = new ObjectContent(value.GetType(), value, jsonFormater);
                }

                Task<HttpResponseMessage> task = httpClient.SendAsync(request);
                // Continue with one thread to process the results
                Task taskContinue = task.ContinueWith((taskwithmsg) =>
                {
                    // Wait for the other executions to finish - syncing
                    taskwithmsg.Wait();
                    HttpResponseMessage response = taskwithmsg.Result;
                    this.ExtractResponseHeaders(response);

                    // For a non-2xx status the body is never read, but the headers above are still
                    // recorded.
                    if (response.IsSuccessStatusCode)
                    {
                        // ReadAsAsync picks a formatter from the response content type and blocks
                        // until the whole body is deserialized.
                        Task<T> task2 = response.Content.ReadAsAsync<T>();
                        task2.Wait();
                        responseObject = task2.Result;
                    }
                });
                taskContinue.Wait();
                return responseObject;
            }
        }

        /// <summary>
        /// Releases nothing. It only resets state, so after this call CreateRequest fails on the
        /// empty URI until RequestUri is set again.
        /// </summary>
        public void Dispose()
        {
            this.requestHeaders.Clear();
            this.responseHeaders.Clear();
            this.RequestUri = string.Empty;
            this.RequestMethod = string.Empty;
        }
        #endregion

        #region Private methods
        /// <summary>
        /// Fill the class' collection of response http headers
        /// </summary>
        /// <param name="response"></param>
        void ExtractResponseHeaders(HttpResponseMessage response)
        {
            // Keeps only the first value of a multi-valued header. Content headers such as
            // Content-Type are merged into the same dictionary.
            this.responseHeaders.Clear();
            foreach (KeyValuePair<string, IEnumerable<string>> k in response.Headers)
                this.responseHeaders.Add(k.Key, k.Value.First());
            foreach (KeyValuePair<string, IEnumerable<string>> k in response.Content.Headers)
                this.responseHeaders.Add(k.Key, k.Value.First());
        }

        HttpRequestMessage CreateRequest()
        {
            // new HttpMethod rejects an empty method, and new Uri requires an absolute URI, so
            // both properties must be set before a request is sent.
            HttpRequestMessage request = new HttpRequestMessage
            {
                Method = new HttpMethod(this.RequestMethod),
                RequestUri = new Uri(this.RequestUri)
            };

            // HttpRequestHeaders rejects content headers such as Content-Type with an
            // InvalidOperationException, so those cannot be passed through AddRequestHeader on
            // this path.
            foreach (var r in requestHeaders)
                request.Headers.Add(r.Key, r.Value);

            return request;
        }
        #endregion

        #region HttpWebRequest implementation

        /// <summary>
        /// Sends a raw JSON string and reports success as a bool instead of throwing. Every
        /// exception is caught, optionally logged, and turned into false.
        /// </summary>
        public Boolean GetResponse(string jsonString)
        {
            Stopwatch sw = new Stopwatch();
            string requestUrl = string.Empty;
            try
            {
                // Authenticator.Proxy, when set, overrides the default proxy for this request.
                HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(this.RequestUri);
                if (Authenticator.Proxy != null)
                    webRequest.Proxy = Authenticator.Proxy;
                // Only the path is kept for the log entries. It stays empty if the request could
                // not be created.
                requestUrl = webRequest.RequestUri.AbsolutePath;
                foreach (var h in this.requestHeaders)
                    webRequest.Headers.Set(h.Key, h.Value);
                webRequest.Method = this.RequestMethod;
                webRequest.ContentType = "application/json";
                // An empty body sends Content-Length 0 and never opens the request stream.
                if (string.IsNullOrEmpty(jsonString))
                {
                    webRequest.ContentLength = 0;
                }
                else
                {
                    // ContentLength is a byte count, not a character count. For example, "é"
                    // encodes to 2 UTF-8 bytes.
                    byte[] requestBytes = System.Text.Encoding.UTF8.GetBytes(jsonString);
                    webRequest.ContentLength = requestBytes.Length;
                    // Write the request body to the stream
                    using (var stream = webRequest.GetRequestStream())
                    {
                        stream.Write(requestBytes, 0, requestBytes.Length);
                    }
                }

                // Timing starts after the body is written, so it covers only the wait for the
                // response and the header copy.
                sw.Start();
                // HttpWebRequest.GetResponse throws a WebException for non-2xx statuses, so those
                // calls return false and leave the previous response headers in place.
                using (WebResponse response = webRequest.GetResponse())
                {
                    this.responseHeaders.Clear();
                    if (response.Headers.Count > 0)
                    {
                        for (int i = 0; i < response.Headers.Count; i++)
                        {
                            // The indexer returns one string per header name, with multiple values
                            // already joined by commas.
                            this.responseHeaders.Add(response.Headers.Keys[i], response.Headers[i]);
                        }
                    }
                }
                sw.Stop();

                // Successful calls are buffered for logging, while the failures below are logged
                // immediately.
                if (Authenticator.SendWebLog)
                    WebLogger.Instance.BufferedLog("", sw.ElapsedMilliseconds, requestUrl, LogType.Wait, "BigData-GetChanges", jsonString, "");
                return true;
            }
            catch (WebException e)
            {
                // Network and HTTP status failures carry the exception message and the elapsed
                // time so far into the log.
                if (Authenticator.SendWebLog)
                    WebLogger.Instance.ImmediateLog(e.Message, sw.ElapsedMilliseconds, requestUrl, LogType.Wait, "BigData-GetChanges", jsonString, "");
                return false;
            }
            catch (Exception e)
            {
                if (Authenticator.SendWebLog)
                    WebLogger.Instance.ImmediateLog(e.Message, sw.ElapsedMilliseconds, requestUrl, LogType.Wait, "BigData-GetChanges", jsonString, "");
                return false;
            }
        }

        /// <summary>
        /// Returns the raw response body as a string. Unlike GetResponse(string), it does no
        /// logging or timing and lets every exception reach the caller.
        /// </summary>
        public string GetResponseObject(string jsonString)
        {
            try
            {
                HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(this.RequestUri);
                if (Authenticator.Proxy != null)
                    webRequest.Proxy = Authenticator.Proxy;
                foreach (var h in this.requestHeaders)
                    webRequest.Headers.Set(h.Key, h.Value);
                webRequest.Method = this.RequestMethod;
                webRequest.ContentType = "application/json";
                if (string.IsNullOrEmpty(jsonString))
                {
                    webRequest.ContentLength = 0;
                }
                else
                {
                    byte[] requestBytes = System.Text.Encoding.UTF8.GetBytes(jsonString);
                    webRequest.ContentLength = requestBytes.Length;
                    // Write the request body to the stream
                    using (var stream = webRequest.GetRequestStream())
                    {
                        stream.Write(requestBytes, 0, requestBytes.Length);
                    }
                }
                string responseBody = string.Empty;
                using (WebResponse response = webRequest.GetResponse())
                {
                    this.responseHeaders.Clear();
                    if (response.Headers.Count > 0)
                    {
                        for (int i = 0; i < response.Headers.Count; i++)
                        {
                            this.responseHeaders.Add(response.Headers.Keys[i], response.Headers[i]);
                        }
                    }
                    using (Stream stream = response.GetResponseStream())
                    {
                        using (StreamReader sr = new StreamReader(stream))
                        {
                            // StreamReader defaults to UTF-8 unless a byte-order mark says
                            // otherwise. An empty body yields an empty string.
                            responseBody = sr.ReadToEnd();
                        }
                    }
                }
                return responseBody;
            }
            catch (WebException e)
            {
                // The same exception object goes on to the caller, with its stack trace restarting
                // here.
                throw e;
            }
            catch (Exception e)
            {
                throw e;
            }
        }
        #endregion
    }
}
