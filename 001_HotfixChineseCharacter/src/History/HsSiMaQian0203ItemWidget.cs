/*
 * Item widget that holds a cloned slip model and shows only one of its child slips, chosen by the
 * index the block passes in; SetItem must run before SetBambooIndex or ShowItem, since both read
 * BambooTran.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Cysharp.Threading.Tasks;
using static Hotfix.Audio;

namespace Hotfix.ChineseCharacter.History
{
    public class HsSiMaQian0203ItemWidget : HsGameItemBaseWidget
    {


        public Transform[] BambooTran { get; private set; }


        private Vector3 _oriLoBambooPos;
        private Vector3 _oriLoBambooEuler;
        private Vector3 _oriLoBambooScale;
        public int BambooIndex { get; private set; }

        protected HsSiMaQian0203ItemWidget(Transform transform) : base(transform)
        {
            
        }

        public void SetItem(Transform item)
        {
            item.localPosition = Vector3.zero;
            item.localEulerAngles = Vector3.zero;
            item.localScale = Vector3.one*1.4f;
            // Every child of the clone becomes a selectable slip, in child order.
            BambooTran=new Transform[item.childCount];
            for (int i = 0; i < BambooTran.Length; i++)
            {
                BambooTran[i] = item.GetChild(i);
            }
            // The rest pose is captured from the slip selected when SetItem runs, and ShowItem
            // later applies it to whichever slip is selected at that time.
            _oriLoBambooPos = BambooTran[BambooIndex].localPosition;
            _oriLoBambooEuler = BambooTran[BambooIndex].localEulerAngles;
            _oriLoBambooScale = BambooTran[BambooIndex].localScale;
            //设置选中时晃动Item
            _shakeTran = BambooTran[BambooIndex];
        }

        public override void ShowItem()
        {
            BambooTran[BambooIndex].localPosition = _oriLoBambooPos;
            BambooTran[BambooIndex].localEulerAngles = _oriLoBambooEuler;
            BambooTran[BambooIndex].localScale = _oriLoBambooScale;
            // All other slips are scaled to zero, so only the selected one is visible.
            for (int i = 0; i < BambooTran.Length; i++)
            {
                if (BambooIndex != i)
                {
                    BambooTran[i].localScale = Vector3.zero;
                }
            }
            base.ShowItem();
        }
        

        public void SetBambooIndex(int index)
        {
            BambooIndex = index;
            // Keeps the shake target in step with the selected slip.
            _shakeTran = BambooTran[BambooIndex];
        }
    }
}
