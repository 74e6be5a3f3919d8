// Stand-in for the platform's native bridge: handlers wait for callbacks from the native side, which
// does not exist here, so none arrive; protocols are passed on to XPI.Request and answer not handled.
using System;
using System.Collections.Generic;
using Babybus.Uno;

namespace Babybus.Evo.Product
{
    public static class NativeCallbackInterface
    {
        public const string SCORE_DIALOG_CALLBACK = "SCORE_DIALOG_CALLBACK";

        static readonly Dictionary<string, List<Action<BBJsonObject>>> _handlers = new Dictionary<string, List<Action<BBJsonObject>>>();

        public static void RegisterHandler(string name, Action<BBJsonObject> handler)
        {
            if (!_handlers.TryGetValue(name, out var list))
            {
                list = new List<Action<BBJsonObject>>();
                _handlers[name] = list;
            }
            list.Add(handler);
        }

        public static void UnRegisterHandler(string name, Action<BBJsonObject> handler)
        {
            if (_handlers.TryGetValue(name, out var list))
            {
                list.Remove(handler);
            }
        }

        /// <summary>A handler for one kind of message of a shared callback.</summary>
        public static void RegisterHandler(string callback, string kind, Action<BBJsonObject> handler) => RegisterHandler(callback + "/" + kind, handler);

        public static void UnRegisterHandler(string callback, string kind, Action<BBJsonObject> handler) => UnRegisterHandler(callback + "/" + kind, handler);
    }

    public static class OpenProtocol
    {
        /// <summary>Asks the native side to run a protocol; here it answers not handled.</summary>
        public static (bool, BBJsonObject) Invoke(string protocol, Dictionary<string, object> args = null) => XPI.Request.OpenProtocol(protocol, args);
    }

    /// <summary>The server's list of the app's sub-app bundles; the server is offline here.</summary>
    public static class BundleSubAppData
    {
        public static bool HasData => false;

        public static System.Threading.Tasks.Task RequestAsync()
        {
            UnityEngine.Debug.Log("[BundleSubAppData] RequestAsync: offline, no data");
            return System.Threading.Tasks.Task.CompletedTask;
        }
    }

    /// <summary>Asks the device for a frame rate; the host steps the frames itself, so it only logs.</summary>
    public static class FrameTool
    {
        public static void Set30FrameRate()
        {
            UnityEngine.Debug.Log("[FrameTool] 30 fps asked");
        }

        public static void Set60FrameRate()
        {
            UnityEngine.Debug.Log("[FrameTool] 60 fps asked");
        }
    }
}

namespace Babybus.Evo.Product.Analytics
{
    /// <summary>The maker's analytics: events are written to the log.</summary>
    public static class Aiolos
    {
        public static void Event(string id, string desc1 = null, string desc2 = null, string desc3 = null)
        {
            UnityEngine.Debug.Log($"[Aiolos] Event {id} {desc1} {desc2} {desc3}");
        }

        public static void StartEvent(string id, string desc1 = null, string desc2 = null)
        {
            UnityEngine.Debug.Log($"[Aiolos] StartEvent {id} {desc1} {desc2}");
        }

        public static void EndEvent(string id)
        {
            UnityEngine.Debug.Log($"[Aiolos] EndEvent {id}");
        }

        public static void ActivateView(string view, string desc)
        {
            UnityEngine.Debug.Log($"[Aiolos] ActivateView {view} {desc}");
        }
    }

    public static class Umeng
    {
        public static void Event(string id, string desc1 = null, string desc2 = null)
        {
            UnityEngine.Debug.Log($"[Umeng] Event {id} {desc1} {desc2}");
        }
    }
}
