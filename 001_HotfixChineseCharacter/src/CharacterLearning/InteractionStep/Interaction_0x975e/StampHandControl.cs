/*
 * Runs a stamping interaction: the player drags one of four colored stamp options onto the dashed
 * blank slots of a hand tree, and once every counted slot is stamped the tree is moved into view
 * and a finish callback fires. Init, InitFinder and FindOutside supply the cameras and scene
 * objects, and the three asset loaders fill the options, the character effect pool and the stamp
 * textures that StartInteraction and the option bar events (OnSelect, OnDrop, CheckHit) then use.
 * Stamp prefabs, stamp textures and GetColor share one index order, so an option index selects all
 * three. blankList and handPointList are paired by position, and targetStampCount counts down as
 * distinct blanks get stamped.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using static Hotfix.AppCore;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using DG.Tweening.Plugins.Options;
using ILRuntime.Redstone;
using UnityEngine;
using static XPI.Res;


namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x975e
{
    /// <summary>
    /// 互动0x975e-手掌树控制
    /// </summary>
    public class StampHandControl : BaseWidgetWithSObject
    {
        /// <summary>
        /// Pool of HandItem stamps placed on the tree; it is created in StartInteraction, so
        /// stamping before that call has no pool to draw from.
        /// </summary>
        public ItemPoolWidget handPool;
        /// <summary>
        /// Pool of character effects shown at a hand point on each first stamp; it is created in
        /// GetCharacterEffectReady.
        /// </summary>
        public ItemPoolWidget characterEffectObjsPools;

        public Transform CameraPoint { get; private set; }
        public Transform ShowCameraPoint { get; private set; }
        public Transform HandTree { get; private set; }
        public Transform ShowPoint { get; private set; }

        public GameObject DisapearEffect { get; private set; }
        public GameObject ShowEffect { get; private set; }
        public GameObject UpShowEffect { get; private set; }
        public GameObject ShowShadowObj { get; private set; }

        /// <summary>
        /// Hand points and blanks are filled in the same child order, so blankList[i] stamps at
        /// handPointList[i].
        /// </summary>
        public List<Transform> handPointList = new();
        public List<BlankHandItem> blankList = new();
        /// <summary>
        /// Remaining blanks to stamp. Comparisons against blankList.Count treat equality as
        /// "nothing stamped yet", which holds while the count starts at the number of blanks (6 and
        /// 6 by default).
        /// </summary>
        public int targetStampCount = 6;
        /// <summary>
        /// Index into handPointList that the drag guide points at; it must be below the list's
        /// count.
        /// </summary>
        public int guideHandPointIndex = 3;
        public bool isFive = true;
        public bool isShowShadow = false;

        public string character;
        System.Action _finish;
        string _hintAudioKey;
        string _upEffectAudioKey;
        string _showEffectAudioKey;

        UnityEngine.Camera _uiCam;
        UnityEngine.Camera _sceneCam;
        OptionItemObjBaseWidget[] _options;

        string _hitTargetName;
        Ray _ray;
        /// <summary>
        /// Raycast buffer sized in Init; a ray gets at most 5 hits, and any beyond that are
        /// dropped.
        /// </summary>
        RaycastHit[] _hits;

        Texture[] _stampTexes;

        /// <summary>
        /// Local rotation given to an option when it is picked up; set to (75, 180, 0) in Init.
        /// </summary>
        Vector3 _stampRot;

        bool _isTV;

        /// <summary>
        /// Set once the tree display has started, so it runs only once.
        /// </summary>
        bool _isTreeShowing;

        /// <summary>
        /// On TV there is no pointer, so each drop stamps the next blank in list order; this is
        /// that cursor.
        /// </summary>
        int _hitBlankIndex;

        protected StampHandControl(Transform transform) : base(transform)
        {
        }

        /// <summary>
        /// Must run before any event handler: ShowGuide, CheckHit and Finish read the cameras, the
        /// buffer and the callback set here.
        /// </summary>
        public void Init(UnityEngine.Camera uiCam, System.Action finish)
        {
            _uiCam = uiCam;
            _sceneCam = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy").SceneCamera;
            _finish = finish;
            _hits = new RaycastHit[5];
            _stampRot = new(75, 180, 0);
            _isTV = ChineseCharacterUtility.IsTV();
            _hitBlankIndex = 0;
        }
        protected override void InitFinder()
        {
            base.InitFinder();
            // Both camera points and the shadow object are searched under this widget's own
            // transform, unlike FindOutside.
            CameraPoint = BaseView.FindObject("互动镜头", transform).transform;
            ShowCameraPoint = BaseView.FindObject("展示镜头", transform).transform;
            ShowShadowObj = BaseView.FindObject("[实时相机投影]", transform);
        }

        public void FindOutside(Transform outParent)
        {
            // These objects live under an outer parent, so the caller passes that parent; ShowTree
            // and StartInteraction need HandTree and ShowPoint.
            HandTree = BaseView.FindObject("PageItems/图纸/图纸内容", outParent).transform;
            ShowPoint = BaseView.FindObject("PageItems/图纸/手掌树展示点", outParent).transform;
            ShowEffect = BaseView.FindObject("PageItems/图纸/非字展示特效", outParent);
        }

        public async void LoadOptions()
        {
            // Load order sets the option index meaning: 0 red, 1 blue, 2 yellow, 3 green, matching
            // the textures and GetColor.
            var loadArr = new UniTask<IRes<GameObject>>[4]
            {
                AppCore.Res.LoadAsync<GameObject>("z_0x975e.seg/prefab/stampred.prefab", Token).AsUniTask(true),
                AppCore.Res.LoadAsync<GameObject>("z_0x975e.seg/prefab/stampblue.prefab", Token).AsUniTask(true),
                AppCore.Res.LoadAsync<GameObject>("z_0x975e.seg/prefab/stampyellow.prefab", Token).AsUniTask(true),
                AppCore.Res.LoadAsync<GameObject>("z_0x975e.seg/prefab/stampgreen.prefab", Token).AsUniTask(true)
            };
            // Cancellation is swallowed rather than thrown; the disposed check that follows stops
            // work if the widget died while loading.
            var r = await UniTask.WhenAll(loadArr).SuppressCancellationThrow();
            if (IsDisposed) return;
            _options = new OptionItemObjBaseWidget[4];
            for (int i = 0; i < _options.Length; i++)
            {
                // Each option starts inactive; the option bar shown below receives the array and
                // manages them.
                GameObject go = GameObject.Instantiate(r.Item2[i].Result, transform);
                go.SetActive(false);
                _options[i] = AddWidget<OptionItemObjBaseWidget>(go.transform);
                _options[i].Init();
            }
            // Only hits on transforms with this name count in CheckHit; before this line runs the
            // name is null and no hit matches.
            _hitTargetName = "虚线";
            AppCore.UI.ShowAsync(UIs.WndCommonOptionBar, _options, 1.5f, OptionUsedType.不自动控制);
        }

        public async void GetCharacterEffectReady()
        {
            // The loaded effect is instantiated under the pool's first child, and each stamp later
            // gets a CharacterPooItemSetWidget from this pool.
            characterEffectObjsPools = AddWidget<ItemPoolWidget>(BaseView.FindObject("字特效池", transform).transform);
            var r = await AppCore.Res.LoadAsync<GameObject>("_segment#interaction/prefab/charactereffect.prefab", Token);
            if (IsDisposed) return;
            var go = GameObject.Instantiate(r.Result, characterEffectObjsPools.transform.GetChild(0));
            var psw = AddWidget<CharacterEffectWidget>(go.transform);
            psw.GetCharacterEffect(character, CharacterEffectType.少位移字);
            psw.SetFaceColor(ColorType.蓝色);
            psw.SetOutLineColor(Color.white);
            // Moves the effect and its children to layer 13.
            ChineseCharacterUtility.ChangeLayer(go.transform, 13);
            await UniTask.Delay(100).SuppressCancellationThrow();
            if (IsDisposed) return;
        }

        public async void GetStampTexReady()
        {
            var r = await UniTask.WhenAll(new UniTask<IRes<Texture>>[]
            {
                AppCore.Res.LoadAsync<Texture>("z_0x975e.seg/texture/redstamp.png", Token).AsUniTask(true),
                AppCore.Res.LoadAsync<Texture>("z_0x975e.seg/texture/bluestamp.png", Token).AsUniTask(true),
                AppCore.Res.LoadAsync<Texture>("z_0x975e.seg/texture/orangestamp.png", Token).AsUniTask(true),
                AppCore.Res.LoadAsync<Texture>("z_0x975e.seg/texture/greenstamp.png", Token).AsUniTask(true),
            }).SuppressCancellationThrow();
            if (IsDisposed) return;

            // Texture index order matches the option prefabs, so _stampTexes[index] colors the
            // stamp of option index.
            _stampTexes = new Texture[4];
            for (int i = 0; i < _stampTexes.Length; i++)
            {
                _stampTexes[i] = r.Item2[i].Result;
            }
        }

        public void StartInteraction()
        {
            // GetReady waits 0.3 s before ShowGuide, so the hand point list filled below is ready
            // when the guide reads it.
            ChineseCharacterUtility.StartCor(RefSObject, GetReady());
            handPool = AddWidget<ItemPoolWidget>(BaseView.FindObject("手掌池", transform).transform);

            // Each child of these two containers becomes one entry; the two lists must have equal
            // length for the index pairing to hold.
            Transform t = BaseView.FindObject("手掌", HandTree).transform;
            for (int i = 0; i < t.childCount; i++)
            {
                handPointList.Add(t.GetChild(i));
            }
            t = BaseView.FindObject("虚线", HandTree).transform;
            for (int i = 0; i < t.childCount; i++)
            {
                blankList.Add(AddWidget<BlankHandItem>(t.GetChild(i)));
            }
        }

        public void SetHintAudioKey(string key)
        {
            _hintAudioKey = key;
        }

        public void SetShowEffectAudioKey(string upkey, string showkey)
        {
            _upEffectAudioKey = upkey;
            _showEffectAudioKey = showkey;
        }

        public void MoveCamera()
        {
            AppCore.Facade.SendNotification("scenecameracmds_move_to_point", CameraPoint, 0.7f);
        }

        /// <summary>
        /// Opens the option bar, then after 0.3 s shows the drag guide and plays the
        /// device-specific prompt voice.
        /// </summary>
        IEnumerator GetReady()
        {
            AppCore.Facade.SendNotification("interactionstepcmds_show_common_option_bar");
            yield return Coro.Wait(0.3f);
            ShowGuide();
            if (_isTV)
            {
                Audio.Voice.Play("z_0x975e.seg/audio/voice/vtvfei001.ogg");
            }
            else
            {
                Audio.Voice.Play("z_0x975e.seg/audio/voice/vxzfei003.ogg");
            }
        }

        //显示引导
        void ShowGuide()
        {
            //电视端不显示
            if (_isTV)
            {
                return;
            }
            // The guide runs from option 0 to the guide hand point; the point is projected to the
            // screen with the scene camera, then back into UI space with the UI camera.
            Vector3 start = _options[0].transform.position;
            Vector3 des = _uiCam.ScreenToWorldPoint(_sceneCam.WorldToScreenPoint(handPointList[guideHandPointIndex].position));
            AppCore.Facade.SendNotification("guidecmds_show_drag_guide", start, des, true);
        }

        //隐藏引导
        void HideGuide()
        {
            AppCore.Facade.SendNotification("guidecmds_hide_guide");
        }

        /// <summary>
        /// Called when an option is picked up. Unstamped blanks shine as targets, and the option
        /// hint stops once at least one stamp exists, e.g. 5 left of 6.
        /// </summary>
        public void OnSelect(int index)
        {
            HideGuide();
            // With every blank stamped there is nothing to place, so only the confirm button hint
            // is stopped.
            if (targetStampCount <= 0)
            {
                AppCore.Facade.SendNotification("interactionstepcmds_stop_hint_confirm_button");
            }
            else
            {
                for (int i = 0; i < blankList.Count; i++)
                {
                    if (!blankList[i].isStamped)
                    {
                        blankList[i].Shine();
                    }
                }
                if (targetStampCount < blankList.Count)
                {
                    AppCore.Facade.SendNotification("interactionstepcmds_stop_hint_common_option");
                }
            }
            _options[index].transform.localEulerAngles = _stampRot;
        }

        /// <summary>
        /// Called on release: the matching hint restarts (confirm button when done, options
        /// otherwise) and all blanks stop shining.
        /// </summary>
        public void OnDrop(Vector2 screenP, int index)
        {
            if (targetStampCount <= 0)
            {
                AppCore.Facade.SendNotification("interactionstepcmds_hint_confirm_button");
            }
            else
            {
                AppCore.Facade.SendNotification("interactionstepcmds_start_hint_common_option");
            }
            for (int i = 0; i < blankList.Count; i++)
            {
                blankList[i].StopShine();
            }
        }

        /// <summary>
        /// Resolves a drop into a stamp or a return to the bar. On TV the next blank is stamped and
        /// the option flies there; after the last blank further drops do nothing.
        /// </summary>
        public void CheckHit(Vector2 screenP, int index)
        {
            if (_isTV)
            {
                if (_hitBlankIndex < blankList.Count)
                {
                    OptionHitResult(index, blankList[_hitBlankIndex].transform, true);
                    _hitBlankIndex++;
                }
            }
            else
            {
                bool r = false;
                _ray = _sceneCam.ScreenPointToRay(screenP);
                // Hits come back in buffer order, not sorted by distance, and the first one whose
                // name matches is used.
                int hitCount = Physics.RaycastNonAlloc(_ray, _hits, 100f);
                if (hitCount > 0)
                {
                    for (int i = 0; i < hitCount; i++)
                    {
                        if (null != _hits[i].transform && _hits[i].transform.name.Equals(_hitTargetName))
                        {
                            OptionHitResult(index, _hits[i].transform);
                            r = true;
                            break;
                        }
                    }
                }
                // A drop that hits nothing named _hitTargetName sends the option back.
                if (!r)
                {
                    OptionBack(index);
                }
            }
        }

        /// <summary>
        /// Returns the option to the bar with a shake. While nothing is stamped the guide is shown
        /// again; for option 0, the guide's start point, it waits 0.3 s and only shows if still no
        /// stamp landed.
        /// </summary>
        void OptionBack(int index)
        {
            AppCore.Facade.SendNotification("interactionstepcmds_common_option_move_back", index, OptionUsedType.摇晃并移回选项栏);
            if (targetStampCount == blankList.Count)
            {
                if (index == 0)
                {
                    ChineseCharacterUtility.Invoke(RefSObject, 0.3f, () =>
                    {
                        if (targetStampCount == blankList.Count)
                        {
                            ShowGuide();
                        }
                    });
                }
                else
                {
                    ShowGuide();
                }
            }
        }

        /// <summary>
        /// The hit must also be one of blankList's transforms, otherwise it falls back to
        /// OptionBack. isNeedGotoBlank animates the option to the blank first, used by the TV path.
        /// </summary>
        void OptionHitResult(int index, Transform hitBlank, bool isNeedGotoBlank = false)
        {
            OptionItemObjBaseWidget baseItem = _options[index];
            BlankHandItem blank = null;
            for (int i = 0; i < blankList.Count; i++)
            {
                if (blankList[i].transform == hitBlank)
                {
                    blank = blankList[i];
                    break;
                }
            }
            if (null == blank)
            {
                OptionBack(index);
                return;
            }
            Audio.Sound.Play("z_0x975e.seg/audio/sound/sfxcgxzfei16301.ogg");
            // The blank's list index picks the paired hand point where the stamp and the character
            // effect appear.
            Transform point = handPointList[blankList.FindIndex(item => item == blank)];
            CharacterPooItemSetWidget characterItem = characterEffectObjsPools.GetItemByType<CharacterPooItemSetWidget>();
            characterItem.InitCharacterEffect(character, GetColor(index));
            GameObject effect = characterItem.gameObject;
            effect.SetActive(false);
            effect.transform.position = point.position;

            // The character effect and pronunciation play only on a blank's first stamp; the
            // effect is recycled after 1.5 s either way.
            if (!blank.isStamped)
            {
                effect.SetActive(true);
                AppCore.Facade.SendNotification("characterlearningcmds_play_character_pronunciation");
            }
            WaitToFireAciton(1.5f, () => { characterItem.Recycle(); });
            // Options are disabled while the stamping animation runs; they come back through the
            // final move-back notification.
            AppCore.Facade.SendNotification("interactionstepcmds_disable_common_options");
            // Linked to the option object, so the sequence is killed if that object is destroyed.
            Sequence seq = DOTween.Sequence().SetLink(baseItem.gameObject);
            if (isNeedGotoBlank)
            {
                // Projects the blank from scene to screen to UI space and keeps the option's own z
                // so it stays on its UI plane.
                Vector3 des = _uiCam.ScreenToWorldPoint(_sceneCam.WorldToScreenPoint(blank.transform.position));
                des.z = baseItem.transform.position.z;
                seq.Append(baseItem.transform.DOMove(des, 0.3f));
            }
            // Stamp press: scale up to 1.8 in 0.15 s, back to 1.0 in 0.08 s, then the stamp is
            // placed.
            seq.Append(baseItem.transform.DOScale(1.8f, 0.15f).SetEase(Ease.Linear)).
                Append(baseItem.transform.DOScale(1.0f, 0.08f).SetEase(Ease.OutFlash)).
                AppendCallback(() =>
                {
                    HandItem stampedItem = handPool.GetItemByType<HandItem>();
                    //玩家多插多拔再还原后不进行计数
                    if (blank.isStamped)
                    {
                        blank.hand.Recycle();
                    }
                    else
                    {
                        // The first counted stamp starts the option hint, matching OnSelect, which
                        // stops it only after a stamp exists.
                        if (targetStampCount == blankList.Count)
                        {
                            AppCore.Facade.SendNotification("interactionstepcmds_start_hint_common_option");
                        }
                        targetStampCount--;
                        blank.isStamped = true;
                        blank.BlankLine.SetActive(false);
                    }
                    stampedItem.SetColor(_stampTexes[index]);
                    stampedItem.SetPoint(point);
                    blank.hand = stampedItem;
                    // When the count reaches zero the tree display starts on its own;
                    // _isTreeShowing keeps a later confirm click from running it again.
                    if (targetStampCount <= 0)
                    {
                        ChineseCharacterUtility.StartCor(RefSObject, ShowTree());
                    }
                })
                .Append(baseItem.transform.DOScaleY(1.0f, 0.08f).SetEase(Ease.Linear).SetLink(gameObject))
                .AppendCallback(() =>
                {
                    // Returns the option to the bar without the shake used by OptionBack.
                    AppCore.Facade.SendNotification("interactionstepcmds_common_option_move_back", index);
                });
        }

        /// <summary>
        /// Same index order as the loaded prefabs and textures; any other index falls back to red.
        /// </summary>
        ColorType GetColor(int index)
        {
            switch (index)
            {
                case 0:
                    return ColorType.红色;
                case 1:
                    return ColorType.蓝色;
                case 2:
                    return ColorType.橙色;
                case 3:
                    return ColorType.绿色;
                default:
                    return ColorType.红色;
            }
        }

        /// <summary>
        /// Replays the same device-specific prompt voice that GetReady plays at the start.
        /// </summary>
        public void OnOptionHinted()
        {
            if (_isTV)
            {
                Audio.Voice.Play("z_0x975e.seg/audio/voice/vtvfei001.ogg");
            }
            else
            {
                Audio.Voice.Play("z_0x975e.seg/audio/voice/vxzfei003.ogg");
            }
        }

        /// <summary>
        /// Confirm path to the tree display; it shares ShowTree with automatic completion.
        /// </summary>
        public void OnClickConfirm()
        {
            AppCore.Facade.SendNotification("interactionstepcmds_hide_confirm_button");
            AppCore.Facade.SendNotification("interactionstepcmds_hide_common_option_bar");
            ChineseCharacterUtility.StartCor(RefSObject, ShowTree());
        }

        /// <summary>
        /// Timeline: 0.3 s, hide bar, 0.7 s, move camera to ShowCameraPoint over 0.5 s, move and
        /// rotate the tree to ShowPoint over 0.5 s, then effect, sound and Finish, about 2.5 s in
        /// all.
        /// </summary>
        IEnumerator ShowTree()
        {
            if (_isTreeShowing)
            {
                yield break;
            }
            _isTreeShowing = true;
            yield return Coro.Wait(0.3f);
            AppCore.Facade.SendNotification("interactionstepcmds_hide_common_option_bar");
            yield return Coro.Wait(0.7f);
            AppCore.Facade.SendNotification("scenecameracmds_disable_up_ui_camera");
            AppCore.Facade.SendNotification("scenecameracmds_move_to_point", ShowCameraPoint, 0.5f);
            yield return Coro.Wait(0.5f);

            HandTree.DOMove(ShowPoint.position, 0.5f).SetLink(HandTree.gameObject);
            HandTree.DORotate(ShowPoint.eulerAngles, 0.5f).SetLink(HandTree.gameObject);

            if (isShowShadow)
            {
                // Renderer.material gives this renderer its own material copy, so only the
                // shadow's first child gets render queue 3001.
                ShowShadowObj.transform.GetChild(0).GetComponent<Renderer>().material.renderQueue = 3001;
                ShowShadowObj.SetActive(true);
            }
            yield return Coro.Wait(0.5f);
            ShowEffect.SetActive(true);
            Audio.Sound.Play("z_0x975e.seg/audio/sound/sfxcgxzfei16302.ogg");
            Finish();
        }

        /// <summary>
        /// Closes the option bar and confirm mark on teardown too, so they do not stay open if the
        /// interaction ends without Finish.
        /// </summary>
        protected override void OnDispose()
        {
            base.OnDispose();
            AppCore.Facade.SendNotification("scenecameracmds_disable_up_ui_camera");
            AppCore.UI.Close(UIs.WndCommonOptionBar);
            AppCore.UI.Close(UIs.WndConfirmMark);
        }

        /// <summary>
        /// Invokes the callback stored by Init before closing the option bar and confirm mark.
        /// </summary>
        void Finish()
        {
            _finish();
            AppCore.UI.Close(UIs.WndCommonOptionBar);
            AppCore.UI.Close(UIs.WndConfirmMark);
        }

        /// <summary>
        /// Only ShowShadowObj is null-checked here; HandTree must have been found by FindOutside.
        /// </summary>
        public void HideTree()
        {
            HandTree.gameObject.SetActive(false);
            if (null != ShowShadowObj)
            {
                ShowShadowObj.SetActive(false);
            }
        }

        /// <summary>
        /// Runs ac after d seconds as a coroutine on RefSObject and returns its ID.
        /// </summary>
        ILRSCoroutine.CoroutineID WaitToFireAciton(float d, System.Action ac)
        {
            return ChineseCharacterUtility.StartCor(RefSObject, WaitToActon(d, ac));
        }

        IEnumerator WaitToActon(float d, System.Action ac)
        {
            // A null action is skipped after the wait.
            yield return Coro.Wait(d);
            ac?.Invoke();
        }
    }
}
