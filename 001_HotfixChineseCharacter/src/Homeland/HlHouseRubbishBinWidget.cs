/*
 * Rubbish bin that slides up from below the screen. InitRubbishBin picks the shown height from the
 * screen's aspect ratio and parks the bin at -1000. Show and Hide tween the local y over 0.125 s.
 * IsShow becomes true only when the show tween ends and false only when the hide tween ends.
 * ShowFlower clones the flower node for callers to animate.
 */
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlHouseRubbishBinWidget : BaseWidget
    {
        /// <summary>
        /// Set in InitRubbishBin to the child that rubbish flies into.
        /// </summary>
        public Transform rubbishEnterPoint;

        public bool IsShow { get; private set; }

        private GameObject _flowerPrefab;
        private float _hidePos;
        private float _showPos;

        private Animator _anima;
        
        public void InitRubbishBin()
        {
            _anima = FindObject("汉字主版本-家园主场景捡垃圾-垃圾桶", transform).GetComponent<Animator>();
            IsShow = false;
            rubbishEnterPoint = FindObject("垃圾入点", transform).transform;
            _flowerPrefab = FindObject("小红花节点", transform);
            // Example: 1920x1080 gives 1.78 and y -550; 1600x1024 gives 1.56 and y -600; 2048x1536
            // gives 1.33 and y -700. Multiplying by 1.0f keeps the division in floating point.
            if (Screen.width / (Screen.height * 1.0f) >= 1.7f)
            {
                _showPos = -550f;
                _hidePos = -1000;
            }
            else if (Screen.width / (Screen.height * 1.0f) >= 1.5f)
            {
                _showPos = -600f;
                _hidePos = -1000;
            }
            else
            {
                _showPos = -700;
                _hidePos = -1000;
            }
            transform.position = new Vector3(0, _hidePos, 0);
        }

        public void ShowRubbishBin(float x)
        {
            gameObject.SetActive(true);
            // A zero-length tween sets the world x at once, before the rise begins.
            transform.DOMoveX(x, 0).SetLink(gameObject);
            transform.DOLocalMoveY(_showPos, 0.125f).SetEase(Ease.Linear).OnComplete(() =>
            {
                IsShow = true;
            }).SetLink(gameObject);
        }
        
        public void HideRubbishBin()
        {
            transform.DOLocalMoveY(_hidePos, 0.125f).SetEase(Ease.Linear).OnComplete(() =>
            {
                IsShow = false;
                gameObject.SetActive(false);

            }).SetLink(gameObject);
        }

        public void ShowFlowerCallback()
        {
            
        }
        
        public Transform ShowFlower()
        {
            // The clone is created beside the prefab, then moved to the bin's parent so it no
            // longer follows the bin. It is activated here and belongs to the caller.
            var flower = GameObject.Instantiate(_flowerPrefab, _flowerPrefab.transform.parent).transform;
            flower.SetParent(transform.parent);
            flower.gameObject.SetActive(true);
            return flower;
        }

        public void PlayAnima()
        {
            // Fires the animator's "Put" trigger on the bin model.
            _anima.SetTrigger("Put");
        }

        protected HlHouseRubbishBinWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }
    }
}
