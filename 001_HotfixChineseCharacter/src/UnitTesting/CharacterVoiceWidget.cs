/*
 * Shows a pinyin-choice question. CreateQuestion sends a load notification whose args carry the
 * token and this widget's pinyin text component, waits on the args' result task, then grows the
 * widget from zero scale over 0.5 s. The widget never sets the pinyin text itself; filling it is
 * left to whatever handles the notification through termTmp. PlayQuestion starts the horn
 * animation and plays the loaded word clip, requesting the data again if no clip is present. It
 * relies on CreateQuestion having set the args field first.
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
    /// 选拼音99
    /// </summary>
    public class CharacterVoiceWidget : BaseWidget, IQuestionWidget
    {
        public const string AB = "unittestingdriving.seg/prefab/ui/questions/charactervoice.prefab";
        /// <summary>
        /// The load request and response; PlayQuestion reads its clip and overwrites it on a
        /// reload.
        /// </summary>
        private LoadCharacterVoiceInfoArgs _loadCharacterVoiceInfoArgs;

        public GameObject Pin_yin { get; private set; }
        public TextMeshProUGUI Pin_yin_TextMeshProUGUI { get; private set; }
        public GameObject Horn { get; private set; }
        public HornWidget Horn_Widget { get; private set; }

        public CharacterVoiceWidget(Transform transform) : base(transform) { }
        protected CharacterVoiceWidget(Transform transform, object parent) : base(transform, parent) { }
        protected override void InitFinder()
        {
            base.InitFinder();

            Pin_yin = BaseView.FindObject("bg/底板/拼音", this.transform);
            Pin_yin_TextMeshProUGUI = Pin_yin.GetComponent<TextMeshProUGUI>();
            Horn = BaseView.FindObject("bg/底板/_Horn", this.transform);
            Horn_Widget = this.AddWidget<HornWidget>(Horn.transform);
        }

        public async UniTask CreateQuestion(CancellationToken token)
        {
            _loadCharacterVoiceInfoArgs = new LoadCharacterVoiceInfoArgs();
            _loadCharacterVoiceInfoArgs.token = token;
            // The text component is handed over so the load handler can write the pinyin into it
            // directly.
            _loadCharacterVoiceInfoArgs.termTmp = Pin_yin_TextMeshProUGUI;
            AppCore.Facade.SendNotification("unittestingbasecmds_load_character_voice_info", _loadCharacterVoiceInfoArgs);
            await _loadCharacterVoiceInfoArgs.resTask;

            this.transform.localScale = Vector3.zero;
            this.gameObject.SetActive(true);
            // SetToken ties the tween to the token, so cancelling the question also stops the grow
            // animation.
            await this.transform.DOScale(new Vector3(1, 1, 1), 0.5f).SetToken(token).GetAwaiter(true);
        }

        public async UniTaskVoid CloseQuestion(CancellationToken token)
        {
            await this.transform.DOScale(new Vector3(0, 0, 0), 0.5f).SetToken(token).GetAwaiter(true);
        }

        public GameObject GetGameObject()
        {
            return this.gameObject;
        }

        public async UniTask PlayQuestion(CancellationToken token)
        {
            // Fire-and-forget, and nothing in this class stops it, unlike the judge widget, which
            // calls StopSpeakerAni.
            Horn_Widget.PlaySpeakerAni(false).Forget();
            if (_loadCharacterVoiceInfoArgs.resWordAudioClip == null)
            {
                // The reload builds a new args object with the current token and the same text
                // component, so the handler may rewrite the pinyin text.
                _loadCharacterVoiceInfoArgs = new LoadCharacterVoiceInfoArgs();
                _loadCharacterVoiceInfoArgs.token = token;
                _loadCharacterVoiceInfoArgs.termTmp = Pin_yin_TextMeshProUGUI;
                AppCore.Facade.SendNotification("unittestingbasecmds_load_character_voice_info", _loadCharacterVoiceInfoArgs);
                await _loadCharacterVoiceInfoArgs.resTask;
                // If the reload still has no clip, nothing is played and the horn animation is
                // left running.
                if (_loadCharacterVoiceInfoArgs.resWordAudioClip == null)
                    return;
            }
            // The method returns once the clip length has elapsed, or throws if the token is
            // cancelled first.
            await UniTask.DelaySeconds(Audio.CharacterVoice.Play(_loadCharacterVoiceInfoArgs.resWordAudioClip.name, _loadCharacterVoiceInfoArgs.resWordAudioClip).Length, cancellationToken: token);
        }

        public void OnAnswerError()
        {
        }
    }
}
