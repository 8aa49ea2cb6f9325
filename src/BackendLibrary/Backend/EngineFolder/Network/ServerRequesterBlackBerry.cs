/*
 * Sends encrypted XML over HTTP POST and plain HTTP GETs, blocking the caller until a result
 * arrives. For POST, SendPOSTRequest stores the body and request in static fields, starts the
 * asynchronous stream request and waits on a monitor. The stream callback writes the encrypted
 * body and starts the response read, and the response callback stores the reply, sets the success
 * flag and pulses the waiter. Every failure path also clears the waiting flag and pulses, so the
 * caller wakes with either the decrypted reply or null. GET requests run synchronously on a
 * WebClient with a timeout and share none of this state.
 */
#region

using System;
using System.IO;
using System.Net;
using System.Runtime.CompilerServices;
using System.Threading;
using BackendLibrary.Backend.Logger;
using Com.Google.LP.Util;

#endregion

namespace BackendLibrary.Backend.EngineFolder.Network
{
    /// <summary>
    /// Sends requests and blocks the caller until the asynchronous callbacks signal completion. All
    /// state is static, so one instance is shared by every caller, and POSTs are sent one at a time.
    /// </summary>
    public class ServerRequesterBlackBerry
    {
        #region Synchronization staff

        /// <summary>
        /// Monitor used only for the wait and pulse handshake between SendPOSTRequest and the two
        /// callbacks.
        /// </summary>
        private static readonly object lockerForGettingResponse = new object();
        /// <summary>
        /// True while a POST is in flight. Only the callbacks set it back to false, and that is
        /// what ends the wait loop.
        /// </summary>
        private static bool isWaitingResponse = false;

        #endregion

        #region POST Request

        private static string _xmlRequest;
        /// <summary>
        /// True only after the full response body has been read; any other outcome leaves it false,
        /// and SendPOSTRequest returns null.
        /// </summary>
        private static bool ResponseReceived;
        private static HttpWebRequest request;
        /// <summary>
        /// Raw response text, which SendPOSTRequest decrypts only when ResponseReceived is true.
        /// </summary>
        private static string POSTResponse;

        /// <summary>
        /// Synchronized on a static method locks the type, which keeps concurrent callers from
        /// overwriting the shared static fields mid-request.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public static string SendPOSTRequest(string serverUrl, string xmlRequest)
        {
            LpLogger.LOG_I("ServerRequester is starting to send POST request");
            _xmlRequest = xmlRequest;
            request = (HttpWebRequest)WebRequest.Create(serverUrl);
            request.Method = "POST";
            // The wait loop below also uses these 20 000 ms as the length of each wait before
            // aborting.
            request.Timeout = 20000;
            request.ContentType = "application/x-www-form-urlencoded; charset=UTF-8";
            // These are set before the async call starts, so a fast callback cannot clear them
            // before the wait loop checks them.
            ResponseReceived = false;
            isWaitingResponse = true;
            request.BeginGetRequestStream(_StreamForPOSTRequestCreatedCallback, request);
            try
            {
                Monitor.Enter(lockerForGettingResponse);
                LpLogger.LOG_I("serverRequester is waiting for response");
                // The loop guards against spurious wakeups: the caller only leaves once a callback
                // has cleared the flag. Asynchronous requests ignore Timeout, so a request still
                // unanswered after Timeout is aborted here; its failing callback then wakes the
                // caller.
                while (isWaitingResponse)
                {
                    if (!Monitor.Wait(lockerForGettingResponse, request.Timeout))
                    {
                        request.Abort();
                    }
                }
            }
            finally { Monitor.Exit(lockerForGettingResponse); }
            if (ResponseReceived)
            {
                // The response text is turned back into UTF-8 bytes for Util.Decrypt, mirroring
                // how the request body was produced.
                return Util.Decrypt(System.Text.Encoding.UTF8.GetBytes(POSTResponse));
            }
            return null;
        }

