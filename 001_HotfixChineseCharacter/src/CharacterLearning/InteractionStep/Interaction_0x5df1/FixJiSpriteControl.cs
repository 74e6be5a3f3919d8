/*
 * Runs an exercise in which a row of sprites each has missing strokes restored: the player picks a
 * stroke from a shared option bar, and a correct pick flies to the sprite's stroke point before
 * the sprite shows it. InitSprites, Init, LoadOptions, LoadOptions3 and LoadCharacterEffect must
 * all have run before StartInteraction, because ShowOptionBar and OnHit read the sprites, camera
 * points, option transforms and _chaEffect they set up. _currentSpriteIndex is the shared progress
 * counter. Sprite 0 uses the two-option prefabs, and later sprites use three-option prefabs whose
 * child rounds are switched on and off. When the counter passes the last sprite, FixAll calls the
 * callback given to Init.
 */
using System.Collections;
using UnityEngine;
using System;
using DG.Tweening;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using Hotfix;
using ILRuntime.Redstone;
using static XPI.Res;


namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5df1
{
    /// <summary>
    /// 秘方森林 - 己 补一撇成精灵昂昂
    /// </summary>
    public class FixJiSpriteControl : BaseWidgetWithSObject
    {
        /// <summary>
        /// Two-option widgets built in LoadOptions and handed to the option bar window straight
        /// away.
        /// </summary>
        private OptionItemObjBaseWidget[] _twoOptionWidgets;

        /// <summary>
        /// Filled by InitSprites; array position is both each sprite's index and the order in which
        /// sprites are repaired.
        /// </summary>
        public JiSpriteControl[] sprites;

        /// <summary>
        /// One camera target per sprite, read by MoveCameraToSprite with _currentSpriteIndex; Init
        /// replaces whatever was assigned.
        /// </summary>
        public Transform[] focusCameraPoints;

        public Transform CamreaPoint { get; private set; }

        /// <summary>
        ///说话用的精灵索引
        /// </summary>
        public int talkSpriteIndex = 1;

        /// <summary>
        /// Child 0 of each two-option widget; OnHit compares these objects' names with the stroke
        /// the current sprite needs.
        /// </summary>
        public Transform[] options2;

        /// <summary>
        /// Child 0 of each three-option widget, used for sprite 1; ShowOptionBar activates only one
        /// round's set at a time.
        /// </summary>
        public Transform[] options3Round1;

        /// <summary>
        /// Child 1 of each three-option widget, used on sprite 2 while it still has more than one
        /// hidden stroke.
        /// </summary>
        public Transform[] options3Round2;

        /// <summary>
        /// Child 2 of each three-option widget, used on sprite 2 when fewer than two hidden strokes
        /// remain.
        /// </summary>
        public Transform[] options3Round3;


        private OptionItemObjBaseWidget[] _threeOptionWidgets;
        /// <summary>
        /// Option set picked by ShowOptionBar; OnHit indexes it with the tapped option's position.
        /// </summary>
        private Transform[] _curOptions;
        /// <summary>
        /// Option position that the start-hint notification points at; OnUp and HideWrongOption
        /// resend it.
        /// </summary>
        private int _curHintIndex;
        /// <summary>
        /// Starts at 0 and only moves forward in OnHit.
        /// </summary>
        private int _currentSpriteIndex;
        private Action _finish;

        public Camera UICamera { get; private set; }

        /// <summary>
        /// Scene camera, fetched on the first StartInteraction; OnHit uses it to project the
        /// sprite's stroke point to the screen.
        /// </summary>
        private Camera _cam;

        /// <summary>
        /// UI camera, fetched with _cam, that turns that screen point back into a world point in UI
        /// space.
        /// </summary>
        private Camera _uiCam;

        /// <summary>
        /// Merge effect, moved to the sprite's stroke point and restarted after each correct pick.
        /// </summary>
        public GameObject FixEffect { get; private set; }

        // 人物特效控制
        private CharacterEffectWidget _chaEffect;

        protected FixJiSpriteControl(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();

            // Assumes the hierarchy contains this path; the finder result is dereferenced
            // directly.
            CamreaPoint = BaseView.FindObject("镜头组/近景", transform).transform;

            FixEffect = BaseView.FindObject("笔画拼合成功", transform);
        }

        protected override void Initialize()
        {
            base.Initialize();
        }

        /// <summary>
        /// 获取说话的精灵
        /// </summary>
        /// <returns></returns>
        public JiSpriteControl GetTalkSprite()
        {
            return sprites[talkSpriteIndex];
        }

        /// <summary>
        /// 初始化精灵位置
        /// </summary>
        /// <param name="spriteTranses"></param>
        public void InitSprites(Transform[] spriteTranses)
        {
            // Every sprite is given the same effect container object.
            GameObject chaEffect = BaseView.FindObject("字特效", transform);
            sprites = new JiSpriteControl[spriteTranses.Length];
            for (int i = 0; i < spriteTranses.Length; i++)
            {
                sprites[i] = AddWidget<JiSpriteControl>(spriteTranses[i]);
                // Sprites store their own position in the array.
                sprites[i].index = i;
                sprites[i].InitSprite();
                sprites[i].CharacterEffetc = chaEffect;
            }
        }

        public void Init(Action finish)
        {
            _finish = finish;

            //获取摄像机位置
            Transform cameraGroup = BaseView.FindObject("镜头组", transform).transform;

            // The length is fixed at three whatever the sprite count; children 1 to 3 of the
            // camera group are taken, and child 0 is skipped.
            focusCameraPoints = new Transform[3];
            for (int i = 0; i < focusCameraPoints.Length; i++)
            {
                focusCameraPoints[i] = cameraGroup.GetChild(i + 1);
            }
        }

        public async void LoadOptions()
        {
            // Both prefabs load at once; SuppressCancellationThrow yields a tuple whose Item2
            // holds the results read below.
            var options = await UniTask.WhenAll(
                AppCore.Res.LoadAsync<GameObject>(
                    "z_0x5df1.seg/prefab/twooptions/option0.prefab", base.Token).AsUniTask(true),
                AppCore.Res.LoadAsync<GameObject>(
                    "z_0x5df1.seg/prefab/twooptions/option1.prefab", base.Token).AsUniTask(true)
                ).SuppressCancellationThrow();

            // Stops if the widget was disposed while loading, so nothing is instantiated under a
            // dead object.
            if (IsDisposed)
                return;

            IRes<GameObject>[] resList = options.Item2;

            _twoOptionWidgets = new OptionItemObjBaseWidget[2];
            options2 = new Transform[2];
            for (int i = 0; i < _twoOptionWidgets.Length; i++)
            {
                // Instantiated under this transform and left inactive.
                var go = GameObject.Instantiate<GameObject>(resList[i].Result, transform);
                go.SetActive(false);
                _twoOptionWidgets[i] = AddWidget<OptionItemObjBaseWidget>(go.transform);
                _twoOptionWidgets[i].Init();
                _twoOptionWidgets[i].SetDownSize(2.3f);

                // Child 0 is the piece that later flies to the sprite and whose name encodes a
                // stroke.
                options2[i] = _twoOptionWidgets[i].transform.GetChild(0);
            }

            // The bar opens with the two options needed for sprite 0; the three-option widgets are
            // only handed over in OnHit when moving on to sprite 1.
            AppCore.UI.ShowAsync(UIs.WndCommonOptionBar, _twoOptionWidgets, 1.5f, OptionUsedType.不自动控制);
        }

        public async void LoadOptions3()
        {
            var options = await UniTask.WhenAll(
                AppCore.Res.LoadAsync<GameObject>(
                    "z_0x5df1.seg/prefab/threeoptions/option0.prefab", base.Token).AsUniTask(true),
                AppCore.Res.LoadAsync<GameObject>(
                    "z_0x5df1.seg/prefab/threeoptions/option1.prefab", base.Token).AsUniTask(true),
                AppCore.Res.LoadAsync<GameObject>(
                    "z_0x5df1.seg/prefab/threeoptions/option2.prefab", base.Token).AsUniTask(true)
                ).SuppressCancellationThrow();

            if (IsDisposed)
                return;

            IRes<GameObject>[] resList = options.Item2;

            _threeOptionWidgets = new OptionItemObjBaseWidget[3];
            options3Round1 = new Transform[3];
            options3Round2 = new Transform[3];
            options3Round3 = new Transform[3];
            for (int i = 0; i < _threeOptionWidgets.Length; i++)
            {
                var go = GameObject.Instantiate<GameObject>(resList[i].Result, transform);
                go.SetActive(false);
                _threeOptionWidgets[i] = AddWidget<OptionItemObjBaseWidget>(go.transform);
                _threeOptionWidgets[i].Init();
                _threeOptionWidgets[i].SetDownSize(2.3f);

                // Each three-option prefab is expected to have three children, one per round.
                options3Round1[i] = _threeOptionWidgets[i].transform.GetChild(0);
                options3Round2[i] = _threeOptionWidgets[i].transform.GetChild(1);
                options3Round3[i] = _threeOptionWidgets[i].transform.GetChild(2);
            }
        }

        // 加载一个字特效
        public async void LoadCharacterEffect(string character)
        {
            var effect = await AppCore.Res.LoadAsync<GameObject>(
                "_segment#interaction/prefab/charactereffect.prefab", base.Token);
            if (IsDisposed)
                return;

            GameObject chaEffect = BaseView.FindObject("字特效", transform);
            // The effect is parented under the shared container that InitSprites gave every
            // sprite.
            GameObject chaEffectGo = GameObject.Instantiate<GameObject>(effect.Result, chaEffect.transform);
            _chaEffect = AddWidget<CharacterEffectWidget>(chaEffectGo.transform);
            _chaEffect.GetCharacterEffect(character, CharacterEffectType.叠字);
            _chaEffect.SetOutLineColor(Color.white);
            ChineseCharacterUtility.ChangeLayer(_chaEffect.transform, 12);
        }

        public void StartInteraction()
        {
            // The camera moves first; the option bar follows half a second later through
            // WaitToShowOptionBar.
            MoveCameraToSprite();

            ChineseCharacterUtility.StartCor(RefSObject, WaitToShowOptionBar());
            // The cameras are cached once; OnHit needs both to be set before any pick.
            if (null == _cam)
            {
                _cam = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy").SceneCamera;
                _uiCam = AppCore.UI.uiCamera;
            }
        }

        private void MoveCameraToSprite()
        {
            // The current sprite is shown at full opacity with a shadow, and the others are dimmed
            // to 0.3 without one.
            AppCore.Facade.SendNotification("scenecameracmds_move_to_point", focusCameraPoints[_currentSpriteIndex]);

            for (var i = 0; i < sprites.Length; i++)
            {
                if (i == _currentSpriteIndex)
                {
                    sprites[i].Fade(1f);
                    sprites[i].SetShadow(true);
                    continue;
                }

                sprites[i].Fade(0.3f);
                sprites[i].SetShadow(false);
            }
        }


        private IEnumerator WaitToShowOptionBar()
        {
            yield return Coro.Wait(.5f);

            ShowOptionBar();
        }

        private void ShowOptionBar()
        {
            // Sprite 0 and sprite 1 both hint at option 1; any later index goes to the sprite-2
            // branch.
            if (_currentSpriteIndex == 0)
            {
                _curHintIndex = 1;
                _curOptions = options2;
            }
            else if (_currentSpriteIndex == 1)
            {
                for (int i = 0; i < options3Round1.Length; i++)
                {
                    options3Round1[i].gameObject.SetActive(true);
                    options3Round2[i].gameObject.SetActive(false);
                    options3Round3[i].gameObject.SetActive(false);
                }

                _curHintIndex = 1;
                _curOptions = options3Round1;
            }
            else
            {
                // The two tests together cover every count, so one round is always chosen: with
                // two hidden strokes round 2 (hint 0) is used, and once one stroke is restored the
                // count is 1 and round 3 (hint 2) follows.
                if (sprites[2].hideStrokes.Count > 1)
                {
                    for (int i = 0; i < options3Round1.Length; i++)
                    {
                        options3Round1[i].gameObject.SetActive(false);
                        options3Round2[i].gameObject.SetActive(true);
                        options3Round3[i].gameObject.SetActive(false);
                    }

                    _curHintIndex = 0;
                    _curOptions = options3Round2;
                }
                else if (sprites[2].hideStrokes.Count < 2)
                {
                    for (int i = 0; i < options3Round1.Length; i++)
                    {
                        options3Round1[i].gameObject.SetActive(false);
                        options3Round2[i].gameObject.SetActive(false);
                        options3Round3[i].gameObject.SetActive(true);
                    }

                    _curHintIndex = 2;
                    _curOptions = options3Round3;
                }
            }

            _chaEffect.SetFaceColor(sprites[_currentSpriteIndex].faceColor); //解决切换气泡留白问题
            _chaEffect.SetOutLineColor(Color.white);
            // The bar is told to show every option, then the bar itself, then to hint the chosen
            // option.
            AppCore.Facade.SendNotification("interactionstepcmds_show_all_common_options");
            AppCore.Facade.SendNotification("interactionstepcmds_show_common_option_bar");
            AppCore.Facade.SendNotification("interactionstepcmds_start_hint_common_option", _curHintIndex);

            sprites[_currentSpriteIndex].ShowHint();
        }

        public void AudioHint()
        {
            Audio.Voice.Play("z_0x5df1.seg/audio/voice/vxzji001.ogg");
        }

        /// <summary>
        /// index is the tapped option's position in _curOptions; a pick is correct when that
        /// object's name equals the needed stroke converted to text.
        /// </summary>
        public void OnHit(int index)
        {
            //如果当前点击的笔画正确
            if (_curOptions[index].gameObject.name == sprites[_currentSpriteIndex].CurrentNeedStroke + "")
            {
                // The hint stops and options are disabled so no other tap lands while the stroke
                // is flying.
                AppCore.Facade.SendNotification("interactionstepcmds_stop_hint_common_option");
                AppCore.Facade.SendNotification("interactionstepcmds_disable_common_options");

                sprites[_currentSpriteIndex].HideHint();

                //记录当前的笔画和精灵上要移动的笔画
                Transform uiStroke = _curOptions[index];
                // Uses the hidden-stroke count as it stands before ShowHideStroke; for example,
                // two hidden strokes give strokePoint[1].
                Vector3 strokeP = sprites[_currentSpriteIndex].strokePoint[sprites[_currentSpriteIndex].hideStrokes.Count - 1].position;

                //计算他们的世界坐标，获得终点值
                Vector3 worldEnd = _cam.WorldToScreenPoint(strokeP);
                // The screen point keeps the scene camera's depth, and its z is then reset so the
                // stroke moves in its own plane.
                worldEnd = _uiCam.ScreenToWorldPoint(worldEnd);
                worldEnd.z = uiStroke.position.z;

                //计算距离，获得动画速度.1000的速度很慢，改成2000改善体验感
                float timer = Vector3.Distance(uiStroke.position, worldEnd) / 2000;

                // SetLink ties the tween to the stroke object, so it is killed if that object is
                // destroyed.
                uiStroke.DOMove(worldEnd, timer).SetEase(Ease.Linear).SetLink(uiStroke.gameObject);


                // Runs after the same timer as the tween, so the follow-up starts as the stroke
                // arrives.
                ChineseCharacterUtility.Invoke(RefSObject, timer, () =>
                {
                    //动画结束后的其他操作
                    FixEffect.SetActive(false);
                    FixEffect.transform.position = strokeP;
                    FixEffect.SetActive(true);

                    Audio.Sound.Play("z_0x5df1.seg/audio/sound/sfxcgxzji13302.ogg");

                    //隐藏选项
                    uiStroke.gameObject.SetActive(false);

                    sprites[_currentSpriteIndex].ShowHideStroke();

                    AppCore.Facade.SendNotification("interactionstepcmds_hide_common_option_bar");

                    //1.2s等笔画拼合完成后更换精灵
                    ChineseCharacterUtility.Invoke(RefSObject, 1.2f, () =>
                    {
                        //修复完毕
                        if (sprites[_currentSpriteIndex].hideStrokes.Count == 0)
                        {
                            // Moves on to the next sprite.
                            _currentSpriteIndex++;

                            //最终的精灵
                            if (_currentSpriteIndex >= sprites.Length)
                            {
                                AppCore.UI.Close(UIs.WndCommonOptionBar);
                                FixAll();
                                return;
                            }

                            // Going from sprite 0 to 1, the bar closes and reopens with the
                            // three-option widgets after a delay of two frame durations; on later
                            // sprites the used option is just sent back to the bar.
                            if (_currentSpriteIndex == 1)
                            {
                                AppCore.UI.Close(UIs.WndCommonOptionBar);
                                ChineseCharacterUtility.Invoke(RefSObject,
                                    () =>
                                    {
                                        AppCore.UI.ShowAsync(UIs.WndCommonOptionBar, _threeOptionWidgets, 1.5f,
                                            OptionUsedType.不自动控制);
                                    }, Time.deltaTime * 2);
                            }
                            else
                            {
                                AppCore.Facade.SendNotification("interactionstepcmds_common_option_move_back", index,
                                    OptionUsedType.直接回选项栏);
                            }

                            // Runs the camera move and the option bar again for the new sprite.
                            StartInteraction();
                        }
                        else
                        {
                            // The same sprite still has hidden strokes, so the bar is shown again
                            // after half a second.
                            ChineseCharacterUtility.StartCor(RefSObject, WaitToShowOptionBar());
                            if(_currentSpriteIndex == 2)
                            {
                                AppCore.Facade.SendNotification("interactionstepcmds_common_option_move_back", index,
                                    OptionUsedType.直接回选项栏);
                            }
                        }
                    });
                });
            }
            else
            {
                // A wrong pick only shakes the option and plays a sound; the step's state does not
                // change.
                AppCore.Facade.SendNotification("interactionstepcmds_shake_common_option", index);
                Audio.Sound.Play("z_0x5df1.seg/audio/sound/sfxcgxzji13301.ogg");
            }
        }


        /// <summary>
        /// Plays a voice line, returns the option to the bar, hides it, and restarts the hint on
        /// the current hint index.
        /// </summary>
        public void HideWrongOption(int index)
        {
            Audio.Voice.Play("z_0x5df1.seg/audio/voice/vxzji002.ogg");

            AppCore.Facade.SendNotification("interactionstepcmds_common_option_move_back", index,
                OptionUsedType.直接回选项栏);

            AppCore.Facade.SendNotification("interactionstepcmds_hide_common_option", index);
            AppCore.Facade.SendNotification("interactionstepcmds_start_hint_common_option", _curHintIndex);
        }


        /// <summary>
        /// Pauses the hint while an option is pressed; OnUp resumes it with the current hint index.
        /// </summary>
        public void OnDown()
        {
            AppCore.Facade.SendNotification("interactionstepcmds_stop_hint_common_option");
        }

        public void OnUp()
        {
            AppCore.Facade.SendNotification("interactionstepcmds_start_hint_common_option", _curHintIndex);
        }

        /// <summary>
        /// Reached only from OnHit once every sprite is repaired; Init must have set _finish, or
        /// invoking it throws.
        /// </summary>
        void FixAll()
        {
            //激活所有精灵纸
            for (var i = 0; i < sprites.Length; i++)
            {
                sprites[i].Fade(1f);
                sprites[i].SetShadow(true);
            }

            _finish();
        }

        public void AllSpriteUp()
        {
            for (var i = 0; i < sprites.Length; i++)
            {
                sprites[i].PlayUp();
            }
        }

        public void AllSpriteGood()
        {
            for (var i = 0; i < sprites.Length; i++)
            {
                sprites[i].GoodEffect.SetActive(true);
            }
        }

        public void AllSpriteHide()
        {
            for (var i = 0; i < sprites.Length; i++)
            {
                sprites[i].Hide();
            }
        }

        /// <summary>
        /// Closes the option bar with the widget, so the bar does not outlive the step.
        /// </summary>
        protected override void OnDispose()
        {
            base.OnDispose();
            AppCore.UI.Close(UIs.WndCommonOptionBar);
        }
    }
}
