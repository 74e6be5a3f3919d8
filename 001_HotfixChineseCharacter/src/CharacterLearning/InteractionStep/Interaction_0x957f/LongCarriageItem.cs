/*
 * Animates one pooled carriage item. It is placed on a spot with a bounce, and later it is either
 * shrunk away in place or pulled into a mouth transform and deactivated. Its Collider stays off
 * from Initialize until the ShowInMap bounce ends, and HideInMap turns it off again, so it is only
 * enabled while the item is fully shown. Every tween is linked to the GameObject through SetLink,
 * so DOTween kills the tween when that object is destroyed.
 */
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x957f
{
    public class LongCarriageItem : ItemInPoolBaseWidget
    {
        // 弹性参数
        public Vector3 duangPressSVec = new Vector3(1.2f, 0.9f, 1);
        public Vector3 duangStretchSVec = new Vector3(0.9f, 1.2f, 1);
        public Vector3 duangLastScaleVec = Vector3.one;
        public Vector3 duanPosMove = Vector3.up;
        
        private Animator _anim;
        private Collider _collider;
        

        protected LongCarriageItem(Transform transform) : base(transform)
        {
        }
        
        protected override void Initialize()
        {
            base.Initialize();
            
            // The Animator comes from the first child, so the prefab needs at least one child. The
            // Collider is on the root.
            _anim = transform.GetChild(0).GetComponent<Animator>();
            _collider = transform.GetComponent<Collider>();
            _collider.enabled = false;
        }
        
        /// <summary>
        /// 出现在地上
        /// </summary>
        public void ShowInMap(Transform tf)
        {
            transform.SetParent(tf);
            transform.localPosition = Vector3.zero;
            // The int overload of Random.Range excludes its upper bound, which gives a
            // whole-degree yaw from 0 to 179.
            transform.localEulerAngles = new Vector3(0, Random.Range(0, 180), 0);
            ShowUpDuang(() =>
            {
               _collider.enabled = true; 
            });
        }

        /// <summary>
        /// 出现时弹一下
        /// </summary>
        void ShowUpDuang(TweenCallback callback = null)
        {
            // The steps run one after another, and each joined pair runs in parallel. Scale to
            // duangLastScaleVec (0.1 s). Rise by duanPosMove while stretching (0.1 s). Drop back
            // to the local origin while pressing (0.15 s). Settle to duangLastScaleVec (0.1 s).
            // Then the callback runs, 0.45 s in total.
            Sequence sequence = DOTween.Sequence();
            sequence.SetLink(gameObject);
            
            sequence
                .Append(transform.DOScale(duangLastScaleVec, 0.1f).SetEase(Ease.OutBack).SetLink(gameObject))
                .Append(transform.DOLocalMove(duanPosMove * 1, 0.1f).SetEase(Ease.Linear).SetRelative().SetLink(gameObject))
                .Join(transform.DOScale(duangStretchSVec, 0.1f).SetEase(Ease.Linear).SetLink(gameObject))
                .Append(transform.DOLocalMove(Vector3.zero, 0.15f).SetEase(Ease.OutBack).SetLink(gameObject))
                .Join(transform.DOScale(duangPressSVec, 0.15f).SetEase(Ease.OutQuad).SetLink(gameObject))
                .Append(transform.DOScale(duangLastScaleVec, 0.1f).SetEase(Ease.OutBack).SetLink(gameObject))
                .AppendCallback(()=> { callback?.Invoke(); });
        }

        /// <summary>
        /// 吃掉在地上
        /// </summary>
        public void EatHideInMap(Transform mouthTF, TweenCallback callback)
        {
            // SetParent keeps the world position, so the item slides from where it lies to the
            // mouth's origin while HideInMap shrinks it over the same 0.3 s.
            transform.SetParent(mouthTF);
            HideInMap(0.3f);
            transform.DOLocalMove(Vector3.zero, 0.3f).SetLink(gameObject).OnComplete(() =>
            {
                gameObject.SetActive(false);
                callback?.Invoke();
            });
        }

        public void HideInMap(float time = 0.3f)
        {
            // The collider goes off at once, before the shrink starts.
            _collider.enabled = false;
            transform.DOScale(0, time).SetLink(gameObject);
        }


        protected override void InitFinder()
        {
            base.InitFinder();
        }
        
        public void FindOutside(Transform outParent)
        {
            
        }
    }
}
