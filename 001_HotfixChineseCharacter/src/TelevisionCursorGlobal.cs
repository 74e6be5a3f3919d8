/*
 * Manages the TV-mode cursor and a key box overlay used only in debug builds. A
 * SET_TELEVISION_CURSOR notice creates the cursor widget under a given GameObject and then starts
 * loading the key box. CHANGE_TELEVISON_CURSOR notices change the cursor's shape and position, and
 * KEY_BOX_UI_SWITCH shows or hides the key box. The cursor must be set before any change notice
 * arrives, because the change handler uses _cursor directly.
 */
using System.Collections.Generic;
using UnityEngine;
using XPI;
using static XPI.Res;
using Debug = XPI.Log;

namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// 电视模式光标
    /// </summary>
    public class TelevisionCursorGlobal : GlobalMediator
    {
        /// <summary>
        /// Passed as args[0] of CHANGE_TELEVISON_CURSOR to pick the cursor's arrow shape.
        /// </summary>
        public enum CursorChangeType
        {
            /// <summary>
            /// 默认箭头
            /// </summary>
            None,
            /// <summary>
            /// 左右箭头
            /// </summary>
            Horizontal,
            /// <summary>
            /// 上下箭头
            /// </summary>
            Vertical,
            /// <summary>
            /// 左右掉头箭头
            /// </summary>
            UTurn,
        }
        public const string NAME = "TelevisionCursorGlobal";
        /// <summary>
        /// 光标
        /// </summary>
        private CursorCanvasWidget _cursor;

        /// <summary>
        /// Stays null in non-debug builds and until the prefab finishes loading.
        /// </summary>
        private KeyBoxWidget _keyBoxWidget;
        
        public TelevisionCursorGlobal() : base(NAME)
        {

        }

        public override void OnInit()
        {
            
        }


        #region Notice

        public override List<string> ListenNotices()
        {
            var list = new List<string>
            {
                AppCmd.CHANGE_TELEVISON_CURSOR,
                AppCmd.SET_TELEVISION_CURSOR,
                AppCmd.KEY_BOX_UI_SWITCH,
            };
            return list;
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case AppCmd.CHANGE_TELEVISON_CURSOR:
                    // Only a two-element payload of cursor type and then Vector3 position is
                    // accepted; any other length only logs a message.
                    if (args.Length == 2)
                    {
                        CursorChangeType type = (CursorChangeType)args[0];
                        Vector3 newCursorPosition = (Vector3)args[1];
                        _cursor.ChangeCursor(type, newCursorPosition);
                    }
                    else
                    {
                        Debug.Info("修改TVCursor传入参数有误");
                    }
                    break;
                case AppCmd.SET_TELEVISION_CURSOR:
                    if (args.Length > 0)
                    {
                        // args[0] must be a GameObject. The cursor widget goes under its
                        // transform, and the key box is then parented to that cursor.
                        GameObject parent = (GameObject)args[0];
                        _cursor = AddWidget<CursorCanvasWidget>(parent.transform);
                        LoadKeyBox();
                    }
                    else
                    {
                        Debug.Info("修改TVCursor传入参数有误");
                    }
                    break;
                case AppCmd.KEY_BOX_UI_SWITCH:
                    // The null-conditional calls make this a no-op when no key box has been
                    // loaded.
                    if ((bool)args[0])
                    {
                        _keyBoxWidget?.Show();
                    }
                    else
                    {
                        _keyBoxWidget?.Hide();
                    }
                    break;
            }
        }
        
        #endregion

        private async void LoadKeyBox()
        {
            // The key box is loaded only in debug builds and only once, since a loaded widget is
            // kept and reused.
            if (Sys.Info.IsDebugBuild)
            {
                if(_keyBoxWidget == null)
                {
                    var result = await AppCore.Res.LoadAsync<GameObject>("_com/prefab/keybox.prefab", Token, ReleasePolicy.SceneLifetime);
                    // After the await, the mediator may have been destroyed, the load may have
                    // failed, or no cursor may exist. The instance is created only when none of
                    // these holds, and it is parented under the cursor's transform.
                    if (!Destroyed && result.IsLoaded && _cursor != null)
                    {
                        _keyBoxWidget = AddWidget<KeyBoxWidget>(UnityEngine.Object.Instantiate(result.Result, _cursor.transform).transform);
                    }
                }
            }
        }

    }
}
