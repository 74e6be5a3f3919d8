/*
 * Runs the slingshot round. A looping tween raises caterpillars in turn, the player or the TV
 * confirm button shoots them, and the callback given to each caterpillar moves progress through
 * the two stages in datas. Init plays an intro voice, then inits the slingshot, starts the raise
 * loop and an audio hint whose callback polls for a raised caterpillar and shows a tap guide on
 * it. CheckGameFinish counts the callbacks; after the last stage it hides the slingshot, plays the
 * celebration and calls GameFinish. The counters and the _chooseT tween are shared by these paths.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Babybus.Evo.RemoteControl;
using DG.Tweening;
using TMPro;
using ILRuntime.Redstone;
using UnityEngine;
using UnityEngine.EventSystems;
using XPI;
using App.Main;
using static Hotfix.Audio;


namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x51e1
{
    public class Normal_GameTick : GameTickBase
    {
        public Camera UICam { get; private set; }

        public SlingShotController_033 slingShotCtrl;
        public CaterpillarController_037[] caterpillarCtrls;

        private AudioHintManagerWidget _audioHintManager;
        private bool _isTv;

        /// <summary>
        /// The looping sequence built by ChooseCaterpillar; Check pauses it, CheckGameFinish
        /// resumes it, and it is killed when the round ends.
        /// </summary>
        private Tween _chooseT;

        /// <summary>
        /// The handle of the latest Check coroutine, kept so CheckGameFinish can stop it.
        /// </summary>
        private ILRSCoroutine.CoroutineID _checkCor;

        private Data _currentData;
        /// <summary>
        /// _currentPro indexes the current stage in datas, and _currentNum counts callbacks within
        /// that stage.
        /// </summary>
        private int _currentPro;
        private int _currentNum;
        /// <summary>
        /// The index of the caterpillar raised last, which keeps the same one from being chosen
        /// twice in a row; it starts at 0.
        /// </summary>
        private int _tempAnimNum;
        private int _lastNum = -1;

        public Data[] datas;

        protected Normal_GameTick(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            UICam = AppCore.UI.uiCamera;
        }

        protected override void Initialize()
        {
            base.Initialize();
            _audioHintManager = this.AddWidget<AudioHintManagerWidget>(transform);
            // The stage table: stage 0 needs 2 callbacks, with 2 s between raises and 2 s up time;
            // stage 1 needs 4, with 1.3 s and 1.5 s.
            datas = new Data[]
            {
                new Data() {downTime = 2f, num = 2, upTime = 2f},
                new Data() {downTime = 1.3f, num = 4, upTime = 1.5f},
            };
            // Builds the character effect under the parent's 字特效 child, and LoadCharacterEffect
            // then hides that child.
            LoadCharacterEffect("凡", transform.parent.Find("字特效"));
        }

        public override void Init(Action finishCallBack)
        {
            // Cached before base.Init; the same flag later decides whether the remote button is
            // bound and unbound.
            _isTv = ChineseCharacterUtility.IsTV();
            base.Init(finishCallBack);

            // One ShotData instance is shared by every caterpillar and the slingshot, so they all
            // see the same shot state.
            ShotData data = new ShotData();
            data.Init();

            _currentData = datas[_currentPro];
            for (int i = 0; i < caterpillarCtrls.Length; i++)
            {
                caterpillarCtrls[i].Init(data, CheckGameFinish);
            }

            // Caterpillar 1 plays its effect while the intro voice plays, so the array needs at
            // least two entries.
            caterpillarCtrls[1].ShowSomeEffectByScript();

            // The timing chain: after the intro voice ends, the slingshot inits and shows its
            // first piece 0.2 s later. A further 0.2 s on, the raise loop and the vxzfan002
            // guidance start. Then 1.5 s later taps are enabled and the vxzfan003 hint starts,
            // with Finger as its callback.
            ChineseCharacterUtility.Invoke(RefSObject, () =>
            {
                caterpillarCtrls[1].StopEffect();
                slingShotCtrl.Init(data, true, 0.2f);
                ChineseCharacterUtility.Invoke(RefSObject, 0.2f, () =>
                {
                    ChooseCaterpillar();
                    Guidance(true, "z_0x51e1.seg/audio/voice/vxzfan002.ogg");
                    var len = Audio.Voice.Play("z_0x51e1.seg/audio/voice/vxzfan002.ogg", false).Length;
                    ChineseCharacterUtility.Invoke(RefSObject, () =>
                    {
                        slingShotCtrl.canClick = true;
                        _audioHintManager.StopHint(false);
                        _audioHintManager.SetHintCallback(Finger, false);
                        _audioHintManager.StartHint("z_0x51e1.seg/audio/voice/vxzfan003.ogg", 0f);
                        if (_isTv)
                        {
                            BindTvButton();
                        }
                    }, 1.5f);
                });
            }, Audio.Voice.Play("z_0x51e1.seg/audio/voice/vxzfan001.ogg", false).Length);
        }

        /// <summary>
        /// Example: in stage 0 (num 2) the second call sets _currentPro to 1, resets _currentNum
        /// and switches to datas[1]. Four more calls bring _currentPro to 2, which equals
        /// datas.Length, and the round ends. That is six calls in all.
        /// </summary>
        void CheckGameFinish()
        {
            if (_checkCor != null)
            {
                ChineseCharacterUtility.RemoveCor(_checkCor);
            }

            StopGuidance();
            // Resumes the raise loop that Check paused while the tap guide was shown.
            _chooseT.PlayForward();
            Log.Info("开始计时引导");
            _audioHintManager.StopHint(false);
            _audioHintManager.StartHint("z_0x51e1.seg/audio/voice/vxzfan003.ogg");
            _currentNum++;
            if ( _currentNum == _currentData.num)
            {
                _currentPro ++;
                if ( _currentPro == datas.Length )
                {
                    if (_isTv)
                    {
                        UnBindTvButton();
                    }
                    _audioHintManager.StopHint(false);
                    StopGuidance();
                    slingShotCtrl.canClick = false;
                    // The slingshot slides to world y -2 over 0.5 s. Then 1.8 s later the finish
                    // effect and Happy triggers fire, and GameFinish runs 0.5 s after the
                    // vxzfan004 voice ends.
                    slingShotCtrl.transform.DOMoveY(-2f, 0.5f).SetLink(slingShotCtrl.gameObject);
                    ChineseCharacterUtility.Invoke(RefSObject, 1.8f, () =>
                    {
                        AppCore.Facade.SendNotification("characterlearningcmds_show_finish_effect");
                        foreach (var i in caterpillarCtrls)
                        {
                            i.Anim.SetTrigger("Happy");
                        }
                        ChineseCharacterUtility.Invoke(RefSObject, () =>
                        {
                            for (int i = 0; i < caterpillarCtrls.Length; i++)
                            {
                                caterpillarCtrls[i].Dis();
                            }
                            GameFinish();
                        }, Audio.Voice.Play("z_0x51e1.seg/audio/voice/vxzfan004.ogg", false).Length + 0.5f);
                    });
                    // Stops further raises at once while the delayed finish runs, and the return
                    // skips the stage reset below.
                    _chooseT?.Kill();
                    return;
                }
                _currentNum = 0;
                _currentData = datas[_currentPro];
            }
        }

        /// <summary>
        /// The hint callback; every call starts a new Check and overwrites the stored handle.
        /// </summary>
        public override void Finger()
        {
            base.Finger();
            _checkCor = ChineseCharacterUtility.StartCor(RefSObject, Check());
        }
        

        /// <summary>
        /// Polls at the end of each frame until some caterpillar reports State 1. It then pauses
        /// the loop, stops that caterpillar and shows a click guide 1 unit right of it and 0.5 up.
        /// If no caterpillar is up, it keeps polling.
        /// </summary>
        private IEnumerator Check()
        {
            bool check = true;
            while (check)
            {
                yield return new WaitForEndOfFrame();
                for (int i = 0; i < caterpillarCtrls.Length; i++)
                {
                    if (caterpillarCtrls[i].State == 1)
                    {
                        check = false;
                        _chooseT.Pause();
                        caterpillarCtrls[i].Stop();
                        Vector3 pos = Vector3.zero;
                        
                        pos = caterpillarCtrls[i].transform.position + new Vector3(1f, 0.5f, 0);
                        AppCore.Facade.SendNotification("guidecmds_show_click_guide", pos);
                        break;
                    }
                }
            }
        }

        void ChooseCaterpillar()
        {
            _chooseT?.Kill();
            // Each tick raises the first caterpillar whose State is 0 and that is not the last one
            // raised; if none qualifies, the tick raises nothing. Example: all idle with
            // _tempAnimNum 0 picks index 1.
            _chooseT = DOTween.Sequence().SetLink(gameObject).AppendCallback(() =>
            {
                for (int i = 0; i < caterpillarCtrls.Length; i++)
                {
                    if (caterpillarCtrls[i].State == 0 && _tempAnimNum != i)
                    {
                        _tempAnimNum = i;
                        caterpillarCtrls[i].TickAnim(_currentData.upTime);
                        return;
                    }
                }
            }).AppendInterval(_currentData.downTime).SetLoops(-1);

        }

        [Serializable]
        public struct Data
        {
            public float downTime;
            public float upTime;
            public int num;
        }

        void LoadCharacterEffect(string character, Transform pos)
        {
            // Loads the prefab synchronously through Result and instantiates it under the given
            // transform.
            GameObject effect = UnityEngine.Object.Instantiate(AppCore.Res.Load<GameObject>("_segment#interaction/prefab/charactereffect.prefab").Result, pos.transform);
            var wg = this.AddWidget<CharacterEffectWidget>(effect.transform);
            wg.GetCharacterEffect(character, CharacterEffectType.叠字);
            wg.SetFaceColor(ColorType.白色);
            wg.SetOutLineColor(ColorType.蓝色);
            pos.gameObject.SetActive(false);
        }

        #region TV

        private void BindTvButton()
        {
            // Bound once in Init when on TV; unbound at round end and in OnDispose.
            RemoteControlManager.Caster.Add("HandlePress", OnPressEnter);
        }

        private void OnPressEnter(object o)
        {
            // Presses count only while the default remote manifest is active.
            if (RemoteControlManager.CurrentManifest.key != TVRemoteProxy.DefaultManifestName) return;
            if ((RemoteControlButton) o == RemoteControlButton.Confirm)
            {
                // Confirm shoots the first caterpillar with State 1 and passes its index, so the
                // slingshot uses a fixed angle for indices 0 and 1.
                for (int i = 0; i < caterpillarCtrls.Length; i++)
                {
                    if (caterpillarCtrls[i].State == 1)
                    {
                        slingShotCtrl.Shot(caterpillarCtrls[i], i);
                        _lastNum = i;
                        return;
                    }
                }
            }
        }

        private void UnBindTvButton()
        {
            RemoteControlManager.Caster.Remove("HandlePress", OnPressEnter);
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            if (_isTv)
            {
                UnBindTvButton();
            }
        }

        #endregion
    }
}
