/*
 * Moves the wound renderer through cleaning stages by material. SetWoundStete puts in a fresh copy
 * of the material for the given state and enables the collider, and FindOutside must run first
 * because it supplies Coll. PlayToSmallWound tweens the copy's _Transitions value from 0 to 1 and
 * disables the collider once times reaches sprayTimes.
 */
using System.Reflection.Emit;
using DG.Tweening;
using static Hotfix.AppCore;
using ILRuntime.Redstone;
using UnityEngine;
using UnityEngine.UI;
using Hotfix;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5934
{
    public class WoundControl : BaseWidgetWithSObject
    {
        public int sprayTimes = 1;
        public Material toCleanWoundMat;
        public Material toSmallWoundMat;
        public float[] woundFadeNumbers = new float[]{0.5f,0.75f,1f};
        public Renderer WoundRendrer{ get; private set; }
        public Collider Coll{ get; private set; }
        public GameObject RedEffectObj{ get; private set; }
        public ParticleSystem FadeEffect{ get; private set; }

        private Material _mat;
        private Material _fadeEffectMat;
        private float _fadeFactor;

        public void SetWoundStete(WoundState state)
        {
            if(toSmallWoundMat == null)
            {
                // The small-wound material loads synchronously on first use and stays in the field
                // for later calls.
                toSmallWoundMat = AppCore.Res.Load<Material>("z_0x5934.seg/material/伤口变小.mat",default(ReleasePolicy)).Result;
            }
            switch(state)
            {
                case WoundState.脏伤口:
                // new Material copies the template, so the tween changes only this instance and
                // not the shared asset.
                _mat = new Material(toCleanWoundMat);
                WoundRendrer.material = _mat;
                break;
                case WoundState.干净伤口:
                _mat = new Material(toSmallWoundMat);
                WoundRendrer.material = _mat;
                break;
                // 小伤口 keeps the current material; only the collider is re-enabled.
                case WoundState.小伤口:
                break;
            }
            Coll.enabled = true;
        }

        protected WoundControl(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            WoundRendrer = gameObject.GetComponent<Renderer>();
        }

        public void FindOutside(Transform outParent)
        {
            Coll = BaseView.FindObject("HeadInteraction/Fluoroscopy/Contain", outParent).GetComponent<Collider>();
        }

        public void PlayToSmallWound(int times)
        {
            // Each call restarts the value from 0 after a 0.1 s delay. With sprayTimes 1, the
            // first call (times = 1) disables the collider.
            DOTween.To(()=>0f, (x)=> _mat.SetFloat("_Transitions", x), 1f, 0.5f).SetLink(gameObject).SetDelay(0.1f);
            if(times >= sprayTimes)
            {
                Coll.enabled = false;
            }
        }
    }
}
