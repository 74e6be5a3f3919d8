// Stand-in for the platform's TV remote control: manifests of selectable items and a Caster channel
// for the key events. There is no remote here, so no key is ever pressed; selections made by code work.
using System.Collections.Generic;
using UnityEngine;

namespace Babybus.Evo.RemoteControl
{
    public enum RemoteControlButton
    {
        Enter, OK, Ok, ok, Key_OK, Button_OK, OkFormat, OkBack, Confirm, confirm, 确认, SureButtonDown, Submit, Select, select,
        Button_Enter, ENTER, Return, RETURN, Press, Single, Action, Space,
        Up, Down, Left, Right, UP, DOWN, LEFT, RIGHT, 上, 下, 左, 右,
        dpadUp, dpadDown, dpadLeft, dpadRight, dpadCenter,
        DirectionButtonUp, DirectionButtonDown, DirectionButtonLeft, DirectionButtonRight,
        LeftStickUp, LeftStickDown, LeftStickLeft, LeftStickRight, Horizontal,
        Back, back, BACK, Escape, Esc, ESC, Close, No, Menu,
        A, B, buttonA, buttonB, Button2, GreenButton, Mouse_Left, Start, Stop, Play,
    }

    public enum RemoteControlDirection
    {
        Up,
        Down,
        Left,
        Right,
    }

    public enum CursorLockConfig
    {
        None, Default, Lock, Locked, Unlock, NoLock, LockNone, SoftLock, HardLock, Follow, Faux,
        LockInRect, LockIfPointerOutside, InWindow, ShouldHide, ShouldNotHide,
        CursorUnlockWhenNavigation, CursorLockWhenNavigation, CursorLockVertical, CursorLockBoth,
        InputModeAndKeyEvents, SPECIFY_SCENE, CURSOR_POSITION,
    }

    /// <summary>How the cursor moves between the items of a manifest member.</summary>
    public class RemoteControlNavigation
    {
        public enum Mode
        {
            None, Horizontal, Vertical, HorizontalAndVertical, Horizonal, Both, Grid, Matrix, Explicit, Automatic, Auto,
            Line, Linear, BoundLine, Cycle, WrapVertical, WrapReal, WarpAround, UpToDown, MoveRowFirst, OnlySeq,
            LockVertical, LockHorizontal, MyDirectionExtraPath, DirectionWithTransform, Self, Multiple, Mixed, Member,
            Logistic, Geometry, Drag, Cursor, Crossed, Control, Cancel, CUSTOM, 自定义, Begin, Arrow,
        }

        public Mode mode = Mode.Automatic;
        public bool ignoreDot;
        internal bool wrapAround;
        internal bool autoRotateCursorAtEdge;
    }

    /// <summary>Per-item settings (anchor, camera, screen offset) of a manifest's items.</summary>
    public class RemoteControlItemConfig : MonoBehaviour
    {
        public List<RemoteControlItemConfigInfo> configs = new List<RemoteControlItemConfigInfo>();
    }

    public class RemoteControlItemConfigInfo
    {
        public GameObject item;
        public GameObject anchor;
        public Camera camera;
        public Vector2 screenOffset;
    }

    /// <summary>A set of selectable items that the remote moves between while it is open.</summary>
    public class RemoteControlManifest : MonoBehaviour
    {
        public string key;
        public GameObject defaultItem;
        public GameObject cursorDefaultItem;
        public CursorLockConfig cursorLockConfig;
        public bool isHideCursorWhenPressEnter = true;

        public GameObject CurrentItem { get; private set; }

        /// <summary>Selects the item and broadcasts OnSelected with it on the remote's channel.</summary>
        public void Select(GameObject item)
        {
            CurrentItem = item;
            if (item != null)
            {
                RemoteControlManager.Caster.Send("OnSelected", item);
            }
        }

        /// <summary>Selects the default item, else the first item there is.</summary>
        public void AutoSelect()
        {
            var item = defaultItem != null ? defaultItem : FirstItem();
            if (item != null)
            {
                Select(item);
            }
        }

        protected virtual GameObject FirstItem() => null;
    }

    /// <summary>A manifest whose items are kept in numbered members (lists).</summary>
    public class RemoteControlListManifest : RemoteControlManifest
    {
        public class Member
        {
            public readonly List<GameObject> items = new List<GameObject>();
            public RemoteControlNavigation navigation = new RemoteControlNavigation();
            internal bool showDot = true;
        }

        public RemoteControlItemConfig config;
        /// <summary>Whether opening the manifest selects its default item.</summary>
        public bool isSelectDefaultItem = true;
        /// <summary>Whether items outside the screen are skipped by the cursor.</summary>
        public bool isIgnoreOutsideScreenItem = true;

