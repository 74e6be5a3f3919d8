/*
 * Animates a flag that rises as a crank turns. FlagShow scales the widget in, puts the flag at the
 * bottom marker, works out the rise per degree and starts a looping sound. A drag handler then
 * calls FlagUp with each turn angle, or TVFlagUp plays the whole rise as a 3 s tween.
 * StopLoopSound needs FlagShow to have run first, since that is where the loop handle is set.
 */
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using static XPI.Aud;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5347
{
    public class FlagControl : BaseWidgetWithSObject
    {
        private float _flagPathLength;
        private float _circleNum;
        private double _perLength;
        private IAudioPlaybackInfo _loopAudioInfo;

        protected override void Initialize()
        {
            base.Initialize();
            // Hidden at zero scale until FlagShow tweens it to full size.
            transform.localScale = Vector3.zero;
        }

        public void FlagShow()
        {
            _circleNum = 3;
            Audio.Sound.Play("z_0x5347.seg/audio/sound/sfxcgxzsheng15901.ogg", false);
            transform.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack).SetLink(gameObject);
            FlagObj.transform.localPosition = BottomFlagTrans.localPosition;
            // The marker height gap is scaled by 100 and spread over three full turns (1080°).
            _flagPathLength = (TopFlagTrans.localPosition.y - BottomFlagTrans.localPosition.y) * 100;
            // Example: a 2.7 gap gives 270 / 1080 = 0.25 per degree. FlagUp multiplies by 0.01, so
            // 1080° in total covers the gap; a 10° turn moves 0.025.
            _perLength = _flagPathLength / (_circleNum * 360);

            _loopAudioInfo = Audio.Sound.Play("z_0x5347.seg/audio/sound/sfxcgxzsheng15902.ogg", true);
        }

        public void StopLoopSound()
        {
            _loopAudioInfo.Stop();
        }

        public void FlagUp(float rotateAngle)
        {
            FlagController.transform.Rotate(new Vector3(-rotateAngle, 0, 0));
            // Moves the flag by the per-degree rise times this turn's angle, in the flag's own
            // space.
            FlagObj.transform.Translate(new Vector3(0, (float)_perLength * rotateAngle * 0.01f, 0));
        }

        public void TVFlagUp()
        {
            // FastBeyond360 makes -1080 spin three full turns instead of ending where it started.
            // The flag goes to a fixed local Y over the same 3 s.
            FlagController.transform.DOLocalRotate(new Vector3(-1080, 0, 0), 3, RotateMode.FastBeyond360).SetLink(FlagController.gameObject);
            FlagObj.transform.DOLocalMoveY(2.66f, 3).SetLink(FlagObj.gameObject);
        }

        public GameObject FlagObj { get; private set; }
        public GameObject FlagController { get; private set; }
        public Animator FlagAnim { get; private set; }
        public Transform BottomFlagTrans { get; private set; }
        public Transform TopFlagTrans { get; private set; }

        protected FlagControl(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            // Children are found by path under this transform; the Animator sits on the widget's
            // own object.
            FlagObj = BaseView.FindObject("国旗_1/国旗_2/国旗_3", transform);
            FlagController = BaseView.FindObject("国旗_1/国旗_2/国旗_9", transform);
            FlagAnim = gameObject.GetComponent<Animator>();
            BottomFlagTrans = BaseView.FindObject("国旗底部位置", transform).transform;
            TopFlagTrans = BaseView.FindObject("国旗顶部位置", transform).transform;
        }
    }
}
