/*
 * Holds one answer slot's props for the water-and-soil level: a bucket with its water, a soil heap
 * and a pour-effect holder, all handed in by the block through SetItem. SetItem records where the
 * props start and how big they are. ShowItem uses isWater, which the block sets before each round,
 * to reveal either the bucket or the heap. The revealed prop pops in from zero scale at its
 * starting spot and becomes the base widget's shake target.
 */
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsBinMaYong0402ItemWidget : HsGameItemBaseWidget
    {
        /// <summary>
        /// 浇水
        /// </summary>
        public bool isWater;

        /// <summary>
        /// 水桶Transfrom
        /// </summary>
        public Transform ShuiTong { get; private set; }

        /// <summary>
        /// 水Transfrom
        /// </summary>
        public Transform Water { get; private set; }

        /// <summary>
        /// 灰堆Transfrom
        /// </summary>
        public Transform ShaDui { get; private set; }

        /// <summary>
        /// 特效
        /// </summary>
        public GameObject Effect { get; private set; }

        /// <summary>
        /// 水桶原始大小
        /// </summary>
        private Vector3 _oriShuiScale;

        /// <summary>
        /// 水桶原始位置
        /// </summary>
        private Vector3 _oriShuipos;

        /// <summary>
        /// 水桶原始旋转
        /// </summary>
        private Vector3 _oriShuiTongRotate;

        /// <summary>
        /// 土堆原始大小
        /// </summary>
        private Vector3 _oriShaScale;

        /// <summary>
        /// 土堆原始位置
        /// </summary>
        private Vector3 _oriShapos;

        /// <summary>
        /// 当前变换的Transform
        /// </summary>
        private Transform _currentTrans;

        protected HsBinMaYong0402ItemWidget(Transform transform) : base(transform)
        {

        }

        /// <summary>
        /// 设置元素
        /// </summary>
        /// <param name="shuiTong"></param>
        /// <param name="water"></param>
        /// <param name="shaDui"></param>
        /// <param name="effect"></param>
        public void SetItem(Transform shuiTong, Transform water, Transform shaDui, GameObject effect)
        {
            ShuiTong = shuiTong;
            Water = water;
            ShaDui = shaDui;
            Effect = effect;
            _oriShuiScale = ShuiTong.localScale;
            _oriShuipos = ShuiTong.position;
            // The upright rotation is fixed rather than read from the object, and it matches the
            // rotation the block's pour returns the bucket to.
            _oriShuiTongRotate = new Vector3(0f, 180f, 0f);
            _oriShaScale = ShaDui.localScale;
            _oriShapos = ShaDui.position;
            // Shake amplitude for the base widget, in X and Y only.
            _shakeVec3 = new Vector3(0.1f, 0.1f, 0f);
        }

        /// <summary>
        /// 显示
        /// </summary>
        public override void ShowItem()
        {
            if (isWater)
            {
                ShaDui.gameObject.SetActive(false);
                ShuiTong.gameObject.SetActive(true);
                // Starting from zero scale at the recorded position undoes the previous round's
                // slide and shrink.
                ShuiTong.localScale = Vector3.zero;
                ShuiTong.position = _oriShuipos;
                ShuiTong.DOScale(_oriShuiScale, 0.3f).SetLink(ShuiTong.gameObject);
                // A zero-duration tween applies the upright rotation at once, undoing any tilt
                // left from a pour.
                ShuiTong.DOLocalRotate(_oriShuiTongRotate, 0f).SetLink(ShuiTong.gameObject);
                _currentTrans = ShuiTong.transform;
            }
            else
            {
                ShuiTong.gameObject.SetActive(false);
                ShaDui.gameObject.SetActive(true);
                ShaDui.localScale = Vector3.zero;
                ShaDui.position = _oriShapos;
                ShaDui.DOScale(_oriShaScale, 0.3f).SetLink(ShaDui.gameObject);
                _currentTrans = ShaDui.transform;
            }
            // Whichever prop is visible becomes the shake target.
            _shakeTran = _currentTrans;
            base.ShowItem();
        }

        /// <summary>
        /// 隐藏元素
        /// </summary>
        public override void Hide()
        {
            base.Hide();
            // The null-conditional calls cover widgets whose SetItem never ran because the effect
            // prefab failed to load.
            ShaDui?.gameObject.SetActive(false);
            ShuiTong?.gameObject.SetActive(false);
        }
    }
}
