/*
 * Sets up a reward model that rises out of a hole. Init names the object and takes the model
 * transform two children below the root. It parks the model at the hole's position, hidden at zero
 * scale, and stores the camera. AppearRewards then shows the model and tweens it back to its local
 * origin while scaling it to 1.7. It returns the 0.5 s tween length so callers can wait on it.
 */
namespace Hotfix.ChineseCharacter.CharacterLearning.WriteStep
{
    using DG.Tweening;
    using UnityEngine;

    public class DigSandModelBaseWidget : BaseWidgetWithSObject
    {
        protected Transform _modelTf;
        private Camera _mainCamera;

        public virtual void Init(string character, Camera camera, Transform holeTf)
        {
            gameObject.name = "DigSandModel_" + character;
            // GetChild throws if the prefab root has no child or that child has no child of its
            // own.
            _modelTf = transform.GetChild(0).GetChild(0);

            InitRewardsPos(holeTf);
        
            _mainCamera = camera;
        }

        protected void InitRewardsPos(Transform holeTf)
        {
            _modelTf.position = holeTf.position;
            _modelTf.localScale = Vector3.zero;
            _modelTf.gameObject.SetActive(false);
        }

        public float AppearRewards()
        {
            _modelTf.gameObject.SetActive(true);
            // Killing earlier tweens first keeps a repeated call from stacking a second move and
            // scale on the running ones.
            _modelTf.DOKill();
            _modelTf.DOLocalMove(Vector3.zero, 0.5f).SetEase(Ease.Linear).SetLink(_modelTf.gameObject);
            _modelTf.DOScale(1.7f, 0.5f).SetEase(Ease.Linear).SetLink(_modelTf.gameObject);
            return 0.5f;
        }

        public virtual void Stop()
        {
        }

        //UI-------------------------------------------------------------
        public GameObject CardsPos { get; private set; }

        protected DigSandModelBaseWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            CardsPos = BaseView.FindObject("CardsPos", transform);
        }
    }
}
