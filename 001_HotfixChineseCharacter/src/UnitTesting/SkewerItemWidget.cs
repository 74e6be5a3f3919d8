/*
 * Drives one draggable skewer object in the skewer test scene. Initialize finds the child parts
 * and maps the GameObject name to a SkewerType. Init then stores the cameras and callbacks and,
 * outside AR entry, attaches a 3D drag gesture. Init must run after Initialize, because it uses
 * the collider found there. A press moves the object onto the drag layer at drag size and rotation
 * and turns the prop camera on; a release hands this widget to the click callback. The character
 * text and the right/wrong icon share one spot, and swapping their scales decides which of the two
 * is visible.
 */
using System;
using static Hotfix.AppCore;
using Babybus.Evo.Gestures;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.UnitTesting
{
    public class SkewerItemWidget : BaseWidget
    {
        private TextMeshPro _characterTmp;

        private Camera _mainCamera;
        private Camera _propCamera;
        private BoxCollider _collider;

        private Action<SkewerItemWidget,string> _clickCallback;
        private Action _closeClickCallback;
        private int _dragLayer;
        private Vector3 _dragSize;

        private Tween _tipsTween;

        private Transform _icon;
        private Sprite _rightSprite;
        private Sprite _errorSprite;

        public SkewerType SkewerType
        {
            get;
            private set;
        }

        public GameObject Effect
        {
            get;
            private set;
        }

        /// <summary>
        /// When one of the icon and the text is visible at these scales, the other is held at zero
        /// scale.
        /// </summary>
        private Vector3 _iconScale=new Vector3(0.07f,0.07f,0.07f);
        private Vector3 _textScale=new Vector3(0.0325f,0.0325f,0.0325f);

        private Vector3 _dragRot = new Vector3(0, 0, -90);

        protected SkewerItemWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }

        protected override void Initialize()
        {
            base.Initialize();
            Transform parent=transform.Find("汉字主版本-测试-烤串场景-竹签");
            _icon = transform.Find("对错图标");
            // The icon starts hidden at zero scale until ShowCorrectOrErroeIcon enlarges it.
            _icon.localScale=Vector3.zero;
            _icon.GetComponent<SpriteRenderer>().color=new Color(0.27058825f,0.8666667f,0.93333334f);
            _characterTmp = parent.Find("Text (TMP)").GetComponent<TextMeshPro>();
            // On AR entry the text and the 汉字主版本-测试-烤串场景-竹签2 child are hidden, and Init also skips
            // the drag gesture.
            if(AppCore.Facade.GetProxy<UnitTestingProxy>(nameof(UnitTestingProxy)).CheckIsAREnter())
            {
                parent.Find("汉字主版本-测试-烤串场景-竹签2")?.gameObject.SetActive(false);
                _characterTmp.gameObject.SetActive(false);
            }
            _collider=transform.GetComponent<BoxCollider>();
            _dragLayer = 14;
            _dragSize = Vector3.one * 6f;
            // Effect is taken by child index, so the child order in the prefab matters.
            Effect = transform.GetChild(1).gameObject;

            // A name matching none of these cases leaves SkewerType at its default value.
            switch (gameObject.name)
            {
                case "汉字主版本-测试-烤串场景-烤翅":
                    SkewerType = SkewerType.烤翅;
                    break;
                case "汉字主版本-测试-烤串场景-烤洋葱":
                    SkewerType = SkewerType.烤洋葱;
                    break;
                case "汉字主版本-测试-烤串场景-烤肠":
                    SkewerType = SkewerType.烤肠;
                    break;
                case "汉字主版本-测试-烤串场景-烤鱼":
                    SkewerType = SkewerType.烤鱼;
                    break;
                case "汉字主版本-测试-烤串场景-烤鱿鱼":
                    SkewerType = SkewerType.烤鱿鱼;
                    break;
                case "汉字主版本-测试-烤串场景-烤肉":
                    SkewerType = SkewerType.烤肉;
                    break;
                case "汉字主版本-测试-烤串场景-烤虾":
                    SkewerType = SkewerType.烤虾;
                    break;
                case "汉字主版本-测试-烤串场景-烤土豆":
                    SkewerType = SkewerType.烤土豆;
                    break;
                case "汉字主版本-测试-烤串场景-烤豆腐":
                    SkewerType = SkewerType.烤豆腐;
                    break;
            }
        }

        public void Init(Camera camera,Camera propCamera, Action<SkewerItemWidget,string> clickCallback,Action closeClickCallback)
        {
            _mainCamera = camera;
            _propCamera = propCamera;
            _clickCallback = clickCallback;
            _closeClickCallback = closeClickCallback;
            if (!AppCore.Facade.GetProxy<UnitTestingProxy>(nameof(UnitTestingProxy)).CheckIsAREnter())
            {
                // The middle argument is null, so only the press and release handlers run and
                // nothing is called per move.
                DragEvent3D dragEvent = GesturesExtension.OnDrag3D(gameObject, camera, OnPointerDown, null,
                    OnPointerUp);
                // The offset scales against a 1920x1080 reference. For example, at 3840x2160 both
                // ratios are 2, which gives an offset of (-100, 100).
                float xScreenOver = Screen.width / 1920f;
                float yScreenOver = Screen.height / 1080f;
                dragEvent.SetOffset(new Vector2(-50 * xScreenOver, 50 * yScreenOver));
                dragEvent.SetPositionLimit(500, 30, 30, 60);
                dragEvent.SetBannerLimitAreaScale(1f);
            }

            // The collider starts disabled; CanClick turns it on when the widget may be tapped.
            _collider.enabled = false;
        }

        public Vector3 GetShowQuestionPos()
        {
            // X is nudged according to the parent's name, symmetric about zero, and y is always
            // raised by 0.67. For example, under parent "3" x drops by 0.047, while any parent
            // name other than "1" to "4" leaves x unchanged.
            Vector3 itemPos = transform.position;
            string parentName = transform.parent.name;
            switch (parentName)
            {
                case "1":
                    itemPos.x += 0.137f;
                    break;
                case "2":
                    itemPos.x += 0.047f;
                    break;
                case "3":
                    itemPos.x -= 0.047f;
                    break;
                case "4":
                    itemPos.x -= 0.137f;
                    break;
            }

            itemPos.y += 0.67f;
            return itemPos;
        }

        public void CanClick(bool isCanClick)
        {
            if (_collider != null)
            {
                _collider.enabled = isCanClick;
            }
        }

        public void SetCharacter(string character)
        {
            _characterTmp.text = character;
        }

        public void DoColorTips(Color tipsColor)
        {
            // The current color is captured once, then the text blinks: tips color for 0.3 s, the
            // original color for 0.3 s, three loops in all, about 1.8 s. SetLink ties the sequence
            // to the GameObject's lifetime.
            Color oriColor = _characterTmp.color;
            DOTween.Sequence().AppendCallback(() =>
            {
                _characterTmp.color = tipsColor;
            }).AppendInterval(0.3f).AppendCallback(() =>
            {
                _characterTmp.color = oriColor;
            }).AppendInterval(0.3f).SetLoops(3).SetLink(gameObject);
        }

        public string GetCharacter()
        {
            return _characterTmp.text;
        }

        public void OnPointerDown(DragEvent3D eventData)
        {
            // The collider is disabled for the whole drag, and OnPointerUp keeps it disabled.
            _collider.enabled = false;
            _closeClickCallback?.Invoke();
            Effect.SetActive(false);
            // Only active children move to the drag layer, while the prop camera is switched on
            // for the drag.
            ChangeLayer(gameObject, _dragLayer, false);
            _propCamera.enabled = true;
            transform.localScale = _dragSize;
            transform.localEulerAngles = _dragRot;
            Audio.Sound.Play("unittestingskewer.seg/audio/sound/sfxcgcs016.ogg");
        }
        
        public void OnPointerUp(DragEvent3D eventData)
        {
            _collider.enabled = false;
            // The string argument is always null here; the callback receives this widget to judge
            // the drop.
            _clickCallback?.Invoke(this,null);
        }

        /// <summary>
        /// This is the AR counterpart of the press: it rotates the object and clears the text, but
        /// leaves layer, scale and cameras untouched.
        /// </summary>
        public void AREnter()
        {
            Effect.SetActive(false);
            transform.localEulerAngles = _dragRot;
            SetCharacter(string.Empty);
            Audio.Sound.Play("unittestingskewer.seg/audio/sound/sfxcgcs016.ogg");
        }

        public void ChangeLayer(GameObject go, int layer,bool isIncludeActive = false)
        {
            // With false, inactive children keep their layer. The result includes go's own
            // Transform, so the root changes too.
            Transform[] children = go.GetComponentsInChildren<Transform>(isIncludeActive);
            foreach (Transform child in children)
            {
                child.gameObject.layer = layer;
            }
        }

        /// <summary>
        /// Callers can't await this async void method. The scales are swapped before any load, so
        /// the icon shows at once with its current sprite. Each sprite is loaded at most once and
        /// cached. If the widget is disposed or the load yields null, the method returns without
        /// setting a sprite.
        /// </summary>
        public async void ShowCorrectOrErroeIcon(bool isTrue)
        {
            _icon.localScale = _iconScale;
            _characterTmp.transform.localScale = Vector3.zero;
            if (isTrue&&_rightSprite==null)
            {
                Sprite sprite = (await AppCore.Res.LoadAsync<Sprite>("unittestingcommon.seg/ui/resui/正确.png", Token)).Result;
                if (IsDisposed || sprite == null)
                {
                    return;
                }

                _rightSprite = sprite;
            }
            else if(!isTrue&&_errorSprite==null)
            {
                Sprite sprite = (await AppCore.Res.LoadAsync<Sprite>("unittestingcommon.seg/ui/resui/错误.png", Token)).Result;
                if (IsDisposed || sprite == null)
                {
                    return;
                }

                _errorSprite = sprite;
            }

            _icon.GetComponent<SpriteRenderer>().sprite = isTrue ? _rightSprite : _errorSprite;
        }

        public void HideCorrectOrErrorIcon()
        {
            // This check lets the method be called before Initialize has found the icon.
            if (_icon == null)
            {
                return;
            }
            _icon.localScale = Vector3.zero;
            _characterTmp.transform.localScale = _textScale;
        }
    }
}
