/*
 * Slides a rubbish bin up from below the screen to a height chosen by aspect ratio, and back down
 * before deactivating it. It also spawns flower copies and triggers its put animation.
 * InitRubbishBin must run first, because it finds the Animator, entry point and flower template
 * and sets both heights.
 */
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.Homeland
{
    /// <summary>
    /// 垃圾桶组件
    /// </summary>
    public class HlParkRubbishBinWidget : BaseWidget
    {
        public Transform rubbishEnterPoint;
        GameObject _flowerPrefab;

        float _hidePos, _showPos;
        public bool IsShow { get; private set; }

        private Animator _anima;
        public void InitRubbishBin()
        {
            _anima = BaseView.FindObject("汉字主版本-家园主场景捡垃圾-垃圾桶", transform).GetComponent<Animator>();
            IsShow = false;
            rubbishEnterPoint = BaseView.FindObject("垃圾入点", transform).transform;
            _flowerPrefab = BaseView.FindObject("小红花节点", transform);

            // At 1920×1080 the ratio is about 1.78, which gives -550. At 2048×1536 it is about
            // 1.33, which gives -700.
            if (Screen.width / (Screen.height * 1f) >= 1.7f)
            {
                _showPos = -550;
                _hidePos = -1000f;
            }
            else if (Screen.width / (Screen.height * 1f) >= 1.5f)
            {
                _showPos = -600;
                _hidePos = -1000f;
            }
            else
            {
                _showPos = -700;
                _hidePos = -1000f;
            }

            // Sets the world Y here, while showing and hiding tween the local Y.
            transform.position = new Vector3(0, _hidePos, 0);
        }
        /// <summary>
        /// 显示
        /// </summary>
        public void ShowRubbishBin(float x)
        {
            gameObject.SetActive(true);
            // A zero-length tween that sets X at once and stays tied to the object's lifetime.
            transform.DOMoveX(x, 0).SetLink(gameObject);
            // IsShow becomes true only after the 0.125 second slide finishes, not when it starts.
            transform.DOLocalMoveY(_showPos, 0.125f).SetEase(Ease.Linear).OnComplete(()=> { IsShow = true; }).SetLink(gameObject);
        }
        /// <summary>
        /// 隐藏
        /// </summary>
        public void HideRubbishBin()
        {
            transform.DOLocalMoveY(_hidePos, 0.125f).SetEase(Ease.Linear).OnComplete(()=> { IsShow = false;gameObject.SetActive(false); }).SetLink(gameObject);

        }

        public void ShowFlowerCallback()
        {
        }
        public Transform ShowFlower()
        {
            // Clones the inactive template beside it, then reparents the clone to the bin's parent
            // so it does not move with the bin. The caller owns the returned copy.
            Transform prefab = GameObject.Instantiate(_flowerPrefab, _flowerPrefab.transform.parent).transform;
            prefab.SetParent(transform.parent);
            prefab.gameObject.SetActive(true);
            return prefab;
        }

        /// <summary>
        /// 播放放入垃圾桶的动画
        /// </summary>
        public void PlayAnima()
        {
            _anima.SetTrigger("Put");
        }

        protected HlParkRubbishBinWidget(Transform transform) : base(transform)
        {
        }
    }
}
