/*
 * Runs a duck-care mini-game in which each duck is taken in turn to either the feed tub or the
 * bath tub. The expected call order is DataInit (quota counters and hint manager), SetData
 * (ducks), PrePareSetTarget (random tub per duck) and then Init(finishPart). Init pops in both
 * tubs, plays the intro voice and then calls SetDuckTarget. SetDuckTarget raises progressNum and
 * is passed to each duck's DragInit as its finish callback, so each finished duck starts the next
 * one. When progressNum reaches targetNum, it waits for a duck that has not finished bathing,
 * plays the happy animation and calls finishPart. Hand and voice hints guide each duck, and on TV
 * the remote's Enter key moves the duck automatically.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using static XPI.Aud;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x53ea
{
    public class TakeCareDuckController_040 : BaseWidgetWithSObject
    {
        /// <summary>
        /// Indexed by progressNum - 1; with targetNum 4, ducks 0 to 2 are handled one by one, and
        /// the fourth step ends the game.
        /// </summary>
        public DuckController_040[] duckCtrls;
        public GameObject Bath { get; private set; }
        public GameObject Eat { get; private set; }
        /// <summary>
        /// Runs in parallel with targetDuckNum: tub name and how many ducks that tub should get
        /// (feed tub 2, bath tub 1).
        /// </summary>
        public string[] target = { "饲料盆", "沐浴盆" };
        public int[] targetDuckNum = { 2, 1 };
        public int targetNum = 4;
        /// <summary>
        /// Counts finished steps. It is raised at the start of each SetDuckTarget call, so it is 1
        /// while the first duck is active.
        /// </summary>
        public int progressNum = 0;
        /// <summary>
        /// 0 means the feed tub and 1 means the bath tub; Finger uses it to choose the end point of
        /// the drag guide.
        /// </summary>
        private int _tempTarget = 0;
        private Dictionary<string, int> _data;
        private Action _finishPart;
        private string _guidanceKey;
        /// <summary>
        /// Set after the first feed-tub duck, so later feed ducks get the vxzzhi010 guidance voice
        /// instead of vxzzhi004.
        /// </summary>
        private bool _isStupidPara;
        private Camera _sceneCamera;
        private AudioHintManagerWidget _audioHintManager;

        private bool _isTv = false;
        private bool _isBindTv = false;
        /// <summary>
        /// On TV, blocks a second auto-move while a duck is already moving; it is reset for each
        /// new duck.
        /// </summary>
        private bool _isMoving = false;

        protected TakeCareDuckController_040(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Bath = BaseView.FindObject("沐浴盆", transform);
            Eat = BaseView.FindObject("饲料盆", transform);
        }

        //初始哈
        public void DataInit()
        {
            _data = new Dictionary<string, int>();
            _audioHintManager = AddWidget<AudioHintManagerWidget>(transform);
            // A length mismatch is only logged; PrePareSetTarget still indexes both arrays at 0
            // and 1.
            if (target.Length != targetDuckNum.Length)
            {
                XPI.Log.Info("data length maybe not matching");
            }

            for (int i = 0; i < target.Length; i++)
            {
                // Starts every tub's assigned-duck count at 0; a duplicate tub name in target
                // would make Add throw.
                _data.Add(target[i], 0);
            }
        }

        public void SetData(DuckController_040[] duckCtrl)
        {
            duckCtrls = duckCtrl;
        }

        public void Init(Action finishPart)
        {
            _isTv = ChineseCharacterUtility.IsTV();
            _sceneCamera = AppCore.Facade.GetProxy<SceneCameraProxy>(nameof(SceneCameraProxy)).SceneCamera;
            gameObject.SetActive(true);

            // The bath tub scales in first, and the feed tub starts only when that 0.3s tween
            // completes.
            Bath.transform.DOScale(1, 0.3f).SetEase(Ease.OutBack).SetLink(Bath.gameObject).OnComplete(() =>
            {
                Eat.transform.DOScale(1, 0.3f).SetEase(Ease.OutBack).SetLink(Eat.gameObject);
            });
            _finishPart = finishPart;
            // The first SetDuckTarget call waits for the length of the intro voice.
            ChineseCharacterUtility.Invoke(RefSObject,
                Audio.Voice.Play("z_0x53ea.seg/audio/voice/vxzzhi003.ogg").Length, SetDuckTarget);
        }
        
        private void SetDuckTarget()
        {
            // Each step first clears the previous duck's hints and remote binding; they are set up
            // again below for the new duck.
            StopGuidance();
            var time = 0f;
            UnBindTvButton();
            progressNum++;
            // No voice for the first duck (time stays 0). From the second call on, the key is
            // built as 5 + progressNum: step 2 plays vxzzhi007, 3 plays 008 and 4 plays 009.
            if (progressNum > 1)
            {
                time = Audio.Voice.Play("z_0x53ea.seg/audio/voice/vxzzhi00" + (5 + progressNum) + ".ogg").Length;
            }
            
            
            ChineseCharacterUtility.Invoke(RefSObject, time, () =>
            {
                if (progressNum == targetNum)
                {
                    // Stops this looping sound by key, if it is playing, before the final wait.
                    Audio.Sound.GetInfo("z_0x53ea.seg/audio/sound/sfxcgxzzhi15212.ogg")?.Stop();
                    DuckController_040 duckCtrl = null;
                    // Picks the first duck whose bath is not over; if there is none, duckCtrl
                    // stays null and WaitBathDuck skips its wait.
                    for (int i = 0; i < duckCtrls.Length; i++)
                    {
                        if (!duckCtrls[i].isBathOver)
                        {
                            duckCtrl = duckCtrls[i];
                            break;
                        }
                    }
                    ChineseCharacterUtility.StartCor(RefSObject, WaitBathDuck(duckCtrl));
                }
                else
                {
                    GameObject target = null;
                    // A duck whose Target is neither tub name leaves target null and keeps the
                    // previous guidance key.
                    switch (duckCtrls[progressNum - 1].Target)
                    {
                        case "饲料盆":
                            _tempTarget = 0;
                            _guidanceKey = "z_0x53ea.seg/audio/voice/vxzzhi004.ogg";
                            if (_isStupidPara)
                            {
                                _guidanceKey = "z_0x53ea.seg/audio/voice/vxzzhi010.ogg";
                            }
                            _isStupidPara = true;
                            target = BaseView.FindObject("饲料盆", transform);
                            break;
                        case "沐浴盆":
                            _tempTarget = 1;
                            _guidanceKey = "z_0x53ea.seg/audio/voice/vxzzhi005.ogg";
                            target = BaseView.FindObject("沐浴盆", transform);
                            break;
                    }
                    duckCtrls[progressNum-1].SetTargetGameObject(target);
                    Guidance(true);
                    BindTvButton();
                    // Clears the TV move lock so the Enter key can move the new duck.
                    if (_isTv)
                    {
                        _isMoving = false;
                    }
                    
                    // SetDuckTarget is the duck's finish callback, which chains to the next duck;
                    // press and release pause and resume the hints.
                    duckCtrls[progressNum - 1].DragInit(
                        SetDuckTarget, DownCallBack,UpCallBack);

                    // On TV, the duck's drag-up action also sets the move lock and moves it to its
                    // tub.
                    duckCtrls[progressNum - 1].SetTvDragUp(() =>
                    {
                        _isMoving = true;
                        duckCtrls[progressNum-1].AutoMoveToTarget();
                    });
                }
            });
        }

        public void PrePareSetTarget()
        {
            for (int i = 0; i < duckCtrls.Length; i++)
            {
                // Picks a tub at random, then overrides the choice when a quota is full. If the
                // feed tub already has 2 ducks, the bath tub is chosen; if the bath tub already
                // has 1, the feed tub is chosen. The second check wins, so once both are full,
                // extra ducks go to the feed tub beyond its quota.
                int tempINt = UnityEngine.Random.Range(0, targetDuckNum.Length);
                if (_data[target[0]] == targetDuckNum[0])
                {
                    tempINt = 1;
                }

                if (_data[target[1]] == targetDuckNum[1])
                {
                    tempINt = 0;
                }

                string key = target[tempINt];
                // Always true after DataInit, since both tub names were added there.
                if (_data.ContainsKey(key))
                {
                    _data[key]++;
                }

                duckCtrls[i].SetTarget(key);
            }
        }
        
        
        /// <summary>
        /// Polls at the end of each frame until the duck finishes bathing; a null duck skips the
        /// wait.
        /// </summary>
        private IEnumerator WaitBathDuck(DuckController_040 duck)
        {
            while (duck != null && !duck.isBathOver)
            {
                yield return new WaitForEndOfFrame();
            }

            for (int i = 0; i < duckCtrls.Length; i++)
            {
                duckCtrls[i].PlayHappy();
            }

            Audio.Sound.Play("z_0x53ea.seg/audio/sound/sfxcgxzzhi15211.ogg",
                PlayPolicy.Single);
            // After 1 second, stops the celebration sound, returns all ducks to idle and reports
            // the part as finished.
            ChineseCharacterUtility.Invoke(RefSObject, 1, () =>
            {
                Audio.Sound.GetInfo("z_0x53ea.seg/audio/sound/sfxcgxzzhi15211.ogg")?.Stop();
                for (int i = 0; i < duckCtrls.Length; i++)
                {
                    duckCtrls[i].PlayIdle();
                }

                _finishPart?.Invoke();
            });
        }


        public void SetDuckDis()
        {
            for (int i = 0; i < duckCtrls.Length; i++)
            {
                duckCtrls[i].SetDis();
            }
        }

        //按下回调，stop引导
        private void DownCallBack()
        {
            StopGuidance();
        }

        //抬起回调，开启引导
        private void UpCallBack()
        {
            Guidance();
        }
        
        //引导开启，语音，动画
        private void Guidance(bool isFirst = false)
        {
            if (isFirst)
            {
                Audio.Voice.Play(_guidanceKey);
                Finger();
                _audioHintManager.StartHint(_guidanceKey, 0);
                _audioHintManager.SetHintCallback(Finger);
            }
            else
            {
                _audioHintManager.StartHint();
            }
        }

        private void Finger()
        {
            if (_isTv)
            {
                // On TV, shows a click guide just above and to the left of the active duck;
                // otherwise shows a drag guide from the duck to its tub.
                Vector3 pos = ExchangePos(duckCtrls[progressNum - 1].transform.position+new Vector3(-0.2f,0.5f,0));
                AppCore. Facade.SendNotification("guidecmds_show_click_guide", pos, true);
            }
            else
            {
                Vector3 pos = ExchangePos(duckCtrls[progressNum - 1].transform.position);
                Vector3 targetPos = _tempTarget == 0 ? Eat.transform.position : Bath.transform.position;
                Vector3 targetPos2 = ExchangePos(targetPos);
                AppCore.Facade.SendNotification("guidecmds_show_drag_guide", pos, targetPos2, true);
            }
            
        }
        
        private Vector3 ExchangePos(Vector3 pos)
        {
            // Projects a world point to the screen with the scene camera, then back to world space
            // with the UI camera, so the guide lines up on the UI layer.
            return AppCore.UI.uiCamera.ScreenToWorldPoint(_sceneCamera.WorldToScreenPoint(pos));
        }
        
        //停止引导
        private void StopGuidance()
        {
            _audioHintManager.StopHint();
            AppCore.Facade.SendNotification("guidecmds_hide_guide");
        }

        private void BindTvButton()
        {
            // _isBindTv stops the same handler from being added twice.
            if (_isTv && !_isBindTv) 
            {
                _isBindTv = true; 
                Babybus.Evo.RemoteControl.RemoteControlManager.Caster.Add("HandlePress", OnEnterButtonPress); 
            } 
        }

        private void UnBindTvButton()
        {
            if (_isBindTv)
            {
                Babybus.Evo.RemoteControl.RemoteControlManager.Caster.Remove("HandlePress", OnEnterButtonPress); 
                _isBindTv = false;
            }
        }
        
        private void OnEnterButtonPress(object buttonObject)
        {
            // Enter is handled only while the remote uses the default manifest.
            if (Babybus.Evo.RemoteControl.RemoteControlManager.CurrentManifest.key != TVRemoteProxy.DefaultManifestName) 
                return; 
            if ((Babybus.Evo.RemoteControl.RemoteControlButton)buttonObject == Babybus.Evo.RemoteControl.RemoteControlButton.Enter)
            {
                OnPressClick();
            }
        }

        private void OnPressClick()
        {
            StopGuidance();
            // The hard-coded 4 matches targetNum's default, so Enter does nothing on the final
            // step; _isMoving blocks repeated moves of the same duck.
            if (progressNum < 4)
            {
                if(_isMoving) return;
                _isMoving = true; 
                duckCtrls[progressNum-1].AutoMoveToTarget();
            }
        }
        
        protected override void OnDispose()
        {
            base.OnDispose();
            // Removes the remote handler so it is not left registered after dispose.
            if (_isTv)
            {
                UnBindTvButton();
            }
        }

        /// <summary>
        /// Empty method; calling it has no effect.
        /// </summary>
        public void FindOutside(Transform outParent) { }
    }
}
