/*
 * Declares the white mask view, which finds its "_Bg" child and that child's Image and creates the
 * mediator that animates the image's alpha.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary> UI_Frm_WhiteMask 视图.</summary>
namespace Hotfix.ChineseCharacter.UnitExam
{
    public class UI_Frm_WhiteMaskView : WindowView
    {
        /// <summary> AssetBundle 相对路径.</summary>
        public const string AB = "unitexam.seg/prefab/ui_frm_whitemask.prefab";

        public GameObject Bg { get; private set; }
public Image Bg_Image { get; private set; }

        protected override void InitMediator()
        {
            var viewMed = new UI_Frm_WhiteMaskMediator(this);
            PureMVCUtil.InitViewMediator(this,viewMed);
        }
        protected override void InitFinder()
        {
            Bg = FindObject("_Bg", this.transform);
Bg_Image = this.Bg.GetComponent<Image>();

        }
    }
}
