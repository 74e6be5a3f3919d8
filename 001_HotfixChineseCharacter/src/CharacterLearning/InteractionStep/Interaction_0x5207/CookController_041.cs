/*
 * Drives a cook character that cuts fruit when the screen is clicked or tapped, or when Enter is
 * pressed on a TV remote. Init caches two animators (child 0 for the character, child 1 for the
 * tool), hooks Update into RefSObject and binds the remote on TV. Each cut plays a random sound,
 * fires the cut trigger on both animators and passes the current _isAccurate flag to the click
 * callback. Clicks stay locked until PlayIdle or the cut timer sets _canClick again. SetFinish
 * stops input handling.
 */
using System;
using System.Collections.Generic;
using Babybus.Evo.RemoteControl;
using DG.Tweening;
using UnityEngine;
using XPI;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5207
{
    public class CookController_041 : BaseWidgetWithSObject
    {
        private Animator _anim, _animTool;

        private Transform _thisTrans;

        private bool _canClick;

        private bool _isFinish;

        private Action<bool> _clickCallBack;

        private List<string> _audioKeys;

        /// <summary>
        /// This flag is set from outside through SetCutState, and each cut reports it unchanged to
        /// the click callback.
        /// </summary>
        private bool _isAccurate;//是不是精准切水果
        private bool _isTv;

        protected CookController_041(Transform trans) : base(trans)
        {
        }

        public void Init(Action<bool> clickCallBack)
        {
            _audioKeys = new List<string>
            {
                "z_0x5207.seg/audio/sound/sfxcgxzqie15601.ogg",
                "z_0x5207.seg/audio/sound/sfxcgxzqie15602.ogg", "z_0x5207.seg/audio/sound/sfxcgxzqie15603.ogg"
            };
            _thisTrans = transform;
            _thisTrans.DOScale(1, 0.3f).SetLink(gameObject);
            _clickCallBack = clickCallBack;
            RefSObject.AddUpdate(Update);
            _anim = transform.GetChild(0).GetComponent<Animator>();
            _animTool = transform.GetChild(1).GetComponent<Animator>();
            _isTv = ChineseCharacterUtility.IsTV();
            if (_isTv)
            {
                BindTvButton();
            }
        }

        public void SetFinish() 
        {
            if (_isTv)
            {
                UnBindTvButton();
            }
            _isFinish = true; 
        }
        public void SetCutState(bool isAccurate)
        {
            _isAccurate = isAccurate;
        }

        //播放对话动画
        public void PlayTalk()
        {
            // Clearing any pending cut trigger on both animators keeps a queued cut from firing
            // after the talk animation starts.
            _anim.ResetTrigger("cut");
            _animTool.ResetTrigger("cut");
            _anim.SetTrigger("talk");
            // The tool stays hidden while the character talks, and PlayIdle shows it again after
            // 0.25 s.
            _animTool.gameObject.SetActive(false);
        }

        //切水果动画后返回起始动画
        public void PlayIdle()
        {
            _anim.SetTrigger("idle");
            RefSObject.Invoke(() =>
            {
                _animTool.gameObject.SetActive(true);
                // The first clicks are enabled here, because _canClick starts false and a cut can
                // only set it back to true after it has already run.
                _canClick = true;
            }, 0.25f);
        }

        private void Update(float t)
        {
            // Once SetFinish has run, Update still ticks but ignores all pointer input.
            if (_isFinish) return;
            if (!ChineseCharacterUtility.IsPointerOverUIObject() && _canClick)
            {
                // Either a mouse press or the first touch beginning counts as a click, but only
                // when the pointer is not over UI.
                if (Input.GetMouseButtonDown(0) || (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began))
                {
                    PlayCutFruit();
                }
            }
        }

        private void PlayCutFruit()
        {
            // The integer Range excludes its upper bound, so the index is 0, 1 or 2, one for each
            // of the three cut sounds.
            int random = UnityEngine.Random.Range(0, 3);
            Audio.Sound.Play(_audioKeys[random]);
            _anim.SetTrigger("cut");
            _animTool.SetTrigger("cut");
            _clickCallBack?.Invoke(_isAccurate);
            // Clicks lock right after the callback and unlock 1.1 s later, so rapid taps cannot
            // start overlapping cuts.
            _canClick = false;
            RefSObject.Invoke(() =>
            {
                _canClick = true;
            }, 1.1f);
        }

        public void SetDis()
        {
            gameObject.SetActive(false);
        }

        private void BindTvButton()
        {
            RemoteControlManager.Caster.Add("HandlePress", OnEnterButtonPress);
        }
        public void UnBindTvButton()
        {
            RemoteControlManager.Caster.Remove("HandlePress", OnEnterButtonPress);
        }
        private void OnEnterButtonPress(object o)
        {
            // Enter presses are ignored unless the default remote manifest is the active one.
            if (RemoteControlManager.CurrentManifest.key != TVRemoteProxy.DefaultManifestName) return;
            if ((RemoteControlButton)o == RemoteControlButton.Enter && _canClick)
            {
                // The guide is hidden before the cut, so remote users get the same cut path that a
                // tap gives.
                AppCore.Facade.SendNotification("guidecmds_hide_guide");
                PlayCutFruit();
            }
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            // The remote handler was added only on TV, so it is removed only in that case.
            if (_isTv)
            {
                UnBindTvButton();
            }
        }
    }
}
