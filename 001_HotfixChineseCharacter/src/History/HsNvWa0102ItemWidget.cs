/*
 * Holds one answer item's two tools, a ChanZi digger and a ShaoZi scooper, and records their
 * starting poses so ShowItem can restore them. SetCurrentTran chooses which tool the block
 * animates and the base shakes; ShowShaoZi performs the one-way switch from digger to scooper.
 */
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsNvWa0102ItemWidget : HsGameItemBaseWidget
    {
        Vector3 _oriShaoPos;
        Vector3 _oriShaoRot;
        Vector3 _oriShaoScale;

        Vector3 _oriChanPos;
        Vector3 _oriChanScale;

        public Transform currentTran;
        public Animator ChanZiAnima { get; private set; }
        public Animator ShaoZiAnima { get; private set; }

        public GameObject ChanEffect { get; private set; }
        public GameObject TongEffect { get; private set; }
        public GameObject GetWaterEffect { get; private set; }

        protected HsNvWa0102ItemWidget(Transform transform) : base(transform)
        {
        }

        /// <summary>
        /// Places the ChanZi tool at a fixed local pose, caches its animator and effect and the
        /// ShaoZi nodes, stores original poses, and hides the ShaoZi parent by zero scale so only
        /// the ChanZi tool shows at first.
        /// </summary>
        public void SetItem(Transform chanzi, GameObject chanziEffect, Transform shaozi)
        {
            chanzi.localPosition = new Vector3(-118, -208, 4);
            chanzi.localEulerAngles = new Vector3(0, 200, 15);
            chanzi.localScale = Vector3.one * 350f;
            ChanZiAnima = chanzi.GetComponent<Animator>();
            ChanEffect = chanziEffect;
            ChanEffect.transform.localScale = Vector3.one * 0.4f;
            ChanEffect.SetActive(false);
            ShaoZiAnima = shaozi.GetChild(0).GetComponent<Animator>();
            TongEffect = shaozi.Find("勺子/shaozi_00/倒水特效").gameObject;
            GetWaterEffect = shaozi.Find("勺子/舀水特效").gameObject;
            _oriChanPos = ChanZiAnima.transform.localPosition;
            _oriChanScale = ChanZiAnima.transform.localScale;
            _oriShaoPos = ShaoZiAnima.transform.parent.localPosition;
            _oriShaoScale = ShaoZiAnima.transform.parent.localScale;
            _oriShaoRot = ShaoZiAnima.transform.parent.localEulerAngles;
            ShaoZiAnima.transform.parent.localScale = Vector3.zero;
            SetCurrentTran(ChanZiAnima.transform);
        }

        /// <summary>
        /// Points the base's _shakeTran at the active tool; the ChanZi tool gets a shake of 30 on x
        /// and y, the ShaoZi tool 0.1, to suit each transform's scale.
        /// </summary>
        public void SetCurrentTran(Transform tool)
        {
            currentTran = tool;
            _shakeTran = tool;
            if (currentTran == ChanZiAnima.transform)
                _shakeVec3 = new Vector3(30, 30, 0);
            else
                _shakeVec3 = new Vector3(0.1f, 0.1f, 0);
        }

        /// <summary>
        /// Restores both tools' saved poses; the ShaoZi parent grows back over 0.5 s instead of
        /// snapping.
        /// </summary>
        public override void ShowItem()
        {
            ChanZiAnima.transform.localPosition = _oriChanPos;
            ChanZiAnima.transform.localScale = _oriChanScale;
            ShaoZiAnima.transform.parent.localPosition = _oriShaoPos;
            ShaoZiAnima.transform.parent.DOScale(_oriShaoScale, 0.5f).SetLink(ShaoZiAnima.transform.parent.gameObject);
            ShaoZiAnima.transform.parent.localEulerAngles = _oriShaoRot;
            base.ShowItem();
        }

        public override void Hide()
        {
            base.Hide();
            // ShaoZiAnima is set only in SetItem, which is skipped when the ChanZi prefab failed
            // to load.
            if (ShaoZiAnima != null)
                ShaoZiAnima.transform.parent.localScale = Vector3.zero;
        }

        public void ShowShaoZi()
        {
            // Zeroes the item and the ShaoZi parent, turns the ChanZi tool off and the ShaoZi
            // parent on, so nothing is visible until ShowItem scales them back.
            transform.localScale = Vector3.zero;
            ChanZiAnima.transform.gameObject.SetActive(false);
            ShaoZiAnima.transform.parent.localScale = Vector3.zero;
            ShaoZiAnima.transform.parent.gameObject.SetActive(true);
            SetCurrentTran(ShaoZiAnima.transform.parent);
        }
    }
}
