/*
 * Runs a three-stage slingshot mini-game. Init resets state and calls Instance, which clones the
 * template sprite once for each landing point of the current stage and jumps each clone into
 * place. Every clone is given CheckGameFinish as its callback. That method counts hits against the
 * stage's hitNum, advances _progressNum and respawns, and after the last stage it plays a closing
 * voice and invokes the callback passed to Init. The first sprite to land plays a one-time spoken
 * intro, after which the slingshot accepts clicks and FingerGuidance points at a random active
 * sprite. On TV the remote's Enter key shoots at the next unclicked sprite instead.
 */
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5df2
{
    #region Module
    using System;
    using System.Collections.Generic;
    using DG.Tweening;
    using ILRuntime.Redstone;
    using UnityEngine;
    #endregion

    public class Already_GameTick : BaseWidgetWithSObject
    {
        #region Serialize

        /// <summary>
        /// Per-stage rule: progress is the stage index and hitNum is the number of hits that ends
        /// the stage. Initialize overwrites any serialized values with three fixed entries.
        /// </summary>
        public Data[] datas;
        [Serializable]
        public struct Data
        {
            public int progress;
            public int hitNum;
        }

        public SlingShotController_033 slingCtrl;

        public Transform InstanceTrans { get; private set; }
        public GameObject GuidanceSprite { get; private set; }

        /// <summary>
        /// Holds one entry per stage with the landing points for that stage's sprites. Initialize
        /// fills it from the first three children of the 精灵位置 node.
        /// </summary>
        public Instrans[] targetTrans;
        [Serializable]
        public struct Instrans
        {
            public Transform[] targetTrans;
        }
        #endregion


        #region Field

        public GameObject DisEffect { get; private set; }

        #region 内部数据

        /// <summary>
        /// True while a finger guide is shown, so FingerGuidance returns early. Each hit clears it,
        /// and the final hit sets it for good.
        /// </summary>
        private bool _isShowGuide;
        private bool _isTv;

        /// <summary>
        /// The sprite the finger guide currently points at, or null once that sprite has been hit.
        /// </summary>
        private SpriteController_033 _tempSprite;
        /// <summary>
        /// Controllers of the sprites spawned for the current stage; Instance clears it before each
        /// spawn.
        /// </summary>
        private List<SpriteController_033> _tempSpriteTrans;
        private int _progressNum;
        private int _hitNum;
        private Data _data;
        /// <summary>
        /// True until the first sprite lands. That landing plays the intro and enables shooting;
        /// later landings only start the sprite moving.
        /// </summary>
        bool _isNeedGuidance = true;
        AudioHintManagerWidget _audioHintManager;

        private SpriteController_033 _guidanceSpriteControl;

        /// <summary>
        /// Handle of the most recent 0.3 s hide delay started by CheckGameFinish, so that OnDispose
        /// can cancel it.
        /// </summary>
        private ITimeHandler _waitToBindTvButton;
        private ITimeHandler _bindTvButtonDelay;

        private System.Action _finishCallBack;

        #endregion

        #endregion

        #region function

        /// <summary>
        /// 构造器
        /// </summary>
        /// <param name="transform"></param>
        protected Already_GameTick(Transform transform)
            : base(transform)
        {
        }

        /// <summary>
        /// 初始化UI查找
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
            InstanceTrans = BaseView.FindObject("精灵位置/初始生成位置", transform).transform;
            GuidanceSprite = BaseView.FindObject("精灵s/精灵", transform);
            DisEffect = BaseView.FindObject("出现特效", transform);
        }

        /// <summary>
        /// 初始化
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();

            // Stage 0 ends after 1 hit and stages 1 and 2 after 3 hits each, so the game takes 7
            // hits in all.
            datas = new Data[3];
            datas[0] = new Data() { progress = 0, hitNum = 1 };
            datas[1] = new Data() { progress = 1, hitNum = 3 };
            datas[2] = new Data() { progress = 2, hitNum = 3 };

            // The sling gets a back-reference so that its raycast hits can be resolved to sprite
            // controllers through FindItem.
            slingCtrl = AddWidget<SlingShotController_033>(BaseView.FindObject("弹弓", transform).transform);
            slingCtrl.already_GameTick = this;


            targetTrans = new Instrans[3];
            Transform group = BaseView.FindObject("精灵位置", transform).transform;
            for (int i = 0; i < 3; i++)
            {
                // Child i's own children are the landing points for stage i, so a stage spawns as
                // many sprites as that child has children.
                Transform trans = group.GetChild(i);
                Transform[] instracsValue = new Transform[trans.childCount];
                for (int j = 0; j < trans.childCount; j++)
                {
                    instracsValue[j] = trans.GetChild(j);
                }

                targetTrans[i].targetTrans = instracsValue;
            }
            _audioHintManager = AddWidget<AudioHintManagerWidget>(transform);

            AppCore.UI.Show(UIs.WndNormalBar);

            AppCore.Facade.SendNotification("interactionstepcmds_init_progress_bar", new Vector3(-717f, 54, 0), "z_0x5df2.seg/texture/icon.png", 7, false, 0.8f);
            AppCore.Facade.SendNotification("interactionstepcmds_show_progress_bar");
        }
        /// <summary>
        /// Must follow Initialize, which builds datas, targetTrans and slingCtrl. Starts at stage
        /// 0, gives the slingshot a fresh ShotData without the delayed-candy option, keeps it
        /// disabled until the first sprite lands, and stores fk to call when every stage is done.
        /// </summary>
        public void Init(Action fk)
        {
            _isTv = ChineseCharacterUtility.IsTV();
            _tempSpriteTrans = new List<SpriteController_033>();
            _data = datas[0];
            ShotData data = new ShotData();
            data.Init();
            slingCtrl.Init(data, false);
            slingCtrl.enabled = false;
            _finishCallBack = fk;
            GameBegin();
        }

        /// <summary>
        /// Called through each sprite's Init callback. It first sends one progress-bar increment
        /// per hit, then settles the finger-guide target and restarts the audio hint.
        /// </summary>
        private void CheckGameFinish(SpriteController_033 hitSprite)
        {
            AppCore.Facade.SendNotification("interactionstepcmds_upprecent_progress_bar");
            // If the hit sprite is the guided one, it is forgotten. Otherwise the guided sprite
            // gets ContinueStopMove(true), the counterpart of the false call in FingerGuidance.
            if (hitSprite == _tempSprite)
            {
                _tempSprite = null;
            }
            else if (_tempSprite != null)
                _tempSprite.ContinueStopMove(true);
            _isShowGuide = false;
            _audioHintManager.StopHint();
            _audioHintManager.StartHint();
            _hitNum++;
            // Example: in stage 0 the first hit makes _hitNum 1, which equals hitNum 1.
            // _progressNum becomes 1, which is not 3, so stage 1 loads. After three more hits in
            // stage 2, _progressNum reaches 3, equal to datas.Length, and the game ends.
            if (_hitNum == _data.hitNum)
            {
                _progressNum++;

                if (_progressNum == datas.Length)
                {
                    // Setting _isShowGuide and clearing the hint callback stop FingerGuidance from
                    // pointing at sprites once the game is over.
                    _isShowGuide = true;
                    AppCore.Facade.SendNotification("guidecmds_hide_guide");
                    _audioHintManager.StartHint();
                    _audioHintManager.SetHintCallback(null);
                    _audioHintManager.StopHint();
                    hitSprite.Sprite_New.GetComponent<Animator>().SetTrigger("Talk");
                    slingCtrl.canClick = false;
                    // The finish actions wait for the length of the closing voice clip. The return
                    // skips the BindTv delay, so the last hit sprite stays visible while it talks.
                    ChineseCharacterUtility.Invoke(RefSObject, Audio.Voice.Play("z_0x5df2.seg/audio/voice/vxzyi001.ogg").Length, () =>
                    {
                        hitSprite.Sprite_New.GetComponent<Animator>().ResetTrigger("Talk");
                        hitSprite.Sprite_New.GetComponent<Animator>().SetTrigger("Idle");
                        AppCore.Facade.SendNotification("characterlearningcmds_show_finish_effect");
                        AppCore.Facade.SendNotification("interactionstepcmds_hide_progress_bar");
                        _finishCallBack?.Invoke();
                    });
                    return;
                }
                else
                {
                    // The next stage starts: the hit count resets and Instance spawns the new
                    // sprites.
                    _hitNum = 0;
                    _data = datas[_progressNum];
                    Instance();
                }
            }

            // Hides the hit sprite and replays the appearance effect at its position. Turning the
            // effect off before moving it lets it start again.
            void BindTv()
            {
                hitSprite.gameObject.SetActive(false);
                DisEffect.SetActive(false);
                DisEffect.transform.position = hitSprite.transform.position;
                DisEffect.SetActive(true);
            }

            // Runs 0.3 s after each non-final hit; only the latest handle is kept for
            // cancellation.
            _waitToBindTvButton = ChineseCharacterUtility.Invoke(RefSObject, 0.3f, () => { BindTv(); });
        }

        /// <summary>
        /// 根据处理寻找到Item
        /// </summary>
        /// <param name="trf">需要的物体</param>
        /// <returns></returns>
        public SpriteController_033 FindItem(Transform trf)
        {
            // Matches the controller whose own transform is trf.
            SpriteController_033 item = _tempSpriteTrans.FindItem(x => x.transform == trf);
            return item;
        }

        private void GameBegin()
        {
            Instance();
        }

        /// <summary>
        /// Jumps a spawned sprite to its landing point (height 2, one hop, 1 s). It then plays a
        /// landing sound, grows the shadow to 1.5 and squashes the sprite with Duang.
        /// </summary>
        private void JumpToTargetTrans(SpriteController_033 ins, Transform targetTrans)
        {
            ins.transform.DOJump(targetTrans.position, 2, 1, 1f).SetEase(Ease.Linear).SetLink(ins.gameObject)
                .OnComplete(() =>
                {
                    Audio.Sound.Play("z_0x5df2.seg/audio/sound/sfxcgxzyi13401.ogg", XPI.Aud.PlayPolicy.Overlay);
                    ins.Shadow.DOScale(1.5f, 0.2f).SetEase(Ease.Linear).SetLink(ins.gameObject);
                    Duang(ins.transform, () =>
                    {
                        // Only the first landing of the game plays the intro. The sprite talks for
                        // the length of vxzyi003, then vxzyi002 plays, clicking is enabled, the
                        // finger guide appears and the repeating hint starts.
                        if (_isNeedGuidance)
                        {
                            _isNeedGuidance = false;
                            ins.PlayAnimState("Talk");
                            ChineseCharacterUtility.Invoke(RefSObject, () =>
                            {
                                ins.PlayAnimState("Idle");
                                Audio.Voice.Play("z_0x5df2.seg/audio/voice/vxzyi002.ogg");
                                slingCtrl.enabled = true;
                                slingCtrl.canClick = true;
                                FingerGuidance();
                                Guidance();
                            }, Audio.Voice.Play("z_0x5df2.seg/audio/voice/vxzyi003.ogg").Length);
                        }
                        else
                        {
                            slingCtrl.enabled = true;
                            // The move style is the stage index, so sprites in stages 1 and 2 use
                            // MoveStyle values 1 and 2.
                            ins.BeginMove((SpriteController_033.MoveStyle)_progressNum);
                        }
                    });
                });
        }

        /// <summary>
        /// Squashes trans to 0.8 height over 0.1 s and back to 1 over 0.1 s, then calls ck. The
        /// sequence is linked to this widget's object and dies with it.
        /// </summary>
        private void Duang(Transform trans, Action ck)
        {
            DOTween.Sequence()
                .SetLink(gameObject)
                 .Append(
                    trans.DOScaleY(0.8f, 0.1f).SetLink(gameObject)
                ).Append(
                    trans.DOScaleY(1, 0.1f).SetLink(gameObject)
                )
                .OnComplete(() => { ck?.Invoke(); })
                .SetAutoKill();
        }
        /// <summary>
        /// Spawns one clone of GuidanceSprite under InstanceTrans for each landing point of the
        /// current stage, registers it and sends it jumping to its point.
        /// </summary>
        private void Instance()
        {
            _tempSpriteTrans.Clear();
            Transform[] instrans = targetTrans[_progressNum].targetTrans;
            for (int i = 0; i < instrans.Length; i++)
            {
                GameObject obj = GameObject.Instantiate(GuidanceSprite, InstanceTrans);
                var spriteControl = AddWidget<SpriteController_033>(obj.transform);
                spriteControl.Init(i, CheckGameFinish);
                // Stage 1 sprites are shrunk to 85% size.
                if (_progressNum == 1)
                {
                    obj.transform.localScale = Vector3.one * 0.85f;
                }
                JumpToTargetTrans(spriteControl, instrans[i]);

                _tempSpriteTrans.Add(spriteControl);
            }
            // Unbinding first keeps OnPressEnter from being registered twice. The remote is bound
            // after 5.521 s while the intro is still pending, otherwise after 1.2 s, which is
            // longer than the 1 s jump.
            if (_isTv)
            {
                UnBindTvButton();
                float time = _isNeedGuidance ? 5.521f : 1.2f;
                _bindTvButtonDelay = ChineseCharacterUtility.Invoke(RefSObject, time, BindTvButton);
            }
        }

        /// <summary>
        /// Starts the repeating audio hint with vxzyi002 and makes each hint call FingerGuidance.
        /// </summary>
        private void Guidance()
        {
            _audioHintManager.StartHint("z_0x5df2.seg/audio/voice/vxzyi002.ogg");
            _audioHintManager.SetHintCallback(FingerGuidance);
        }

        /// <summary>
        /// Points the click guide 1 unit above a random active sprite and passes false to that
        /// sprite's ContinueStopMove.
        /// </summary>
        private void FingerGuidance()
        {
            if (_isShowGuide)
                return;
            int randomIndex = UnityEngine.Random.Range(0, _tempSpriteTrans.Count);
            // Steps forward from the random index, wrapping at the end, to the first sprite still
            // active; BindTv deactivates sprites once they are hit.
            while (!_tempSpriteTrans[randomIndex].gameObject.activeSelf)
                randomIndex = (randomIndex + 1) % _tempSpriteTrans.Count;

            _isShowGuide = true;
            _tempSprite = _tempSpriteTrans[randomIndex];
            _tempSprite.ContinueStopMove(false);
            AppCore.Facade.SendNotification("guidecmds_show_click_guide", _tempSpriteTrans[randomIndex].transform.position + new Vector3(0, 1, 0));
        }

        #region TV逻辑相关控制

        void BindTvButton()
        {
            Babybus.Evo.RemoteControl.RemoteControlManager.Caster.Add("HandlePress", OnPressEnter);
        }

        /// <summary>
        /// Acts only while the default remote manifest is current. On Enter it marks the first
        /// sprite in list order that is not yet clicked, restarts the hint and fires the sling at
        /// it.
        /// </summary>
        void OnPressEnter(object o)
        {
            if (Babybus.Evo.RemoteControl.RemoteControlManager.CurrentManifest.key != TVRemoteProxy.DefaultManifestName)
                return;
            if ((Babybus.Evo.RemoteControl.RemoteControlButton)o == Babybus.Evo.RemoteControl.RemoteControlButton.Enter)
            {
                for (int i = 0; i < _tempSpriteTrans.Count; i++)
                {
                    if (_tempSpriteTrans[i].isClick)
                        continue;
                    _tempSpriteTrans[i].isClick = true;
                    Guidance();
                    slingCtrl.Shot(_tempSpriteTrans[i]);
                    AppCore.Facade.SendNotification("guidecmds_hide_guide");
                    break;
                }
            }
        }

        void UnBindTvButton()
        {
            Babybus.Evo.RemoteControl.RemoteControlManager.Caster.Remove("HandlePress", OnPressEnter);
        }
        #endregion
        #endregion

        /// <summary>
        /// Closes the bar, cancels the pending timers and, on TV, removes the remote handler.
        /// </summary>
        protected override void OnDispose()
        {
            base.OnDispose();
            AppCore.UI.Close(UIs.WndNormalBar);
            if (_waitToBindTvButton != null)
                ChineseCharacterUtility.CancelInvoke(_waitToBindTvButton);
            if (_bindTvButtonDelay != null)
                ChineseCharacterUtility.CancelInvoke(_bindTvButtonDelay);
            if (_isTv)
                UnBindTvButton();
        }

        public void FindOutside(Transform outParent) {}
    }
}
