/*
 * Shows a character-judgement question: CreateQuestion sends a load notification carrying a fresh
 * args object and the cancellation token, waits on that object's result task, then writes the
 * returned word into the character text and grows the widget from zero to full size. PlayQuestion
 * plays a spoken lead-in, the character's own clip and a closing line in sequence, with the horn
 * animating throughout. The args object is the only state shared between the two methods.
 * CreateQuestion must run before PlayQuestion, because PlayQuestion reads that field's clip
 * without a null check on the field itself.
 */
using Animancer;
using App.Main;
using Babybus.Evo.ScriptEngine;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using PureMVC.Patterns;
using System.Threading;
using TMPro;
using UnityEngine;
using static XPI.Aud;

namespace Hotfix.ChineseCharacter.UnitTesting
{
    /// <summary>
    /// 生字判断101
    /// </summary>
    public class CharacterVoiceJudgeWidget : BaseWidget, IQuestionWidget
    {
        public const string AB = "unittestingdriving.seg/prefab/ui/questions/charactervoicejudge.prefab";
        /// <summary>
        /// Replaced by every load request, so after a reload in PlayQuestion it no longer holds the
        /// object CreateQuestion used.
        /// </summary>
        private LoadCharacterVoiceJudgeInfoArgs _loadCharacterVoiceJudgeInfoArgs;
        public GameObject Zi { get; private set; }
        public TextMeshProUGUI Zi_TextMeshProUGUI { get; private set; }
        public GameObject Horn { get; private set; }
        public HornWidget Horn_Widget { get; private set; }

        public CharacterVoiceJudgeWidget(Transform transform) : base(transform) { }
        protected CharacterVoiceJudgeWidget(Transform transform, object parent) : base(transform, parent) { }
        protected override void InitFinder()
        {
            base.InitFinder();

            // These child paths must match the prefab hierarchy exactly, since the components are
            // looked up by path.
            Zi = BaseView.FindObject("bg/底板/字", this.transform);
            Zi_TextMeshProUGUI = Zi.GetComponent<TextMeshProUGUI>();
            Horn = BaseView.FindObject("bg/底板/_Horn", this.transform);
            Horn_Widget = this.AddWidget<HornWidget>(Horn.transform);
        }

        public async UniTask CreateQuestion(CancellationToken token)
        {
            _loadCharacterVoiceJudgeInfoArgs = new LoadCharacterVoiceJudgeInfoArgs();
            _loadCharacterVoiceJudgeInfoArgs.token = token;
            // Whatever handles this notification fills resWord, the clip and resTask; the text
            // below is set only after resTask completes.
            AppCore.Facade.SendNotification("unittestingbasecmds_load_character_voice_judge_info", _loadCharacterVoiceJudgeInfoArgs);
            await _loadCharacterVoiceJudgeInfoArgs.resTask;

            Zi_TextMeshProUGUI.text = _loadCharacterVoiceJudgeInfoArgs.resWord;

            // Scale is zeroed before the object is activated, so the widget does not appear at
            // full size before the 0.5 s grow tween starts.
            this.transform.localScale = Vector3.zero;
            this.gameObject.SetActive(true);
            await this.transform.DOScale(new Vector3(1, 1, 1), 0.5f).SetToken(token).GetAwaiter(true);
        }

        public async UniTaskVoid CloseQuestion(CancellationToken token)
        {
            // Only shrinks the widget; the game object stays active.
            await this.transform.DOScale(new Vector3(0, 0, 0), 0.5f).SetToken(token).GetAwaiter(true);
        }

        public GameObject GetGameObject()
        {
            return this.gameObject;
        }

        public async UniTask PlayQuestion(CancellationToken token)
        {
            // Not awaited, so the horn animation runs alongside the voices that follow.
            Horn_Widget.PlaySpeakerAni(true).Forget();
            // Each wait lasts the returned clip length, so the next clip starts after this one
            // ends; for example, a 2.5 s clip gives a 2.5 s delay.
            await UniTask.DelaySeconds(Audio.Voice.Play("unittestingcommon.seg/audio/voice/vboss01028.ogg").Length, cancellationToken: token);

            // Without a clip from creation, the data is requested again; this reload does not
            // update the displayed word.
            if (_loadCharacterVoiceJudgeInfoArgs.resReadWordAudioClip == null)
            {
                _loadCharacterVoiceJudgeInfoArgs = new LoadCharacterVoiceJudgeInfoArgs();
                _loadCharacterVoiceJudgeInfoArgs.token = token;
                AppCore.Facade.SendNotification("unittestingbasecmds_load_character_voice_judge_info", _loadCharacterVoiceJudgeInfoArgs);
                await _loadCharacterVoiceJudgeInfoArgs.resTask;
            }

            // If the clip is still missing, the character audio is skipped but the closing line
            // still plays.
            if (_loadCharacterVoiceJudgeInfoArgs.resReadWordAudioClip != null)
                await UniTask.DelaySeconds(Audio.CharacterVoice.Play(_loadCharacterVoiceJudgeInfoArgs.resReadWordAudioClip.name, _loadCharacterVoiceJudgeInfoArgs.resReadWordAudioClip).Length, cancellationToken: token);

            await UniTask.DelaySeconds(Audio.Voice.Play("unittestingcommon.seg/audio/voice/vboss01029.ogg").Length, cancellationToken: token);
            // If the token is cancelled during an earlier delay, the delay throws and this stop
            // call is never reached.
            Horn_Widget.StopSpeakerAni().Forget();
        }

        public void OnAnswerError()
        {
        }
    }
}
