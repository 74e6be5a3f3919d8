/*
 * Controls one item slot in the scene: a 首饰 object, its shadow, a chest with an Animator and two
 * effect objects. SetItem caches these parts, records the jewelry's starting local scale and
 * position, and hides it. ShowItem pops the jewelry and shadow back in only while
 * _isRefreshJewelry is set. That is on the first show and after each correct selection, which
 * undoes the move and shrink applied by the block's fly-to-bag sequence.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.History
{
    /// <summary>
    /// 该控件用于控制游戏地图中的物品，在HsXiShi0204Block中接收参数
    /// </summary>
    public class HsXiShi0204ItemWidget : HsGameItemBaseWidget
    {
        private Vector3 _oriScle;
        private Vector3 _oriPos;
        public Transform Jewelry { get; private set; }

        public GameObject Shadow { get; private set; }

        public Animator CaseAnim { get; private set; }

        public GameObject OpenEffect { get; private set; }
        
        public GameObject DispearEffect { get; private set; }

        /// <summary>
        /// 是否要刷新首饰的缩放
        /// </summary>
        private bool _isRefreshJewelry = true;
        
        protected HsXiShi0204ItemWidget(UnityEngine.Transform transform) : base(transform)
        {
        }

        /// <summary>
        /// 初始化物体
        /// </summary>
        /// <param name="item"></param>
        public void SetItem(Transform item)
        {
            Jewelry = item.Find("首饰");
            Shadow = item.Find("影子").gameObject;
            CaseAnim = item.Find("箱子").GetComponent<Animator>();
            OpenEffect = item.Find("箱子/箱子打开特效").gameObject;
            DispearEffect = item.Find("通用变身效果01_场景层").gameObject;
            // The original scale and position are saved before the scale is zeroed, so ShowItem
            // has real values to restore.
            _oriScle = Jewelry.localScale;
            _oriPos = Jewelry.localPosition;
            Jewelry.localScale = Vector3.zero;
            Shadow.SetActive(false);
        }

        /// <summary>
        /// 展示物体，会区分第一次生成和第一次生成之后进入队列待展示的物体
        /// </summary>
        public override void ShowItem()
        {
            if (_isRefreshJewelry)
            {
                Jewelry.localPosition = _oriPos;
                Jewelry.localScale = Vector3.zero;
                // The jewelry is reset to its recorded spot and zero size, then grown back to its
                // original scale over 0.5 s.
                Jewelry.DOScale(_oriScle, 0.5f).SetLink(Jewelry.gameObject);
                Shadow.SetActive(true);
                // From() makes the shadow grow from zero up to its current scale over 0.5 s.
                Shadow.transform.DOScale(Vector3.zero,0.5f).From().SetLink(Shadow);
                _isRefreshJewelry = false;
            }
            base.ShowItem();
        }

        /// <summary>
        /// 游戏中物体被点击回答正确时的回调
        /// </summary>
        public override void SelectRight(System.Action callback)
        {
            base.SelectRight(callback);
            // Re-arming the flag means the next ShowItem restores the jewelry after it has been
            // flown away and shrunk.
            _isRefreshJewelry = true;
        }

        /// <summary>
        /// 箱子隐藏
        /// </summary>
        public void HideBox()
        {
            // The effect is moved up to the grandparent of the chest so it stays visible while the
            // chest's parent is scaled to zero over 0.3 s.
            DispearEffect.transform.SetParent(CaseAnim.transform.parent.parent);
            DispearEffect.SetActive(true);
            CaseAnim.transform.parent.DOScale(Vector3.zero, 0.3f).SetLink(CaseAnim.gameObject);
        }
    }
}
