/*
 * A gift object that can bob as a hint and switch two effect children on and off. InitFinder
 * caches the gift transform and both effect objects. PlayHint runs a rise, wobble and drop, then
 * invokes the callback. ShowEffect and ShowTailEffect pair a ShowHolders or DestoryHolders call on
 * the app's effect manager with activating or deactivating the matching object.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5916
{
   public class GiftItem : BaseWidgetWithSObject
    {
        public Transform Gift
        {
            get; private set;
        }
        public GameObject ShowGiftEffectObj
        {
            get;private set;
        }
        public GameObject ShowTailEffectObj
        {
            get; private set;
        }
        /// <summary>
        /// Height of the hint's rise in world units, because DOBlendableMoveBy moves the world
        /// position. A value of 0 leaves only the wobble.
        /// </summary>
        public float upDis;
        protected GiftItem(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Gift = transform;
            ShowGiftEffectObj = FindObject("通用展示效果", transform);
            ShowTailEffectObj = FindObject("通用道具拖尾", transform);
        }
        /// <summary>
        /// 上下起伏
        /// </summary>
        public  void PlayHint(System.Action cb)
        {
            Vector3 z = Vector3.forward;
            // After a 0.6 s wait the gift rises for 0.3 s, rolls +10, -20, +20 and -10 degrees,
            // which sums to zero, and then drops back. The callback fires about 1.56 s after the
            // call. The blendable tweens add to any other movement instead of overriding it.
            DOTween.Sequence().SetLink(gameObject).AppendInterval(0.6f)
                 .Append(Gift.DOBlendableMoveBy(Vector3.up * upDis, 0.3f).SetLink(Gift.gameObject))
                 .Append(Gift.DOBlendableLocalRotateBy(z * 10,0.06f).SetEase(Ease.Linear).SetLink(Gift.gameObject))
                 .Append(Gift.DOBlendableLocalRotateBy(z * -20, 0.12f).SetEase(Ease.Linear).SetLink(Gift.gameObject))
                 .Append(Gift.DOBlendableLocalRotateBy(z * 20, 0.12f).SetEase(Ease.Linear).SetLink(Gift.gameObject))
                 .Append(Gift.DOBlendableLocalRotateBy(z * -10, 0.06f).SetEase(Ease.Linear).SetLink(Gift.gameObject))
                 .Append(Gift.DOBlendableMoveBy(Vector3.up * -upDis, 0.3f).SetLink(Gift.gameObject))
                 .AppendCallback(()=> { cb?.Invoke(); });
        }
        public void ShowEffect(bool isShow)
        {
            if (isShow)
            {
                App.Main.EffectManager.ShowHolders("通用展示效果", ShowGiftEffectObj);
                // Expects a first child that has at least two children and a child with this name.
                // The second child is turned off and the named one is turned on.
                ShowGiftEffectObj.transform.GetChild(0).GetChild(1).gameObject.SetActive(false);
                ShowGiftEffectObj.transform.GetChild(0).Find("1Eff_09").gameObject.SetActive(true);
            }
            else
            {
                App.Main.EffectManager.DestoryHolders("通用展示效果", ShowGiftEffectObj);
            }
            // The effect object's own active state follows isShow after the manager call.
            ShowGiftEffectObj.SetActive(isShow);
        }
        public void ShowTailEffect(bool isShow)
        {
            if (isShow)
            {
                App.Main.EffectManager.ShowHolders("通用道具拖尾", ShowTailEffectObj);
            }
            else
            {
                App.Main.EffectManager.DestoryHolders("通用道具拖尾", ShowTailEffectObj);
            }
            ShowTailEffectObj.SetActive(isShow);
        }
        public void FindOutside(Transform outParent)
        {
            
        }
    }
}
