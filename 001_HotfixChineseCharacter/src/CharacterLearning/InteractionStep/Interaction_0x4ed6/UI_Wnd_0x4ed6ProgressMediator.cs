/*
 * Drives the progress window for this interaction. Show and hide toggle the progress root. The
 * percent notice marks one portrait and scales the full bar, and the fly notice sends a trail
 * effect on a curved path to the next portrait. The click mask notice is listened for but handled
 * with no action. OnInitData must run first, because it caches the bar and portrait transforms.
 */
using System;
using System.Collections.Generic;
using App.Main;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using UnityEngine.UI;
using XPI;
using XPI.Impl;
using static Hotfix.AppCore;
using static Hotfix.Audio;
using Babybus.Evo.Gestures;
using Hotfix;
using Hotfix.ChineseCharacter.CharacterLearning;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep;
using PureMVC.Interfaces;
using PureMVC.Patterns;

//此文件不是自动生成，请自行修改
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4ed6
{
	public class UI_Wnd_0x4ed6ProgressMediator : ViewMediator
	{
		public new const string NAME = "UI_Wnd_0x4ed6ProgressMediator";
		readonly UI_Wnd_0x4ed6ProgressView _view;
		
	    public GameObject arrivedSlideEF;//滑动道具到达进度条位置的特效
	    public RectTransform martTrans;
	    public RectTransform fullTrans;
	    public List<GameObject> headPortraitList=new List<GameObject>();
	    public UI_Wnd_0x4ed6ProgressMediator(object viewComponent) : base(NAME, viewComponent)
		{
			_view = viewComponent as UI_Wnd_0x4ed6ProgressView;
		}
		public override List<string> ListenNotices()
		{
			var ret = new List<string>();
			ret.Add("interactionstepcmds_show_progress_bar");
		    ret.Add("interactionstepcmds_hide_progress_bar");
		    ret.Add("interactionstepcmds_upprecent_progress_bar");
		    ret.Add("z_0x4ed6cmds_fly_ui");
		    ret.Add("z_0x4ed6cmds_click_mask");
		    return ret;
		}
		public override void HandleNotices(string name, object[] args)
		{
			if (name == "interactionstepcmds_show_progress_bar")
			{
				_view.Jin_du_tiao_fu_wu_ti__diao_zheng_da_xiao.SetActive(true);
				return; 
			}
			if (name == "interactionstepcmds_hide_progress_bar")
			{
				_view.Jin_du_tiao_fu_wu_ti__diao_zheng_da_xiao.SetActive(false);
				return;
			}
			if (name == "interactionstepcmds_upprecent_progress_bar")
			{
				// Only the index is passed, so the default 0.4 s duration is used and no callback
				// is set.
				UpToPercent((int)args[0]);
				return;
			}
		    if (name == "z_0x4ed6cmds_fly_ui")
		    {
		        FlyUI((Vector3)args[0],(int)args[1]);
		        return;
		    }
		    if (name == "z_0x4ed6cmds_click_mask")
		    {
		       return;
		    }
		}
	    
	    /// <summary>
	    /// For index i, it enables the first child of portrait slot i, hides that slot's Image,
	    /// plays the effect found below it, and tweens the full bar's scale to (1, i, 0.5). Index
	    /// 2, for example, ends at a y scale of 2. The callback runs when the tween completes.
	    /// </summary>
	    public void UpToPercent(int index,float duration = 0.4f, Action callback = null)
	    {
	 
	        Sound.Play("z_0x4ed6.seg/audio/sound/sfxcgxzta13506.ogg");
	        Image ima = martTrans.GetChild(index).GetComponent<Image>();
	        ima.transform.GetChild(0).gameObject.SetActive(true);
	        ima.enabled = false;
	        martTrans.GetChild(index).GetComponentInChildren<EffectHolder>().Play();
	        fullTrans.DOScale(new Vector3(1, index, 0.5f), duration).SetLink(fullTrans.gameObject)
	            .OnComplete(() =>
	            {
	                callback?.Invoke();
	            });
	    }
	    public override void OnInitData()
	    {
	        martTrans = _view.Nan_hai_tou_xiang.GetComponent<RectTransform>();
	        fullTrans= _view.Man_ge_jin_du_tiao.GetComponent<RectTransform>();
	        // Assumes the portrait parent has at least four children.
	        for (int i = 0; i < 4; i++)
	        {
	            headPortraitList.Add(_view.Nan_hai_tou_xiang.transform.GetChild(i).gameObject);
	        }
	    }
	    
	    /// <summary>
	    /// Counts FlyUI calls and is never reset here, so call n uses portrait n-1 and trail effect
	    /// child n-1.
	    /// </summary>
	    private int _effectIndex = 0;
	    private void FlyUI(Vector3 originPos,int currentCollectCount)
	    {
	        //选一个头像飞过去
	        Vector3 endPos = headPortraitList[_effectIndex].transform.position;

	        EffectHolder effect = _view.UI_lan_tuo_wei_te_xiao.GetChild(_effectIndex).GetComponent<EffectHolder>();
	        effect.transform.position = originPos;
	        Vector3 p0 = originPos; //起点
	        Vector3 p3 = endPos;
	        Vector3 diff = p3 - p0;
	        Vector3 p1 = p0 + new Vector3(diff.x * 0.2f,diff.y * 0.1f,0f);
	        Vector3 p2 = p0 + new Vector3(diff.x * 0.5f,diff.y * 0.3f,0f);
	        Vector3 p4 = p0 + new Vector3(diff.x * 0.8f,diff.y * 0.5f,0f);
	        
	        // The path reaches 50% and 80% of the x distance while only at 30% and 50% of the y
	        // distance, then ends on the portrait. From (0,0,0) to (10,4,0) it passes (5,1.2,0)
	        // and (8,2,0) before (10,4,0).
	        Vector3[] path= new Vector3[] { p2, p4, p3 };
	        effect.Show();
	        // Catmull-Rom curve over 0.6 s with linear easing. The effect hides when the path
	        // completes.
	        effect.transform.DOPath(path, 0.6f,PathType.CatmullRom)
	            .SetEase(Ease.Linear).SetLink(effect.gameObject) 
	            .OnComplete(() =>
	            {
	                effect.Hide();
	            }); 
	        _effectIndex++;
	    }

		public override void OnInitWidget()
		{}
		
 
		protected override void OnRegistered()
		{}		

		protected override void OnRemoved()
		{}
	}
}