        public List<Member> Members { get; } = new List<Member>();

        /// <summary>Removes all members and items.</summary>
        public void ClearAll()
        {
            Members.Clear();
            Select(null);
        }

        Member GetMember(int id)
        {
            while (Members.Count <= id)
            {
                Members.Add(new Member());
            }
            return Members[id];
        }

        public void AddRange(int id, GameObject[] items)
        {
            if (items == null)
            {
                return;
            }
            var member = GetMember(id);
            foreach (var item in items)
            {
                if (item != null && !member.items.Contains(item))
                {
                    member.items.Add(item);
                }
            }
        }

        public void Remove(int id, GameObject item)
        {
            if (id < Members.Count)
            {
                Members[id].items.Remove(item);
            }
            if (CurrentItem == item && item != null)
            {
                Select(null);
            }
        }

        public void RemoveRange(int id, GameObject[] items)
        {
            if (items == null)
            {
                return;
            }
            foreach (var item in items)
            {
                Remove(id, item);
            }
        }

        public void SetNavigation(int id, RemoteControlNavigation navigation)
        {
            GetMember(id).navigation = navigation ?? new RemoteControlNavigation();
        }

        public void SetNavigationMode(int id, RemoteControlNavigation.Mode mode)
        {
            GetMember(id).navigation.mode = mode;
        }

        public void SetNavigationDot(int id, bool show)
        {
            GetMember(id).showDot = show;
        }

        public void SetWrapAround(int id, bool wrap)
        {
            GetMember(id).navigation.wrapAround = wrap;
        }

        public void SetMemberAutoRotateCursorAtEdge(int id, bool rotate)
        {
            GetMember(id).navigation.autoRotateCursorAtEdge = rotate;
        }

        protected override GameObject FirstItem()
        {
            foreach (var member in Members)
            {
                foreach (var item in member.items)
                {
                    if (item != null && item.activeInHierarchy)
                    {
                        return item;
                    }
                }
            }
            return null;
        }
    }

    /// <summary>Member numbers of a manifest that the code adds buttons under.</summary>
    public static class RemoteControlCluster
    {
        public const int Back = 0;
        public const int Direction = 1;
    }

    /// <summary>The remote's manager: the open manifests (the last opened is current) and the key channel.</summary>
    public class RemoteControlManager : MonoBehaviour
    {
        public const string HandlePress = "HandlePress";
        public const string HandleRelease = "HandleRelease";

        public static class Cmd
        {
            public const string OnEnter = "OnEnter";
        }

        public static class RemoteCallback
        {
            public const string OnReachBorder = "OnReachBorder";
        }

        static readonly List<RemoteControlManifest> _open = new List<RemoteControlManifest>();

        /// <summary>The remote's key events (HandlePress, HandleRelease ... with the RemoteControlButton).</summary>
        public static XPI.Cast.ICaster Caster => XPI.Cast.Get("RemoteControl", true);

        public static bool IsShowCursor { get; set; }
        public static bool IsIgnoreMouseMode { get; set; }
        /// <summary>False: no pointer drives the remote's cursor here.</summary>
        public static bool MouseMode => false;
        public static float GlobalMoveDuration { get; set; } = 0.2f;

        public static RemoteControlManifest CurrentManifest
        {
            get
            {
                _open.RemoveAll(m => m == null);
                return _open.Count > 0 ? _open[_open.Count - 1] : null;
            }
        }

        public static void Open(RemoteControlManifest manifest)
        {
            if (manifest == null)
            {
                return;
            }
            _open.Remove(manifest);
            _open.Add(manifest);
        }

        public static void Close(RemoteControlManifest manifest)
        {
            _open.Remove(manifest);
        }

        /// <summary>The canvas and image of the remote's cursor; there is no remote here, so it stays hidden.</summary>
        public static void SetCursor(Canvas canvas, RectTransform cursor)
        {
            Debug.Log($"[RemoteControlManager] cursor set ({(cursor != null ? cursor.name : "none")}): no remote here");
        }

        /// <summary>The open or closed manifest of that key in the scene; null when none.</summary>
        public static T GetManifest<T>(string key) where T : RemoteControlManifest
        {
            foreach (var manifest in _open)
            {
                if (manifest is T t && t != null && t.key == key)
                {
                    return t;
                }
            }
            foreach (var manifest in FindObjectsOfType<T>())
            {
                if (manifest.key == key)
                {
                    return manifest;
                }
            }
            return null;
        }
    }
}
