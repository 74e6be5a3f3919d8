/*
 * Manages a planting pit that owns one flower. The caller assigns flowerItem, then uses the pit to
 * grow the seed, trigger the two bloom stages and show the seed-landing effect. Each bloom stage
 * fires at most once per pit and disables the pit's collider when it fires.
 */
using System;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5f00
{
    public class KaiFlowerPitItem : BaseWidgetWithSObject
    {
        #region 属性 字段
        /// <summary>
        /// Must be assigned before SetFlowerSeedGrowth or OpenFlowerEvent is called, since both use
        /// it directly.
        /// </summary>
        public KaiFlowerItem flowerItem;
        private Animator _flowerAnim;
        public Transform PourPosTF { get; private set; }
        private GameObject _insects;
        private BoxCollider _boxCollider;
        public GameObject PutSeedEF { get; private set; }
        /// <summary>
        /// These flags make each bloom stage one-shot, so repeated triggers for a stage do nothing.
        /// </summary>
        private bool _isOpenOne;
        private bool _isOpenTwo;

        #endregion

        #region 构造方法 + Init
        protected override void Initialize()
        {
            base.Initialize();
            _boxCollider = transform.GetComponent<BoxCollider>();
        }

        protected KaiFlowerPitItem(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            // Both objects are found under the parent, meaning they sit beside the pit rather than
            // inside it.
            PutSeedEF = BaseView.FindObject("种子种下", transform.parent);
            PourPosTF = BaseView.FindObject("PourPos", transform.parent).transform;
        }

        public void FindOutside(Transform outParent)
        {
        }
        #endregion

        #region 开花种植
        public void SetCollider(bool isEnable)
        {
            _boxCollider.enabled = isEnable;
        }

        /// <summary>
        /// 花生长
        /// </summary>
        /// <param name="action"></param>
        public void SetFlowerSeedGrowth(Action action = null)
        {
            // The callback runs right after SeedOpen is started, not after the flower's 0.3-second
            // delayed effect.
            flowerItem.SeedOpen(transform);
            action?.Invoke();
        }

        public void OpenFlowerEvent(int enterNum)
        {
            // Only 1 and 2 are handled, and any other value is ignored. The collider is switched
            // off at either stage and is not switched back on here.
            if (enterNum==1)
            {
                if(!_isOpenOne)
                {
                    _isOpenOne = true;
                    SetCollider(false);
                    flowerItem.FlowerOpenOne();
                }
            }
            else if(enterNum==2)
            {
                if (!_isOpenTwo)
                {
                    _isOpenTwo = true;
                    SetCollider(false);
                    flowerItem.FlowerOpenTwo();
                }
            }
        }
        #endregion

        /// <summary>
        /// 种子落地特效
        /// </summary>
        public void ShowPutSeedEF(bool isShow = false)
        {
            // With true, the effect restarts and hides itself after 1 second. With the default
            // false, it is hidden immediately.
            if (isShow)
            {
                PutSeedEF.SetActive(false);
                PutSeedEF.SetActive(true);
                ChineseCharacterUtility.Invoke(RefSObject, () => { PutSeedEF.SetActive(false); }, 1);
            }
            else
            {
                PutSeedEF.SetActive(isShow);
            }
        }
    }
}
