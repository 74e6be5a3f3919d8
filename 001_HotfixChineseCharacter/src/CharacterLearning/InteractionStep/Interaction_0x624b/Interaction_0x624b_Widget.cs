/*
 * Runs a drag-and-drop hand-shadow round in the scene, alternating between async loading,
 * coroutine sequences and notifications sent through AppCore.Facade. Init wraps three shadow nodes
 * and three result nodes, then loads three option widgets in the background and sets _isLodFinish
 * when done. StartGame waits for that flag, plays an intro and opens the common option bar. Each
 * dropped option then plays its shadow and result and is removed, together with its matching
 * shadow and result, until no options remain and the finish callback runs. Entries in the three
 * arrays are matched by their type value (0 to 2), not by array position.
 */
using App.Main;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Hotfix.ChineseCharacter;
using ILRuntime.Redstone;
using PureMVC.Interfaces;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using XPI;
using static XPI.Res;
using static Hotfix.Audio;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x624b
{
    /// <summary>
    /// Entries in _shadowWidgets, _shadowResultWidgets and _options with the same type value belong
    /// together, and ResetOptions removes one value from all three arrays each round.
    /// </summary>
    public class Interaction_0x624b_Widget : InteractionBaseWidget
    {
        #region Model

        /// <summary>
        /// The scene objects below are looked up in InitFinder; the three animators are set later,
        /// in InitCharacterAnim and PlayStart.
        /// </summary>
        public GameObject BlackMask { get; set; }

        public GameObject LightMask { get; set; }
        public GameObject Character { get; set; }

        public GameObject Sprite { get; set; }
        public GameObject DemoShadow { get; set; }
        public GameObject CharacterEffect { get; set; }
        public GameObject ChangeEffect { get; set; }
        public GameObject LightEffect { get; set; }
        public Transform CameraPoint { get; set; }
        public Animator CharacterAnim { get; set; }
        public Animator CharacterBodyAnim { get; set; }
        public Animator SpriteAnim { get; set; }

        #endregion

        #region JavaField

        public const string AB = "z_0x624b.seg/prefab/interaction_0x624b.prefab";

        #endregion

        #region private Field

        /// <summary>
        /// These three arrays start with three entries each and lose one entry per completed drop
        /// in ResetOptions, so their length counts the rounds left.
        /// </summary>
        private ShadowWidget[] _shadowWidgets;
        private ShadowResultWidget[] _shadowResultWidgets;
        private ShadowOptionWidget[] _options;
        private ShadowWidget _demoShadowWidget;
        private bool _isShowingGuide;
        /// <summary>
        /// Point above the character, computed at the end of PlayStart in UI-camera world space;
        /// both the drag guide and the drop tween aim at it, and its z is overwritten on each drop.
        /// </summary>
        private Vector3 _guidePos;
        /// <summary>
        /// The first ShowOptionBar call opens the window; later calls only send the show
        /// notification.
        /// </summary>
        private bool _isBarShowed;

        private EffectHolder _changeEffectHolder;

        /// <summary>
        /// Handle of the running hint coroutine, kept so StopHint can remove it before a new one
        /// starts.
        /// </summary>
        private ILRSCoroutine.CoroutineID _hintCor;

        /// <summary>
        /// Type the player is currently guided toward; it stays -1 until SetTarget runs after
        /// loading.
        /// </summary>
        private int _roundTargetIndex = -1;

        private bool _isTv;
        private bool _isLodFinish;

        #endregion

        #region GridMethod

        /// <summary>
        /// Shadow widgets wrap children 1 to 3 of the shadow node, so child 0 of that node is not
        /// wrapped here, while result widgets wrap children 0 to 2. In both cases the loop index
        /// becomes the type.
        /// </summary>
        public override void Init(Action finishCallBack)
        {
            base.Init(finishCallBack);

            _isTv = ChineseCharacterUtility.IsTV();

            _shadowWidgets = new ShadowWidget[3];
            Transform target = FindObject("手影节点", transform).transform;

            for (int i = 0; i < _shadowWidgets.Length; i++)
            {
                _shadowWidgets[i] = AddWidget<ShadowWidget>(target.GetChild(i + 1));
                _shadowWidgets[i].Type = i;
                _shadowWidgets[i].Init();
            }

            target = FindObject("变化结果", transform).transform;

            _shadowResultWidgets = new ShadowResultWidget[3];
            for (int i = 0; i < _shadowResultWidgets.Length; i++)
            {
                _shadowResultWidgets[i] = AddWidget<ShadowResultWidget>(target.GetChild(i));
                _shadowResultWidgets[i].type = i;
            }

            // Init returns before the options exist; _isLodFinish tells WaitAndStart when they are
            // ready.
            InitOptions().Forget();
        }

        private async UniTask InitOptions()
        {
            IRes<GameObject> res = await AppCore.Res.LoadAsync<GameObject>(
                "z_0x624b.seg/prefab/option.prefab", Token);

            // The widget can be disposed while the load is awaited, so every await is followed by
            // this check.
            if (IsDisposed)
            {
                return;
            }

            var loadRes = UniTask.WhenAll(AppCore.Res.LoadAsync<Sprite>("z_0x624b.seg/ui/option0.png", Token).AsUniTask(true),
                AppCore.Res.LoadAsync<Sprite>("z_0x624b.seg/ui/option1.png", Token).AsUniTask(true),
                AppCore.Res.LoadAsync<Sprite>("z_0x624b.seg/ui/option2.png", Token).AsUniTask(true));

            // SuppressCancellationThrow returns a tuple whose Item2 holds the three sprite handles
            // in request order, so result[i] is the sprite for type i.
            var isSuccess = await loadRes.SuppressCancellationThrow();

            var result = isSuccess.Item2;

            if (IsDisposed)
            {
                return;
            }

            _options = new ShadowOptionWidget[3];
            for (int i = 0; i < _options.Length; i++)
            {
                // Every option is a fresh instance of the same prefab, parented to this widget;
                // only its sprite and type tell them apart.
                _options[i] = AddWidget<ShadowOptionWidget>(GameObject.Instantiate(res.Result, transform).transform);
                _options[i].type = i;

                var image = _options[i].transform.GetComponent<Image>();

                image.sprite = result[i].Result;
                image.SetNativeSize();

                _options[i].gameObject.SetActive(false);
                // Instantiation is spaced 100 ms apart, with a dispose check after each wait.
                await UniTask.Delay(100).SuppressCancellationThrow();
                if (IsDisposed)
                {
                    return;
                }
            }

            // The options are reordered by OutOfOrder after each has its type, so SetTarget's
            // choice of target depends on the resulting order.
            _options = _options.OutOfOrder();

            _isLodFinish = true;
            result = null;
        }

        /// <summary>
        /// The target is the type of the first option. For example, with option types ordered [2,
        /// 0, 1] the target is 2, and FindGuideIndex later returns 0.
        /// </summary>
        private void SetTarget()
        {
            _roundTargetIndex = _options[0].type;
        }

        public void StartGame(string character)
        {
            ChineseCharacterUtility.StartCor(RefSObject, WaitAndStart(character));
        }

        private IEnumerator WaitAndStart(string character)
        {
            // Polls once per frame until InitOptions has finished.
            while (!_isLodFinish)
            {
                yield return null;
            }

            SetTarget();

            yield return PlayStart();

            // Runs only after the intro, so the character effect is still loading while the option
            // bar opens.
            LoadCharacterEffect(character);
        }

        /// <summary>
        /// The effect is instantiated under CharacterEffect and that holder is hidden;
        /// PlayMakeGestureShadow later toggles it off and on to show it.
        /// </summary>
        private async void LoadCharacterEffect(string character)
        {
            var res = await AppCore.Res.LoadAsync<GameObject>("_segment#interaction/prefab/charactereffect.prefab",
                    Token);

            if (IsDisposed || !res.IsLoaded)
            {
                return;
            }

            var obj = GameObject.Instantiate(res.Result, CharacterEffect.transform);
            var widget = AddWidget<CharacterEffectWidget>(obj.transform);
            widget.GetCharacterEffect(character, CharacterEffectType.少位移字);
            widget.SetFaceColor(ColorType.红色);
            widget.SetOutLineColor(Color.white);
            // Moves the whole effect hierarchy to layer 0.
            obj.transform.ChangeLayerAll(0);
            CharacterEffect.SetActive(false);
        }

        private IEnumerator PlayStart()
        {
            BlackMask.SetActive(true);
            // From() animates the black mask's alpha from 0 up to its current value over 0.3 s,
            // while the camera moves to CameraPoint over the same time.
            BlackMask.GetComponent<Renderer>().material.DOFade(0, 0.3f).From().SetLink(BlackMask);
            AppCore.Facade.SendNotification("scenecameracmds_move_to_point", CameraPoint, 0.3f);
            yield return Coro.Wait(0.6f);
            LightMask.SetActive(true);
            BlackMask.SetActive(false);
            LightEffect.GetComponent<EffectHolder>().Show();
            InitCharacterAnim();
            PlayCharacteAnim("showDemo");
            Sound.Play("z_0x624b.seg/audio/sound/sfxcgxzshou00304.ogg");
            yield return Coro.Wait(0.3f);
            _demoShadowWidget = AddWidget<ShadowWidget>(DemoShadow.transform);
            _demoShadowWidget.Init();
            _demoShadowWidget.Show();
            // SpriteAnim is read from the sprite's first child here, so it is unset until the
            // intro reaches this point.
            SpriteAnim = Sprite.transform.GetChild(0).GetComponent<Animator>();
            SpriteAnim.SetTrigger("talk");
            yield return Coro.Wait(Voice.Play("z_0x624b.seg/audio/voice/vxzshou001.ogg").Length);
            SpriteAnim.SetTrigger("idel");
            _demoShadowWidget.Fade();
            yield return Coro.Wait(0.3f);
            PlayCharacteAnim("talk");
            yield return Coro.Wait(Voice.Play("z_0x624b.seg/audio/voice/vxzshou002.ogg").Length);
            PlayCharacteAnim("idel");
            ShowShadowOutLine();
            var cam = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy").SceneCamera;
            // Projects a point 0.65 units above the character into screen space with the scene
            // camera, then back into UI-camera world space, so guide and drop tween work in UI
            // space.
            _guidePos = AppCore.UI.UICamera.ScreenToWorldPoint(
                cam.WorldToScreenPoint(Character.transform.position + Vector3.up * 0.65f));
            ShowOptionBar();
        }

        private async void ShowOptionBar()
        {
            // Later rounds reuse the window opened on the first call, and their hint waits 5 s
            // before showing.
            if (_isBarShowed)
            {
                AppCore.Facade.SendNotification("interactionstepcmds_show_common_option_bar");
                StartHint(false);
            }
            else
            {
                _isBarShowed = true;
                await AppCore.UI.ShowAsync(UIs.WndCommonOptionBar, _options, 1.3f, OptionUsedType.不自动控制);
                
                if (IsDisposed)
                {
                    return;
                }
                
                // The first round waits 0.5 s before showing the bar, then another 0.5 s before
                // starting an immediate hint.
                ChineseCharacterUtility.Invoke(RefSObject, 0.5f, () => { AppCore.Facade.SendNotification("interactionstepcmds_show_common_option_bar"); 
                
                ChineseCharacterUtility.Invoke(RefSObject, 0.5f, () => { StartHint(true); });
                });
                
                
            }
        }

        private void StartHint(bool isHintImmediately, bool isWrongHint = false)
        {
            // Stopping first keeps only one hint coroutine alive at a time.
            StopHint();
            // On TV no hint coroutine is started, so no drag guide or hint voice plays.
            if (!_isTv)
            {
                _hintCor = ChineseCharacterUtility.StartCor(RefSObject, HintCor(isHintImmediately, isWrongHint));
            }
        }

        private void StopHint()
        {
            if (_hintCor != null)
            {
                ChineseCharacterUtility.RemoveCor(_hintCor);  
            }
        }

        /// <summary>
        /// With isHintImmediately the guide shows at once, followed either by the hint-once
        /// notification (wrong-hint case) or by the hint voice. After that the loop waits 5 s plus
        /// the voice length each time.
        /// </summary>
        private IEnumerator HintCor(bool isHintImmediately, bool isWrongHint = false)
        {
            int guideIndex = FindGuideIndex();
            if (isHintImmediately)
            {
                ShowGuide(guideIndex);
                if (isWrongHint)
                {
                    AppCore.Facade.SendNotification("interactionstepcmds_hint_common_option_once", guideIndex);
                }
                else
                {
                    yield return Coro.Wait(Voice.Play("z_0x624b.seg/audio/voice/vxzshou006.ogg").Length);
                }
            }

            while (true)
            {
                yield return Coro.Wait(5);
                // ShowGuide sends the guide only while _isShowingGuide is false, so the loop
                // replays the voice but does not restack guides until HideGuide resets the flag.
                ShowGuide(guideIndex);
                yield return Coro.Wait(Voice.Play("z_0x624b.seg/audio/voice/vxzshou006.ogg").Length);
            }
        }

        private int FindGuideIndex()
        {
            for (int i = 0; i < _options.Length; i++)
            {
                if (_options[i].type == _roundTargetIndex)
                {
                    return i;
                }
            }

            // Returns 0 when no option has the target type.
            return 0;
        }

        private void ShowGuide(int index)
        {
            if (!_isShowingGuide)
            {
                AppCore.Facade.SendNotification("guidecmds_show_drag_guide", _options[index].transform.position,
                    _guidePos, true);
                _isShowingGuide = true;
            }
        }

        private void HideGuide()
        {
            AppCore.Facade.SendNotification("guidecmds_hide_guide");
            _isShowingGuide = false;
        }

        /// <summary>
        /// Only the first shadow with the target type gets an outline; earlier outlines are not
        /// cleared here.
        /// </summary>
        private void ShowShadowOutLine()
        {
            for (int i = 0; i < _shadowWidgets.Length; i++)
            {
                if (_shadowWidgets[i].Type == _roundTargetIndex)
                {
                    _shadowWidgets[i].ShowOutLine();
                    break;
                }
            }
        }

        /// <summary>
        /// ShadowOptionWidget点击入口
        /// </summary>
        public void OnDown()
        {
            // Pressing an option cancels the repeating hint and removes the guide before any drag.
            StopHint();
            HideGuide();
        }

        /// <summary>
        /// ShadowOptionWidget 点击入口
        /// </summary>
        public void OnDrop(int index)
        {
            // Any dropped option is played, whether or not its type equals _roundTargetIndex; the
            // target only steers outline and hints.
            CheckHit(index);
        }

        public void CheckHit(int index)
        {
            // Disables the options so no second drop can start while this sequence runs.
            AppCore.Facade.SendNotification("interactionstepcmds_disable_common_options");
            ChineseCharacterUtility.StartCor(RefSObject, PlayMakeGestureShadow(index));
        }

        private void OptionBack(int index)
        {
        }

        private IEnumerator PlayMakeGestureShadow(int index)
        {
            StopHint();
            HideGuide();
            // From here on, index is a position in the current _options array, not a type; type
            // holds the option's type value.
            AppCore.Facade.SendNotification("interactionstepcmds_set_out_common_option_bar", index);
            _options[index].SetWork(false);
            Transform target = _options[index].transform;
            ShadowWidget shadow = null;
            int type = _options[index].type;

            // The matching shadow is outlined and all others hidden, which also hides the previous
            // round's outline.
            for (int i = 0; i < _shadowWidgets.Length; i++)
            {
                if (_shadowWidgets[i].Type == type)
                {
                    shadow = _shadowWidgets[i];
                    shadow.ShowOutLine();
                }
                else
                {
                    _shadowWidgets[i].Hide();
                }
            }

            ShadowResultWidget shadowResultWidget = null;
            for (int i = 0; i < _shadowResultWidgets.Length; i++)
            {
                if (_shadowResultWidgets[i].type == type)
                {
                    shadowResultWidget = _shadowResultWidgets[i];
                    break;
                }
            }


            target.DOKill();
            // Flight time is distance divided by 2000, capped at 0.3 s. For example, 400 units
            // gives 0.2 s, and 1000 units gives 0.5 s, which is capped to 0.3 s.
            float duration = Vector3.Distance(target.position, _guidePos) / 2000;

            duration = duration > 0.3f ? 0.3f : duration;
            // Matching z keeps the move in the option's plane; this changes _guidePos for later
            // guides as well.
            _guidePos.z = target.position.z;
            target.DOMove(_guidePos, duration).SetEase(Ease.Linear).SetLink(target.gameObject);
            target.DOScale(0, duration).SetEase(Ease.Linear).SetLink(target.gameObject);

            // Passes true when this is the last option left.
            AppCore.Facade.SendNotification("interactionstepcmds_hide_common_option_bar", _options.Length <= 1);

            yield return Coro.Wait(duration);
            // Switching off then on restarts the character effect each drop.
            CharacterEffect.SetActive(false);
            CharacterEffect.SetActive(true);
            AppCore.Facade.SendNotification("characterlearningcmds_play_character_pronunciation");
            yield return Coro.Wait(0.3f);
            // Trigger name is built from the type, e.g. type 2 fires "showOption2".
            PlayCharacteAnim($"showOption{shadow.Type}");

            yield return Coro.Wait(0.5f);
            // Arrays shrink here, before the window is closed and reopened, so the reopened bar
            // gets only the remaining options.
            ResetOptions(type);
            AppCore.UI.Close(UIs.WndCommonOptionBar);
            shadow.Show();
            yield return Coro.Wait(0.8f);
            SpriteAnim.SetTrigger("shoot");
            PlayAudio(shadow.Type);

            // _options has already been shrunk, so the bar reopens only while at least one option
            // remains.
            if (_options.Length >= 1)
            {
                AppCore.UI.ShowAsync(UIs.WndCommonOptionBar, _options, 1.3f, OptionUsedType.不自动控制).AsVoid();
            }

            shadow.Hide();

            AppCore.Facade.SendNotification("interactionstepcmds_common_option_move_back", index,
                OptionUsedType.直接回选项栏);
            // Looked up once on first use, then reused each round.
            if (null == _changeEffectHolder)
            {
                _changeEffectHolder = ChangeEffect.GetComponent<EffectHolder>();
            }

            _changeEffectHolder.Show();
            PlayCharacteAnim("idel");
            Sound.Play("z_0x624b.seg/audio/sound/sfxcgxzshou00305.ogg");
            // Waits for the duration that the result widget's Play returns, then hides it.
            yield return Coro.Wait(shadowResultWidget.Play());
            shadowResultWidget.Hide();
            _changeEffectHolder.Hide();

            CheckNext(index);
        }

        /// <summary>
        /// Types 0, 1 and 2 each get their own voice clip; any other value plays nothing.
        /// </summary>
        private void PlayAudio(int type)
        {
            switch (type)
            {
                case 0:
                    Voice.Play("z_0x624b.seg/audio/voice/vxzshou004.ogg");
                    break;
                case 1:
                    Voice.Play("z_0x624b.seg/audio/voice/vxzshou009.ogg");
                    break;
                case 2:
                    Voice.Play("z_0x624b.seg/audio/voice/vxzshou008.ogg");
                    break;
            }
        }

        /// <summary>
        /// Builds arrays one entry shorter that keep every entry whose type differs from the played
        /// one. This assumes each array holds that type exactly once, so with three entries two
        /// remain.
        /// </summary>
        private void ResetOptions(int type)
        {
            int length = _options.Length-1;
            ShadowOptionWidget[] options = new ShadowOptionWidget[length];
            ShadowWidget[] shadowWidgets = new ShadowWidget[length];
            ShadowResultWidget[] shadowResultWidgets = new ShadowResultWidget[length];

            int j = 0;
            int k = 0;
            int n = 0;

            for (var i = 0; i < _options.Length; i++)
            {
                if (_options[i].type != type)
                {
                    options[j] = _options[i];
                    // Kept options are reparented and reset to position zero and scale one, so the
                    // option bar gets them back in a known state.
                    options[j].transform.SetParent(transform);
                    options[j].transform.position = Vector3.zero;
                    options[j].transform.localScale = Vector3.one;
                    j++;
                }

                if (_shadowWidgets[i].Type != type)
                {
                    shadowWidgets[k] = _shadowWidgets[i];
                    k++;
                }

                if (_shadowResultWidgets[i].type != type)
                {
                    shadowResultWidgets[n] = _shadowResultWidgets[i];
                    n++;
                }
            }

            // The remaining options are passed through OutOfOrder again, so the next round's
            // target, taken from the first entry, follows the new order.
            options = options.OutOfOrder();

            _options = options;
            _shadowWidgets = shadowWidgets;
            _shadowResultWidgets = shadowResultWidgets;
        }

        public void CheckNext(int index)
        {
            // An empty options array means every shadow has been played.
            if (_options.Length < 1)
            {
                ChineseCharacterUtility.StartCor(RefSObject, PlayFinish());
                return;
            }

            // The next round repeats target choice, outline and bar exactly as at the start.
            SetTarget();
            ShowShadowOutLine();
            ShowOptionBar();
        }

        private IEnumerator PlayFinish()
        {
            // Cancels any hint and guide still active before the closing voice plays.
            StopHint();
            HideGuide();
            ChangeEffect.SetActive(false);
            LightMask.GetComponent<Renderer>().material.DOFade(0, 0.3f).SetLink(BlackMask);
            LightEffect.SetActive(false);
            PlayCharacteAnim("talk");
            yield return Coro.Wait(Voice.Play("z_0x624b.seg/audio/voice/vxzshou007.ogg").Length);
            PlayCharacteAnim("idel");
            yield return Coro.Wait(0.3f);
            AppCore.Facade.SendNotification("characterlearningcmds_show_finish_effect");
            yield return Coro.Wait(0.8f);
            // Callback stored by base.Init; it is invoked once all options are used.
            _finishCallBack.Invoke();
        }

        private void InitCharacterAnim()
        {
            // The first two children of Character hold the animators that PlayCharacteAnim always
            // drives together.
            CharacterAnim = Character.transform.GetChild(0).GetComponent<Animator>();
            CharacterBodyAnim = Character.transform.GetChild(1).GetComponent<Animator>();
        }

        private void PlayCharacteAnim(string trigger)
        {
            // Both animators get the same trigger, so face and body stay in step.
            CharacterAnim.SetTrigger(trigger);
            CharacterBodyAnim.SetTrigger(trigger);
        }

        #endregion

        #region ILFuncion

        protected Interaction_0x624b_Widget(Transform transform) : base(transform)
        {
        }

        /// <summary>
        /// Character must be found before CharacterEffect, which is searched under it; the overall
        /// performance level picks between the regular and _low effect objects.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
            BlackMask = FindObject("全暗遮罩", transform);
            LightMask = FindObject("汉字主版本-新字教学-手字认环节-暗遮罩", transform);
            Character = FindObject("PageItems/多宝", transform);
            Sprite = FindObject("PageItems/小滴答", transform);
            DemoShadow = FindObject("手影节点/汉字主版本-新字学习-手认环节-手车重构-手影-剪刀手", transform);
            CameraPoint = FindObject("CameraPoint", transform).transform;
            CharacterEffect = FindObject("characterEffect", Character.transform);
            if (XPI.Sys.Perf.Overall == XPI.Sys.PerfLevel.High)
            {
                ChangeEffect = FindObject("PageItems/中白板/变身特效", transform);
                LightEffect = FindObject("PageItems/灯/灯光特效", transform);
            }
            else
            {
                ChangeEffect = FindObject("PageItems/中白板/变身特效_low", transform);
                LightEffect = FindObject("PageItems/灯/灯光特效_low", transform);
            }

            // Both chosen effect objects are activated right after lookup.
            ChangeEffect.SetActive(true);
            LightEffect.SetActive(true);
        }

        #endregion
    }
}
