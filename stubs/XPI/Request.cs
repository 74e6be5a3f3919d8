// Stand-in for the platform's native and server requests (XPI.Request): unanswered and offline.
// The native side keeps only the shared preferences here, and every server request fails with a network error.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Babybus.Uno;

namespace XPI
{
    public static class Request
    {
        /// <summary>A server answer: the result, or the exception and code of the failure.</summary>
        public interface IResponse<T>
        {
            T Result { get; }
            Exception Exception { get; }
            /// <summary>The HTTP status, or -1 when no answer came.</summary>
            int Code { get; }
            /// <summary>The server's own code, or null.</summary>
            string CodeString { get; }
        }

        /// <summary>A POST body.</summary>
        public sealed class RequestBody
        {
            RequestBody(string content)
            {
                Content = content;
            }

            public string Content { get; }

            /// <summary>The value written as JSON.</summary>
            public static RequestBody Json(object value) => new RequestBody(BBJson.Serialize(value));
        }

        /// <summary>
        /// Asks the native side to handle a protocol. Only the device's shared preferences are kept
        /// here (in PlayerPrefs, under "SharedPreferences."); any other protocol answers (false, null).
        /// </summary>
        public static (bool, BBJsonObject) OpenProtocol(string protocol, object args = null)
        {
            if (args is IDictionary<string, string> values && (protocol == "base/getSharedPreferences" || protocol == "base/setSharedPreferences"))
            {
                var key = "SharedPreferences." + values["key"];
                if (protocol == "base/setSharedPreferences")
                {
                    UnityEngine.PlayerPrefs.SetString(key, values["value"]);
                    return (true, null);
                }
                if (UnityEngine.PlayerPrefs.HasKey(key))
                {
                    return (true, new BBJsonObject(UnityEngine.PlayerPrefs.GetString(key)));
                }
            }
            Log.Info($"[Request] protocol {protocol}: not handled here");
            return (false, null);
        }

        public static Task<IResponse<BBJsonObject>> BBServerGetAsync(string url, CancellationToken token, IDictionary<string, string> query = null, IDictionary<string, string> headers = null, float timeout = 30f)
        {
            return Offline("GET", url, token);
        }

        public static Task<IResponse<BBJsonObject>> BBServerPostAsync(string url, CancellationToken token, IDictionary<string, string> query = null, RequestBody body = null, IDictionary<string, string> headers = null, float timeout = 30f)
        {
            return Offline("POST", url, token);
        }

        /// <summary>Fails on the next frame, as a request with no network does.</summary>
        static async Task<IResponse<BBJsonObject>> Offline(string method, string url, CancellationToken token)
        {
            await Frames.Next(token);
            Log.Warning($"[Request] {method} {url}: offline");
            return new Response(new HttpRequestException("The network is not reachable: " + url));
        }

        sealed class Response : IResponse<BBJsonObject>
        {
            public Response(Exception exception)
            {
                Exception = exception;
            }

            public BBJsonObject Result => null;
            public Exception Exception { get; }
            public int Code => -1;
            public string CodeString => null;
        }
    }
}
