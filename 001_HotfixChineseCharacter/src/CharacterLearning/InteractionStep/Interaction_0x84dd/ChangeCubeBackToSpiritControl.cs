/*
 * Runs the slingshot round of this interaction, in which the player fires spirits at a group and
 * each hit spirit flies into a progress bar. Init must come first: it stores the pool, the display
 * spirit and the finish callback, loads the character effect, and builds the slingshot with
 * OnSlingshotShoot as its shoot callback. StartInteraction then sets up the progress bar through
 * notifications and runs GetReady, which loads the display spirit and starts the slingshot
 * rotating. Each hit raises currentCount and flies the spirit to the bar. Once currentCount
 * reaches targetCount, input is dropped and a closing sequence ends by calling the finish
 * callback.
 */
using ILRuntime.Redstone;
using UnityEngine;
using XPI;
using static XPI.Res;
using System.Collections;
using System.Collections.Generic;
using System;
using static ILRuntime.Redstone.ILRSCoroutine;
using Cysharp.Threading.Tasks;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x84dd
{
    public class ChangeCubeBackToSpiritControl : BaseWidgetWithSObject
    {
        /// <summary>
        /// Set by FindOutside. Its children's positions become the spots for the closing crowd, so
        /// it needs at least targetCount + 1 children, for example 7 when targetCount is 6.
        /// </summary>
        public Transform ShowSpiritPointsParent{ get; private set; }

        /// <summary>
        /// Created in Init; it is null until the effect load has finished.
        /// </summary>
        public SlingshotForBlue slingshot = null;//弹弓

        /// <summary>
        /// Hits needed to finish. The same value sets the progress bar's step count and sizes the
        /// closing crowd as targetCount + 1.
        /// </summary>
        public int targetCount = 6;
        public int currentCount = 0;


        private ItemPoolWidget _spiritPool = null;   //精灵池

        public GameObject FlyToCollectEffect { get; private set; }          //飞到收集物品进度条的特效

        private BlueSpiritControl _spirit;   //中间用来展示的精灵
        private Action _finishCallback;
        /// <summary>
        /// True until the first shot, and it picks the branch taken in OnPointASpirit.
        /// </summary>
        public bool isNeedGuide = true;

        /// <summary>
        /// Set on the finishing hit, after which the shoot and hit callbacks return at once.
        /// </summary>
        private bool _isFinished = false;
        /// <summary>
        /// Set by WaitToGuide after 8 seconds and cleared when the guide is shown.
        /// </summary>
        private bool _isWaitToGuide = false;    //是否在等待显示点击引导


        /// <summary>
        /// Handle of the running WaitToGuide coroutine, kept so HideGuide can cancel it.
        /// </summary>
        private CoroutineID _waitToGuide = null;
        

        private Camera _sceneCamera = null;      //当前相机
        private GameObject _characterEffect = null;   //字特效


        private AudioHintManagerWidget _audioHintManager = null;
        /// <summary>
        /// Cached in Init, it decides whether the remote-control listener is added and removed.
        /// </summary>
        private bool _isTv = false;

        protected ChangeCubeBackToSpiritControl(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            // It stays under this root between flights; PlayGetSpirit attaches it to each flying
            // spirit and then moves it back.
            FlyToCollectEffect = BaseView.FindObject("飞入进度条拖尾特效", transform);
        }

        /// <summary>
        /// 寻找根节点以外的物体
        /// </summary>
        /// <param name="outParent"></param>
        public void FindOutside(Transform outParent)
        {
            ShowSpiritPointsParent = BaseView.FindObject("精灵生成点", outParent).transform;
        }

        /// <summary>
        /// The slingshot is built only after the effect load is awaited. SuppressCancellationThrow
        /// turns a cancelled load into a normal return, and the IsDisposed check then stops setup
        /// when the widget was torn down meanwhile.
        /// </summary>
        public async UniTask Init(string character, ItemPoolWidget p, BlueSpiritControl s, List<BlueSpiritControl> spiritList, Action cb)
        {
            _isTv = ChineseCharacterUtility.IsTV();
            _spiritPool = p;
            _spirit = s;
            _finishCallback = cb;
            _audioHintManager = AddWidget<AudioHintManagerWidget>(transform);
            await LoadCharacterEffect(character).SuppressCancellationThrow();

            if (IsDisposed) return;

            // Shots report back through OnSlingshotShoot; spiritList is handed on to the
            // slingshot.
            slingshot = AddWidget<SlingshotForBlue>(transform.Find("弹弓"));     //设置弹弓逻辑处理中的弹弓物体
            slingshot.FindOutside(transform);
            slingshot.Init(OnSlingshotShoot, spiritList);

            
            // Used by PlayGetSpirit to turn the bar icon's screen position into a world target.
            _sceneCamera = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy").SceneCamera;
        }


        /// <summary>
        /// 加载字体特效
        /// </summary>
        /// <param name="character"></param>
        /// <returns></returns>
        private async UniTask LoadCharacterEffect(string character)
        {
            // The loaded instance becomes a child of this holder, so OnHitSpirit shows and hides
            // the effect by toggling the holder.
            _characterEffect = transform.Find("字特效池/字特效").gameObject;
            var res = await AppCore.Res.LoadAsync<GameObject>(
                "_segment#interaction/prefab/charactereffect.prefab", Token);

            // A null handle or a null asset ends loading with no effect instance created.
            if (res == null || res.Result == null) return;

            var go = UnityEngine.Object.Instantiate(res.Result, _characterEffect.transform);

            ChineseCharacterUtility.ChangeLayer(go.transform, 13);

            var characterEffect = AddWidget<CharacterEffectWidget>(go.transform);             //添加相应的字体特效：用以调整字体颜色等功能
            characterEffect.GetCharacterEffect(character, CharacterEffectType.少位移字);
            characterEffect.SetFaceColor(ColorType.蓝色);
            characterEffect.SetOutLineColor(Color.white);

            // Kept hidden until the first hit.
            _characterEffect.SetActive(false);
        }

        

        /// <summary>
        /// 初始化引导等
        /// </summary>
        public async void StartInteraction()
        {
            await AppCore.UI.ShowAsync(UIs.WndNormalBar);
            if (IsDisposed) return;

            await AppCore.Facade.SendNotificationAsync("interactionstepcmds_set_progress_texture", "z_0x84dd.seg/texture/汉字蓝进度条.png");
            if (IsDisposed) return;

            await AppCore.Facade.SendNotificationAsync("interactionstepcmds_set_icon_background_texture", "z_0x84dd.seg/texture/汉字蓝进度条-图标底.png");
            if (IsDisposed) return;

            // The bar sits at (0, 300, 0) and is sized to targetCount steps.
            await AppCore.Facade.SendNotificationAsync("interactionstepcmds_init_progress_bar", new Vector3(0, 300, 0), "z_0x84dd.seg/texture/汉字蓝图标.png", targetCount);
            if (IsDisposed) return;

            AppCore.Facade.SendNotification("interactionstepcmds_init_progress_bar_reaction_effect", ProgressBarReactionEffectType.通用UI光球拖尾反馈01);
            ChineseCharacterUtility.StartCor(RefSObject, GetReady());
        }

        /// <summary>
        /// The steps take about 1 second (0.3 + 0.25 + 0.45). The hit and pointing callbacks are
        /// attached last, after the display spirit is loaded and the bar is shown.
        /// </summary>
        IEnumerator GetReady()
        {
            slingshot.Show();
            yield return Coro.Wait(.3f);

            _spirit.MoveToPoint(slingshot.SpiritPoint);
            Audio.Sound.Play("z_0x84dd.seg/audio/sound/sfxcgxzlan16607.ogg");
            yield return Coro.Wait(.25f);

            slingshot.PullBack();
            slingshot.currentSpirit = _spirit;
            AppCore.Facade.SendNotification("interactionstepcmds_show_progress_bar");
            yield return Coro.Wait(.45f);

            slingshot.SetHitCallback(OnHitSpirit);
            slingshot.StartRotate();
            slingshot.SetOnPontSpiritCallback(OnPointASpirit);
        }



        /// <summary>
        /// 当弹弓指向到指定精灵群的某个精灵时调用
        /// </summary>
        private void OnPointASpirit()
        {
            if (isNeedGuide)
            {
                slingshot.SetOnPontSpiritCallback(null);
                slingshot.StopRotate(false);
                AppCore.UI.Show(UIs.FrmScreenDownCheck);
                AddRemoteControlButtonListen();
                AppCore.Facade.SendNotification("screendowncmds_register_down_screen_event");
                ShowGuide();
            }
            else
            {
                //如果玩家长时间未点击，且弹弓已经指向精灵，显示引导
                if (_isWaitToGuide)
                {
                    slingshot.SetOnPontSpiritCallback(null);
                    _isWaitToGuide = false;
                    slingshot.StopRotate(false);
                    ShowGuide();
                }
            }
        }

        private void ShowGuide()
        {

            if (!ChineseCharacterUtility.IsTV())
            {
                // The click hand is placed at an offset of (1, 0.8, 0) from the slingshot and is
                // skipped on TV.
                AppCore.Facade.SendNotification("guidecmds_show_click_guide", slingshot.Slingshot.position + new Vector3(1f, 0.8f, 0));

            }

            // The hint manager is given the clip length of the voice just started.
            float len = Audio.Voice.Play("z_0x84dd.seg/audio/voice/vxzlan002.ogg").Length;
            _audioHintManager.StartHint("z_0x84dd.seg/audio/voice/vxzlan002.ogg", len);
        }

        /// <summary>
        /// Cancels any pending idle timer, hides the click guide and stops the audio hint.
        /// </summary>
        private void HideGuide()
        {
            if (_waitToGuide != null)
            {
                ChineseCharacterUtility.RemoveCor(_waitToGuide);
            }
            AppCore.Facade.SendNotification("guidecmds_hide_guide");
            _audioHintManager.StopHint(false);
        }

        /// <summary>
        /// Called by the remote OK press; it fires the slingshot, which then calls
        /// OnSlingshotShoot.
        /// </summary>
        public void OnShoot()
        {
            slingshot.Shoot();
        }


        private void OnSlingshotShoot()
        {
            if (_isFinished)
            {
                return;
            }

            // Clearing this makes later pointings follow the idle-timer branch of OnPointASpirit.
            if (isNeedGuide)
            {
                isNeedGuide = false;
            }

            slingshot.Reload(_spiritPool.GetItemByType<BlueSpiritControl>());
            slingshot.StartRotate();
            // HideGuide cancels the previous idle timer before a new one starts, so only one
            // WaitToGuide runs after each shot.
            HideGuide();
            _waitToGuide = ChineseCharacterUtility.StartCor(RefSObject, WaitToGuide());
        }

        /// <summary>
        /// After 8 idle seconds it re-arms the pointing callback, so the guide appears the next
        /// time the slingshot points at a spirit.
        /// </summary>
        IEnumerator WaitToGuide()
        {
            yield return Coro.Wait(8f);
            _isWaitToGuide = true;
            slingshot.SetOnPontSpiritCallback(OnPointASpirit);
        } 



        /// <summary>
        /// 当击中精灵时调用
        /// </summary>
        private void OnHitSpirit(BlueSpiritControl s)
        {
            if (_isFinished)
                return;

            // Deactivating first makes reactivation restart the effect, even if it is still
            // showing from an earlier hit.
            _characterEffect.SetActive(false);

            _characterEffect.transform.position = s.SpiritUnit.position + new Vector3(0, 1, 0);
            _characterEffect.gameObject.SetActive(true);
            Audio.Voice.Play("z_0x84dd.seg/audio/voice/vxzlan005.ogg");
            s.HideCollider();
            currentCount++;

            // With targetCount 6, the sixth hit takes this branch. The spirit is still converted
            // and flown below, like every other hit.
            if (currentCount >= targetCount)
            {
                AppCore.UI.Close(UIs.FrmScreenDownCheck);
                RemoveRemoteControlButtonListen();
                _isFinished = true;
                slingshot.Hide();
                HideGuide();
            }

            s.ChangeToSpirit();
            
            ChineseCharacterUtility.StartCor(RefSObject, PlayGetSpirit(s));
        }

        IEnumerator PlayGetSpirit(BlueSpiritControl s)
        {
            // The ratio is taken from currentCount when this coroutine body runs. For example, 3
            // of 6 gives 0.5 and the short branch, while 6 of 6 gives 1 and the closing branch.
            float percent = (float)currentCount / (float)targetCount;

            yield return Coro.Wait(1.6f);

            _characterEffect.gameObject.SetActive(false);

            var screenPos = AppCore.Facade.GetProxy<ProgressBarProxy>("ProgressBarProxy").GetBarIconScreenPos();


            // Depth is the spirit's distance along the camera's forward axis, for example 5 units.
            // ScreenToWorldPoint then lands on the plane through the spirit that faces the camera,
            // and the result is lowered by 0.2.
            var dir = Vector3.Project(s.SpiritUnit.position - _sceneCamera.transform.position, _sceneCamera.transform.forward);
            screenPos = new Vector3(screenPos.x, screenPos.y, dir.magnitude);

            var targetPos = _sceneCamera.ScreenToWorldPoint(screenPos) + new Vector3(0, -0.2f, 0);

            s.ChangeLayer(12);
            s.isCheckCollider = false;

            // The trail is switched off before it is reset and reparented, so it restarts on the
            // new spirit at zero local offset.
            FlyToCollectEffect.SetActive(false);
            FlyToCollectEffect.transform.SetParent(s.SpiritUnit);
            FlyToCollectEffect.transform.localPosition = Vector3.zero;
            FlyToCollectEffect.transform.localRotation = Quaternion.identity;
            FlyToCollectEffect.transform.localScale = Vector3.one;
            FlyToCollectEffect.SetActive(true);

            Audio.Sound.Play("z_0x84dd.seg/audio/sound/sfxcgxzlan16603.ogg");
            // Waits for the duration returned by MoveToPosition; the bar advances only after the
            // spirit arrives.
            yield return Coro.Wait(s.MoveToPosition(targetPos, transform));
            AppCore.Facade.SendNotification("interactionstepcmds_upprecent_progress_bar");
            AppCore.Facade.SendNotification("interactionstepcmds_show_progress_bar_reaction_effect", ProgressBarReactionEffectType.通用UI光球拖尾反馈01);
            Audio.Sound.Play("z_0x84dd.seg/audio/sound/sfxcgxzlan16602.ogg");
            if (percent >= 1)
            {
                yield return Coro.Wait(.6f);

                FlyToCollectEffect.SetActive(false);

                // The trail goes back under this root before the spirit is recycled.
                FlyToCollectEffect.transform.SetParent(transform);

                yield return Coro.Wait(.62f);

                s.Recycle();


                List<Vector3> pList = new List<Vector3>();
                for (int i = 0; i < ShowSpiritPointsParent.childCount; i++)
                {
                    pList.Add(ShowSpiritPointsParent.GetChild(i).position);
                }

                List<BlueSpiritControl> sList = new List<BlueSpiritControl>();
                for (int i = 0; i < targetCount + 1; i++)
                {
                    // Items that are not a BlueSpiritControl come back null from the as cast.
                    sList.Add(_spiritPool.GetItem() as BlueSpiritControl);
                    sList[i].SetToPos(pList[i]);
                    sList[i].PlayRandomDance();
                }

                yield return Coro.Wait(1f);
                AppCore.Facade.SendNotification("interactionstepcmds_hide_progress_bar");

                // Waits for the closing voice plus 0.3 seconds.
                yield return Coro.Wait(Audio.Voice.Play("z_0x84dd.seg/audio/voice/vxzlan001.ogg").Length + 0.3f);

                AppCore.Facade.SendNotification("characterlearningcmds_show_finish_effect");

                AppCore.Facade.SendNotification("scenecameracmds_move_to_ori_point", 0.5f);
                // This 0.5-second wait matches the camera move duration sent just above.
                yield return Coro.Wait(.5f);

                for (var i = 0; i < sList.Count; i++)
                {
                    sList[i].Hide();
                }

                // Invoked once, at the end of the finishing flight.
                _finishCallback();
            }
            else
            {
                // Non-final hits: after 1 second the trail is detached and the spirit returns to
                // the pool.
                yield return Coro.Wait(1f);
                FlyToCollectEffect.SetActive(false);
                FlyToCollectEffect.transform.SetParent(transform);
                s.Recycle();
            }

        }

        /// <summary>
        /// Closes the normal bar only when its UI object exists, and drops the remote listener in
        /// case the round never finished.
        /// </summary>
        protected override void OnDispose()
        {
            if (UIs.WndNormalBar.uiObj != null)
            {
                AppCore.UI.Close(UIs.WndNormalBar);
            }

            base.OnDispose();
            RemoveRemoteControlButtonListen();
        }

        /// <summary>
        /// Only TV builds listen; the listener is added on the first pointing and removed on finish
        /// or on dispose.
        /// </summary>
        private void AddRemoteControlButtonListen()
        {
            if (_isTv)
            {

                Babybus.Evo.RemoteControl.RemoteControlManager.Caster.Add("HandlePress", OnPressTVButton);
            }
        }


        private void RemoveRemoteControlButtonListen()
        {
            if (_isTv)
            {
                Babybus.Evo.RemoteControl.RemoteControlManager.Caster.Remove("HandlePress", OnPressTVButton);
            }
        }


        /// <summary>
        /// Presses are ignored unless the current remote manifest key is the default one, and only
        /// OK fires a shot.
        /// </summary>
        private void OnPressTVButton(object buttonObject)
        {
            var curKey = Babybus.Evo.RemoteControl.RemoteControlManager.CurrentManifest.key;
            if (curKey != TVRemoteProxy.DefaultManifestName) return;
            var button = (Babybus.Evo.RemoteControl.RemoteControlButton)buttonObject;

            if (button == Babybus.Evo.RemoteControl.RemoteControlButton.OK)
            {
                OnShoot();
            }
        }


    }


}
