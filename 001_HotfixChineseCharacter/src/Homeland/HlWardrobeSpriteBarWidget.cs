/*
 * Runs a toggle button that opens and closes the wardrobe sprite option bar. Init loads the
 * open-state button sprite and the bar prefab asynchronously and places the bar in the window
 * layer. It then picks a sprite id, first the temporary one and otherwise a random owned sprite,
 * and enables the button only from the bar's init callback. Clicking the button only sends a show
 * or hide notification; the move and sprite swap happen in ShowSpriteBar and HideSpriteBar.
 * _isCanClick gates all input: it is cleared when a toggle is requested and set again when the
 * move tween ends. While the bar is open, Update also closes it on a press that is over neither UI
 * nor a scene sprite collider.
 */
using System;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using XPI;
using static XPI.Res;
using Object = UnityEngine.Object;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlWardrobeSpriteBarWidget : BaseWidget
    {
        private HlSpriteOptionBarWidget _spriteOptionBarWidget;
        /// <summary>
        /// Set at the start of ShowSpriteBar or HideSpriteBar, not when the tween finishes.
        /// </summary>
        private bool _isOpen;
        /// <summary>
        /// Stays false until the bar's init callback runs.
        /// </summary>
        private bool _isCanClick;
        /// <summary>
        /// Captured in the init callback; HideSpriteBar moves the button back here.
        /// </summary>
        private Vector3 _oriSpriteButtonPos;
        private Sprite _oriSprite;
        private Sprite _openSprite;
        private Transform _buttonLeftEdge;

        private Button _spriteButton;
        private Image _spriteImage;

        private Camera _mainCamera;
        private Ray _ray;
        private RaycastHit[] _hits;

        protected HlWardrobeSpriteBarWidget(Transform transform) : base(transform)
        {
        }

        public async void Init(Transform buttonLeftEdgeTf, Transform maskParent)
        {
            _spriteButton = transform.Find("SpriteButton").GetComponent<Button>();
            _spriteImage = _spriteButton.GetComponent<Image>();
            _oriSprite = _spriteImage.sprite;

            // Kept hidden until the bar is initialised, so it can't be clicked before
            // _oriSpriteButtonPos is recorded.
            _spriteButton.gameObject.SetActive(false);

            var holder = AppCore.Facade.GetProxy<HlWardrobeProxy>("HlWardrobeProxy");
            _openSprite = await holder.WardrobeAssetsLoader.GetOpenSpriteButton();
            // Each await is followed by an IsDisposed check, so init stops if the widget was
            // destroyed while loading.
            if (IsDisposed) return;

            var res = await AppCore.Res.LoadAsync<GameObject>("homeland.seg/prefab/hlspriteoptionbar.prefab", Token);
            if (!res.IsLoaded || IsDisposed) return;
            _spriteOptionBarWidget = AddWidget<HlSpriteOptionBarWidget>(Object
                .Instantiate(res.Result, AppCore.UI.GetLayerTransform(ViewLayer.WindowLayer)).transform);
            // Made the first sibling in the window layer, so it draws beneath the other windows
            // there.
            _spriteOptionBarWidget.transform.SetAsFirstSibling();
            _spriteOptionBarWidget.SetContainerParent(transform, new Vector2(50, 84.5f));
            var big_bar = _spriteOptionBarWidget.MoveConatiner_RectTransform.Find("大底板");
            if (big_bar != null)
            {
                var big_bar_rect = big_bar.GetComponent<RectTransform>();
                var anchoredPosition = big_bar_rect.anchoredPosition;
                // Only x is moved to 1173; y keeps its prefab value.
                big_bar_rect.anchoredPosition = new Vector2(1173, anchoredPosition.y);
            }

            var randomSpriteId = AppCore.Facade.GetProxy<HomelandProxy>("HomelandProxy").GetTempSpriteId(true);
            if (App.Main.StringExtention.IsNullOrEmpty(randomSpriteId))
            {
                var gotSprites = AppCore.Facade.GetProxy<GameProxy>("GameProxy").HlGetGotSprite();
                randomSpriteId = gotSprites[UnityEngine.Random.Range(0, gotSprites.Count)];
            }
            // Cancellation is suppressed, so the IsDisposed check after the await is what stops
            // further setup.
            await _spriteOptionBarWidget.InitBar(SpriteOptionType.衣柜, 150f, new object[] { randomSpriteId }, () =>
            {
                Log.Info("UI选择栏初始化结束");
                _oriSpriteButtonPos = _spriteButton.transform.position;
                _isCanClick = true;
                _spriteButton.gameObject.SetActive(true);
            }).SuppressCancellationThrow();
            if (IsDisposed) return;
            _spriteOptionBarWidget.SetMaskParent(maskParent);
            _buttonLeftEdge = buttonLeftEdgeTf;
            AppCore.Facade.SendNotification("homelandwardrobecmds_put_sprite_success_scene", randomSpriteId);
            _mainCamera = holder.mainCamera;
            // The click listener and update hook are attached last, so neither runs on a
            // half-initialised widget. OnDispose detaches both.
            _spriteButton.onClick.AddListener(Switch);
            gameObject.HandleUpdateEvent(Update);
        }

        private void Switch()
        {
            if (!_isCanClick) return;
            // Cleared here and restored only in a tween's OnComplete, so clicks are ignored until
            // the move ends.
            _isCanClick = false;
            if (_isOpen)
            {
                AppCore.Facade.SendNotification("homelandcmds_hide_sprite_bar", true);
            }
            else
            {
                AppCore.Facade.SendNotification("homelandcmds_show_sprite_bar");
            }
        }

        public void ShowSpriteBar()
        {
            _isOpen = true;
            Audio.Voice.Play("homeland.seg/audio/voice/vjld03001.ogg");
            // Killing the running move lets a reversed toggle start from the button's current
            // position.
            transform.DOKill();
            _spriteOptionBarWidget.SetShowSpriteBarState(0.25f);
            transform.DOMove(_buttonLeftEdge.position, 0.25f).SetEase(Ease.Linear).OnComplete(() =>
            {
                _isCanClick = true;
                _spriteImage.sprite = _openSprite;
                _spriteImage.SetNativeSize();
            }).SetLink(gameObject);
        }

        public void HideSpriteBar()
        {
            _isOpen = false;
            transform.DOKill();
            _spriteOptionBarWidget.SetHideSpriteBarState(0.25f);
            transform.DOMove(_oriSpriteButtonPos, 0.25f).SetEase(Ease.Linear).OnComplete(() =>
            {
                _spriteImage.sprite = _oriSprite;
                _spriteImage.SetNativeSize();
                _isCanClick = true;
            }).SetLink(gameObject);
        }

        public void ResetSpriteToUiBar(string spriteId)
        {
            _spriteOptionBarWidget.ResetSpriteToUiBar(null, spriteId, true);
        }

        private void Update()
        {
            if (!_isOpen) return;
            if (Sys.Info.IsEditor)
            {
                if (Input.GetMouseButtonDown(0))
                {
                    // A press over UI leaves the bar open.
                    if (ChineseCharacterUtility.IsPointerOverUIObject()) return;

                    _ray = _mainCamera.ScreenPointToRay(Input.mousePosition);
                    _hits = Physics.RaycastAll(_ray, 1000.0f);
                    for (int i = 0; i < _hits.Length; i++)
                    {
                        // A hit on a collider whose name contains 场景精灵检测 counts as a press on a
                        // scene sprite, so the bar stays open.
                        if (_hits[i].transform.name.Contains("场景精灵检测"))
                        {
                            return;
                        }
                    }

                    // The gate is checked only after the raycast, so a press during a move is
                    // dropped without any notification.
                    if (!_isCanClick) return;
                    _isCanClick = false;
                    AppCore.Facade.SendNotification("homelandcmds_hide_sprite_bar", true);
                }
            }
            else
            {
                foreach (var touch in Input.touches)
                {
                    if (touch.phase != TouchPhase.Began) return;
                    if (ChineseCharacterUtility.IsPointerOverUIObject(touch)) return;

                    // The ray is built from Input.mousePosition, as in the editor branch.
                    _ray = _mainCamera.ScreenPointToRay(Input.mousePosition);
                    _hits = Physics.RaycastAll(_ray, 1000.0f);
                    for (int i = 0; i < _hits.Length; i++)
                    {
                        if (_hits[i].transform.name.Contains("场景精灵检测"))
                        {
                            return;
                        }
                    }

                    if (!_isCanClick) return;
                    _isCanClick = false;
                    AppCore.Facade.SendNotification("homelandcmds_hide_sprite_bar", true);
                }
            }
        }

        protected override void OnDispose()
        {
            _spriteButton.onClick.RemoveListener(Switch);
            gameObject.UnHandleUpdateEvent(Update);
        }
    }
}
