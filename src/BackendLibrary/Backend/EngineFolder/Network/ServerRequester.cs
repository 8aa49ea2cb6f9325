/*
 * Sends HTTP requests to the backend and to other hosts through RestSharp, or through
 * ServerRequesterBlackBerry on BlackBerry devices. DoRequestAndGetResponce is the shared core: it
 * encrypts POST bodies, gunzips and decrypts replies, and maps network failures to Lp exceptions
 * or to a null result. SendPostRequest then rejects empty or HTML replies, marks the connection
 * normal and dispatches the text to a parser chosen by the root element's type attribute.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using BackendLibrary.Backend.EngineFolder.Network.ResponseParsers;
using BackendLibrary.Backend.EngineFolder.Network.Responses;
using BackendLibrary.Backend.Exceptions;
using BackendLibrary.Backend.Logger;
using BackendLibrary.Backend.ModelFolder;
using BackendLibrary.Backend.Utils;
using Com.Google.LP.Util;
using RestSharp;
using RestSharp.Deserializers;


namespace BackendLibrary.Backend.EngineFolder.Network
{
	public static class ServerRequester
	{
		private static bool _nextTryWithServerName;

		/// <summary>
		/// Всегда возвращает или объект типа string или объект типа byte[] в зависимости от того,GET или POST запрос
		/// </summary>
		public static async Task<object> DoRequestAndGetResponce(string uri, Method httpMethod, string request, int timeoutMs)
		{
			// The inner try only unwraps the AggregateException that comes from blocking on
			// Result, so the outer clauses see the real exception type.
			try
			{
				var client = new RestClient();
				client.BaseUrl = new Uri(uri);
				client.Timeout = timeoutMs;

				var excutingRequest = new RestRequest();
				excutingRequest.Method = httpMethod;

				excutingRequest.AddHeader("Accept-Encoding", "gzip");

				excutingRequest.Timeout = timeoutMs;

				if (httpMethod == Method.POST)
				{
					// POST bodies carry the Util.Encrypt result; GET requests send no body.
					string code = Util.Encrypt(request);
					excutingRequest.AddParameter("application/octet-stream", code, ParameterType.RequestBody);
					excutingRequest.AddHeader("Content-Type", "gzip");
				}

				try
				{
					IRestResponse response;
					// A reply with a non-OK status but no ErrorException still arrives here and is
					// rejected; that exception goes on to the outer catch clauses.
					if ((response = ExecuteTaskAsync(client, excutingRequest).Result)
						.StatusCode != HttpStatusCode.OK)
					{
						throw new LpErrorResponseStatusException("Error status code from server: " + response.StatusCode);
					}

					byte[] responseBytes = response.RawBytes;

					// В случае, если ответ от сервера пришел сжатым
					if (Gzip.IsGzipped(responseBytes))
					{
						responseBytes = Gzip.Decompress(responseBytes);
					}

					// POST yields the Util.Decrypt result, which SendPostRequest reads as a
					// string. GET yields raw bytes, and any other method falls through to the
					// final null.
					if (httpMethod == Method.POST)
					{
						return Util.Decrypt(responseBytes);
					}
					if (httpMethod == Method.GET)
					{
						return responseBytes;
					}
				}
				catch (AggregateException e)
				{
					throw e.InnerException;
				}
			}
			catch (ThreadAbortException)
			{
			}
			catch (TaskCanceledException)
			{
				// Cancellation by timeout is only logged; like a swallowed ThreadAbortException,
				// it ends in the final return null.
				LpLogger.LOG_W("Network task was canselled by timeout");
			}
			catch (WebException exception)
			{

				// Socket resets are found by a text match on the exception dump. Exceptions thrown
				// in this block are not re-wrapped by the catch (Exception) below.
				if (exception.ToString().Contains("System.Net.Sockets.SocketException") &&
					exception.ToString().Contains("Connection reset by peer"))
				{
					throw new LpCafeInternetException("Strange cafe wi-fi was found", exception);
				}

				switch (exception.Status)
				{
					case WebExceptionStatus.NameResolutionFailure:
						throw new LpNoResponseException("NameResolutionFailure", exception);


					case WebExceptionStatus.ProtocolError:
						// HTTP 500 notifies the failure handler and returns null, and other
						// statuses throw. A ProtocolError without an HttpWebResponse reaches the
						// throw after the switch.
						var response = exception.Response as HttpWebResponse;
						if (response != null)
						{
							var code = response.StatusCode;

							if (code == HttpStatusCode.InternalServerError)
							{
								LpLogger.LOG_E("Http response status 500");
								FailEventsHandler.OnInternalErrorCame();
								return null;
							}
							throw new LpErrorResponseStatusException();
						}
						break;


					case WebExceptionStatus.Timeout:
						throw new LpNoResponseException("Timeout was caught", exception);


					default:
						throw new LpNoResponseException("WebException", exception);
				}
				throw new LpNoResponseException("WebException", exception);
			}
			catch (Exception e)
			{
				throw new LpNoResponseException("Unknown network error", e);
			}

			return null;
		}


		// нет авторизации с передачей логина и пароля
		public static async Task<byte[]> SendGetForOtherSite(string url, int timeoutMs = 30000)
		{
			byte[] response = null;

			// The BlackBerry sender is synchronous, so nothing is awaited on that branch.
			if (LpBackend.Instance.IsBlackBerry())
			{
				response = ServerRequesterBlackBerry.SendGETRequest(url, timeoutMs);
			}
			else
			{
				response = await DoRequestAndGetResponce(url, Method.GET, null, timeoutMs) as byte[];
			}

			return response;
		}
		

		public static async Task<byte[]> SendGetRequest(string request, string serverUrl, int timeoutMs = 30000)
		{
			byte[] response = null;

			if (LpBackend.Instance.IsBlackBerry())
			{
				// This is plain concatenation, so any separator must already be in serverUrl or
				// request.
				response = ServerRequesterBlackBerry.SendGETRequest(serverUrl + request, timeoutMs);
			}
			else
			{
				response = await DoRequestAndGetResponce(serverUrl + request, Method.GET, null, timeoutMs) as byte[];
			}

			return response;
		}

		public static async Task<Response> SendPostRequest(string request)
		{
			string response = null;

			if (LpBackend.Instance.IsBlackBerry())
			{
				// Only the RestSharp path gets the 50-second timeout.
				response = ServerRequesterBlackBerry.SendPOSTRequest(Server.GetServerByUrl(Engine.PersistenceFields.ServerUrl).IpUrlPost, request);
			}
			else
			{
				response = await DoRequestAndGetResponce(Server.GetServerByUrl(Engine.PersistenceFields.ServerUrl).IpUrlPost, Method.POST, request, 50000) as string;
			}


			// A null from the core after a timeout or HTTP 500, or a non-string result, also lands
			// here.
			if (string.IsNullOrEmpty(response))
			{
				throw new LpNoResponseException();
			}


			// For example "<HTML><BODY>" lower-cases to "<html><body>", which does not start with
			// "<response" but contains "html", so it throws.
			if (IsHtmlDocumentForPOST(response.ToLower()))
			{
				throw new LpCafeInternetException("Html response for POST");
			}


			// The connection is marked normal only after the reply has passed the empty and HTML
			// checks.
			Engine.NetworkState = NetworkState.NormalConnection;


			XDocument xDocument = XDocument.Load(new StringReader(response));
			if (xDocument.Root != null)
			{
				XAttribute xAttribute = xDocument.Root.Attribute("type");

				if (xAttribute != null)
				{
					string type = xAttribute.Value;

					// Parsers get the original decrypted string. An unknown type throws with the
					// full reply in the message, and a missing type attribute returns null.
					switch (type)
					{
						case "register":
							return RegisterResponseParser.Parse(response);
						case "get-languages":
							return GetLanguagesResponseParser.Parse(response);
						case "get-i18n":
							return GetI18NResponseParser.Parse(response);
						case "get-cities":
							return GetCitiesResponseParser.Parse(response);
						case "get-partner-info":
							return GetPartnerInfoResponseParser.Parse(response);
						case "change-city":
							return ChangeCityResponseParser.Parse(response);
						case "change-language":
							return ChangeLanguageResponseParser.Parse(response);
						case "sync":
							return SyncResponseParser.Parse(response);
						case "log":
							return LogResponseParser.Parse(response);
						case "sync-menu":
							return SyncMenuResponseParser.Parse(response);
						case "add-delivery-order":
							return AddDeliveryOrderResponseParser.Parse(response);
						case "error":
							return ErrorResponseParser.Parse(response);
						case "check-promo-code":
							return CheckPromoCodeResponseParser.Parse(response);
						case "generate-invite-friend-promo-code":
							return GeneratePromoCodeResponseParser.Parse(response);
						case "get-best2pay-token":
							return GetBest2PayTokenResponseParser.Parse(response);
						case "submit-form":
							return SubmitFormResponseParser.Parse(response);
						case "restore-account":
							return RestorePointsResponseParser.Parse(response);
						case "request-phone-confirmation-sms-code":
							return PhoneConfirmationGetSmsCodeResponseParser.Parse(response);
						case "confirm-phone":
							return PhoneConfirmationFinalResponseParser.Parse(response);
						default:
							throw new LpUnexpectedResponseException("Unexpected response: " + response);
					}
				}
			}

			return null;
		}

		public static byte[] ReadAllBytes(BinaryReader reader)
		{
			const int bufferSize = 4096;

			using (var ms = new MemoryStream())
			{
				byte[] buffer = new byte[bufferSize];
				int count;

				// Copies the reader in 4096-byte chunks until Read returns 0; an empty stream
				// gives an empty array.
				while ((count = reader.Read(buffer, 0, buffer.Length)) > 0)
				{
					ms.Write(buffer, 0, count);
				}
				return ms.ToArray();
			}
		}

		public static bool IsHtmlDocumentForPOST(string response)
		{
			// The check is case-sensitive, which is why SendPostRequest passes a lower-cased
			// argument. Text starting with "<response" is never treated as HTML.
			return !response.StartsWith("<response") && response.Contains("html");
		}

		public static bool IsHtmlDocumentForSmartPing(string response)
		{
			return response.Contains("html");
		}

		public static bool ImageBytesCorrect(byte[] bytes)
		{
		    if (bytes == null || bytes.Length < 2)
		    {
                return false;
		    }

			// 0x89 0x50 begins the PNG signature, and 0xFF 0xD8 is the JPEG start-of-image marker.
			if (bytes[0] == 0x89 && bytes[1] == 0x50)
			return true;

			if (bytes[0] == 0xFF && bytes[1] == 0xD8)
			return true;

			// String concatenation prints both bytes as decimals run together, so 0x47 and 0x49
			// log as "(bytes: 7173)".
			string bytes2str = "(bytes: " + bytes[0] + bytes[1] + ")";
			LpLogger.LOG_W("Following bytes are not from image (png or jpg): " + bytes2str);
			return false;
		}



		public static Task<IRestResponse> ExecuteTaskAsync(this RestClient client, RestRequest request)
		{
			if (client == null)
				throw new NullReferenceException();

			// Adapts RestSharp's callback-style ExecuteAsync to a Task. A transport ErrorException
			// faults the task, while any completed reply, including non-OK statuses, becomes its
			// result; the TrySet calls ignore a second callback.
			var tcs = new TaskCompletionSource<IRestResponse>();
			client.ExecuteAsync(request, response =>
			{
				if (response.ErrorException != null)
				{
					tcs.TrySetException(response.ErrorException);
				}
				else
				{
					tcs.TrySetResult(response);
				}
			});
			return tcs.Task;
		}
	}
}
