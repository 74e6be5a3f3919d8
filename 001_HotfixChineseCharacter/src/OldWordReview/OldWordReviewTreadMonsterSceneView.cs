/*
 * Binds the tread-monster review scene's objects to properties and attaches its mediator.
 * Construction looks up the Boss, Player, ItemGroup, fire effect and three scene objects by name
 * through BaseView. It then creates an OldWordReviewTreadMonsterSceneMediator and registers it
 * through PureMVCUtil.InitSceneMediator.
 */
using UnityEngine;
using XPI;
using ILRuntime.Redstone;
using UnityEngine.UI;
using App;
using System.Reflection.Emit;
using XPI.Impl;
using App.Main;
using Babybus.CodingTools;
using Babybus.Evo.AssetToolkit;

namespace Hotfix.ChineseCharacter.OldWordReview
{
    public class OldWordReviewTreadMonsterSceneView : OldWordReviewBaseView
    {
        public const string AB= "oldwordreviewtreadmonster.seg/oldwordreviewtreadmonster.unity";
        public GameObject Boss { get; private set; }
        public GameObject Player { get; private set; }
        public GameObject ItemGroup { get; private set; }

        public GameObject[] SceneObjs { get; private set; }

        public GameObject SceneFireEffect { get; private set; }

        /// <summary>
        /// InitFinder runs first so every property is filled before the mediator is built with this
        /// view.
        /// </summary>
        public OldWordReviewTreadMonsterSceneView(SScene scene) {
            InitFinder();
            InitMediator(scene);
        }
        protected override void InitMediator(SScene scene)
        {
            var mediator = new OldWordReviewTreadMonsterSceneMediator(this, scene);
            PureMVCUtil.InitSceneMediator(this, mediator);
        }

        protected override void InitFinder()
        {
            // The base call comes before any lookup through BaseView.
            base.InitFinder();
            Boss = BaseView.FindObject("Boss");
            Player = BaseView.FindObject("Player");
            ItemGroup = BaseView.FindObject("ItemGroup");

            SceneFireEffect = BaseView.FindObject("地板燃烧特效");

            // The index follows the order of the names, so SceneObjs[0] is the first listed
            // object.
            SceneObjs = new GameObject[]
            {
                BaseView.FindObject("场景1"),
                BaseView.FindObject("场景2"),
                BaseView.FindObject("场景3"),
            };
        }
    }
}
