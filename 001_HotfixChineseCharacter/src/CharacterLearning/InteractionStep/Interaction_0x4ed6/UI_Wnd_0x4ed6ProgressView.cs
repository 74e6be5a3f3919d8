/*
 * Holds the progress window's prefab path and the objects it exposes. InitFinder looks each object
 * up by path under the window's transform. InitMediator creates the mediator with this view and
 * binds the two, so the mediator's OnInitData can read the portrait parent, full bar and trail
 * holder found here.
 */
using PureMVC.Interfaces;
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.Video;
using AvProObject = RenderHeads.Media.AVProVideo.MediaPlayer; 

//此文件为自动生成，不要手动修改
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4ed6
{
	public class UI_Wnd_0x4ed6ProgressView: WindowView
	{
		public const string AB = "z_0x4ed6.seg/prefab/ui_wnd_0x4ed6progress.prefab";
	    public GameObject Jin_du_tiao_fu_wu_ti__diao_zheng_da_xiao{get;private set;}
	    public GameObject Man_ge_jin_du_tiao{get;private set;}
	    public Image Man_ge_jin_du_tiao_Image{get;private set;}
	    public GameObject Nan_hai_tou_xiang{get;private set;}
	    public  Transform UI_lan_tuo_wei_te_xiao {  get; private set; }
	    public GameObject Bg{get;private set;}
	    public Image Bg_Image{get;private set;}

		protected override void InitMediator()
		{
			var temp = new UI_Wnd_0x4ed6ProgressMediator(this);
			PureMVCUtil.InitViewMediator(this, temp);
		}
		protected override void InitFinder()
		{
			Jin_du_tiao_fu_wu_ti__diao_zheng_da_xiao = BaseView.FindObject("进度条父物体-调整大小", transform);
			Man_ge_jin_du_tiao = BaseView.FindObject("进度条父物体-调整大小/进度条UI/进度条头像低框/进度条底/满格进度条", transform);
			Man_ge_jin_du_tiao_Image = Man_ge_jin_du_tiao.GetComponent<Image>();
			Nan_hai_tou_xiang = BaseView.FindObject("进度条父物体-调整大小/进度条UI/男孩头像", transform);
			// Kept as a Transform because the mediator picks trail effects from it by child index.
			UI_lan_tuo_wei_te_xiao = BaseView.FindObject("进度条父物体-调整大小/UI栏拖尾特效",transform).transform;
			Bg = BaseView.FindObject("_Bg", transform);
			Bg_Image = Bg.GetComponent<Image>();
		}
	}
}
