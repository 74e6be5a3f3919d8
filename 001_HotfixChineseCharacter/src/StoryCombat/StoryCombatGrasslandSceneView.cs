/*
 * View for the grassland combat scene. Its constructor binds child objects and then creates its
 * mediator and registers it through PureMVCUtil, so the view is fully wired once construction
 * returns. AB hides the base constant with the asset path of this scene.
 */
namespace Hotfix.ChineseCharacter.StoryCombat
{
    using System.Runtime.CompilerServices;
    using UnityEngine;
    using UnityEngine.UI;
    using PureMVC.Interfaces;
    using PureMVC.Patterns;
    using DG.Tweening;
    using TMPro;
    using Babybus;
    using ILRuntime.Redstone;

    /// <summary>
    /// 汉字传奇·文字对战的草原场景View
    /// </summary>
    public class StoryCombatGrasslandSceneView : StoryCombatBaseView
    {
        /// <summary>
        /// 汉字传奇·文字对战的草原场景Ab字符串
        /// </summary>
        public new const string AB = "storycombatgrassland.seg/storycombatgrassland.unity";

        /// <summary>
        /// 汉字传奇·文字对战的草原场景View构造函数
        /// </summary>
        public StoryCombatGrasslandSceneView(SScene scene)
        {
            // Init相关Finder
            InitFinder();
            // 初始化Mediator
            InitMediator(scene);
            // Do not write code after this
        }

        protected override void InitMediator(SScene scene)
        {
            // The mediator casts this object back to StoryCombatGrasslandSceneView, so it must be
            // passed the view itself.
            var mediator = new StoryCombatGrasslandSceneMediator(this, scene);
            PureMVCUtil.InitSceneMediator(this, mediator);
        }
    }
}
