/*
 * Starts and tracks sub-app downloads by ID, keeping at most one entry per ID in a dictionary.
 * That dictionary is created in OnRegistered, so Download must not be called before registration.
 * Each entry is removed by its own completion callback, and StopAllDownload stops and forgets all
 * of them.
 */
using System;
using System.Collections.Generic;
using Babybus.Evo.SubAppSys;
using UnityEngine;
using static XPI.DL;

namespace Hotfix
{
	public class SubpackageDownloadProxy : BaseProxy
	{
		public new const string NAME = "SubpackageDownloadProxy";
		
		private Dictionary<string,ISubAppDownloadDetail> _downloadDetailDic;
		
		/// <summary>
		/// 是否自动进入子包／开始游戏
		/// </summary>
		public bool AutoToSubpackage { get; private set; }

		public SubpackageDownloadProxy() : base(NAME)
		{
		}

		protected override void OnRegistered()
		{
			_downloadDetailDic = new Dictionary<string,ISubAppDownloadDetail>();
		}

		/// <summary>
		/// 下载子包
		/// </summary>
		/// <param name="id"></param>
		/// <param name="showProgress"></param>
		/// <param name="onFinish">结束后从DowndloadProxy移除</param>
		/// <returns></returns>
		public ISubAppDownloadDetail Download(string id,Action<float> showProgress,Action<bool> onFinish)
		{
			// A second request for an ID that is already downloading returns null, so callers must
			// handle null.
			if (_downloadDetailDic.ContainsKey(id))
			{
				XPI.Log.Error("不开启下载，下载列表已有："+id);
				return null;
			}
			
			//移动网络提示
			if (UnityEngine.Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
			{
				Dictionary<string, object> toastData = new Dictionary<string, object>
				{
					{"toastStr", "您正在使用移动网络下载，注意流量消耗！"}
				};
				XPI.Request.OpenProtocol("util/showToast",toastData);
			}
			
			ISubAppDownloadDetail subAppDownloadDetail = SubAppSystem.Manager.Download(id);
			subAppDownloadDetail.SetCallbacks(showProgress, (success)=>
			{
				XPI.Log.Warning(("下载回调：" + id + "是否完成：" + success.ToString()));
				if (!success)
				{
					// On failure, the error type is reported to both analytics services under the
					// same event code before onFinish runs.
					ErrorType errorType = (subAppDownloadDetail.Exception as DownloadErrorException).ErrorType;
					XPI.Log.Warning(id+"下载异常: " + errorType);
					Babybus.Evo.Product.Analytics.Umeng.Event("QMW0056", AnalyticsHelper.GetDownloadErrorTypeInfo(errorType));
					Babybus.Evo.Product.Analytics.Aiolos.Event("QMW0056", AnalyticsHelper.GetDownloadErrorTypeInfo(errorType));
				}
				
				onFinish?.Invoke(success);
				
				if (_downloadDetailDic.ContainsKey(id))
				{
					_downloadDetailDic.Remove(id);
				}
			});

			//如果是第一个，自动播放进游戏等语音
			if (_downloadDetailDic.Count == 0)
			{
				Tools.Audio.GetVoiceChannel().Play("main/audio/voice/vbbbs00131.mp3", false);
				AutoToSubpackage = true;
			}
			else
			{
				AutoToSubpackage = false;
			}
			
            XPI.Log.Warning(("添加下载：" + id));
			_downloadDetailDic.Add(id,subAppDownloadDetail);
			return subAppDownloadDetail;
		}

		public void StopAllDownload()
		{
			XPI.Log.Warning("打断所有下载");
			// Values are copied first, so a completion callback that removes entries during Stop
			// does not alter the dictionary being iterated.
			List<ISubAppDownloadDetail> stopList = new List<ISubAppDownloadDetail>();
			foreach (ISubAppDownloadDetail detail in _downloadDetailDic.Values)
			{
				stopList.Add(detail);
			}

			foreach (ISubAppDownloadDetail detail in stopList)
			{
				detail.Stop();
			}
			
			_downloadDetailDic.Clear();
		}

		protected override void OnRemoved()
		{
			
		}

	}
}
