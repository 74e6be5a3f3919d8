/*
 * Drives the character panel of a reading step by reacting to named notifications. ListenNotices
 * declares the names, and HandleNotices sends each one to a private animation method, casting args
 * entries to the types that method expects. The character text comes from ReadStepProxy, which
 * InitData fetches, so the text is set only once the init notice has arrived. Most visuals are
 * DOTween tweens tied to a view object with SetLink. The listener and speaker slides are kept in
 * _moveT and _speakerMoveT so that a new slide can kill the one before it. Trail effects use a
 * slot number that indexes both the trail array and the feedback array of the view.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PureMVC.Patterns;
using PureMVC.Interfaces;
using static Hotfix.Audio;
using App;
using App.Main;
using DG.Tweening.Plugins.Options;
using TMPro;
using DG.Tweening;
using XPI;
using UnityEngine.UI;
using Color = UnityEngine.Color;
using Random = System.Random;

namespace Hotfix.ChineseCharacter.CharacterLearning.ReadStep
{
    public class UI_Wnd_ReadStepCharacterPanelMediator : ViewMediator
    {
        public const string NAME = "UI_Wnd_ReadStepCharacterPanelMediator";

        readonly UI_Wnd_ReadStepCharacterPanelView _view;
        private ReadStepProxy _readStepProxy;

        /// <summary>
        /// Holds the current slide of the listener panel; ShowProgress and HideProgress kill it
        /// before starting their own slide, so two slides never drive the position at once.
        /// </summary>
        private Tween _moveT;
        private Tween _speakerMoveT;
        /// <summary>
        /// Colour restored after the flash in ChangeCharacterColor; ShakeAndHidePanel resets to
        /// black instead before hiding.
        /// </summary>
        private readonly Color _characterOriColor = new Color(0.76f, 0.37f, 0.16f);
        private readonly Color _characterChangeColor = new Color(0.95f, 0.31f, 0.31f);

        /// <summary>
        /// Delayed calls queued by PlayTailEffect, created on first use; DestroyTailEffect kills
        /// every entry on its skip path.
        /// </summary>
        private List<Tween> _delayTList;

        public UI_Wnd_ReadStepCharacterPanelMediator(object viewComponent) :
        base(NAME, viewComponent)
        {
            // The as-cast gives null for any other component type, and every handler dereferences
            // _view, so the mediator must be built with the panel view, as the view's InitMediator
            // does.
            _view = viewComponent as UI_Wnd_ReadStepCharacterPanelView;
        }

        /// <summary>
        /// Each case handled in HandleNotices has its notice name listed here.
        /// </summary>
        public override List<string> ListenNotices()
        {
            var ls = new List<string>();
            ls.Add("readstepcmds_show_character_panel");
            ls.Add("readstepcmds_hide_character_panel");
            ls.Add("readstepcmds_init_character_panel_data");
            ls.Add("readstepcmds_change_character_color");
            ls.Add("readstepcmds_show_progress");
            ls.Add("readstepcmds_hide_progress");
            ls.Add("readstepcmds_shake_and_hide_panel");
            ls.Add("readstepcmds_hide_character");
            ls.Add("readstepcmds_play_effect_show");
            ls.Add("readstepcmds_play_effect_hide");
            ls.Add("readstepcmds_hide_tail_effect");
            ls.Add("readstepcmds_play_tail_effect");
            ls.Add("readstepcmds_hide_tail_feedback_effect");
            ls.Add("readstepcmds_play_tail_feedback_effect");
            return ls;
        }
        /// <summary>
        /// args entries are cast without checks: show_progress needs a boxed float at args[0] (a
        /// boxed double or int throws InvalidCastException), and play_tail_effect needs a
        /// List&lt;Vector3&gt;, an int slot and a ReadInteractionType in that order.
        /// </summary>
        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case "readstepcmds_show_character_panel":
                    ShowPanel();
                    break;
                case "readstepcmds_hide_character_panel":
                    break;
                case "readstepcmds_init_character_panel_data":
                    InitData();
                    break;
                case "readstepcmds_change_character_color":
                    ChangeCharacterColor();
                    break;
                case "readstepcmds_show_progress":
                    ShowProgress((float)args[0]);
                    break;
                case "readstepcmds_hide_progress":
                    HideProgress();
                    break;
                case "readstepcmds_shake_and_hide_panel":
                    ShakeAndHidePanel();
                    break;
                case "readstepcmds_hide_character":
                    _view.CharacterP.gameObject.SetActive(false);
                    break;
                case "readstepcmds_play_effect_show":
                    PlayEffectShow();
                    break;
                case "readstepcmds_play_effect_hide":
                    PlayEffectHide();
                    break;
                case "readstepcmds_play_tail_effect":
                    PlayTailEffect(args[0] as List<Vector3>, (int)args[1], (ReadInteractionType)args[2]);
                    break;
                // With no args every trail slot is stopped; with an index only that slot is,
                // because isAll is then passed as false.
                case "readstepcmds_hide_tail_effect":
                    if (args == null || args.Length == 0)
                        HideTailEffect(0);
                    else
                        HideTailEffect((int)args[0], false);
                    break;
                case "readstepcmds_play_tail_feedback_effect":
                    PlayTailFeedBackEffect((int)args[0]);
                    break;
                case "readstepcmds_hide_tail_feedback_effect":
                    if (args == null || args.Length == 0)
                        HideTailFeedBackEffect(0);
                    else
                        HideTailFeedBackEffect((int)args[0], false);
                    break;
            }
        }

        /// <summary>
        /// Scale is zeroed before activation so the panel does not appear at full size for a frame;
        /// it then grows to 1 over 0.6 s, and OutBack briefly overshoots past full size.
        /// </summary>
        private void ShowPanel()
        {
            _view.CharacterP.localScale = Vector3.zero;
            _view.CharacterP.gameObject.SetActive(true);

            _view.CharacterP.DOScale(1f, 0.6f).SetEase(Ease.OutBack).SetLink(_view.CharacterP.gameObject);


        }

        private void HidePanel()
        {
            _view.gameObject.SetActive(false);
        }

        /// <summary>
        /// Two sequences start together: a shake with its sound, and a timed colour flash that ends
        /// by hiding the whole view.
        /// </summary>
        private void ShakeAndHidePanel()
        {
            var characterTransform = _view.CharacterP;
            //抖动动画
            DOTween.Sequence()
              .AppendCallback(() => { Sound.Play("readstep.seg/audio/sound/sfxcgty01003.ogg"); })
              .Append(characterTransform.DOBlendableLocalRotateBy(Vector3.forward * 10, 0.06f)
                  .SetEase(Ease.Linear).SetLink(characterTransform.gameObject))
              .Append(characterTransform.DOBlendableLocalRotateBy(Vector3.forward * -20, 0.12f)
                  .SetEase(Ease.Linear).SetLink(characterTransform.gameObject))
              .Append(characterTransform.DOBlendableLocalRotateBy(Vector3.forward * 20, 0.12f)
                  .SetEase(Ease.Linear).SetLink(characterTransform.gameObject))
              .Append(characterTransform.DOBlendableLocalRotateBy(Vector3.forward * -10, 0.06f)
                  .SetEase(Ease.Linear).SetLink(characterTransform.gameObject)).SetLink(characterTransform.gameObject);

            // The voice clip starts while the sequence is built, and the wait is its length plus
            // 0.3 s. For a 2 s clip the character turns red at 2.3 s, black at 2.7 s, and the view
            // is disabled at 3.0 s.
            DOTween.Sequence()
            .AppendInterval(0.3f+Voice.Play("readstep.seg/audio/voice/vxzty1204.ogg").Length)
            .AppendCallback(() =>
            {
                _view.Character.GetComponent<TextMeshProUGUI>().color = _characterChangeColor;
                //播放发音
                SendNotification("characterlearningcmds_play_character_pronunciation");

            })
            .AppendInterval(0.4f)
            .AppendCallback(() =>
            {
                _view.Character.GetComponent<TextMeshProUGUI>().color = Color.black;
            })
            .AppendInterval(0.3f)
            .AppendCallback(() =>
            {
                HidePanel();
            })
            .SetLink(_view.gameObject);
        }

        /// <summary>
        /// Must run before any code reads _readStepProxy; each time this notice arrives the proxy
        /// is looked up again and its Character string is written to the TMP text.
        /// </summary>
        private void InitData()
        {
            _readStepProxy = AppCore.Facade.GetProxy<ReadStepProxy>("ReadStepProxy");
            _view.Character.GetComponent<TextMeshProUGUI>().text = _readStepProxy.Character;
        }

        /// <summary>
        /// Shows the change colour for 0.7 s, then restores _characterOriColor; the sequence is
        /// linked to the Character object.
        /// </summary>
        private void ChangeCharacterColor()
        {
            DOTween.Sequence()
            .AppendCallback(() =>
            {
                _view.Character.GetComponent<TextMeshProUGUI>().color = _characterChangeColor;
            })
            .AppendInterval(0.7f)
            .AppendCallback(() =>
            {
                _view.Character.GetComponent<TextMeshProUGUI>().color = _characterOriColor;
            })
            .SetLink(_view.Character);
        }

        /// <summary>
        /// duration is the listening time in seconds, and the progress image turns linearly from 0
        /// to 120 degrees over it (a 3 s duration gives 40 degrees per second). The panel jumps to
        /// y -1000 and slides to -100 in 0.3 s. The microphone animation and effect start only when
        /// that slide completes, so killing it earlier leaves them off.
        /// </summary>
        private void ShowProgress(float duration)
        {
            if (_moveT != null) _moveT.Kill();
            XPI.Log.Info("progressenter!!!!!!!", Color.green);
            _view.ProgressRect.anchoredPosition = new Vector2(825f,-1000f);
            _view.Listener.SetActive(true);
            //移动到指定位置
            _moveT = _view.ProgressRect.DOAnchorPosY(-100, 0.3f)
                .OnComplete(() =>
                {
                    _view.ListenerAnim.SetBool("Play", true);
                    EffectManager.ShowHolders("通用话筒收音", _view.Listener);
                })
                .SetLink(_view.Listener);

            // Killing the image's tweens before zeroing its angle stops an earlier fill from still
            // running over the new one.
            _view.ProgressImage.transform.DOKill();
            _view.ProgressImage.transform.localEulerAngles = Vector3.zero;
            //进度条动画
            _view.ProgressImage.transform.DOLocalRotate(new Vector3(0, 0, 120), duration).SetEase(Ease.Linear).SetLink(_view.ProgressImage);
        }

        /// <summary>
        /// The effect and animator stop at once, while the panel slides back to y -1000 and is
        /// disabled only when that slide completes; keeping it in _moveT lets a later ShowProgress
        /// kill it before that disable happens.
        /// </summary>
        private void HideProgress()
        {

            if (_moveT != null) _moveT.Kill();
            EffectManager.StopHolders("通用话筒收音", _view.Listener);
            _view.ListenerAnim.SetBool("Play", false);

            _moveT = _view.ProgressRect.DOAnchorPosY(-1000, 0.3f)
                .OnComplete(() =>
                {
                    _view.Listener.SetActive(false);
                }).SetLink(_view.Listener);
        }

        /// <summary>
        /// Same pattern as ShowProgress, applied to the speaker panel at x 960 and tracked in
        /// _speakerMoveT.
        /// </summary>
        private void PlayEffectShow()
        {
            if (_speakerMoveT != null) _speakerMoveT.Kill();
            _view.FlowerRect.anchoredPosition = new Vector2(960f, -1000f);
            _view.Speaker.SetActive(true);
            _speakerMoveT = _view.FlowerRect.DOAnchorPosY(-100, 0.3f)
                .OnComplete(() =>
                {
                    EffectManager.ShowHolders("跟读喇叭播音", _view.Speaker);
                    _view.SpeakerAnim.SetBool("Play", true);
                })
                .SetLink(_view.Speaker);
        }
        /// <summary>
        /// Stops the speaker effect and animation at once, then slides the panel back to y -1000
        /// over 0.3 s.
        /// </summary>
        private void PlayEffectHide()
        {
            if (_speakerMoveT != null) _speakerMoveT.Kill();
            EffectManager.StopHolders("跟读喇叭播音", _view.Speaker);
            _view.Speaker.SetActive(false);
            _view.SpeakerAnim.SetBool("Play", false);

            _speakerMoveT = _view.FlowerRect.DOAnchorPosY(-1000, 0.3f)
                .OnComplete(() =>
                {
                    _view.Speaker.SetActive(false);
                }).SetLink(_view.Speaker);

        }

        /// <summary>
        /// The path needs at least one point: the first point places the trail and the last places
        /// the feedback object. num indexes TailTransformArr and TailOverTransformArr, which the
        /// view sizes to 3.
        /// </summary>
        private void PlayTailEffect(List<Vector3> tailEffectMovePathV3, int num, ReadInteractionType type)
        {
            _view.TailTransformArr[num].gameObject.SetActive(true);
            // Turning each child of the first child off and on again fires its disable and enable
            // callbacks, so a reused slot starts its content fresh.
            if (_view.TailTransformArr[num].childCount > 0)
            {
                for (int i = 0; i < _view.TailTransformArr[num].GetChild(0).childCount; i++)
                {
                    _view.TailTransformArr[num].GetChild(0).GetChild(i).gameObject.SetActive(false);
                    _view.TailTransformArr[num].GetChild(0).GetChild(i).gameObject.SetActive(true);
                }
            }
            EffectManager.ShowHolders("通用UI光球拖尾01", _view.TailTransformArr[num].gameObject);
            var t = _view.TailTransformArr[num];
            var endEffect = _view.TailOverTransformArr[num];
            t.position = tailEffectMovePathV3[0];
            endEffect.position = tailEffectMovePathV3[tailEffectMovePathV3.Count - 1];
            string keyAudio=null;
            string finishPathAudioKey = null;
            // Types not listed leave both keys null; MakeJuice sets only keyAudio, so no sound
            // plays when the trail arrives.
            switch(type) {
                case ReadInteractionType.LayEggs:
                    keyAudio = "readstep.seg/audio/sound/sfxcgxzty013.ogg";
                    finishPathAudioKey = "readstep.seg/audio/sound/sfxcgxzty014.ogg";
                    break;
                case ReadInteractionType.OpenFlower:
                    keyAudio = "readstep.seg/audio/sound/sfxcgxzty113.ogg";
                    finishPathAudioKey = "readstep.seg/audio/sound/sfxcgxzty014.ogg";
                    break;
                case ReadInteractionType.TugOfWar:
                    keyAudio="readstep.seg/audio/sound/sfxcgxzty013.ogg";
                    finishPathAudioKey = "readstep.seg/audio/sound/sfxcgxzty014.ogg";
                    break;
                case ReadInteractionType.PlayJet:
                    keyAudio="readstep.seg/audio/sound/sfxcgxzty113.ogg";
                    finishPathAudioKey = "readstep.seg/audio/sound/sfxcgxzty114.ogg";
                    break;
                case ReadInteractionType.MakeJuice:
                    keyAudio="readstepmakejuice.seg/audio/sound/sfxcgxzty154.ogg";
                    break;   
                
                case ReadInteractionType.Firework:
                    keyAudio = "readstep.seg/audio/sound/sfxcgxzty113.ogg";
                    finishPathAudioKey = "readstep.seg/audio/sound/sfxcgxzty114.ogg";
                    break;   
                case ReadInteractionType.EggTwistingMachine:
                    keyAudio = "readstep.seg/audio/sound/sfxcgdu005.ogg";
                    finishPathAudioKey = "readstep.seg/audio/sound/sfxcgdu006.ogg";
                    break;    
                case ReadInteractionType.CottonCandyMachine:
                    keyAudio = "readstep.seg/audio/sound/sfxcgdu005.ogg";
                    finishPathAudioKey = "readstep.seg/audio/sound/sfxcgdu006.ogg";
                    break;  
                case ReadInteractionType.Balloon:
                case ReadInteractionType.Fishing:
                case ReadInteractionType.Camera:
                case ReadInteractionType.MagicMirror:
                    keyAudio = "_com/audio/sound/sfxcgty01039.ogg";
                    finishPathAudioKey = "_com/audio/sound/sfxcgty01040.ogg";
                    break;
            }
            Sound.Play(keyAudio);
            // After a 0.1833 s delay the trail follows a Catmull-Rom path through all points in
            // 0.75 s (path resolution 10). Over the same window it shrinks linearly from 240 to
            // 120, so the movement and the shrink both finish at about 0.93 s.
            t.DOPath(tailEffectMovePathV3.ToArray(), 0.75f, PathType.CatmullRom, PathMode.Full3D,10)
                .SetEase(Ease.Linear)
                .SetDelay(0.18333334f)
                .OnComplete(() =>
                {
                    // On arrival the feedback target is set to scale 250, and parts of the trail
                    // are hidden through HideSpecialPart.
                    endEffect.localScale = new Vector3(250f, 250f, 250f);
                    HideSpecialPart(_view.TailTransformArr[num]);
                    if (finishPathAudioKey != null)
                    {
                        Sound.Play(finishPathAudioKey);
                    }
                })
                .SetLink(t.gameObject);

            t.localScale = new Vector3(240f, 240f, 240f);
            t.DOScale(120f, 0.75f)
                .SetEase(Ease.Linear)
                .SetDelay(0.18333334f)
                .SetLink(t.gameObject);

            if (_delayTList == null)
            {
                _delayTList = new List<Tween>();
            }

            // Queued for 2.7 s, well after the flight ends at about 0.93 s; it calls
            // DestroyTailEffect with isSkip false and is linked to the whole view.
            _delayTList.Add(DOVirtual
                .DelayedCall(2.7f, () => { DestroyTailEffect(false, num); }).SetLink(_view.gameObject));
        }

        

        /// <summary>
        /// Needs the first child to have at least five children; it disables indexes 0, 1, 2 and 4
        /// and leaves index 3 as it is.
        /// </summary>
        private void HideSpecialPart(Transform transform)
        {
            transform.GetChild(0).GetChild(0).gameObject.SetActive(false);
            transform.GetChild(0).GetChild(1).gameObject.SetActive(false);
            transform.GetChild(0).GetChild(2).gameObject.SetActive(false);
            transform.GetChild(0).GetChild(4).gameObject.SetActive(false);
        }

        private void PlayTailFeedBackEffect(int num)
        {
            EffectManager.ShowHolders("通用UI光球拖尾反馈01", _view.TailOverTransformArr[num].gameObject);
        }
        
        /// <summary>
        /// isAll defaults to true, and then num is ignored; the loop bound uses the feedback
        /// array's length, which equals the trail array's length of 3.
        /// </summary>
        private void HideTailEffect(int num, bool isAll = true)
        {
            if (isAll)
            {
                for (int i = 0; i < _view.TailOverTransformArr.Length; i++)
                {
                    EffectManager.StopHolders("通用UI光球拖尾01", _view.TailTransformArr[i].gameObject);
                }
            }
            else
            {
                EffectManager.StopHolders("通用UI光球拖尾01", _view.TailTransformArr[num].gameObject);
            }
        }

        /// <summary>
        /// Feedback holders are both stopped and hidden, while HideTailEffect only stops the trail
        /// holders.
        /// </summary>
        private void HideTailFeedBackEffect(int num, bool isAll = true)
        {
            if (isAll)
            {
                for (int i = 0; i < _view.TailOverTransformArr.Length; i++)
                {
                    EffectManager.StopHolders("通用UI光球拖尾反馈01", _view.TailOverTransformArr[i].gameObject);
                    EffectManager.HideHolders("通用UI光球拖尾反馈01", _view.TailOverTransformArr[i].gameObject);
                } 
            }
            else
            {
                EffectManager.StopHolders("通用UI光球拖尾反馈01", _view.TailOverTransformArr[num].gameObject);
                EffectManager.HideHolders("通用UI光球拖尾反馈01", _view.TailOverTransformArr[num].gameObject);
            }
        }

        /// <summary>
        /// Only the isSkip branch acts: it stops and hides the feedback for slot num, then kills
        /// every queued delayed call for all slots. The calls queued by PlayTailEffect pass false.
        /// </summary>
        private void DestroyTailEffect(bool isSkip,int num)
        {
            if (isSkip)
            {
                EffectManager.StopHolders("通用UI光球拖尾反馈01", _view.TailOverTransformArr[num].gameObject);
                EffectManager.HideHolders("通用UI光球拖尾反馈01", _view.TailOverTransformArr[num].gameObject);
                //杀死延时任务
                if (_delayTList != null && _delayTList.Count > 0)
                {
                    for (var i = 0; i < _delayTList.Count; i++)
                    {
                        _delayTList[i].Kill();
                    }
                }
            }
        }

        public override void OnInitData()
        {
        }

        #region -------- P层资源脚本初始化功能 --------
        public override void OnInitWidget()
        {
        }
        #endregion
        protected override void OnRegistered()
        {
        }

        protected override void OnRemoved()
        {
        }
    }
}
