/*
 * A single decoration tool button inside a wardrobe scroll list. A press is classified on its
 * first drag by angle: a mostly vertical move is handed to the list's scroll callbacks, and any
 * other move lifts the tool image out of the mask so it follows the pointer. A release after a
 * drag, or a tap with no drag, applies the tool by notification according to its
 * SpriteDecorateType. A short stamp tween then returns the image to its slot. _isNormalDown, _isUp
 * and the inherited _isDraging flag carry state between the pointer callbacks, and 贴贴纸 tools are
 * greyed out and refuse use when HlWardrobeProxy.IsSupportDecal() is false.
 */
using System;
using static Hotfix.AppCore;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Hotfix.ChineseCharacter.Homeland.Args;
using Hotfix.ChineseCharacter.UnitTesting;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using XPI;
using static XPI.Aud;
using static XPI.Res;
using Object = UnityEngine.Object;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlDecorativeItemWidget : HlToolBaseWidget
    {
        #pragma warning disable CS8618 // 在退出构造函数时，不可为 null 的字段必须包含非 null 值。请考虑声明为可以为 null。
        private Image _bgImage;
        private Image _itemImage;
        private Canvas _itemCanvas;

        private Transform _dragTf;
        private Vector3 _oriLocalPosition;
        private Vector2 _downPosition;

        private Sprite? _selectItemSprite;
        private Sprite? _normalItemSprite;
        /// <summary>
        /// Starting x scale of the tool image, used as a uniform scale whenever the image is reset
        /// or re-grown by the stamp tween.
        /// </summary>
        private float _localScale;
        private string _toolName;

        private HomelandProxy _homelandProxy;
        private HlWardrobeProxy _wardrobeProxy;
        private Tween? _stampTween;
        private SpriteDecorateType _decorateType;
        
        private bool _isDragScroll;
        /// <summary>
        /// Set by ClickDown and cleared by the first BeginDrag or by release, so it is still true
        /// at ClickUp only for a press that never dragged.
        /// </summary>
        private bool _isNormalDown;
        /// <summary>
        /// True from an applied release until the first half of the stamp tween completes; presses
        /// and drags are ignored meanwhile.
        /// </summary>
        private bool _isUp;

        /// <summary>
        /// World-space y bounds used by CheckIsCanGuide; an item qualifies only when it lies
        /// strictly between them.
        /// </summary>
        private float _limitUp;
        private float _limitDown;
        private Material? _greyMat;

        /// <summary>
        /// Replaced on every SetGreyState call, so a material load still pending from an earlier
        /// call is cancelled.
        /// </summary>
        private TokenRing _greyTokenRing;
        
        private bool _isGrey;
        #pragma warning restore CS8618

        public HlDecorativeItemWidget(Transform transform) : base(transform)
        {
        }

        #region Init
        /// <summary>
        /// Order matters here: _toolName and _itemImage must be set before SetType, because SetType
        /// picks the type from the name and its grey check writes _itemImage.material. The tool
        /// sprite is loaded last and asynchronously, so the image keeps its existing sprite until
        /// the load finishes.
        /// </summary>
        public async UniTaskVoid Init(Sprite selectItemSprite, string toolName, Action<PointerEventData> scrollBeginDrag, Action<PointerEventData> scrollDrag, Action<PointerEventData> scrollEndDrag,float limitUp,float limitDown)
        {
            _greyTokenRing = TokenRing.Create();
            _toolName = toolName;
            _limitUp = limitUp;
            _limitDown = limitDown;
            _wardrobeProxy = AppCore.Facade.GetProxy<HlWardrobeProxy>(nameof(HlWardrobeProxy));
            _homelandProxy = AppCore.Facade.GetProxy<HomelandProxy>(nameof(HomelandProxy));
            _bgImage = transform.GetComponent<Image>();
            _itemImage = transform.Find("Image").GetComponent<Image>();
            SetType();
            _itemCanvas = _itemImage.GetComponent<Canvas>();
            _dragTf = _itemImage.transform;
            _localScale = _dragTf.localScale.x;
            _normalItemSprite = _bgImage.sprite;
            _selectItemSprite = selectItemSprite;
            _oriLocalPosition = _itemImage.transform.localPosition;
            InitNormalData();
            // Shifts every dragged position by -40 on x and +40 on y from the point returned by
            // GetDragItemPos.
            _dragOffset = new Vector3(-40, 40, 0);
            SetScrollCallback(scrollBeginDrag, scrollDrag, scrollEndDrag);
            _itemImage.sprite = await AppCore.Facade.GetProxy<HlWardrobeProxy>(nameof(HlWardrobeProxy)).WardrobeAssetsLoader.GetToolSprite(toolName);
        }

        #endregion
        
        private void SetType()
        {
            // The checks run in this order, so a name containing both 帽子 and 贴贴纸 resolves to 帽子,
            // and a name matching neither becomes 头饰.
            if (_toolName.Contains(SpriteDecorateType.帽子.ToString()))
            {
                _decorateType = SpriteDecorateType.帽子;
            }
            else if (_toolName.Contains(SpriteDecorateType.贴贴纸.ToString()))
            {
                _decorateType = SpriteDecorateType.贴贴纸;
            }
            else
            {
                _decorateType = SpriteDecorateType.头饰;
            }
            
            GreyStateJudge();
        }

        private void GreyStateJudge()
        {
            // Only 贴贴纸 tools can be greyed; any other type, or a 贴贴纸 on a device where
            // IsSupportDecal() is true, clears the grey material.
            if (_decorateType == SpriteDecorateType.贴贴纸)
            {
                if (!HlWardrobeProxy.IsSupportDecal())
                {
                    SetGreyState(true).Forget();
                    return;
                }
            }
            SetGreyState(false).Forget();
        }
        
        public void SetAnchoredPosition(Vector3 targetPosition)
        {
            _bgImage.rectTransform.anchoredPosition = targetPosition;
        }

        private void SetSelectType()
        {
            _bgImage.sprite = _selectItemSprite;
            _dragTf.localScale = Vector3.one * _localScale;
#pragma warning disable CS8604 // 引用类型参数可能为 null。
            // Publishes the tool sprite's texture with SET_DECAL_SPRITE; this runs for every type,
            // not only 贴贴纸.
            AppCore.Facade.SendNotification(HomelandWardrobeCmds.SET_DECAL_SPRITE, _itemImage.sprite.texture);
#pragma warning restore CS8604 // 引用类型参数可能为 null。
        }

        private void SetNormalType()
        {
            _bgImage.sprite = _normalItemSprite;
            // Restores default sorting and masking, so the image draws inside the list again at
            // its original scale and position.
            _itemCanvas.overrideSorting = false;
            _itemImage.maskable = true;
            _dragTf.localScale = Vector3.one * _localScale;
            _dragTf.localPosition = _oriLocalPosition;
        }

        protected override void ClickDown(PointerEventData data)
        {
            // Presses that arrive during the stamp tween are ignored.
            if(_isUp)return;
            Audio.Sound.Play("_com/audio/sound/sfxcgty01001.ogg");
            _downPosition = data.position;
            _isNormalDown = true;
            AppCore.Facade.SendNotification(HomelandWardrobeCmds.DECORATIVE_GUIDE_SWITCH,false);
            // Deceleration rate 0 is set here, and ClickUp sets 0.135 when the press ends.
            AppCore.Facade.SendNotification(HomelandWardrobeCmds.SET_SCROLL_RECT_RATE,0f);
            KillStampTween();
        }

        private float CalculateAngle(Vector2 a, Vector2 b)
        {
            // Returns the direction from a to b in degrees, in (-180, 180]. For example,
            // (0,0)->(0,100) gives 90 and (0,0)->(100,0) gives 0.
            Vector2 direction = b - a;
            float angleRad = Mathf.Atan2(direction.y, direction.x);
            float angleDeg = angleRad * (180 / Mathf.PI);
            return angleDeg;
        }
    
        protected override void BeginDrag(PointerEventData data)
        {
            if(_isUp||!_isNormalDown) return;
            // Angles from 70 to 120 of either sign count as vertical, so the press becomes a
            // scroll; any other direction drags the tool. For example, a move of (30, 100) is
            // about 73 degrees and scrolls, while (100, 100) is 45 degrees and drags.
            if (CalculateAngle(_downPosition, data.position) is <= -70 and >= -120 || CalculateAngle(_downPosition, data.position) is >= 70 and <= 120)
            {
                _isDraging = false;
            }
            else
            {
                _isDraging = true;
            }
            // Cleared here so ClickUp can tell a plain tap from a gesture that started a drag.
            _isNormalDown = false;
            if (_isDraging)
            { 
                if (_isGrey)
                {
                    // A greyed tool cannot be dragged out: the user gets the toast and a voice
                    // line, and the gesture counts as not dragging.
                    AppCore.Facade.SendNotification("appcmd_skip_show_toast", "当前设备不支持此功能，请更换设备使用");
                    Audio.Voice.Play("_com/audio/voice/vjld08062.ogg", new PlayOptions { PlayPolicy = PlayPolicy.Interrupt });
                    _isDraging = false;
                }
                else
                {
                    AppCore.Facade.GetProxy<HomelandProxy>(nameof(HomelandProxy))
                        .ReadToolShowName(_toolName, false);
                    // Overriding sorting and turning off masking let the image draw above the list
                    // and outside the viewport while it is dragged.
                    _itemCanvas.overrideSorting = true;
                    _itemImage.maskable = false;
                    KillStampTween();
                    SetSelectType();
                }
            }
            else
            {
                // For a scroll gesture the image is reset and the begin event is forwarded to the
                // owning list.
                SetNormalType();
                _beginScrollDragCallback?.Invoke(data);
            }
        }

        protected override void OnDragAction(Vector3 pos)
        {
            if(_isGrey)return;
            // Greyed tools never move.
            _dragTf.position = _homelandProxy.GetDragItemPos(pos, _dragTf) + _dragOffset;
        }

        protected override void ClickUp(PointerEventData data)
        {
            KillStampTween();
            // The background reverts on every release, including the early return below.
            _bgImage.sprite = _normalItemSprite;
            if (_isDraging || _isNormalDown)
            {
                // A release while _isUp is still set returns here, before the guide and scroll
                // rate are restored at the end of the method.
                if(_isUp)return;
                _isUp = true;
                _wardrobeProxy.isUsedTool = true;
                switch (_decorateType)
                {
                    case SpriteDecorateType.贴贴纸:
                        // For 贴贴纸, only a real drag applies the decal, at the screen point of the
                        // image pivot through the UI camera; a tap only selects the sticker
                        // further down.
                        if(_isDraging)
                        {
                            Vector2 clickPosition = RectTransformUtility.WorldToScreenPoint(AppCore.UI.UICamera, _dragTf.GetComponent<RectTransform>().position);
                            AppCore.Facade.SendNotification(HomelandWardrobeCmds.DO_DECAL, clickPosition);
                        }

                        break;
                    // 帽子 and 头饰 spawn their decoration on both a drag and a tap.
                    case SpriteDecorateType.帽子:
                        Audio.Sound.Play("homelandwardrobe.seg/audio/sound/sfxcgjld01181.ogg");
                        AppCore.Facade.SendNotification(HomelandWardrobeCmds.SPAWN_DECORATIVE, new SpawnDecorativeArgs()
                        {
                            spriteDecorateType = SpriteDecorateType.帽子,toolName = _toolName
                        });
                        break;
                    case SpriteDecorateType.头饰:
                        AppCore.Facade.SendNotification(HomelandWardrobeCmds.SPAWN_DECORATIVE, new SpawnDecorativeArgs()
                        {
                            spriteDecorateType = SpriteDecorateType.头饰,toolName = _toolName
                        });
                        break;
                }

                _isDraging = false;
                // A tap with no drag selects the tool, or shows the unsupported notice when the
                // tool is greyed.
                if (_isNormalDown)
                {
                    if (_isGrey)
                    {
                        AppCore.Facade.SendNotification("appcmd_skip_show_toast", "当前设备不支持此功能，请更换设备使用");
                        Audio.Voice.Play("_com/audio/voice/vjld08062.ogg", new PlayOptions { PlayPolicy = PlayPolicy.Interrupt });
                    }
                    else
                    {
                        SetSelectType();
                        AppCore.Facade.GetProxy<HomelandProxy>(nameof(HomelandProxy))
                            .ReadToolShowName(_toolName, false);
                    }
                }

                // Every applied release ends with the stamp, which clears _isUp when its first
                // half finishes.
                DoStamp();
            }
            else
            {
                // A scroll gesture ended: the item stays in place and the end event goes to the
                // list.
                _isUp = false;
                SetNormalType();
                _endScrollDragCallback?.Invoke(data);
            }

            _isDraging = false;
            _isNormalDown = false;
            AppCore.Facade.SendNotification(HomelandWardrobeCmds.DECORATIVE_GUIDE_SWITCH,true);
            AppCore.Facade.SendNotification(HomelandWardrobeCmds.SET_SCROLL_RECT_RATE,0.135f);
        }

        public bool CheckIsCanGuide(string propName)
        {
            // The item named propName is never offered, nor is one being dragged or one whose
            // world y lies outside (_limitDown, _limitUp).
            if(_toolName.Equals(propName))return false;
            return !_isDraging && transform.position.y < _limitUp && transform.position.y > _limitDown;
        }

        private void KillStampTween()
        {
            _stampTween?.Kill();
            // Also stops other tweens on the image transform, such as the DOScale steps of a
            // running stamp.
            _dragTf?.DOKill();
        }

        private void DoStamp()
        {
            KillStampTween();
            // Runs two 0.15 s steps: the image shrinks to 0.3 with InBack, the item is reset and
            // its scale dropped to zero, then it grows back to _localScale with OutBack, 0.3 s in
            // all. SetLink ties each tween to the image object.
            _stampTween = DOTween.Sequence()
                .Append(_dragTf.DOScale(Vector3.one*0.3f, 0.15f)
                    .SetEase(Ease.InBack)
                    .OnComplete((() =>
                    {
                        _isUp = false;
                        SetNormalType();
                        _dragTf.localScale = Vector3.zero;
                    }))
                    .SetLink(_dragTf.gameObject))
                .Append(_dragTf.DOScale(_localScale*Vector3.one, 0.15f)
                    .SetEase(Ease.OutBack)
                    .SetLink(_dragTf.gameObject))
                .SetLink(_dragTf.gameObject);
        }

        protected override void ForceEndInputCallback()
        {
            // An interrupted press or drag is finished with a stamp, which blocks input through
            // _isUp until it resets. If both flags are set, the second DoStamp kills the first.
            if (_isNormalDown)
            {
                _isUp = true;
                _isNormalDown = false;
                DoStamp();
            }

            if (_isDraging)
            {
                _isUp=true;
                _isDraging = false;
                DoStamp();
            }
        }
        
        private async UniTaskVoid SetGreyState(bool isGrey)
        {
            // Has no effect once the widget is disposed.
            if(IsDisposed)return;
            // Disposing the old ring cancels any material load still pending from an earlier call
            // before a new token is taken.
            _greyTokenRing?.Dispose();
            _greyTokenRing = TokenRing.Create();
            var token = _greyTokenRing.GetToken(nameof(SetGreyState));
            _isGrey = isGrey;
            if (!isGrey)
            {
                // Null restores the image's default UI material.
                _itemImage.material = null;
                return;
            }
            // The loaded material is cloned once and cached in _greyMat for any later greying.
            if (_greyMat == null)
            {
                var res = await AppCore.Res.LoadAsync<Material>("_com#storymap/prefab/b/去色.mat", token, releasePolicy: ReleasePolicy.Reset);
#pragma warning disable CS8625
                _greyMat = new Material(res.Result);
#pragma warning restore CS8625
            }
            _itemImage.material = _greyMat;

        }

        protected override void OnDispose()
        {
            base.OnDispose();
            // Cancels any grey-material load still in flight.
            _greyTokenRing?.Dispose();
        }
    }
}