        private static void _StreamForPOSTRequestCreatedCallback(IAsyncResult asynchronousResult)
        {
            try
            {
                LpLogger.LOG_D("ServerRequester got stream for POST request");
                request = (HttpWebRequest)asynchronousResult.AsyncState;
                Stream postStream = request.EndGetRequestStream(asynchronousResult);
                // The bytes sent are the UTF-8 encoding of Util.Encrypt applied to the stored XML.
                byte[] byteArray = System.Text.Encoding.UTF8.GetBytes(Util.Encrypt(_xmlRequest));
                postStream.Write(byteArray, 0, byteArray.Length);
                postStream.Flush();
                postStream.Close();
                // Success here does not wake the caller; the response callback does that once the
                // server answers or the request fails.
                request.BeginGetResponse(_POSTResponseFromServerReceivedCallback, request);
            }
            catch (ThreadAbortException)
            {
                // Handled like any other failure but logged as a warning. The runtime rethrows
                // ThreadAbortException when this catch ends, after the waiter has been pulsed.
                ResponseReceived = false;
                LpLogger.LOG_W("ServerRequester: could not get POST request stream because of ThreadAbortExeption");
                isWaitingResponse = false;
                try
                {
                    Monitor.Enter(lockerForGettingResponse);
                    Monitor.PulseAll(lockerForGettingResponse);
                }
                finally { Monitor.Exit(lockerForGettingResponse); }
            }
            catch (Exception e)
            {
                ResponseReceived = false;
                LpLogger.LOG_E("ServerRequester: could not get POST request stream: " + e);
                isWaitingResponse = false;
                try
                {
                    Monitor.Enter(lockerForGettingResponse);
                    Monitor.PulseAll(lockerForGettingResponse);
                }
                finally { Monitor.Exit(lockerForGettingResponse); }
            }
        }

        private static void _POSTResponseFromServerReceivedCallback(IAsyncResult asynchronousResult)
        {
            try
            {
                LpLogger.LOG_I("ServerRequester got response for POST request");
                request = (HttpWebRequest)asynchronousResult.AsyncState;
                // EndGetResponse throws WebException on timeouts, aborts and HTTP error statuses,
                // and all of these are treated below as no response.
                var response = (HttpWebResponse)request.EndGetResponse(asynchronousResult);
                if (response == null)
                {
                    // The early return still runs the finally block, so the caller wakes with
                    // ResponseReceived still false, as set when the request started.
                    return;
                }
                try
                {
                    POSTResponse = new StreamReader(response.GetResponseStream()).ReadToEnd();
                }
                finally
                {
                    response.Close();
                }
                // Set before the finally clears isWaitingResponse, so the flag is already in place
                // when the waiter's loop ends.
                ResponseReceived = true;
            }
            catch (WebException)
            {
                LpLogger.LOG_W("Could not get POST response because of timeout!");
                ResponseReceived = false;
            }
            catch (Exception e)
            {
                LpLogger.LOG_E("ServerRequester: could not get POST response: " + e);
                ResponseReceived = false;
            }
            finally
            {
                isWaitingResponse = false;
                try
                {
                    Monitor.Enter(lockerForGettingResponse);
                    Monitor.PulseAll(lockerForGettingResponse);
                }
                finally { Monitor.Exit(lockerForGettingResponse); }
            }
        }

        #endregion

        #region GET Request

        private static byte[] GETResponse;

        public static byte[] SendGETRequest(string GETRequest)
        {
            return SendGETRequest(GETRequest, 30000);
        }

        public static byte[] SendGETRequest(string GETRequest, int timeoutMs)
        {
            LpLogger.LOG_D("ServerRequester is starting to send GET request:" + GETRequest);
            var webClient = new MyWebClient(timeoutMs);
            // DownloadData blocks, and any WebException, including a timeout, propagates to the
            // caller, unlike the POST path, which returns null.
            byte[] response = webClient.DownloadData(GETRequest);
            LpLogger.LOG_I("ServerRequester received GET response, bytes count: " + response.Length);
            return response;
        }

        #endregion

        /// <summary>
        /// WebClient has no timeout property, so this subclass sets Timeout on each WebRequest it
        /// creates.
        /// </summary>
        private class MyWebClient : WebClient
        {
            private int _timeoutMs;

            public MyWebClient(int timeoutMs)
            {
                _timeoutMs = timeoutMs;
            }

            public MyWebClient()
            {
            }

            protected override WebRequest GetWebRequest(Uri uri)
            {
                WebRequest w = base.GetWebRequest(uri);
                w.Timeout = _timeoutMs;
                return w;
            }
        }
    }
}
