/*
 * Textures a sugar prop based on its own name. The first of three color characters found in the
 * transform name decides which of three textures is loaded. That texture goes onto the
 * MeshRenderer of child 0, and then the child effect plays.
 */
using Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x5df2;
using App.Main;
using System;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5df2
{
    public class SugarController_033 : BaseWidgetWithSObject
    {

        public MeshRenderer MR { get; private set; }
        public Texture selfTex;

        protected override void Initialize()
        {
            base.Initialize();

            MR=transform.GetChild(0).GetComponent<MeshRenderer>();
            // The checks run in order, so a name with more than one color character takes the
            // first match. With no match, selfTex keeps its earlier value.
            if (transform.name.Contains("紫"))
            {
                selfTex = AppCore.Res.Load<Texture>("z_0x5df2.seg/texture/新汉字-新字教学-第32课道具-软糖3.jpg").Result;
            }
            else if (transform.name.Contains("绿"))
            {
                selfTex = AppCore.Res.Load<Texture>("z_0x5df2.seg/texture/新汉字-新字教学-第32课道具-软糖2.jpg").Result;
            }
            else if(transform.name.Contains("黄"))
            {
                selfTex = AppCore.Res.Load<Texture>("z_0x5df2.seg/texture/新汉字-新字教学-第32课道具-软糖.jpg").Result;
            }
            MR.material.SetTexture("_MainTex", selfTex);
            transform.GetComponentInChildren<EffectHolder>().Play();
        }

        protected SugarController_033(Transform transform) : base(transform) { }

        protected override void InitFinder()
        {
            base.InitFinder();
        }

    }
}
