/*
 * Controls one firefly that waits inside a grass and later flies to a screen target. InitFireFly
 * parents it under the grass's firefly anchor and picks the flight path whose index matches the
 * order in which it arrived there. FlyToSlider parents it back, appends the target to that path
 * and tweens along it at constant speed. When the tween ends it runs the callback, resets its
 * layer, hides the light, deactivates itself and plays a sound.
 */
using static Hotfix.AppCore;
using App.Main;
using static Hotfix.Audio;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x770b
{
    public class KanFireFliesItem : BaseWidgetWithSObject
    {
        protected KanFireFliesItem(Transform transform) : base(transform) { }

        /// <summary>
        /// World positions copied from the chosen FlyPaths child. FlyToSlider appends the target
        /// point to this list.
        /// </summary>
        private List<Vector3> _flyVecPath;
        private Transform _oriParent;
        public GameObject LightEF { get; private set; }

        protected override void InitFinder()
        {
            base.InitFinder();
            LightEF = BaseView.FindObject("汉字新字教学@小萤火虫_汉字-虫_飞行/小萤火虫_1/小萤火虫_2/小萤火虫_3/小萤火虫_4/通用道具拖尾", transform);
        }

        public void FindOutside(Transform outParent)
        {
        }

        public void OnInit()
        {
            ShowLight(false);
        }

        public void InitFireFly(KanGrassClickItem kanGrassClick, Transform oriParent)
        {
            transform.SetParent(kanGrassClick.FireFlyPosTF);
            transform.localPosition = Vector3.zero;

            // After reparenting, childCount - 1 is this firefly's place among the fireflies
            // already parked in this grass. For example, the third one placed takes FlyPaths child
            // 2.
            int index = kanGrassClick.FireFlyPosTF.childCount - 1;
            _flyVecPath = GetChildrenVectors(kanGrassClick.FlyPaths.GetChild(index));
            _oriParent = oriParent;
        }

        public void FlyToSlider(Vector3 uiPos, TweenCallback callback = null)
        {
            _flyVecPath.Add(uiPos);
            transform.SetParent(_oriParent);
            // Sums the segment lengths of the path. A duration of length / 3 keeps the speed at 3
            // units per second, so a 6-unit path takes 2 seconds.
            float lenght = 0;
            for (int i = 0; i < _flyVecPath.Count - 1; i++)
            {
                lenght += Vector3.Distance(_flyVecPath[i], _flyVecPath[i + 1]);
            }
            ShowLight(true);
            ChineseCharacterUtility.ChangeLayer(gameObject.transform, 13);
            // SetLink ties the tween to this GameObject, so DOTween kills the tween when the
            // object is destroyed.
            transform.DOPath(_flyVecPath.ToArray(), lenght / 3, DG.Tweening.PathType.CatmullRom).SetEase(Ease.Linear).SetLookAt(0.01f).SetLink(gameObject)
                .OnComplete(() =>
                {
                    callback?.Invoke();
                    ChineseCharacterUtility.ChangeLayer(gameObject.transform, 0);
                    ShowLight(false);
                    gameObject.SetActive(false);
                    Sound.Play(@"z_0x770b.seg/audio/sound/sfxcgxzkan15505.ogg");
                });
        }

        public void ShowLight(bool isShow)
        {
            if (isShow)
            {
                EffectManager.ShowHolders(LightEF.name, LightEF);
                // The trail effect is shown as a whole, then its child named Eff_trails01 is
                // switched off again.
                BaseView.FindObject("Eff_trails01", LightEF.transform.GetChild(0)).SetActive(false);
            }
            else
            {
                EffectManager.HideHolders(LightEF.name, LightEF);
            }
        }

        public List<Vector3> GetChildrenVectors(Transform tf)
        {
            // Returns null rather than an empty list when tf has no children.
            if (tf.childCount == 0) return null;
            List<Vector3> list = new List<Vector3>();
            for (int i = 0; i < tf.childCount; i++)
            {
                list.Add(tf.GetChild(i).position);
            }
            return list;
        }
    }
}
