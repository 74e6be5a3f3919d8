/*
 * Base widget that reveals a reward model. Init renames the object, records the first child's
 * local position and scale, and then hides that child at zero scale. AppearRewards shows the child
 * and scales it back to the recorded size over 0.5 s, returning that duration so callers can wait
 * for it. Init must run before AppearRewards.
 */
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.WriteStep
{
    public class MagicLiquidModelBaseWidget : BaseWidgetWithSObject
    {
        protected Transform _modelTf;
        private Vector3 _oriPos;
        private Vector3 _oriScale;

        protected ILRSCoroutine.CoroutineID _playCor;

        

        public GameObject CardsPos { get; private set; }

        protected MagicLiquidModelBaseWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            CardsPos = BaseView.FindObject("CardsPos", transform);
        }

  

        public virtual void Init(string character)
        {
            gameObject.name = "MagicLiquidModel_" + character;
            // The first child is the model; its original values are captured before
            // InitMagicLiquid zeroes its scale.
            _modelTf = transform.GetChild(0);
            _oriPos = _modelTf.localPosition;
            _oriScale = _modelTf.localScale;
            InitMagicLiquid();
        }

        protected void InitMagicLiquid()
        {
            _modelTf.localPosition = _oriPos;
            _modelTf.localScale = Vector3.zero;
            _modelTf.gameObject.SetActive(false);
        }

        public float AppearRewards()
        {
            _modelTf.gameObject.SetActive(true);
            // Kills any earlier tween, so repeated calls restart the scale-up.
            _modelTf.DOKill();
            _modelTf.DOScale(_oriScale, 0.5f).SetEase(Ease.Linear).SetLink(_modelTf.gameObject);
            return 0.5f;
        }
    }
}
