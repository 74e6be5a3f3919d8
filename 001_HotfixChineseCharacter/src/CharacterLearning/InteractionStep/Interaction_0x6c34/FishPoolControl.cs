/*
 * Drives the pond in this water-pipe step. At setup it records WaterPlane's resting position,
 * sinks each fish and starts its Struggle animation at a random point. PlayFill then marks the
 * pool filled and starts a coroutine that raises the water back to rest, shows the surface effect,
 * plays sounds and pops the fish up one after another. Init has to run before PlayFill, because
 * the coroutine tweens back to the position Init stored and undoes the offset Init applied.
 */
using System.Collections;
using System.Collections.Generic;
using ILRuntime.Redstone;
using UnityEngine;
using DG.Tweening;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x6c34
{
    public class FishPoolControl : BaseWidgetWithSObject
    {
        Vector3 _oriPos;
        public float feedbackDelay = 1f;

        public List<GameObject> FishList { get; private set; }
        public Transform WaterPlane { get; private set; }

        public bool isFilled;

        protected FishPoolControl(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            // Every child other than WaterPlane counts as a fish. Any extra child under the pool
            // is therefore moved and animated as one, and Init expects an Animator on it.
            WaterPlane = BaseView.FindObject("水", transform).transform;
            FishList = new List<GameObject>();
            int childCount = transform.childCount;
            for (int i = 0; i < childCount; i++)
            {
                var child = transform.GetChild(i);
                if (child != WaterPlane)
                {
                    FishList.Add(child.gameObject);
                }
            }
        }

        public void Init()
        {
            _oriPos = WaterPlane.localPosition;

            for (int i = 0; i < FishList.Count; i++)
            {
                // Sinks each fish by (0.05, -0.28, 0), and PlayFillAndFish adds (-0.05, 0.28, 0)
                // back. A fish at (1, 0, 0) goes to (1.05, -0.28, 0) and returns to (1, 0, 0).
                FishList[i].transform.localPosition += new Vector3(0.05f, -0.28f, 0);
            }

            for (int i = 0; i < FishList.Count; i++)
            {
                // A random normalized start time between 0 and 1 keeps the fish from struggling in
                // step.
                FishList[i].GetComponent<Animator>().Play("Struggle", 0, Random.Range(0f, 1f));
            }
        }

        public void PlayFill()
        {
            // Set before the coroutine starts, so FishPoolMap.IsAllPoolFilled reports true at
            // once, not when the animation ends.
            isFilled = true;

            ChineseCharacterUtility.StartCor(RefSObject, PlayFillAndFish());
        }

        IEnumerator PlayFillAndFish()
        {
            WaterPlane.gameObject.SetActive(true);
            // Drops the plane 0.4 units along its own down axis, then tweens it linearly back to
            // the position Init saved over 0.4 s, so the water appears to rise.
            WaterPlane.Translate(Vector3.up * -0.4f, Space.Self);
            WaterPlane.DOLocalMove(_oriPos, 0.4f).SetEase(Ease.Linear).SetLink(WaterPlane.gameObject);

            var effect = BaseView.FindObject("池塘水面效果", WaterPlane);
            App.Main.EffectManager.ShowHolders(effect.name, effect);
            effect.transform.GetChild(0).localPosition = Vector3.zero;

            Audio.Sound.Play("z_0x6c34.seg/audio/sound/sfxcgxzshui04504.ogg");

            // The first fish pops 0.2 s after the fill begins and each later fish 0.1 s after the
            // previous one. With three fish, the last wait ends 0.5 s after the start.
            yield return Coro.Wait(0.2f);

            Audio.Sound.Play("z_0x6c34.seg/audio/sound/sfxcgxzshui04503.ogg");
            for (int i = 0; i < FishList.Count; i++)
            {
                FishList[i].transform.localPosition += new Vector3(-0.05f, 0.28f, 0);
                FishList[i].GetComponentInChildren<Animator>().SetTrigger("PopOut");

                var effect2 = BaseView.FindObject("Effect", FishList[i].transform);
                effect2.SetActive(true);
                App.Main.EffectManager.ShowHolders(effect2.name, effect2);

                yield return Coro.Wait(0.1f);
            }
        }
        public void Stop()
        {
        }

        public void FindOutside(Transform outParent)
        {
        }
    }
}
