/*
 * Runs a target that shows one child of its animated object, with that child's own collider and
 * arrow point, and plays a hit effect for it. InitFinder builds the parallel Fruits, FruitColls
 * and ArrowPoints arrays from the animated object's children. InitTarget enables one entry and
 * points Coll and ArrowPoint at it. Hide squashes the animated object before a delayed recycle,
 * and ResetItem deactivates every entry so the next InitTarget starts clean.
 */
using System;
using UnityEngine;
using DG.Tweening;
using Cysharp.Threading.Tasks;
using App.Main;
using TMPro;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5341
{
    public class FruitTarget : ShootTargetBase
    {
        public GameObject[] Fruits { get; private set; }
        public Collider[] FruitColls { get; private set; }
        public Transform[] ArrowPoints { get; private set; }
        public GameObject[] HitEffectObjs { get; private set; }

        /// <summary>
        /// Selected entry shared by InitTarget and PlayHit; PlayHit treats 3 differently from every
        /// other value.
        /// </summary>
        private int _fruitIndex;

        protected FruitTarget(Transform transform) : base(transform)
        {
        }

        public override void OnAwake(Transform parent)
        {
            shootType = ShootTargetType.Fruit;
            Target = transform;
            isOnHorse = false;
            FindOutside(parent);
        }

        public override void InitTarget(Camera cam, Action<ShootTargetBase> onShow, Action<ShootTargetBase> onDown,
            Action<ShootTargetBase> onStartHide, Action<ShootTargetBase> onRecycle)
        {
            base.InitTarget(cam, onShow, onDown, onStartHide, onRecycle);
            // Fixed at 3, so Fruits, FruitColls and ArrowPoints each need an entry at index 3.
            _fruitIndex = 3;

            // Only the chosen entry stays active with its collider enabled.
            for (int i = 0; i < FruitColls.Length; i++)
            {
                FruitColls[i].enabled = i == _fruitIndex;
                Fruits[i].SetActive(i == _fruitIndex);
            }

            // Arrows and hit tests now go to the chosen entry's arrow point and collider.
            ArrowPoint = ArrowPoints[_fruitIndex];
            Coll = FruitColls[_fruitIndex];
        }

        public override void ResetItem()
        {
            base.ResetItem();
            for (int i = 0; i < Fruits.Length; i++)
            {
                Fruits[i].SetActive(false);
            }
        }

        public override void StopAutoHideCor()
        {
            base.StopAutoHideCor();
        }

        public override void PlayHit()
        {
            // Base hit handling runs before the effect is chosen.
            base.PlayHit();
            // Index 3 uses the second effect plus a sound; any other index uses the first effect
            // with no sound.
            if (_fruitIndex == 3)
            {
                // Deactivating, resetting local position and scale to 1.2, then reactivating
                // restarts the effect even if a previous hit left it showing.
                HitEffectObjs[1].SetActive(false);
                HitEffectObjs[1].transform.localPosition = Vector3.zero;
                HitEffectObjs[1].transform.localScale = Vector3.one * 1.2f;
                HitEffectObjs[1].SetActive(true);
                Audio.Sound.Play("z_0x5341.seg/audio/sound/sfxcgxzshi03106.ogg", false);
                HitEffectObjs[1].GetComponent<EffectHolder>().Show();
            }

            else
            {
                HitEffectObjs[0].SetActive(false);
                HitEffectObjs[0].transform.localPosition = Vector3.zero;
                HitEffectObjs[0].transform.localScale = Vector3.one*1.2f;
                HitEffectObjs[0].SetActive(true);
                HitEffectObjs[0].GetComponent<EffectHolder>().Show();
            }
        }

        public override void Hide(bool isSnap = false)
        {
            SetInteractable(false);
            if (isSnap)
            {
                // Snap only flattens Y and skips the callbacks and Recycle.
                Target.localScale = new Vector3(1, 0, 1);
            }
            else
            {
                _onStartHide?.Invoke(this);
                // Squashes the animated object to zero height over 0.3; SetLink ties the tween to
                // that object's lifetime.
                Anim.transform.DOScale(new Vector3(1, 0, 1), 0.3f).OnComplete(() =>
                {
                    // If the object was deactivated during the squash, the delayed recycle is
                    // never scheduled.
                    if (gameObject.activeSelf)
                    {
                        ChineseCharacterUtility.Invoke(RefSObject, 3f, () =>
                        {
                            // Target takes over the flat scale while Anim's is restored to one, so
                            // a reused target's animated object is not left squashed.
                            Target.localScale = new Vector3(1, 0, 1);
                            Anim.transform.localScale = Vector3.one;
                            _onRecycle?.Invoke(this);
                            Recycle();
                        });
                    }
                }).SetLink(Anim.gameObject);
            }
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Target = transform;
            Anim = BaseView.FindObject("汉字新字教学@水果靶子_NOani_0", transform).GetComponent<Animator>();
            // Leaves out the animated object's last child: with five children, Fruits gets four
            // entries, indices 0 to 3.
            int arrLenth = Anim.transform.childCount-1;
            Fruits = new GameObject[arrLenth];
            FruitColls = new Collider[arrLenth];

            for (int i = 0; i < arrLenth; i++)
            {
                Fruits[i] = Anim.transform.GetChild(i).gameObject;
                FruitColls[i] = Fruits[i].GetComponent<Collider>();
            }
            GameObject fruitArrowMovePoints = BaseView.FindObject("汉字新字教学@水果靶子_NOani_0/水果靶子01/水果靶子02", transform);
            // Four slots, filled in child order by children named exactly p. A fifth such child
            // throws IndexOutOfRangeException, and fewer leave trailing nulls.
            ArrowPoints = new Transform[4];
            arrLenth = fruitArrowMovePoints.transform.childCount;
            int arrowIndex = 0;
            for (int i = 0; i < arrLenth; i++)
            {
                Transform point =fruitArrowMovePoints.transform.GetChild(i);
                if (point.name=="p")
                {
                    ArrowPoints[arrowIndex] =point;
                    arrowIndex++;
                }
            }
            // The two effects PlayHit chooses between by index.
            HitEffectObjs = new GameObject[2];
            HitEffectObjs[0] = BaseView.FindObject("射中柠檬特效", transform);
            HitEffectObjs[1] = BaseView.FindObject("射中西瓜特效", transform);
        }

        public void FindOutside(Transform outParent)
        {
            OriParent = BaseView.FindObject("Shoot/水果靶子池", outParent).transform;
        }
    }
}
