/*
 * Runs the grass-juice game: six grasses are dragged one at a time to the horse, and each delivery
 * strikes the stump and raises the juice in the bottle. InitGrasses builds the grasses, birds and
 * fly paths from the child hierarchy, and Init then hooks up the horse, camera and drag callbacks,
 * so InitGrasses must come first. StartInteraction drops the grasses in and enables grass 0. Each
 * hit on the target raises _stepCount, enables the next grass and starts StepToMakeJuice, which
 * waits for the horse's scream. It then plays a tool strike and voice and tweens the juice height.
 * After the sixth grass it calls the finish callback once. On TV no drag guide is shown; releasing
 * a grass counts as a hit, and grasses are registered as remote-control buttons.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using static Hotfix.Audio;
using static Hotfix.AppCore;
using App.Main;
using Babybus.Evo.RemoteControl;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using XPI;
using static XPI.Aud;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x9a6c
{
    /// <summary>
    /// 制作青草酱控制器
    /// </summary>
    public partial class MakeGrassJuiceControl : BaseWidgetWithSObject
    {
        /// <summary>
        /// Playback of the guide voice, kept so HideGuide can stop it.
        /// </summary>
        private IAudioPlaybackInfo _info;
        
        /// <summary>
        /// 当前汉字
        /// </summary>
        private string _character;

        /// <summary>
        /// 青草酱步骤工具的动画器
        /// </summary>
        public Animator StepToolAnim { get; private set; }
        /// <summary>
        /// 步骤对应的工具特效
        /// </summary>
        public ParticleSystem StepEffect { get; private set; }
        /// <summary>
        /// 青草汁游戏对象
        /// </summary>
        public GameObject JuiceEffect { get; private set; }
        
        public Transform GrassJuiceBottle { get; private set; }
        
        public Renderer JuiceRenderer { get; private set; }

        public Transform ShowPoint { get; private set; }

        /// <summary>
        /// 拖拽的草
        /// </summary>
        public DragGrassItem[] grassList;

        /// <summary>
        /// 鸟
        /// </summary>
        public GameObject[] birds;

        /// <summary>
        /// 鸟飞行的路径点
        /// </summary>
        public Transform[] flyPathPoints;

        /// <summary>
        /// 汁水高度
        /// </summary>
        public float[] juiceHights = new float[] { -0.26f, -0.2f, -0.15f, -0.11f, -0.08f, -0.05f, -0.01f };

        /// <summary>
        /// 是否播放了尖叫
        /// </summary>
        private bool _isDoneScream;

        /// <summary>
        /// 步骤步数
        /// </summary>
        private int _stepCount;

        /// <summary>
        /// 马控制器
        /// </summary>
        private HorseControl _horse;

        /// <summary>
        /// 草汁材质
        /// </summary>
        private Material _juiceMat;

        private System.Action _finish;

        private Camera _cam;

        /// <summary>
        /// Killed before each new tween so two height tweens never run on the material at once.
        /// </summary>
        private Tween _juiceTween;
        
        /// <summary>
        /// Coroutine ids are kept so a restarted step, guide timer or scream wait can cancel the
        /// one still pending.
        /// </summary>
        private ILRSCoroutine.CoroutineID _stepCor;
        private ILRSCoroutine.CoroutineID _waitToGuide;
        private ILRSCoroutine.CoroutineID _waitScreemDoneCor;
        
        private bool _isTV;
        /// <summary>
        /// Set by any bind and cleared only by the remove-all overload; removing a single button
        /// leaves it true.
        /// </summary>
        private bool _isBindTVButton;
        
        public void InitGrasses(string character)
        {
            _character = character;
            
            // Expects the first child to hold at least six grass children; grass i becomes
            // grassList[i].
            grassList = new DragGrassItem[6];
            for (var i = 0; i < 6; i++)
            {
                grassList[i] = this.AddWidget<DragGrassItem>(transform.GetChild(0).GetChild(i));
            }

            birds = new GameObject[2];
            flyPathPoints = new Transform[2];
            for (var i = 0; i < 2; i++)
            {
                // Children 3 and 4 are the two fly-path points, and each bird is the first child
                // of the path's first child.
                flyPathPoints[i] = transform.GetChild(3 + i); 
                birds[i] = flyPathPoints[i].GetChild(0).GetChild(0).gameObject;
            }

            // Start is deferred to the object's start event because it needs JuiceRenderer, which
            // FindOutside sets.
            gameObject.HandleStartEvent(Start);
            _isTV = Hotfix.ChineseCharacter.ChineseCharacterUtility.IsTV();
        }

        private void Start()
        {
            // Reading material gives this renderer its own copy, so the height and amplitude
            // changes do not touch other users of the shared material.
            _juiceMat = JuiceRenderer.material;
            _juiceMat.SetFloat("_high", juiceHights[0]);
            _juiceMat.SetFloat("_amplitude", 0);
            EffectManager.StopHolders("青草酱", JuiceEffect);
        }

        public void Init(HorseControl horse, System.Action finish)
        {
            _horse = horse;
            _finish = finish;

            var proxy = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy");
            _cam = proxy.mainCameraWidget.Self_Camera;
            for (var i = 0; i < grassList.Length; i++)
            {
                // Grasses get the scene camera and all four callbacks but stay locked until
                // ShowGrassOneByOne enables the first one.
                grassList[i].Init(_cam,"Target",OnHitTarget,OnDownGrass,OnUpGrass,OnGrassMoveBack);
                grassList[i].SetDragable(false);
            }
        }

        public void StartInteraction()
        {
            ChineseCharacterUtility.StartCor(RefSObject, ShowGrassOneByOne());
        }

        IEnumerator ShowGrassOneByOne()
        {
            Sound.Play(@"z_0x9a6c.seg/audio/sound/sfxcgxzma01203.ogg");
            // Grasses drop in reverse order, last one first, 0.1 s apart.
            for (var i = grassList.Length -1 ; i >= 0; i--)
            {
                grassList[i].ShowFromAbove();
                yield return Coro.Wait(0.1f);
            }
            yield return Coro.Wait(0.5f);
            // _stepCount is still 0 here, so only grass 0 becomes draggable, shines and is bound
            // as the TV button.
            grassList[_stepCount].SetDragable(true);
            grassList[_stepCount].Shine();
            BindTVButton(grassList[_stepCount].gameObject);
            ShowGuide();
        }

        void OnDownGrass()
        {
            HideGuide();
            //最开始马儿会高兴尖叫
            if (_stepCount == 0)
            {
                _horse.PlayScream();
                _isDoneScream = false;
                ChineseCharacterUtility.RemoveCor(_waitScreemDoneCor);
                _waitScreemDoneCor = ChineseCharacterUtility.StartCor(RefSObject, WaitScreemDone());
                _horse.SetIsDragGrass(true);
            }
            else if ((_stepCount == 1 && birds[0] != null) || (_stepCount == 4 && birds[1] != null))
            {
                var index = _stepCount == 1 ? 0 : 1;
                // The fly path is moved to the grass before its animator is enabled, so the flight
                // starts where the grass is.
                flyPathPoints[index].position = grassList[_stepCount].DragTrans.position;
                var flyPathAnim =  flyPathPoints[index].GetComponent<Animator>();
                var bt = birds[index].transform;
                bt.SetParent(flyPathPoints[index].GetChild(0));
                flyPathAnim.enabled = true;
                bt.DOScale(0.8f, 0.3f).SetLink(bt.gameObject);
                birds[index].SetActive(true);
                birds[index] = null;
                // After 1.7 s the bird is hidden and the path animator stopped.
                ChineseCharacterUtility.Invoke(RefSObject, 1.7f,() =>
                {
                    bt.gameObject.SetActive(false);
                    flyPathAnim.enabled = false;
                });
            }
            
            // Any pending 5-second guide timer is cancelled while a grass is held.
            if (_waitToGuide != null)
            {
                ChineseCharacterUtility.RemoveCor(_waitToGuide);
            }
        }

        IEnumerator WaitScreemDone()
        {
            yield return Coro.Wait(0.9f);
            _isDoneScream = true;
        }

        void OnUpGrass()
        {
            //最开始拖一根草需要配合马儿
            if (_stepCount == 0)
            {
                _horse.SetIsDragGrass(false);
            }

            // On TV, letting go counts as delivering the current grass; the bound check stops an
            // index past the last grass after all six are done.
            if (_isTV && _stepCount < grassList.Length)
            {
                UnbindTVButton(grassList[_stepCount].gameObject);
                OnHitTarget(grassList[_stepCount]);
            }
        }

        /// <summary>
        /// A grass dropped away from the target comes back here: for the first grass the guide
        /// shows at once, and for later ones the 5-second timer restarts, except on TV.
        /// </summary>
        void OnGrassMoveBack()
        {
            if (_stepCount == 0)
            {
                ShowGuide();
            }
            else
            {
                if (_waitToGuide != null)
                {
                    ChineseCharacterUtility.RemoveCor(_waitToGuide);
                }

                if (!_isTV)
                {
                    _waitToGuide = ChineseCharacterUtility.StartCor(RefSObject, WaitToShowGuide());
                }
            }
        }
        
        /// <summary>
        /// Increments first, so the code below works on the next grass while the grass argument is
        /// the one just delivered.
        /// </summary>
        void OnHitTarget(DragGrassItem grass)
        {
            _stepCount++;
            if (_stepCount < grassList.Length)
            {
                grassList[_stepCount].SetDragable(true);
                grassList[_stepCount].Shine();
                if (_waitToGuide != null)
                {
                    ChineseCharacterUtility.RemoveCor(_waitToGuide);
                }

                if (!_isTV)
                {
                    _waitToGuide = ChineseCharacterUtility.StartCor(RefSObject, WaitToShowGuide());
                }

                BindTVButton(grassList[_stepCount].gameObject);
            }
            
            // Cancelling the previous step's coroutine means a quick second delivery cuts short
            // the first one's waits, so only the latest step drives the strike and juice level.
            if(_stepCor!= null)
                ChineseCharacterUtility.RemoveCor(_stepCor);
            
            var pos = grass.DragTrans.position;
            // Both branches send the grass to 1.2 units above the stump and hide it on arrival.
            if (_isTV)
            {
                //ToolAnim的位置是桩子的位置，用来获取草会到达的位置
                pos = StepToolAnim.transform.position + Vector3.up * 1.2f;
                grass.MoveToPos(pos, grass.Hide);
            }
            else
            {
                //ToolAnim的位置是木桩的位置，用来获取草会到达的位置
                pos = StepToolAnim.transform.position + Vector3.up * 1.2f;
                grass.MoveToPos(pos, grass.Hide);
            }
            _stepCor = ChineseCharacterUtility.StartCor(RefSObject, StepToMakeJuice(grass));

            // A count of 1 means the first grass has arrived, so the horse leaves its dragging
            // pose.
            if (_stepCount == 1)
            {
                _horse.SetIsDragGrass(false);
            }

            // After the sixth grass on TV, the cursor is hidden and all grass buttons are removed.
            if (_isTV && _stepCount >= grassList.Length)
            {
                RemoteControlManager.IsShowCursor = false;
                UnbindTVButton();
            }
        }

        /// <summary>
        /// Keeps the juice effect from being restarted while an earlier step is still playing it.
        /// </summary>
        private bool _isJuicePlaying;
        
        IEnumerator StepToMakeJuice(DragGrassItem grass)
        {
            //等待马儿发出尖叫后再和木桩交互
            if (_isTV)
            {
                yield return Coro.Wait(0.3f);
            }
            else if(_cam.WorldToScreenPoint(grass.DragTrans.position).y - _cam.WorldToScreenPoint(StepToolAnim.transform.position + Vector3.up * 1.5f).y > 0)
            {
                yield return Coro.Wait(0.3f);
            }

            while (!_isDoneScream)
            {
                yield return null;
            }
            
            var isReuseInteraction = false;
            //检测是否为交互复用，如果是复用状态则无需播放教学语音，而是播放交互语音
            var proxy = AppCore.Facade.GetProxy<InteractionStepProxy>("InteractionStepProxy");
            if (proxy.CheckIsReuseInteraction(_character))
                isReuseInteraction = true;

            //去播放不同的工具砸击
            if (_stepCount < 3)
            {
                _horse.PlayStep();
                StepToolAnim.SetTrigger("Step");
                if (!isReuseInteraction)
                {
                    Voice.Play(@"z_0x9a6c.seg/audio/voice/vxzma004.ogg");
                    AppCore.Facade.SendNotification("interactionstepcmds_interaction_character_feedback");
                }
                else
                {
                    AppCore.Facade.SendNotification("interactionstepcmds_play_interaction_character");
                }
            }
            else if (_stepCount < 5)
            {
                _horse.PlayStep1();
                StepToolAnim.SetTrigger("Step1");
                if (!isReuseInteraction)
                {
                    Voice.Play(@"z_0x9a6c.seg/audio/voice/vxzma005.ogg");
                    AppCore.Facade.SendNotification("interactionstepcmds_interaction_character_feedback");
                }
                else
                {
                    AppCore.Facade.SendNotification("interactionstepcmds_play_interaction_character");
                }
            }
            else
            {
                _horse.PlayStep2();
                StepToolAnim.SetTrigger("Step2");
                if (!isReuseInteraction)
                {
                    Voice.Play(@"z_0x9a6c.seg/audio/voice/vxzma006.ogg");
                    AppCore.Facade.SendNotification("interactionstepcmds_interaction_character_feedback");
                }
                else
                {
                    AppCore.Facade.SendNotification("interactionstepcmds_play_interaction_character");
                }
            }

            if (!_isJuicePlaying)
            {
                _isJuicePlaying = true;
                EffectManager.PlayHolders("青草酱", JuiceEffect);
            }
            
            yield return Coro.Wait(0.5f);
            if (!JuiceRenderer.gameObject.activeSelf)
                JuiceRenderer.gameObject.SetActive(true);
            
            // The surface wave is switched on only with the first grass; Start leaves it at 0.
            if (_stepCount == 1)
            {
                _juiceMat.SetFloat("_amplitude", 0.007f);
            }
            
            _juiceTween?.Kill();
            var index = _stepCount;
            // Clamps the index so a count past 6 still uses the last level. Example: count 3
            // tweens _high from its current value to -0.11 over 2 s.
            if (index >= juiceHights.Length)
                index = juiceHights.Length - 1;
            _juiceTween =
                DOTween.To(() => _juiceMat.GetFloat("_high"), (x) => { _juiceMat.SetFloat("_high", x); },
                        juiceHights[index], 2f)
                    .SetEase(Ease.Linear).SetLink(JuiceRenderer.gameObject);
            // This wait matches the 2 s tween, so the effect stops once the level has settled.
            yield return Coro.Wait(2f);
            EffectManager.StopHolders("青草酱", JuiceEffect);
            _isJuicePlaying = false;
            
            //特效持续时间大约2秒后隐藏特效
            if (_stepCount >= grassList.Length)
            {
                if (_isTV)
                {
                    RemoteControlManager.IsShowCursor = false;
                }
                yield return Coro.Wait(1f);
                
                JuiceEffect.gameObject.SetActive(false);
                if (_waitToGuide != null)
                {
                    ChineseCharacterUtility.RemoveCor(_waitToGuide);
                }
                Finish();
            }
        }

        /// <summary>
        /// Clears the callback after calling it, so a second call does nothing.
        /// </summary>
        void Finish()
        {
            _finish?.Invoke();
            _finish = null;
        }

        // 展示青草酱
        public void ShowBottle()
        {
            // Parenting keeps the world pose, and the 0.4 s tweens then bring the local position
            // and rotation to zero and the scale to one, so the bottle settles at ShowPoint.
            GrassJuiceBottle.SetParent(ShowPoint);
            //开始展示
            Audio.Sound.Play(@"z_0x9a6c.seg/audio/sound/sfxcgxzma01208.ogg");
            
            EffectManager.PlayHolders("通用展示特效",GrassJuiceBottle.gameObject);    
            
            GrassJuiceBottle.DOLocalMove(Vector3.zero, 0.4f).SetLink(GrassJuiceBottle.gameObject);
            GrassJuiceBottle.DOLocalRotate(Vector3.zero, 0.4f).SetLink(GrassJuiceBottle.gameObject);
            GrassJuiceBottle.DOScale(Vector3.one, 0.4f).SetLink(GrassJuiceBottle.gameObject);
        }

        public void HideBottle()
        {
            GrassJuiceBottle.gameObject.SetActive(false);
        }

        private IEnumerator WaitToShowGuide()
        {
            yield return Coro.Wait(5f);
            ShowGuide();
        }

        /// <summary>
        /// Converts the current grass and the horse from scene-camera screen points into UI-camera
        /// world points for the drag guide, then plays the guide voice; nothing happens on TV.
        /// </summary>
        void ShowGuide()
        {
            if (_isTV)
                return;
            
            var pos = AppCore.UI.uiCamera.ScreenToWorldPoint(_cam.WorldToScreenPoint(grassList[_stepCount].DragTrans.position));
            var tgtPos = AppCore.UI.uiCamera.ScreenToWorldPoint(_cam.WorldToScreenPoint(_horse.Horse.position));
            AppCore.Facade.SendNotification("guidecmds_show_drag_guide",new object[]{pos,tgtPos,true});
            _info = Audio.Voice.Play(@"z_0x9a6c.seg/audio/voice/vxzma003.ogg");
        }

        void HideGuide()
        {
            AppCore.Facade.SendNotification("guidecmds_hide_guide");
            _info?.Stop(false, true);
        }

        /// <summary>
        /// Stops every coroutine tied to this object, including a pending finish, and removes the
        /// TV buttons.
        /// </summary>
        protected override void OnDispose()
        {
            base.OnDispose();
            ChineseCharacterUtility.RemoveAllCor(RefSObject);
            
            UnbindTVButton();
        }
        
        /// <summary>
        /// Adds the grass as a remote-control button and makes it the default selection.
        /// </summary>
        private void BindTVButton(GameObject obj)
        {
            if (!_isTV)
                return;
            _isBindTVButton = true;
            AppCore.Facade.SendNotification("tvremotecontrollercmds_add_button", new object[] { TVRemoteProxy.DefaultManifestName, obj });
            SetDefaultButton(obj);
        }
        
        /// <summary>
        /// Removes all six grasses at once, whichever of them are still registered.
        /// </summary>
        private void UnbindTVButton()
        {
            if (!_isTV || !_isBindTVButton) return;

            _isBindTVButton = false;
            var l = new List<GameObject>();
            for (var i = 0; i < grassList.Length; i++)
            {
                l.Add(grassList[i].gameObject);
            }
            AppCore.Facade.SendNotification("tvremotecontrollercmds_remove_buttons", new object[] { TVRemoteProxy.DefaultManifestName, l.ToArray() });
        }

        /// <summary>
        /// Removes one grass and leaves _isBindTVButton set, so a later remove-all still runs.
        /// </summary>
        private void UnbindTVButton(GameObject itemObj)
        {
            if (!_isTV || !_isBindTVButton) return;
            
            AppCore.Facade.SendNotification("tvremotecontrollercmds_remove_button", new object[] { TVRemoteProxy.DefaultManifestName, itemObj });
        }
        
        private void SetDefaultButton(GameObject itemObj)
        {
            if (!_isTV)
                return;
            AppCore.Facade.SendNotification("tvremotecontrollercmds_set_default_item",new object[]{TVRemoteProxy.DefaultManifestName, itemObj});
        }
    }
}
