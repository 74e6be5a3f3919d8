/*
 * Wraps one bowl that collects fished items during the write step: it finds its food-point
 * container and splash effect, starts hidden at zero scale, then pops in with Show, flies off and
 * shrinks with FlyToPos, and bounces with Duang. Food slots are handed out in order, because
 * GetFoodPoint returns the child of the food-point parent indexed by how many items were already
 * added. A caller must take the point before calling AddFood for the same item. InitBowl must run
 * first, since it creates the list both methods use.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.WriteStep
{
    public class BowlForWrite : BaseWidgetWithSObject
    {
        #region properties

        public Transform Bowl { get; private set; }

        public Transform FoodPointParent { get; private set; }

        public GameObject Shadow { get; private set; }
        
        public GameObject BasketEffect { get; private set; }

        /// <summary>
        /// Resting scale used by Show and as the base of the Duang squash; FlyToPos shrinks to a
        /// fixed 0.32 instead.
        /// </summary>
        public float scale = 0.9f;

        #endregion

        #region ILocal

        protected BowlForWrite( Transform transform ) : base( transform ) { }

        #endregion

        #region Init

        protected override void InitFinder()
        {
            base.InitFinder();
            Bowl            = this.transform;
            FoodPointParent = BaseView.FindObject( "食物节点", transform ).transform;
            BasketEffect =BaseView.FindObject("新汉字-新字教学-汉字写-桶/通用水花效果02", transform); 
        }

        protected override void Initialize()
        {
            base.Initialize();
            // Starts invisible so Show can grow it from nothing up to scale.
            Bowl.localScale = Vector3.zero;
        }

        #endregion

        #region 一些方法

        public void InitBowl()
        {
            // Destroys items from any previous round before the list is replaced; on the first
            // call the list is still null and nothing is destroyed.
            ClearBowl();
            _foodList = new List<GameObject>();
        }

        public void ClearBowl()
        {
            if (_foodList != null)
            {
                for (int i = 0; i < _foodList.Count; i++)
                {
                    Object.Destroy(_foodList[i]);
                }
            }
        }

        public void SetPos(Vector3 p)
        {
            Bowl.position = p;
        }

        public void Show(float delay = 0.0f)
        {
            Bowl.DOScale(this.scale, 0.5f).SetEase(Ease.OutBack).SetDelay(delay).SetLink(Bowl.gameObject);
        }

        public void FlyToPos(Vector3 p, float d)
        {
            // Shadow is never assigned in this class, so it may be null here and is then
            // skipped.
            Shadow?.SetActive(false);
            Bowl.DOMove(p, d, false).SetEase(Ease.Linear).SetLink(Bowl.gameObject);

            Bowl.DOScale(0.32f, d).SetEase(Ease.Linear).SetLink(Bowl.gameObject);
        }

        public Transform GetFoodPoint()
        {
            // With three items added this returns child 3; it throws once the count reaches the
            // number of children.
            return FoodPointParent.GetChild(_foodList.Count);
        }

        public void AddFood(GameObject food)
        {
            _foodList.Add(food);
        }

        public void Hide()
        {
            Bowl.gameObject.SetActive(false);
        }

        public void Duang()
        {
            // Squashes to 1.25 times wide and 0.9 times tall over 0.15 s, then springs back over
            // 0.3 s; with scale 0.9 the peak is 1.125 by 0.81.
            DOTween.Sequence().SetLink(gameObject).Append(Bowl.DOScale(new Vector3(scale * 1.25f, scale * 0.9f, scale), 0.15f).SetEase(Ease.OutQuad).SetLink(Bowl.gameObject)).Append(Bowl.DOScale(scale, 0.3f).SetEase(Ease.OutBack).SetLink(Bowl.gameObject));
        }

        public void ShowBasketEffect()
        {
            // Turning it off first restarts the effect even if it is still active from an earlier
            // catch.
            BasketEffect.SetActive(false);
            BasketEffect.SetActive(true);
            Audio.Sound.Play("writestep_fishing.seg/audio/sound/sfxcgxzty044.ogg",false);
        }

        public void ShowFoodEffect()
        {
        }

        #endregion

        #region data

        private List< GameObject > _foodList;

        #endregion

        public void FindOutside(Transform outParent)
        {
            
        }
    }
}
