/*
 * Routes HTTP requests to one of several server hosts. The host is chosen by which send method is
 * called and by build type. The outcome comes back as parsed JSON or as an error code and message
 * through callbacks. Every public send method except the account sender first refuses to send when
 * the device reports no connection, then passes the request to SendRequest. SendRequest joins host
 * and path, issues a GET or POST, and attaches the headers collected by AddHeader. Those headers
 * are shared by every later request from this proxy.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using App.Main;
using static Hotfix.AppCore;
using Babybus.Uno;
using UnityEngine;
using XPI;
using static XPI.Request;
using static XPI.Sys;

namespace Hotfix.ChineseCharacter
{
	public class NetworkMessageProxy : BaseProxy
	{
		public new const string NAME = "NetworkMessageProxy";
		/// <summary>
		/// Stays null until AddHeader is first called, so requests sent before that pass null
		/// headers to the request helpers.
		/// </summary>
		private Dictionary<string, string> _headers;

        private string GameServerUrl
        {
            // Re-evaluated on every send, so a change to the account's domain applies to the next
            // request.
            get
            {
                // Debug builds ignore the account and always use the dev host.
                if (Info.IsDebugBuild)
                {
                    return "https://course-api.dev.example/";
                }
                var accountProxy = Facade.GetProxy<StorageAccountDataProxy>("StorageAccountDataProxy");
                // A logged-in account (AccountId above zero) whose Domain is neither empty nor
                // "cn" gets a host built from that domain. For example, Domain "jp" puts
                // "course-api-jp" in the host name; every other case falls through to the default
                // host.
                if (accountProxy != null && accountProxy.AccountId > 0 && !string.IsNullOrEmpty(accountProxy.Domain) && accountProxy.Domain != "cn")
                {
                    return "https://course-api-" + accountProxy.Domain + ".example/";
                }
                return "https://course-api.example/";
            }
        }
        private string AccountServerUrl => Info.IsDebugBuild ? "https://account.dev.example/" : "https://course-api.example/";
        /// <summary>
        /// In debug builds the "NetWorkState" flag in DataSave picks the staging host when true and
        /// the dev host when false. Release builds use the fixed release host; the audio and
        /// age-reading hosts below follow the same pattern.
        /// </summary>
        private string MediaServerUrl => Info.IsDebugBuild ? (DataSave.BoolValue["NetWorkState"] ? "https://media.staging.example/" : "http://media.dev.example/") : "https://media.example/";
        private string AudioServerUrl => Info.IsDebugBuild ? (DataSave.BoolValue["NetWorkState"] ? "https://audio.staging.example/" : "http://audio.dev.example/") : "https://audio.example/";
        private string AppHelpCenterUrl => Info.IsDebugBuild ? "https://helpcenter.dev.example/" : "https://helpcenter.example/";
        private string AgeReadingGlobalUrl => Info.IsDebugBuild ? (DataSave.BoolValue["NetWorkState"] ? "https://course-api.staging.example/" : "https://course-api.dev.example/") : "https://course-api-global.example/";
        private string AgeReadingNormalUrl => Info.IsDebugBuild ? (DataSave.BoolValue["NetWorkState"] ? "https://course-api.staging.example/" : "https://course-api.dev.example/") : "https://course-api-global.example/";
        private string ConfigPageUrl => "http://config.dev.example/";

		public NetworkMessageProxy() : base(NAME)
		{
		}

		protected override void OnRegistered()
		{
		}

		protected override void OnRemoved()
		{
		}

		/// <summary>
		/// Reports code "999" with a disconnected message and builds no request when either the
		/// app's network info or Unity's reachability says there is no connection. Exceptions
		/// raised while starting the request are logged and reported with the same code.
		/// </summary>
		public void SendGameMessage(HttpServerRequestBase request,Action<BBJsonObject> callback = null, Action<string, string> fail = null)
        {
            if(Info.NetworkInfo == NetworkInfoValue.None || Application.internetReachability == NetworkReachability.NotReachable)
            {
                fail?.Invoke("999", "网络已断开");
                return;
            }

            try
			{
				SendRequest(request, GameServerUrl, callback,fail);
			}
			catch (Exception e)
			{
				Log.Exception(e);
				fail?.Invoke("999", e.Message);
			}
		}
		/// <summary>
		/// Has neither the reachability check nor the catch used by the other senders, so an
		/// exception while starting the request reaches the caller.
		/// </summary>
		public void SendAccountMessage(HttpServerRequestBase request, Action<BBJsonObject> callback, Action<string, string> fail = null)
        {
            SendRequest(request, AccountServerUrl, callback, fail);
		}
        /// <summary>
        /// Same guard and error reporting as SendGameMessage, aimed at the config page host.
        /// </summary>
        public void SendConfigPageMessage(HttpServerRequestBase request, Action<BBJsonObject> callback, Action<string, string> fail = null)
        {
            if(Info.NetworkInfo == NetworkInfoValue.None || Application.internetReachability == NetworkReachability.NotReachable)
            {
                fail?.Invoke("999", "网络已断开");
                return;
            }

            try
			{
				SendRequest(request, ConfigPageUrl, callback,fail);
			}
			catch (Exception e)
			{
				Log.Exception(e);
				fail?.Invoke("999", e.Message);
			}
		}

        public void SendAppHelpCenterMessage(HttpServerRequestBase request, Action<BBJsonObject> callback, Action<string, string> fail = null)
        {
            if(Info.NetworkInfo == NetworkInfoValue.None || Application.internetReachability == NetworkReachability.NotReachable)
            {
                fail?.Invoke("999", "网络已断开");
                return;
            }

            try
			{
                SendRequest(request, AppHelpCenterUrl, callback,fail);
			}
			catch (Exception e)
			{
				Log.Exception(e);
				fail?.Invoke("999", e.Message);
			}
		}
        /// <summary>
        /// The cancellation token is handed through to the GET or POST helper.
        /// </summary>
        public void SendAgeReadingMessage(HttpServerRequestBase request, Action<BBJsonObject> callback, Action<string, string> fail = null, CancellationToken token = default)
        {
            if(Info.NetworkInfo == NetworkInfoValue.None || Application.internetReachability == NetworkReachability.NotReachable)
            {
                fail?.Invoke("999", "网络已断开");
                return;
            }

            try
			{
				SendRequest(request, AgeReadingGlobalUrl, callback,fail,token);
			}
			catch (Exception e)
			{
				Log.Exception(e);
				fail?.Invoke("999", e.Message);
			}
		}

        public void SendMediaMessage(HttpServerRequestBase request, Action<BBJsonObject> callback, Action<string, string> fail = null, CancellationToken token = default)
        {
            if(Info.NetworkInfo == NetworkInfoValue.None || Application.internetReachability == NetworkReachability.NotReachable)
            {
                fail?.Invoke("999", "网络已断开");
                return;
            }

            try
			{
			    SendRequest(request, MediaServerUrl, callback,fail,token);
			}
			catch (Exception e)
			{
				Log.Exception(e);
				fail?.Invoke("999", e.Message);
			}
		}
        public void SendAudioMessage(HttpServerRequestBase request, Action<BBJsonObject> callback, Action<string, string> fail = null, CancellationToken token = default)
        {
           
            if(Info.NetworkInfo == NetworkInfoValue.None || Application.internetReachability == NetworkReachability.NotReachable)
            {
                fail?.Invoke("999", "网络已断开");
                return;
            }

            try
			{
			    SendRequest(request, AudioServerUrl, callback,fail,token);
			}
			catch (Exception e)
			{
				Log.Exception(e);
				fail?.Invoke("999", e.Message);
			}
		}
        /// <summary>
        /// Sends to the same host as SendAgeReadingMessage.
        /// </summary>
        public void SendPictureBookMessage(HttpServerRequestBase request, Action<BBJsonObject> callback, Action<string, string> fail = null, CancellationToken token = default)
        {
           
            if(Info.NetworkInfo == NetworkInfoValue.None || Application.internetReachability == NetworkReachability.NotReachable)
            {
                fail?.Invoke("999", "网络已断开");
                return;
            }

            try
			{
			    SendRequest(request, AgeReadingGlobalUrl, callback,fail,token);
			}
			catch (Exception e)
			{
				Log.Exception(e);
				fail?.Invoke("999", e.Message);
			}
		}
        /// <summary>
        /// Uses AgeReadingNormalUrl; the guard and error reporting match the other senders.
        /// </summary>
        public void SendAgeReadingSearchMessage(HttpServerRequestBase request, Action<BBJsonObject> callback, Action<string, string> fail = null ,CancellationToken token = default){
            if(Info.NetworkInfo == NetworkInfoValue.None || Application.internetReachability == NetworkReachability.NotReachable)
            {
                fail?.Invoke("999", "网络已断开");
                return;
            }
            

            try
            {  
                SendRequest(request, AgeReadingNormalUrl, callback,fail,token);
            }
            catch (Exception e)
			{
				Log.Exception(e);
				fail?.Invoke("999", e.Message);
			}

        }
		/// <summary>
		/// As async void, this returns to the caller at the first await, so results arrive only
		/// through the two callbacks. request.Get selects GET with just the query; otherwise POST
		/// carries the body from GetBody. Both calls pass the shared headers and the request's own
		/// timeout.
		/// </summary>
		private async void SendRequest(IHttpServerRequest request, string host, Action<BBJsonObject> successAction, Action<string, string> failAction,CancellationToken token = default)
		{
			Log.Info($"bblog http send request: {request.ID} - {request.Path}");

			var url = GetUrl(request, host);
			var result = request.Get
				? await BBServerGetAsync(url, token, request.Query, _headers, request.Timeout)
				: await BBServerPostAsync(url, token, request.Query, GetBody(request), _headers, request.Timeout);

			// A null Exception marks success, with Result holding the parsed JSON.
			if (result.Exception == null)
			{
				Log.Info(result.Result.ToString());
				successAction?.Invoke(result.Result);
			}
			else
			{
				// The error code prefers the server's CodeString and falls back to the numeric
				// Code. For example, an empty CodeString with Code 404 reports "404".
				failAction?.Invoke(string.IsNullOrEmpty(result.CodeString) ? result.Code.ToString() : result.CodeString, result.Exception.Message);
			}
		}

		/// <summary>
		/// Inserts a slash when the host lacks a trailing one. Host "h" with path "v1/x" gives
		/// "h/v1/x"; an empty path returns just the host with its trailing slash.
		/// </summary>
		private string GetUrl(IHttpServerRequest request, string host)
		{
			var builder = new StringBuilder();
			builder.Append(host);
			if (!host.EndsWith("/"))
				builder.Append("/");
			if (!string.IsNullOrEmpty(request.Path))
				builder.Append(request.Path);
			return builder.ToString();
		}

		private RequestBody GetBody(IHttpServerRequest request)
		{
			// The body must be a Dictionary<string, object>, since the cast throws for any other
			// type. A null body returns null to the POST helper.
			if (request.Body != null)
			{
				var body = RequestBody.Json((Dictionary<string, object>)request.Body);
				Log.Info($"POST Body: {body.Content}");
				return body;
			}

			return null;
		}
        /// <summary>
        /// Creates the header map on the first call even if the arguments are then rejected. An
        /// empty name or value is logged and ignored, and a repeated name replaces the earlier
        /// value.
        /// </summary>
        public void AddHeader(string name,string value)
        {
            if(_headers == null)
            {
                _headers = new Dictionary<string, string>();
            }
            if(string.IsNullOrEmpty(name))
            {
                Log.Error("[AddHeader] name不能为空");
                return;
            }
            if(string.IsNullOrEmpty(value))
            {
                Log.Error("[AddHeader] value不能为空");
                return;
            }
            _headers[name] = value;
        }
	}
}
