/*
 * Shows an answer option as a picture of its word, loaded as a texture through HomelandProxy, and
 * swaps the card background by answer state. InitData starts the async image load without awaiting
 * it, so the picture appears later. SetRightCallBack stores an action that SetAnswerState runs
 * when the state becomes 答对.
 */
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using XPI;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlTowerZTDYItemWidget:HlTowerQuestionOptionBaseWidget
    {
        //录音答对回调
        private System.Action _rightCallBack;
        /// <summary>
        /// Found by InitFinder on the first child; it receives the word texture and the fades.
        /// </summary>
        private RawImage _wordImage;
        
        public override void InitData(string optionWord, HlTowerQuestionType type, System.Action onInteractiveCallback, System.Action onContinueCallback)
        {
            base.InitData(optionWord, type, onInteractiveCallback, onContinueCallback);
            Log.Info("加载字图片："+optionWord);
            SetImage(optionWord);
        }

        public async void SetImage(string word)
        {
            var (result,
                texture) =await AppCore.Facade.GetProxy<HomelandProxy>("HomelandProxy")
                    .LoadWordTex(word).SuppressCancellationThrow();
            // The widget may be disposed while loading; a null texture is still assigned as is.
            if (IsDisposed == true) return;
            _wordImage.texture=texture;
        }

        public override void SetAnswerState(HlTowerAnswerState answerState)
        {
            base.SetAnswerState(answerState);
            switch (answerState)
            {
                case HlTowerAnswerState.默认:
                    _itemBgImage.sprite=AppCore.Res.Load<Sprite>("homelandchallengetower.seg/ui/题目/非字选项卡-默认.png").Result;
                    break;
                case HlTowerAnswerState.答对:
                    // Runs before the background swap; with no callback set, nothing extra
                    // happens.
                    _rightCallBack?.Invoke();
                    _itemBgImage.sprite=AppCore.Res.Load<Sprite>("homelandchallengetower.seg/ui/题目/非字选项卡-对.png").Result;
                    break;
                case HlTowerAnswerState.答错:
                // 答错 and any unlisted state share the wrong-answer card.
                default:
                    _itemBgImage.sprite=AppCore.Res.Load<Sprite>("homelandchallengetower.seg/ui/题目/非字选项卡-错.png").Result;
                    break;
            }
        }

        public override void ForceHide()
        {
            base.ForceHide();
            // SetLink lets DOTween kill the fade if the image's GameObject is destroyed.
            _wordImage.DOFade(0f, _colorHideDuration).SetLink(_wordImage.gameObject);
        }

        public override void TakePhotoShow()
        {
            base.TakePhotoShow();
            // A zero duration shows or hides the picture at once for the photo, here and in
            // TakePhotoHide.
            _wordImage.DOFade(1f, 0f).SetLink(_wordImage.gameObject);
        }

        public override void TakePhotoHide()
        {
            base.TakePhotoHide();
            _wordImage.DOFade(0f, 0f).SetLink(_wordImage.gameObject);
        }

        public void SetRightCallBack(System.Action callback)
        {
            // Replaces any earlier callback; passing null turns it off.
            _rightCallBack = callback;
        }
        
        protected HlTowerZTDYItemWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            _wordImage = transform.GetChild(0).GetComponent<RawImage>();
        }
    }
}
