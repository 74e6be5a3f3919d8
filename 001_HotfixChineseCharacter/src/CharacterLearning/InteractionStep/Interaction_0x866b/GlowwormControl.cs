/*
 * Controls a large glowworm carrying a lantern. Two animators, one for the body and one for the
 * lantern, always get the same trigger, while DOTween moves, scales, shows and hides the root
 * transform. InitFinder locates the animators, both lanterns and the swap effect, and Initialize
 * fills lampLightObjs with three light effects whose indexes ShowLampLight depends on.
 * _currentLampIndex records whether ChangeLamp has swapped the first lantern for the second, and
 * ShowLampLight reads it to choose which lights a level turns on. HideAllLight switches every
 * collected light off again.
 */
using System;
using System.Collections.Generic;
using App.Main;
using DG.Tweening;
using DG.Tweening.Core;
using UnityEngine;
using Ease = DG.Tweening.Ease;
using Random = UnityEngine.Random;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x866b
{
    public class GlowwormControl : BaseWidgetWithSObject
    {
        #region 【Properties】
        public Transform WormTrans { get; private set; }
        public Animator Anim { get; private set; }
        public Animator ToolAnim { get; private set; }
        public GameObject Lamp1 { get; private set; }
        public GameObject Lamp2 { get; private set; }
        public GameObject ChangeLampEffect { get; private set; }
        /// <summary>
        /// Euler angles the worm turns to during a flight when MoveTo is asked to change where it
        /// looks.
        /// </summary>
        public Vector3 lookAtPointRot = new Vector3(-18, 270, -22.139f);
        public List<GameObject> lampLightObjs = new List<GameObject>();
        public List<int> levelEndIndexList = new List<int>() { 3, 4, 5, 8 };
        /// <summary>
        /// 0 while the first lantern is shown and 1 after ChangeLamp; nothing here lowers it again.
        /// </summary>
        private int _currentLampIndex;
        #endregion

        #region 【Protected Methods】

        protected GlowwormControl(Transform transform) : base(transform)
        {
           
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            WormTrans = transform;
            Anim = BaseView.FindObject("大萤火虫_NOani_0", transform).GetComponent<Animator>();
            ToolAnim = BaseView.FindObject("大萤火虫_花灯_NOani_0", transform).GetComponent<Animator>();
            Lamp1 = BaseView.FindObject("大萤火虫_花灯_NOani_0/灯笼", transform);
            Lamp2 = BaseView.FindObject("大萤火虫_花灯_NOani_0/荷花灯笼", transform);
            ChangeLampEffect = BaseView.FindObject("大萤火虫_花灯_NOani_0/dl_point003/dl_Bone001/dl_Bone002/dl_Point004/收集点/灯笼变身", transform);
        }
        
        protected override void Initialize()
        {
            base.Initialize();
            // Order matters: index 0 is the first lantern's light, and indexes 1 and 2 are the two
            // light stages of the second lantern.
            lampLightObjs.Add(BaseView.FindObject("大萤火虫_花灯_NOani_0/dl_point003/dl_Bone001/dl_Bone002/dl_Point004/收集点/灯笼光", transform));
            lampLightObjs.Add(BaseView.FindObject("大萤火虫_花灯_NOani_0/dl_point003/dl_Bone001/dl_Bone002/dl_Point004/收集点/莲花灯点亮1", transform));
            lampLightObjs.Add(BaseView.FindObject("大萤火虫_花灯_NOani_0/dl_point003/dl_Bone001/dl_Bone002/dl_Point004/收集点/莲花灯点亮2", transform));
        }

        #endregion

        #region 【Public Methods】

        public void FindOutside(Transform outParent)
        {
        }

        public void Show()
        {
            // From() makes the scale animate up from 0 to the current scale.
            transform.DOScale(0,0.5f).From().SetLink(gameObject).SetEase(Ease.OutBack);
            Anim.gameObject.SetActive(true);
            ToolAnim.gameObject.SetActive(true);
        }

        public void Hide()
        {
            // The object is deactivated only after the shrink finishes, so it stays visible during
            // the 0.5 s tween.
            transform.DOScale(0,0.5f).SetEase(Ease.InBack).SetLink(gameObject).OnComplete(() =>
            {
                gameObject.SetActive(false);
            });
        }

        public void PlayLampEffect()
        {
        }

        public void MoveTo(Vector3 pos,float size,float d,bool changeLookAt = false)
        {
            // Passing true completes any running tweens on the transform, so a previous move or
            // scale snaps to its end before the new ones start.
            WormTrans.DOKill(true);
            WormTrans.DOMove(pos, d).SetEase(Ease.Linear).SetLink(WormTrans.gameObject).OnComplete(PlayIdle);
            if (changeLookAt)
            {
                // Delayed by d, this turn starts when the move ends and leaves the worm facing
                // (-18, 180, 0).
                WormTrans.DOLocalRotate(new Vector3(-18f, 180, 0), 0.5f).SetDelay(d).SetLink(WormTrans.gameObject);
            }
            // Scaling ends 0.3 s before arrival; with d = 2 the size is reached at 1.7 s.
            WormTrans.DOScale(size, d - 0.3f).SetEase(Ease.Linear).SetLink(WormTrans.gameObject);
            if (changeLookAt)
            {
                // This turn runs at once, so during the flight the worm faces lookAtPointRot until
                // the delayed turn above takes over.
                WormTrans.DOLocalRotate(lookAtPointRot, 0.3f).SetLink(WormTrans.gameObject);
            }
            PlayFly();
        }
        
        /// <summary>
        /// Only the first call has an effect: it swaps the lanterns, plays the swap effect and
        /// moves the index to 1.
        /// </summary>
        public void ChangeLamp()
        {
            if (_currentLampIndex == 0)
            {
                Lamp1.SetActive(false);
                Lamp2.SetActive(true);
                
                ChangeLampEffect.SetActive(true);
                ChangeLampEffect.GetComponent<EffectHolder>().Show();
                _currentLampIndex++;
            }
        }

        /// <summary>
        /// Lights accumulate because nothing here switches a child off; calling with level 1 and
        /// then level 2 leaves both children 2 and 3 on.
        /// </summary>
        public void ShowLampLight(int level)
        {
            if (_currentLampIndex == 0)
            {
                lampLightObjs[0].SetActive(true);
                lampLightObjs[0].GetComponent<EffectHolder>().Show();
                // Levels outside 1 to 3 only show the base light of the first lantern.
                if (1 == level)
                {
                    lampLightObjs[0].transform.GetChild(0).GetChild(2).gameObject.SetActive(true);
                }
                else if (2 == level)
                {
                    lampLightObjs[0].transform.GetChild(0).GetChild(3).gameObject.SetActive(true);
                }
                else if (3 == level)
                {
                    lampLightObjs[0].transform.GetChild(0).GetChild(4).gameObject.SetActive(true);
                    lampLightObjs[0].transform.GetChild(0).GetChild(5).gameObject.SetActive(true);
                }
            }
            else
            {
                // With the second lantern, level 2 shows its first light and level 4 replaces it
                // with the second; other levels do nothing.
                if(2 == level)
                {
                    lampLightObjs[1].SetActive(true);
                    lampLightObjs[1].GetComponent<EffectHolder>().Show();
                }
                else if(4 == level)
                {
                    lampLightObjs[1].SetActive(false);
                    lampLightObjs[2].SetActive(true);
                    lampLightObjs[2].GetComponent<EffectHolder>().Show();
                }
            }
        }

        public void HideAllLight()
        {
            for (int i = 0; i < lampLightObjs.Count; i++)
            {
                lampLightObjs[i].SetActive(false);
            }
        }

        /// <summary>
        /// The body and lantern animators share trigger names so both clips stay in step.
        /// </summary>
        public void PlayFly()
        {
            Anim.SetTrigger("Fly");
            ToolAnim.SetTrigger("Fly");
        }

        public void PlayIdle()
        {
            Anim.SetTrigger("Idle");
            ToolAnim.SetTrigger("Idle");
        }

        public void PlayTalk()
        {
            Anim.SetTrigger("Talk");
            ToolAnim.SetTrigger("Talk");
        }
        
        public void PlayHappy()
        {
            Anim.SetTrigger("Happy");
            ToolAnim.SetTrigger("Happy");
        }

        #endregion
    }
}
