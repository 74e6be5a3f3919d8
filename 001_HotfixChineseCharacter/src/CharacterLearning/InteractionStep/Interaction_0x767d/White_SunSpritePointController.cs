/*
 * Runs a tap-to-shoot game with twelve sun sprites on two rows of paths, a guidance sprite and a
 * launcher. Initialize builds all the widgets, round data and materials. Init hands Shot to every
 * sprite, shows the guidance sprite and starts ShowGuidance, which sets up the progress bar, gives
 * CheckState to the launcher and turns input on. Taps (raycast in Update, or the TV select button)
 * call HitByPluger on a sprite. The launcher reports hits to CheckState. The first report counts
 * as the guidance hit and starts round 0; each round spawns the sprites ChoosePoints lists and
 * moves on after _datas[_progress]._num hits. A self-restarting hint coroutine shows a click guide
 * when the player is idle.
 */
using Babybus.Evo.RemoteControl;
using DG.Tweening;
using Hotfix.ChineseCharacter.CharacterLearning;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep;
using static Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x767d.z_0x767d_seg.audio;
using ILRuntime.Redstone;
using static ILRuntime.Redstone.ILRSCoroutine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x767d
{
    public class White_SunSpritePointController : BaseWidgetWithSObject
    {
        /// <summary>
        /// Twelve controllers: indexes 0–5 follow the first row of paths and 6–11 the second.
        /// </summary>
        public White_SunSpriteController[] sunspriteCtrls;
        public White_LancherController lancherCtrl;

        /// <summary>
        /// _progress is the current round and the index into _datas; _num counts hits within that
        /// round.
        /// </summary>
        int _progress;
        int _num;

        protected override void Initialize()
        {
            base.Initialize();
            sunspriteCtrls = new White_SunSpriteController[12];
            GameObject parent1 = BaseView.FindObject("通用变身效果01_场景层", transform.parent);
            var spawnTrans = parent1.transform;

            GameObject parent2 = BaseView.FindObject("路径/第一排路径", transform.parent);
            var pathRoot1 = parent2.transform;

            GameObject parent3 = BaseView.FindObject("路径/第二排路径", transform.parent);
            var pathRoot2 = parent3.transform;

            Transform[] roots = { pathRoot1, pathRoot2 };

            for (int i = 0; i < 12; i++)
            {
                // Needs at least twelve children here, each with a child of its own.
                sunspriteCtrls[i] = AddWidget<White_SunSpriteController>(transform.GetChild(i).GetChild(0));
                sunspriteCtrls[i].spriteNum = i;
                // For example, i = 8 goes on the second row and passes 8 as its path index.
                if (i <= 5)
                {
                    sunspriteCtrls[i].InitPath(roots[0], i);
                }
                else
                {
                    sunspriteCtrls[i].InitPath(roots[1], i);
                }
            }

            // Two rounds, each needing 2 hits. Of these fields, only _num is read in this class.
            _datas = new Data[2];
            _datas[0]._num = 2;
            _datas[0]._interval = 3f;
            _datas[0]._moveTime = 10f;
            _datas[0].progress = 1;

            _datas[1]._num = 2;
            _datas[1]._interval = 2f;
            _datas[1]._moveTime = 7f;
            _datas[1].progress = 1;

            // Three colour materials. StartInstance picks one at random for each spawned sprite.
            materials = new Material[3];
            materials[0] = AppCore.Res.Load<Material>("z_0x767d.seg/material/新汉字-新字教学-第13课角色-日精灵紫.mat", XPI.Res.ReleasePolicy.Hold).Result;
            materials[1] = AppCore.Res.Load<Material>("z_0x767d.seg/material/新汉字-新字教学-第13课角色-日精灵蓝.mat", XPI.Res.ReleasePolicy.Hold).Result;
            materials[2] = AppCore.Res.Load<Material>("z_0x767d.seg/material/新汉字-新字教学-第13课角色-日精灵黄.mat", XPI.Res.ReleasePolicy.Hold).Result;

            GameObject parent4 = BaseView.FindObject("Lancher", transform.parent);
            lancherCtrl = AddWidget<White_LancherController>(parent4.transform);

            GameObject parent5 = BaseView.FindObject("GuidanceSunSprite", transform.parent);
            guidanceSunsprite = AddWidget<White_SunSpriteController>(parent5.transform);
            // -1 marks the guidance sprite, apart from the path indexes 0–11.
            guidanceSunsprite.spriteNum = -1;
        }

        public void InitialCharacter(string character)
        {
            lancherCtrl.LoadCharacterEffects(character);
            AppCore.Facade.SendNotification("scenecameracmds_enable_up_ui_camera");
        }

        System.Action _finishCallBack;
        public void Init(Action finishCallBack)
        {
            // Decided here. TV button binding, hint placement and cleanup all depend on it.
            _isTv = ChineseCharacterUtility.IsTV();
            // Created here; ChoosePoints and RepeatCoroutine depend on it, so Init must run before
            // any round starts.
            _needIns = new List<int>();

            _finishCallBack = finishCallBack;
            guidanceSunsprite.Init(Shot);
            guidanceSunsprite.Show(1.5f);
            for (int i = 0; i < sunspriteCtrls.Length; i++)
            {
                sunspriteCtrls[i].Init(Shot);
            }

            ChineseCharacterUtility.StartCor(RefSObject, ShowGuidance());

            // Update runs every frame but does nothing until ShowGuidance sets _canClick.
            gameObject.HandleUpdateEvent(Update);
        }

        private void BindTvButton()
        {
            RemoteControlManager.Caster.Add("HandlePress", OnPressEnterButton);
        }

        private void OnPressEnterButton(object o)
        {
            // Presses are ignored while another remote-control manifest is active.
            if (RemoteControlManager.CurrentManifest.key != TVRemoteProxy.DefaultManifestName)
                return;
            if ((RemoteControlButton)o == RemoteControlButton.select)
            {
                // No new target is picked while the launcher is shooting.
                if (lancherCtrl.isShot)
                    return;

                _curt = null;
                // 如果引导物存在且未点击，则设置当前点击的向日精灵为引导物
                if (guidanceSunsprite != null && !guidanceSunsprite._hasBeShot)
                {
                    _curt = guidanceSunsprite;
                }
                else
                {
                    for (int i = 0; i < sunspriteCtrls.Length; i++)
                    {
                        var s = sunspriteCtrls[i];
                        if (!s._hasBeShot && s._scaleFinish)
                        {
                            _curt = s;
                            break;
                        }
                    }
                }

                if (_curt == null) return;

                _curt.HitByPluger();
                // 未打中目标物的时候
                if (_hintCor != null)
                {
                    ChineseCharacterUtility.RemoveCor(_hintCor);
                    _isGuide = false;
                    AppCore.Facade.SendNotification("guidecmds_hide_guide");
                    _hintCor = ChineseCharacterUtility.StartCor(RefSObject, RepeatCoroutine());
                }

                // Resumes the sprite that the hint stopped.
                if (_tempPauseMove != null)
                {
                    _tempPauseMove.StartMove(_progress);
                }
            }
        }

        private void UnBindTvButton()
        {
            RemoteControlManager.Caster.Remove("HandlePress", OnPressEnterButton);
        }

        IEnumerator ShowGuidance()
        {
            guidanceSunsprite.PlayTalk();
            // Waits for the length of the intro voice clip before showing the UI.
            yield return Coro.Wait(Audio.Voice.Play(voice.vxzbai001_ogg).Length);
            AppCore.UI.Show(UIs.WndNormalBar);
            // With the current _datas, GetTargetCount gives 5: one guidance hit plus 2 + 2.
            AppCore.Facade.SendNotification("interactionstepcmds_init_progress_bar", new Vector3(-717, 54, 0), "z_0x767d.seg/texture/icon.png", GetTargetCount(), false, 0.8f);
            AppCore.Facade.SendNotification("interactionstepcmds_show_progress_bar");
            AppCore.Facade.SendNotification("interactionstepcmds_init_progress_bar_reaction_effect", ProgressBarReactionEffectType.通用UI光球拖尾反馈01);
            lancherCtrl.Init(CheckState);

            _canClick = true;
            guidanceSunsprite.PlayIdle();
            // The first hint has no delay, so the guide appears as soon as input is turned on.
            _hintCor = ChineseCharacterUtility.StartCor(RefSObject, RepeatCoroutine(0));
            guidanceSunsprite.canClick = true;
            if (_isTv)
                BindTvButton();
        }

        int GetTargetCount()
        {
            // Starts at 1 to count the guidance sprite.
            int count = 1;
            for (int i = 0; i < _datas.Length; i++)
            {
                count += _datas[i]._num;
            }
            return count;
        }

        public void StartInstance()
        {
            ChoosePoints();
            for (int i = 0; i < _needIns.Count; i++)
            {
                // Random.Range with ints excludes the upper bound, so index is 0, 1 or 2.
                int index = UnityEngine.Random.Range(0, 3);
                sunspriteCtrls[_needIns[i]].Show(1f);
                sunspriteCtrls[_needIns[i]].canClick = true;
                sunspriteCtrls[_needIns[i]].StartMove(_progress);
                // Renderer.materials returns a copy, so the array is changed and then assigned
                // back.
                var mtr = sunspriteCtrls[_needIns[i]].Skinmeshrenderer.materials;
                mtr[0] = materials[index];
                sunspriteCtrls[_needIns[i]].Skinmeshrenderer.materials = mtr;
            }
        }

        public void Shot(Transform trans, int spriteNum)
        {
            // Stops any playing voice before the launcher fires.
            Audio.Voice.StopAll(false, true);
            lancherCtrl.Lanch(trans, spriteNum);
        }

        public void CheckState(int spriteNum)
        {
            // The first report after start counts as the guidance hit, whatever spriteNum is.
            if (!_hasGuidance)
            {
                _hasGuidance = true;
                guidanceSunsprite.PlayHit(() =>
                {
                    StartInstance();
                });
            }
            else
                sunspriteCtrls[spriteNum].PlayHit(() =>
                {
                    // 将指定路径序号的向日精灵从需要显现的路径列表中移除
                    _needIns.RemoveAll(x => x == spriteNum);
                    // Worked example: in round 0, the second hit makes _num 2, so _progress
                    // becomes 1 and sprites 8 and 9 spawn. Two more hits make _progress 2, which
                    // equals _datas.Length, and the game ends.
                    _num++;
                    // 如果当前轮次完成的向日精灵数量达到了目标数量
                    if (_num >= _datas[_progress]._num)
                    {
                        _progress++;
                        // 判断是否所有轮次都已完成
                        if (_progress == _datas.Length)
                        {
                            // 判断是否为tv设备
                            if (_isTv)
                                UnBindTvButton();
                            if (_hintCor != null)
                                ChineseCharacterUtility.RemoveCor(_hintCor);
                            _canClick = false;
                            lancherCtrl.SetOriEuler();
                            AppCore.Facade.SendNotification("scenecameracmds_disable_up_ui_camera");
                            // After 0.5 s, hides the progress bar and then runs the finish
                            // callback.
                            ChineseCharacterUtility.Invoke(RefSObject, () =>
                            {
                                AppCore.Facade.SendNotification("interactionstepcmds_hide_progress_bar");
                                _finishCallBack?.Invoke();
                            }, 0.5f);
                        }
                        else
                        {
                            StartInstance();
                            // StartInstance does not read _num, so resetting it after the spawn is
                            // enough.
                            _num = 0;
                        }
                    }
                });
        }

        /// <summary>
        /// 根据当前轮次选择需要显现的向日精灵。
        /// </summary>
        void ChoosePoints()
        {
            _needIns.Clear();

            // Round 0 spawns paths 0 and 4 on the first row; round 1 spawns 8 and 9 on the second.
            // Any other value leaves the list empty.
            switch (_progress)
            {
                case 0:
                    _needIns.Add(0);
                    _needIns.Add(4);
                    break;
                case 1:
                    _needIns.Add(8);
                    _needIns.Add(9);
                    break;
            }
        }

        /// <summary>
        /// False until the guidance sprite has been hit; it decides both CheckState's branch and
        /// the hint target.
        /// </summary>
        bool _hasGuidance;
        List<int> _needIns;
        /// <summary>
        /// The sprite the hint stopped; the next tap restarts its movement.
        /// </summary>
        private White_SunSpriteController _tempPauseMove;
        bool _canClick;
        public White_SunSpriteController guidanceSunsprite;
        /// <summary>
        /// True while a click guide is on screen, so the guide is not shown twice.
        /// </summary>
        bool _isGuide;

        /// <summary>
        /// 指定时长段如果没有发生互动,那么开启指示点击引导
        /// </summary>
        /// <param name="time"></param>
        /// <returns></returns>
        IEnumerator RepeatCoroutine(float time = 5f)
        {
            // After the idle delay, the guide is shown only if one is not already up.
            yield return Coro.Wait(time);
            if (!_isGuide)
            {
                Vector3 position = Vector3.zero;
                // On TV the guide points 1 unit above the launcher. Before the guidance hit it
                // points at the guidance sprite; otherwise it points at a random sprite from the
                // current round.
                if (_isTv)
                {
                    position = lancherCtrl.transform.position + new Vector3(0f, 1f, 0f);
                }
                else if (!_hasGuidance)
                {
                    position = guidanceSunsprite.transform.position;
                }
                else
                {
                    int mixIndex = UnityEngine.Random.Range(0, _needIns.Count);
                    if (sunspriteCtrls == null || sunspriteCtrls.Length == 0)
                        yield break;
                    // The chosen sprite is stopped so it stays where the guide points until the
                    // next tap restarts it.
                    sunspriteCtrls[_needIns[mixIndex]].StopMove();
                    _tempPauseMove = sunspriteCtrls[_needIns[mixIndex]];
                    position = sunspriteCtrls[_needIns[mixIndex]].transform.position;
                }
                _isGuide = true;
                // The guide is raised 0.3 units above the target.
                AppCore.Facade.SendNotification("guidecmds_show_click_guide", position + new Vector3(0, 0.3f, 0));
            }

            // After the hint voice, the coroutine starts itself again with the default 5 s, so
            // hints repeat until _hintCor is removed.
            yield return Coro.Wait(Audio.Voice.Play(voice.vxzbai002_ogg).Length);
            _hintCor = ChineseCharacterUtility.StartCor(RefSObject, RepeatCoroutine());
        }

        /// <summary>
        /// Handle of the current hint coroutine; it is replaced each time the hint restarts.
        /// </summary>
        CoroutineID _hintCor;
        public Data[] _datas;
        bool _isTv;
        protected override void OnDispose()
        {
            base.OnDispose();
            if (_hintCor != null)
            {
                // Stops the hint loop so it does not go on after disposal.
                ChineseCharacterUtility.RemoveCor(_hintCor);
            }

            AppCore.UI.Close(UIs.WndNormalBar);
            if (_isTv)
                UnBindTvButton();
        }

        public Material[] materials;
        private White_SunSpriteController _curt;

        /// <summary>
        /// 获取主摄像机
        /// </summary>
        /// <returns></returns>
        Camera GetMainCamera()
        {
            return AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy").mainCameraWidget.Self_Camera;
        }
        void Update()
        {
            if (_canClick)
            {
                // Reacts to a left-mouse press or the start of the first touch.
                if (Input.GetMouseButtonDown(0) || (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began))
                {
                    _curt = null;
                    // 检测当前输入位置是否在UI对象上
                    if (!ChineseCharacterUtility.IsPointerOverUIObject())
                    {
                        Camera camera = GetMainCamera();
                        // 使用屏幕输入位置转换为世界射线
                        Ray ray = camera.ScreenPointToRay((new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0)));
                        // 发射射线检测碰撞情况
                        var hitInfos = Physics.RaycastAll(ray);
                        // The tap sound plays on every non-UI tap, hit or miss.
                        Audio.Sound.Play(sound.sfxcgxzbai07801_ogg);
                        // 如果射线击中了任何对象
                        if (hitInfos != null && hitInfos.Length != 0)
                        {
                            // 遍历所有射线击中的碰撞体,赋值改变sunsprite点击状态
                            for (int i = 0; i < hitInfos.Length; i++)
                            {
                                // 如果命中的对象是向日精灵对象
                                if (hitInfos[i].collider.gameObject.name.Contains("SunSprite"))
                                {
                                    // Maps the collider to one of the twelve controllers. When
                                    // none matches, the tap goes to the guidance sprite.
                                    _curt = sunspriteCtrls.FindItem((x) => x.transform == hitInfos[i].collider.transform);
                                    // 如果非当前轮次点击错误的向日精灵，则选择指引物
                                    if (_curt == null)
                                        _curt = guidanceSunsprite;
                                    _curt.HitByPluger();
                                    if (_hintCor != null)
                                    {
                                        ChineseCharacterUtility.RemoveCor(_hintCor);
                                        _isGuide = false;
                                        AppCore.Facade.SendNotification("guidecmds_hide_guide");
                                        _hintCor = ChineseCharacterUtility.StartCor(RefSObject, RepeatCoroutine());
                                    }
                                    if (_tempPauseMove != null)
                                    {
                                        _tempPauseMove.StartMove(_progress);
                                    }
                                    // Only the first matching hit is handled.
                                    return;
                                }
                            }
                        }
                        else
                        {
                            // 如果判断点击的不是当前引导物，那么就是点击到发射装置
                            if (CheckPos())
                                lancherCtrl.HitNone();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 判断鼠标点击位置是否为发射装置的位置
        /// </summary>
        /// <returns></returns>
        bool CheckPos()
        {
            // Returns true unless a collider named "Lancher" is under the pointer.
            bool isPos = true;
            Camera camera = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy").mainCameraWidget.Self_Camera;
            Ray ray = camera.ScreenPointToRay((new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0)));
            // 存储与射线相交的物体
            var hitInfos = Physics.RaycastAll(ray);
            if (hitInfos != null && hitInfos.Length != 0)
            {
                for (int i = 0; i < hitInfos.Length; i++)
                {
                    if (hitInfos[i].transform.name == "Lancher")     // 如果是发射装置的碰撞体对象
                    {
                        isPos = false;      // 判断为点击在发射装置上
                        break;
                    }
                }
            }

            return isPos;
        }

        protected White_SunSpritePointController(UnityEngine.Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }

        public void FindOutside(Transform outParent)
        {
        }

        /// <summary>
        /// Settings for one round; the array index matches _progress.
        /// </summary>
        [Serializable]
        public struct Data
        {
            public int _num;
            public float _interval;
            public float _moveTime;
            public int progress;
        }
    }
}
