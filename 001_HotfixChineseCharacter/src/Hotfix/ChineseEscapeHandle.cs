/*
 * Handles the back/escape key, but returns at once on iOS. Preview mode always requires a second
 * press within 2.5 seconds to exit, and so do foreign channels and non-"zh" languages unless a
 * window is on the go-back stack. The first press shows a localized toast. Otherwise, with no
 * window open, the handler saves and asks for the exit dialog.
 */
using XPI;
using Babybus.Uno;
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using static XPI.Scene;

namespace Hotfix
{
    public static class ChineseEscapeHandle
    {
        /// <summary>
        /// This starts at DateTime.MinValue, so the very first press always shows the toast.
        /// </summary>
        private static DateTime _lastPress;

        private static IDictionary<string, string> _toastDict;

        public static void EscapeHandle()
        {
            if (Sys.Info.IsIOSPlatform) return;

            if (Sys.Info.IsPreviewMode)
            {
                DoubleClickEscape();
                return;
            }

            if (Sys.Info.ChannelInfo.IsForeignChannel || Sys.Info.Language != "zh")
            {
                GoogleEscape();
                return;
            }

            NormalEscape();
        }

        private static void NormalEscape()
        {
            if (GoBackManager.Peek(Tag.WINDOW) != null) return;

            Save.Provider.Save();
            Request.OpenProtocol("game/showExitGameDialog", null);
        }

        private static void GoogleEscape()
        {
            if (GoBackManager.Peek(Tag.WINDOW) != null) return;

            DoubleClickEscape();
        }

        private static void DoubleClickEscape()
        {
            if ((DateTime.Now - _lastPress).TotalSeconds <= 2.5d)
            {
                Save.Provider.Save();
                Request.OpenProtocol("base/exit", null);
                return;
            }

            _lastPress = DateTime.Now;
            if (_toastDict == null)
            {
                using var sr = new StreamReader(new MemoryStream(Resources.Load<TextAsset>("android_escape_toast").bytes));
                // The toast table is parsed once and cached. If parsing yields null, it is retried
                // on the next toast press.
                _toastDict = BBJson.DeserializeSafeMode(sr.ReadToEnd(), null)?.AsDictionary<string>();
            }

            var language = Sys.Info.Language.ToLower();
            var text = _toastDict != null
                ? _toastDict.TryGetValue(language, out var s) ? s : _toastDict["en"]
                : language == "zh" ? "再按一次退出" : "Press again to exit";

            Request.OpenProtocol("util/showToast", (text, true));
        }
    }
}
