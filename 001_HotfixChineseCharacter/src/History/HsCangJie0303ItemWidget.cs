/*
 * Wraps one instantiated footprint for an option slot, fixing its pose and remembering the
 * starting position and scale so ShowItem can undo the fly-and-shrink done on a right answer.
 */
using static Hotfix.Audio;
using UnityEngine;
using App.Main;
using static Hotfix.AppCore;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.History
{
    public class HsCangJie0303ItemWidget : HsGameItemBaseWidget
    {
        //初始坐标
        private Vector3 _oriPos;
        //初始大小
        private Vector3 _oriScale;
        //脚印物体
        public Transform FootTransform { get; private set; }

        protected HsCangJie0303ItemWidget(Transform transform) : base(transform)
        {
        }

        public void SetItem(Transform item)
        {
            FootTransform = item;
            //位置坐标
            item.localPosition = Vector3.zero;
            //rota角度
            item.localEulerAngles = new Vector3(0, 180, 0);
            //大小
            item.localScale = new Vector3(420f, 420f, 0);
            //初始坐标保存
            _oriPos = FootTransform.localPosition;
            //初始大小保存
            _oriScale = FootTransform.localScale;
            // The footprint itself is used as the shake target.
            _shakeTran = item;
        }

        public override void ShowItem()
        {
            base.ShowItem();
            // Undoes the DOMove and zero scale; rotation is not changed elsewhere here, so it is
            // not restored.
            FootTransform.localPosition = _oriPos;
            FootTransform.localScale = _oriScale;
        }
    }
}
