/*
 * Wraps one ice cream cup object. It finds a child object holding the ball objects and caches
 * those balls in child order. Init hides the cup, shrinks it to zero and turns off every ball, and
 * Show pops the cup in at a world position. Initialize reads IceBallParent, so InitFinder must
 * have set it first.
 */
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.WriteStep
{
    public class IceCreamItemWidget : BaseWidget
    {
        public GameObject IceBallParent { get; private set; }
        private GameObject[] _creamBalls;
        
        public IceCreamItemWidget(Transform transform) : base(transform)
        {
        }

        protected IceCreamItemWidget(Transform transform, object parent) : base(transform, parent)
        {
        }
        protected override void InitFinder()
        {
            base.InitFinder();
            IceBallParent = BaseView.FindObject("冰淇淋球(从上往下顺序)", transform);
        }
        protected override void Initialize()
        {
            base.Initialize();
            // The array length follows the child count, so a parent with no children gives an
            // empty array and HideAllCreamBalls then does nothing.
            _creamBalls = new GameObject[IceBallParent.transform.childCount];
            for (int i = 0; i < _creamBalls.Length; i++)
            {
                _creamBalls[i] = IceBallParent.transform.GetChild(i).gameObject;
            }
        }

        public void Init()
        {
            gameObject.SetActive(false);
            transform.localScale = Vector3.zero;
            HideAllCreamBalls();
        }

        private void HideAllCreamBalls()
        {
            for (int i = 0; i < _creamBalls.Length; i++)
            {
                _creamBalls[i].SetActive(false);
            }
        }

        public void Show(Vector3 pos)
        {
            gameObject.SetActive(true);
            // Stopping any running tween first means a repeated Show restarts the 0.3 second grow
            // from zero instead of competing with an earlier tween.
            transform.DOKill();
            transform.position = pos;
            transform.localScale = Vector3.zero;
            transform.DOScale(1, 0.3f).SetLink(gameObject);

        }
    }
}
