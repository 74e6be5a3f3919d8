/*
 * Window view for the award card background. InitFinder finds the child named _Bg under this
 * transform and caches its SpriteRenderer, and InitMediator attaches the matching mediator.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic; 
namespace Hotfix.ChineseCharacter.ConnectingCourses
{
    public class UI_Frm_AwardCardBackgroundView : WindowView
    {
        public const string AB = "connectingcourses.seg/prefab/ui_frm_awardcardbackground.prefab";

        protected override void InitMediator()
        {
            var mediator = new UI_Frm_AwardCardBackgroundMediator(this);
            this.InitViewMediator(mediator);
        }

        protected override void InitFinder()
        {
            Bg = FindObject("_Bg", transform);
            // Unity's GetComponent returns null when _Bg has no SpriteRenderer.
            Bg_SpriteRenderer = Bg.GetComponent<SpriteRenderer>();
        }

        public GameObject Bg { get; private set; }
        public SpriteRenderer Bg_SpriteRenderer { get; private set; }
    }
}
