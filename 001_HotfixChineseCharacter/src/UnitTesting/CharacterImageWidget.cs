/*
 * Shows a character picture as a question and plays its spoken word. A notification asks a handler
 * to fill LoadCharacterImageInfoArgs with a texture, a word clip and a task to await.
 * CreateQuestion scales the picture in, and PlayQuestion reuses the loaded clip or reloads it.
 * CloseQuestion only scales the picture out.
 */
using static Hotfix.Audio;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using System.Threading;

namespace Hotfix.ChineseCharacter.UnitTesting
{
    public class CharacterImageWidget : BaseWidget,IQuestionWidget
    {
        /// <summary>
        /// Shared by CreateQuestion and PlayQuestion. PlayQuestion expects CreateQuestion to have
        /// set it first.
        /// </summary>
        private LoadCharacterImageInfoArgs _loadCharacterImageInfoArgs;

        public const string AB = "unittestingdriving.seg/prefab/ui/questions/characterimage.prefab";
        public async UniTask CreateQuestion(CancellationToken token)
        {
            _loadCharacterImageInfoArgs = new LoadCharacterImageInfoArgs();
            _loadCharacterImageInfoArgs.token = token;

            AppCore.Facade.SendNotification("unittestingbasecmds_load_character_image_info",
                _loadCharacterImageInfoArgs);
            // The texture and clip fields are only read after the handler's task completes.
            await _loadCharacterImageInfoArgs.resTask;
            Tu_RawImage.texture = _loadCharacterImageInfoArgs.resTexture;
            // Scaled to zero before activation, so the picture never appears at full size before
            // the 0.5 s grow.
            transform.localScale = Vector3.zero;
            gameObject.SetActive(true);

            await transform.DOScale(Vector3.one, 0.5f).SetToken(token);
        }

        public async UniTaskVoid CloseQuestion(CancellationToken token)
        {
            // Leaves the object active at zero scale. Nothing here hides or destroys it.
            await transform.DOScale(Vector3.zero, 0.5f).SetToken(token);
        }

        public GameObject GetGameObject()
        {
            return gameObject;
        }

        public async UniTask PlayQuestion(CancellationToken token)
        {
            // Reloads when no word clip was loaded and skips playback if none loads again, so the
            // clip name below is never read from a null clip.
            if (_loadCharacterImageInfoArgs.resWordAudioClip == null)
            {
                _loadCharacterImageInfoArgs = new LoadCharacterImageInfoArgs();
                _loadCharacterImageInfoArgs.token = token;

                AppCore.Facade.SendNotification("unittestingbasecmds_load_character_image_info",
                    _loadCharacterImageInfoArgs);
                await _loadCharacterImageInfoArgs.resTask;
                if (_loadCharacterImageInfoArgs.resWordAudioClip == null)
                    return;
            }
            
            var clip = CharacterVoice.Play(_loadCharacterImageInfoArgs.resWordAudioClip.name, _loadCharacterImageInfoArgs.resWordAudioClip);
            // Waits for the clip's length, so awaiting PlayQuestion ends when the voice does.
            // Cancelling the token ends the wait early.
            await UniTask.DelaySeconds(clip.Length, cancellationToken: token);
        }


        /// <summary>
        /// Wrong answers trigger no reaction in this widget.
        /// </summary>
        public void OnAnswerError()
        {
        }

        public GameObject Tu { get; private set; }
        public RawImage Tu_RawImage { get; private set; }

        public CharacterImageWidget(Transform transform) : base(transform)
        {
        }

        protected CharacterImageWidget(Transform transform, object parent) : base(transform, parent)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Tu = FindObject("bg/底板/图", transform);
            Tu_RawImage = Tu.GetComponent<RawImage>();
        }
    }
}
