/*
 * Shows an image-and-term question. CreateQuestion sends a load notification carrying the term
 * text component, waits on the request's resTask, then shows the loaded sprite and grows the
 * widget in over half a second. PlayQuestion reuses the audio clip from that same request and
 * reloads it through the same notification if it is missing. CreateQuestion must run first,
 * because PlayQuestion reads the stored request without a null check.
 */
using App.Main;
using static Hotfix.AppCore;
using Cysharp.Threading.Tasks;
using System;
using System.Threading;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using XPI;

namespace Hotfix.ChineseCharacter.UnitTesting
{
    public class TermImageWidget : BaseWidget, IQuestionWidget
    {
        public const string AB = "unittestingdriving.seg/prefab/ui/questions/termimage.prefab";

        /// <summary>
        /// Request shared by CreateQuestion and PlayQuestion: the token and text component go out,
        /// and the sprite and audio clip come back.
        /// </summary>
        private LoadTermImageInfoArgs _loadTermImageInfoArgs;

        public async UniTask CreateQuestion(CancellationToken token)
        {
            _loadTermImageInfoArgs = new LoadTermImageInfoArgs();
            _loadTermImageInfoArgs.token = token;
            _loadTermImageInfoArgs.termTmp = Ci_zu_TextMeshProUGUI;
            Facade.SendNotification("unittestingbasecmds_load_term_image_info", _loadTermImageInfoArgs);
            await _loadTermImageInfoArgs.resTask;

            // The tween starts from the current scale, so zeroing it first makes the widget grow
            // from nothing even after an earlier run left it at full size.
            transform.localScale = Vector3.zero;
            gameObject.SetActive(true);

            Tu_Image.sprite = _loadTermImageInfoArgs.resSprite;
            await transform.DOScale(Vector3.one, 0.5f).SetToken(token);
        }

        public async UniTaskVoid CloseQuestion(CancellationToken token)
        {
            // Only shrinks the widget and leaves it active. Because it returns UniTaskVoid,
            // callers cannot await it.
            await transform.DOScale(Vector3.zero, 0.5f).SetToken(token);
        }

        public GameObject GetGameObject()
        {
            return gameObject;
        }

        public async UniTask PlayQuestion(CancellationToken token)
        {
            if (_loadTermImageInfoArgs.resTermAudioClip == null)
            {
                // The fresh request replaces the stored one, and its sprite is never assigned, so
                // the image shown stays the one set at creation.
                _loadTermImageInfoArgs = new LoadTermImageInfoArgs();
                _loadTermImageInfoArgs.token = token;
                _loadTermImageInfoArgs.termTmp = Ci_zu_TextMeshProUGUI;
                Facade.SendNotification("unittestingbasecmds_load_term_image_info", _loadTermImageInfoArgs);
                await _loadTermImageInfoArgs.resTask;
                if (_loadTermImageInfoArgs.resTermAudioClip == null)
                    return;
            }

            // Waits for the Length that Play returns, in seconds, so the call ends when the clip
            // does. Cancelling the token ends only the wait.
            await UniTask.DelaySeconds(Audio.CharacterVoice.Play(_loadTermImageInfoArgs.resTermAudioClip.name,
                _loadTermImageInfoArgs.resTermAudioClip).Length, false, PlayerLoopTiming.Update, token);
        }

        public void OnAnswerError()
        {
        }

        public GameObject Tu { get; private set; }
        public Image Tu_Image { get; private set; }
        public RawImage Tu_RawImage { get; private set; }
        public GameObject Ci_zu { get; private set; }
        public TextMeshProUGUI Ci_zu_TextMeshProUGUI { get; private set; }

        public TermImageWidget(Transform transform) : base(transform)
        {
        }

        protected TermImageWidget(Transform transform, object parent) : base(transform, parent)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Tu = BaseView.FindObject("bg/底板/图", transform);
            Tu_Image = Tu.GetComponent<Image>();
            Tu_RawImage = Tu.GetComponent<RawImage>();
            Ci_zu = BaseView.FindObject("bg/底板/词组", transform);
            Ci_zu_TextMeshProUGUI = Ci_zu.GetComponent<TextMeshProUGUI>();
        }
    }
}
