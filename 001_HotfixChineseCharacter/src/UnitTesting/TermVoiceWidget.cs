/*
 * Shows a term that is heard rather than seen: a speaker animation and the term text, whose
 * content is filled by a load notification. CreateQuestion sends that notification, waits on the
 * request's resTask, then grows the widget in over half a second. PlayQuestion starts the speaker
 * animation and plays the request's audio clip, reloading it if it is missing, then waits for it
 * to finish. CreateQuestion must run first, because PlayQuestion reads the stored request.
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
    public class TermVoiceWidget : BaseWidget, IQuestionWidget
    {
        public const string AB = "unittestingdriving.seg/prefab/ui/questions/termvoice.prefab";

        private LoadTermVoiceInfoArgs _loadTermVoiceInfoArgs;

        public async UniTask CreateQuestion(CancellationToken token)
        {
            _loadTermVoiceInfoArgs = new LoadTermVoiceInfoArgs();
            _loadTermVoiceInfoArgs.token = token;
            _loadTermVoiceInfoArgs.termTmp = Ci_zu_TextMeshProUGUI;
            Facade.SendNotification("unittestingbasecmds_load_term_voice_info", _loadTermVoiceInfoArgs);
            await _loadTermVoiceInfoArgs.resTask;

            // The widget is zeroed before it is activated, so the tween always grows it from
            // nothing.
            transform.localScale = Vector3.zero;
            gameObject.SetActive(true);

            await transform.DOScale(Vector3.one, 0.5f).SetToken(token);
        }

        public async UniTaskVoid CloseQuestion(CancellationToken token)
        {
            await transform.DOScale(Vector3.zero, 0.5f).SetToken(token);
        }

        public GameObject GetGameObject()
        {
            return gameObject;
        }

        public async UniTask PlayQuestion(CancellationToken token)
        {
            // Forget starts the animation without awaiting it, so it runs alongside any reload and
            // the playback below.
            Horn_Widget.PlaySpeakerAni(false).Forget();
            
            if (_loadTermVoiceInfoArgs.resTermAudioClip == null)
            {
                _loadTermVoiceInfoArgs = new LoadTermVoiceInfoArgs();
                _loadTermVoiceInfoArgs.token = token;
                _loadTermVoiceInfoArgs.termTmp = Ci_zu_TextMeshProUGUI;
                Facade.SendNotification("unittestingbasecmds_load_term_voice_info", _loadTermVoiceInfoArgs);
                await _loadTermVoiceInfoArgs.resTask;
                // If the clip is still missing after a reload, the method returns with nothing
                // played, but the animation started above has already begun.
                if (_loadTermVoiceInfoArgs.resTermAudioClip == null)
                    return;
            }

            // Completes after the clip's Length in seconds. Cancelling the token cuts only this
            // wait short.
            await UniTask.DelaySeconds(Audio.CharacterVoice.Play(_loadTermVoiceInfoArgs.resTermAudioClip.name,
                _loadTermVoiceInfoArgs.resTermAudioClip).Length, false, PlayerLoopTiming.Update, token);
        }

        public void OnAnswerError()
        {
        }

        public GameObject Horn { get; private set; }
        public HornWidget Horn_Widget { get; private set; }
        public GameObject Ci_zu { get; private set; }
        public TextMeshProUGUI Ci_zu_TextMeshProUGUI { get; private set; }

        public TermVoiceWidget(Transform transform) : base(transform)
        {
        }

        protected TermVoiceWidget(Transform transform, object parent) : base(transform, parent)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Horn = BaseView.FindObject("bg/底板/_Horn", transform);
            // AddWidget attaches the speaker widget to the child object found just above, so
            // InitFinder must run before PlayQuestion.
            Horn_Widget = AddWidget<HornWidget>(Horn.transform);
            Ci_zu = BaseView.FindObject("bg/底板/词组", transform);
            Ci_zu_TextMeshProUGUI = Ci_zu.GetComponent<TextMeshProUGUI>();
        }
    }
}
