/*
 * Wraps one bowl in the write-and-eat-food step: it starts at zero scale, pops in to `scale` on
 * Show, squashes and springs back on Duang, and flies toward a target while shrinking on FlyToPos.
 * Foods are placed on the children of FoodPointParent in order, and the food list's count picks
 * the next free child. InitBowl must therefore run before GetFoodPoint or AddFood. ClearBowl
 * destroys the food objects the bowl was given.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using DG.Tweening;

namespace Hotfix.ChineseCharacter.CharacterLearning.WriteStep
{
    public class BowlForWriteEatFood : BaseWidgetWithSObject
    {
        /// <summary>
        /// Foods added so far; its count is the index of the next free child under FoodPointParent.
        /// It stays null until InitBowl runs.
        /// </summary>
        private List<GameObject> _foodList;

        /// <summary>
        /// 整个碗节点
        /// </summary>
        public Transform Bowl { get; private set; }

        /// <summary>
        /// 食物节点
        /// </summary>
        public Transform FoodPointParent { get; private set; }

        /// <summary>
        /// 影子
        /// </summary>
        public GameObject Shadow { get; private set; }

        public GameObject BasketEffect { get; private set; }
        public GameObject FoodEffect { get; private set; }

        /// <summary>
        /// Resting scale that Show tweens up to and Duang springs back to; FlyToPos shrinks to 0.32
        /// instead.
        /// </summary>
        public float scale = 0.9f;

        protected BowlForWriteEatFood(Transform transform) : base(transform)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();
            // Starts at zero scale so the bowl is invisible until Show tweens it up.
            Bowl.localScale = Vector3.zero;
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            // The widget's own transform is the bowl root; SetPos and every tween act on it.
            Bowl = transform;
            FoodPointParent = FindObject("食物节点", transform).transform;
            Shadow = FindObject("影子", transform);
            FoodEffect = FindObject("食物放置特效", transform);
        }

        public void InitBowl()
        {
            // Food left from an earlier round is destroyed before the list is replaced with an
            // empty one.
            ClearBowl();
            _foodList = new List<GameObject>();
        }

        public void ClearBowl()
        {
            if (_foodList != null)
            {
                for (int i = 0; i < _foodList.Count; i++)
                {
                    GameObject.Destroy(_foodList[i]);
                }
            }
        }

        public void SetPos(Vector3 p)
        {
            Bowl.position = p;
        }

        /// <summary>
        /// 出现动画
        /// </summary>
        public void Show(float delay = 0)
        {
            // OutBack overshoots past `scale` and then settles; SetLink ties the tween to the
            // bowl's GameObject.
            Bowl.DOScale(scale, 0.5f).SetEase(Ease.OutBack).SetDelay(delay).SetLink(Bowl.gameObject);
        }

        /// <summary>
        /// 飞向某个位置
        /// </summary>
        public void FlyToPos(Vector3 p, float d)
        {
            // The shadow is turned off for the flight and is not turned back on in this class.
            Shadow.SetActive(false);
            Bowl.DOMove(p, d).SetEase(Ease.Linear).SetLink(Bowl.gameObject);
            Bowl.DOScale(0.32f, d).SetEase(Ease.Linear).SetLink(Bowl.gameObject);
        }

        public Transform GetFoodPoint()
        {
            // With three foods already added this returns the fourth child (index 3). The food
            // count must stay below FoodPointParent's child count.
            return FoodPointParent.GetChild(_foodList.Count);
        }

        /// <summary>
        /// 添加食物
        /// </summary>
        public void AddFood(GameObject food)
        {
            _foodList.Add(food);
        }

        /// <summary>
        /// 消失
        /// </summary>
        public void Hide()
        {
            Bowl.gameObject.SetActive(false);
        }

        public void Duang()
        {
            // Squash: over 0.15 s it widens to 1.25x and flattens to 0.9x of `scale`, then springs
            // back to `scale` over 0.3 s. With a scale of 0.9 the peak is (1.125, 0.81, 0.9).
            DOTween.Sequence()
                   .Append(Bowl.DOScale(new Vector3(scale * 1.25f, scale * 0.9f, scale), 0.15f)
                               .SetEase(Ease.OutQuad).SetLink(Bowl.gameObject))
                   .Append(Bowl.DOScale(scale, 0.3f).SetEase(Ease.OutBack).SetLink(Bowl.gameObject))
                   .SetLink(gameObject);
        }

        public void ShowBasketEffect()
        {
            // Turning the effect off before on restarts it, and it is placed and scaled to match
            // the bowl at the moment of the call.
            BasketEffect.SetActive(false);
            BasketEffect.transform.position = Bowl.position;
            BasketEffect.transform.localScale = Bowl.localScale;
            BasketEffect.SetActive(true);
        }

        public void ShowFoodEffect()
        {
            // Off then on restarts the effect even when it is already active.
            FoodEffect.SetActive(false);
            FoodEffect.SetActive(true);
        }

        public void FindOutside(Transform outParent)
        {
        }
    }
}
