/*
 * Drives one selectable answer item. It shows a word on a child transform and scales in with a
 * tween that enables clicking only when the tween finishes. Clicks go to a single registered
 * callback, and the item reacts to right or wrong picks. A click reaches the callback only while
 * _canClick is true and the fail flag set by SetItemFailState is clear; Init and ReSetItemState
 * clear that flag again. A wrong pick shakes the item, then SelectWrongNextStep either flashes a
 * cross for one second in two entry modes or marks the item failed and re-enables the tip panel.
 * Subclasses override the show, hide and wrong-pick behaviour but reuse SelectWrongNextStep.
 */
using Cysharp.Threading.Tasks;
using DG.Tweening;
using static XPI.Res;
using ILRuntime.Redstone;
using ILRuntime.Redstone.UGUIProxies;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Hotfix.ChineseCharacter.History
{
    public class HsGameItemBaseWidget : BaseWidget
    {
        public Transform WordTransform { get; private set; } // 字的retTransform
        public TMP_Text WordText { get; private set; } //item上的角色Text

        public GameObject WrongObj { get; private set; }
        public GameObject RightObj { get; private set; }

        /// <summary>
        /// 提供一些抖动配置
        /// </summary>
        protected Vector3 _shakeVec3 = new Vector3(30, 30, 0);

        /// <summary>
        /// Vibrato for the DOShakePosition call in SelectWrong; with _shakeVec3 as strength, the
        /// item shakes by up to 30 units on x and y while z stays fixed.
        /// </summary>
        protected int _shakeVibrato = 30;

        protected bool _canClick;
        protected Transform _shakeTran;
        /// <summary>
        /// When true, OnPointerClick ignores clicks even if _canClick is true; only
        /// SetItemFailState sets it, and ReSetItemState clears it.
        /// </summary>
        private bool _isFailForceCancleClick;
        /// <summary>
        /// Scale of WordTransform saved in Initialize so ShowItem can restore it after SpecialHide
        /// zeroed it; it is one when there is no word transform.
        /// </summary>
        private Vector3 _oriLoWordScale;
        private System.Action<HsGameItemBaseWidget> _clickCallback;

        /// <summary>
        /// Defaults to WordTransform in this class; the wooden subclass points it at the whole item
        /// instead.
        /// </summary>
        public Transform CurrentTrans { get; protected set; }
        public string CurrentWord { get; private set; }

        public Vector2 AnchorsOffest { get; protected set; }

        /// <summary>
        /// True for the base item; the wooden subclass sets it false and fills AnchorsOffest with a
        /// world position.
        /// </summary>
        public bool IsInUILayer { get; protected set; }

        public const string AB = "historystory.seg/prefab/itembase.prefab";

        protected GameObject _showEffect;

        protected HsGameItemBaseWidget(Transform transform) : base(transform)
        {
        }

        protected override void Initialize()
        {
            AnchorsOffest = Vector2.zero;
            IsInUILayer = true;
            CurrentTrans = WordTransform;
            _oriLoWordScale = WordTransform == null ? Vector3.one : WordTransform.localScale;
            _shakeTran = transform;
            // The item starts hidden with clicks disabled, so ShowItem must be called before it
            // can be clicked.
            Hide();

            // Registered on the item's root object and removed in OnDispose with the same event
            // name and handler.
            gameObject.HandleUGUIEvent(new UGUIEventHandleData(UGUIEventName.Click, OnPointerClick));
        }

        protected override void OnDispose()
        {
            gameObject.UnHandleUGUIEvent(new UGUIEventHandleData(UGUIEventName.Click, OnPointerClick));
        }

        protected override void InitFinder()
        {
            // WordText and the show effect are looked up under the word transform, so that child
            // must exist for the next two finds.
            WordTransform = BaseView.FindObject("字", transform).transform;
            WordText = BaseView.FindObject("Text", WordTransform).GetComponent<TMP_Text>();
            _showEffect = BaseView.FindObject("选项UI出现特效", WordTransform);
        }

        public virtual void Init(string word)
        {
            CurrentWord = word;
            if (WordText != null)
            {
                WordText.text = word;
            }

            // Calling Init again on a reused item clears any fail state from an earlier round and
            // makes the word visible again.
            ReSetItemState();
        }

        public void SetClickCallback(System.Action<HsGameItemBaseWidget> callback)
        {
            _clickCallback = callback;
        }

        public virtual void SetCanClick(bool canClick)
        {
            _canClick = canClick;
        }

        public void OnPointerClick(PointerEventData data)
        {
            // The fail flag wins over _canClick: a failed item stays unclickable until
            // ReSetItemState runs.
            if (!_isFailForceCancleClick)
            {
                if (_canClick)
                {
                    _clickCallback?.Invoke(this);
                }
            }
        }

        public async void SetRightObjOrWrongObj()
        {
            // Builds the tick and cross objects at runtime from two sprite loads done one after
            // another. Each load checks for disposal before touching the hierarchy. A failed load
            // leaves that object null, which SelectWrongNextStep treats as having no cross to
            // show.
            var asspk = await AppCore.Res.LoadAsync<Sprite>("historystory.seg/ui/load/打钩.png", Token, ReleasePolicy.Temp);
            if (IsDisposed)
            {
                return;
            }

            if (asspk != null && asspk.Result != null)
            {
                RightObj = new GameObject("正确");
                RightObj.transform.SetParent(transform);
                var rect = RightObj.AddComponent<RectTransform>();
                rect.pivot = Vector2.one * 0.5f;
                rect.anchorMin = Vector2.one * 0.5f;
                rect.anchorMax = Vector2.one * 0.5f;
                // The tick sits 112 units above the item's centre and the cross sits at the
                // centre; both start inactive.
                rect.anchoredPosition3D = new Vector3(0, 112f, 0);
                rect.localScale = Vector3.one;
                rect.sizeDelta = new Vector2(147, 112);
                var image = RightObj.AddComponent<Image>();
                image.sprite = asspk.Result;
                RightObj.SetActive(false);
            }

            var assPc = await AppCore.Res.LoadAsync<Sprite>("historystory.seg/ui/load/打叉.png", Token, ReleasePolicy.Temp); //红叉
            if (IsDisposed)
            {
                return;
            }

            if (assPc != null && assPc.Result != null)
            {
                WrongObj = new GameObject("叉");
                WrongObj.transform.SetParent(transform);
                var rect = WrongObj.AddComponent<RectTransform>();
                rect.pivot = Vector2.one * 0.5f;
                rect.anchorMin = Vector2.one * 0.5f;
                rect.anchorMax = Vector2.one * 0.5f;
                rect.anchoredPosition3D = Vector3.zero;
                rect.localScale = Vector3.one;
                rect.sizeDelta = new Vector2(126, 126);
                var image = WrongObj.AddComponent<Image>();
                image.sprite = assPc.Result;
                WrongObj.SetActive(false);
            }
        }

        public virtual void ShowItem()
        {
            if (_showEffect != null)
            {
                App.Main.EffectManager.PlayHolders(_showEffect.name, _showEffect);
            }

            if (WordTransform != null)
            {
                WordTransform.localScale = _oriLoWordScale;
            }

            transform.localScale = Vector3.zero;
            SetCanClick(false);
            // Scales from zero to one over half a second with an overshooting ease; clicks come
            // back only on completion, and SetLink ties the tween to the object's lifetime.
            transform.DOScale(1f, 0.5f).SetEase(Ease.OutBack).SetLink(gameObject).OnComplete(() =>
            {
                SetCanClick(true);
            });
        }

        public virtual void Hide()
        {
            SetCanClick(false);
            // Hiding uses zero scale instead of deactivating, so the object and its click listener
            // stay alive.
            transform.localScale = Vector3.zero;
        }

        /// <summary>
        /// 这个方法是迷你平台在某个特殊题型下用到的，不是随便能通用的paly
        /// </summary>
        public virtual void SpecialHide()
        {
            // Unlike Hide, only the word shrinks to zero and the item itself stays visible;
            // ShowItem restores the saved word scale.
            SetCanClick(false);
            if (WordTransform != null)
            {
                WordTransform.localScale = Vector3.zero;
            }
        }

        // 角色掉滚到地下收回后如果不重置会导致显隐异常，这里重置一下。
        public virtual void ReSetItemState()
        {
            _isFailForceCancleClick = false;
            // Items without a word transform skip the visibility change through the
            // null-conditional.
            WordTransform?.gameObject.SetActive(true);
        }

        // 切换挪动角色后，如果是挪动到的地上的空洞状态点击tips报错，这种题型设置文字不可见，成功后重新让文字可见
        public virtual void SetItemFailState()
        {
            _isFailForceCancleClick = true;
            WordTransform?.gameObject.SetActive(false);
        }

        public virtual void SelectRight(System.Action callback)
        {
            SetCanClick(false);
            callback?.Invoke();
        }

        public virtual void SelectWrong(System.Action callback)
        {
            SetCanClick(false);
            
            // Shakes for 0.3 s with randomness 90, no snapping and fade-out on, then moves to
            // SelectWrongNextStep when the tween completes.
            _shakeTran.DOShakePosition(0.3f, _shakeVec3, _shakeVibrato, 90, false, true).SetLink(gameObject).OnComplete(()=>{SelectWrongNextStep(callback);});
        }

        protected void SelectWrongNextStep(System.Action callback)
        {
            // The branch depends on how the story checkpoint was entered, read from the proxy at
            // the moment of the wrong pick.
            var proxy = AppCore.Facade.GetProxy<HistoryStoryProxy>("HistoryStoryProxy");
            if (proxy.EnterMethod == EnterStoryCheckpointMethod.汉字复习 ||
                proxy.EnterMethod == EnterStoryCheckpointMethod.随堂练习)
            {
                if (WrongObj == null)
                {
                    // Without a loaded cross, the callback runs at once and skips the voice and
                    // the one-second wait.
                    callback?.Invoke();
                    return;
                }

                Audio.Voice.PlayAsync("historystory.seg/audio/voice/vkj0134.ogg", Token);

                WrongObj.SetActive(true);
                // The cross stays visible for 1 second; RemoveWrongObj then hides it and only
                // afterwards runs the callback, so callers resume after the marker is gone.
                SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, RemoveWrongObj, 1f);

                void RemoveWrongObj()
                {
                    WrongObj.SetActive(false);
                    callback?.Invoke();
                }
            }
            else
            {
                // In other entry modes the callback runs first; then the item is locked in the
                // fail state and a notification carrying true is sent.
                callback?.Invoke();
                // 切换回tips
                SetItemFailState();
                AppCore.Facade.SendNotification("historystorycmds_set_tip_panel_can_click", true);
            }
        }
    }
}
