/*
 * Declares the window view for the join part. It gives the prefab path in AB, resolves its child
 * objects in InitFinder, and creates and registers its mediator in InitMediator. The properties
 * are filled once by InitFinder and are read-only afterwards. Both Animator properties come from
 * GetComponent on objects found just before them. Those objects must already be assigned when the
 * component lookup runs.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TMPro;
using XPI;
using DG.Tweening;
using Animancer;
using App.Main;
using static Hotfix.Audio;
using Cysharp.Threading.Tasks;
using DG.Tweening;

namespace Hotfix.ChineseCharacter.CharacterLearning
{
    public class UI_Wnd_CharacterLearningJoinPartView : WindowView
    {
        /// <summary>
        /// Asset path of this window's prefab, placed under the segment named by ResPath.
        /// </summary>
        public const string AB = "characterlearningjoinpart.seg/prefab/ui_wnd_characterlearningjoinpart.prefab";

        /// <summary>
        /// Root of this window's segment, which other assets of the join part are loaded under.
        /// </summary>
        public string ResPath => "characterlearningjoinpart.seg/";
        
		public UnityEngine.GameObject Characters {get;private set;}

		public UnityEngine.GameObject Flower {get;private set;}

		public UnityEngine.Animator Flower_Animator {get;private set;}

		public UnityEngine.GameObject Sprite {get;private set;}

		public UnityEngine.GameObject Content {get;private set;}

		public UnityEngine.GameObject Bg {get;private set;}

		public UnityEngine.Animator Sprite_Animator {get;private set;}

		public UnityEngine.GameObject Arrow {get;private set;}

		public UnityEngine.GameObject Arrow1 {get;private set;}

		public UnityEngine.GameObject CharacterUsing {get;private set;}

		public UnityEngine.GameObject Target {get;private set;}

		public UnityEngine.GameObject SplitFlower {get;private set;}

		public UnityEngine.GameObject SplitPos {get;private set;}

		public UnityEngine.GameObject ChangeEffect {get;private set;}


        protected override void InitMediator()
        {
            // The mediator receives this view, and PureMVCUtil links the two so the mediator can
            // drive the window.
            var mediator = new UI_Wnd_CharacterLearningJoinPartMediator(this);
            PureMVCUtil.InitViewMediator(this, mediator);
        }


        protected override void InitFinder()
        {

			// Content and Bg are found directly under the root; all other objects are looked up by
			// paths under Content.
			Content = BaseView.FindObject("Content", transform);
			Bg = BaseView.FindObject("Bg", transform);
			Characters = BaseView.FindObject("Content/Characters", transform);
			Flower = BaseView.FindObject("Content/汉字@1朵花_小嘀嗒_新字通用_NOani_0", transform);
			// Flower must be found first; this call reads the Animator on that object.
			Flower_Animator = Flower.GetComponent<UnityEngine.Animator>();
			Sprite = BaseView.FindObject("Content/太一_NOani_0", transform);
			// Same order rule as Flower_Animator: Sprite must be found before its Animator is
			// read.
			Sprite_Animator = Sprite.GetComponent<UnityEngine.Animator>();
			CharacterUsing = BaseView.FindObject("Content/CharacterUsing", transform);
			Target = BaseView.FindObject("Content/Target", transform);
			Arrow = BaseView.FindObject("Content/箭头", transform);
			Arrow1 = BaseView.FindObject("Content/箭头 (1)", transform);
			SplitFlower = BaseView.FindObject("Content/SplitFlower", transform);
			SplitPos = BaseView.FindObject("Content/SplitPos", transform);
			ChangeEffect = BaseView.FindObject("Content/小红花切换特效", transform);
        }
    }
}
