/*
 * Keeps a per-baby queue of course play reports in a local save region and uploads them to the
 * game server in batches. Reports are merged by course number and type and saved. They are sent
 * only when a baby is logged in and the network is up, with _isSending allowing one upload at a
 * time. The keys of the batch in flight are remembered so a successful reply removes those entries
 * and starts the next batch. The region and its file name are cached until the clearing methods
 * reset them.
 */
using App.Main;
using static Hotfix.AppCore;
using Babybus.Uno;
using UnityEngine;
using XPI;
using System.Collections.Generic;

namespace Hotfix.ChineseCharacter
{
	public class PlayDataProxy : BaseProxy
	{
		public new const string NAME = "PlayDataProxy";

		/// <summary>
		/// Key of one sent report, using the same course number and type pair that PlaySaveData
		/// matches on.
		/// </summary>
		public struct DataInfo
        {
			public int checkpoint;
			public int courseType;
        }

		private readonly string _key = "PlaySaveData";
		private bool _isSending;
		private string _fileName;
		/// <summary>
		/// Batch size limit. For example, 45 queued reports go out as 30, then 15 after the first
		/// success.
		/// </summary>
		private readonly int _maxDataCount = 30;
		private Save.IRegion _dataSave;
		/// <summary>
		/// Keys of the batch being uploaded; emptied after a successful reply.
		/// </summary>
		private List<DataInfo> _checkpoint = new();
		private PlaySaveData _datas;

		private Save.IRegion DataSave
		{
			// Opens the region named for the selected baby on first use and takes its encryption
			// setting from the config proxy.
			get
			{
				if (_dataSave == null)
				{
					_dataSave = XPI.Save.Regions[GetFileName()];
					_dataSave.Encrypt = Facade.GetProxy<ConfigProxy>("CommonProxy").IsEncrypt;
				}

				return _dataSave;
			}
		}
        
		public PlaySaveData Datas
		{
			get
			{
                InitStorageRegion();
                return _datas;
			}
		}

        /// <summary>
        /// Loads the queue once. A missing key creates and stores an empty container, and a stored
        /// value of another type also falls back to an empty one.
        /// </summary>
        public void InitStorageRegion()
        {
            if (_datas != null)
            {
                return;
            }

            if(DataSave.Has(_key))
            {
                _datas = DataSave.TValue(typeof(PlaySaveData))[_key] as PlaySaveData ?? new PlaySaveData();
            }
            else
            {
				_datas = new PlaySaveData();
				Save(_datas);
            }
        }

		public PlayDataProxy() : base(NAME)
		{
		}

		protected override void OnRegistered()
		{
		}

		protected override void OnRemoved()
		{
		}

		public void CloseDataSave()
        {
            _dataSave?.Dispose();
        }

		/// <summary>
		/// 清除指定宝宝的学习数据
		/// </summary>
		/// <param name="babyId"></param>
		public void ClearBabyData(int babyId)
        {
            // For the currently chosen baby, the open region is closed and deleted and every cache
            // is reset, so the next access reopens a fresh region. For any other baby, only its
            // region is deleted by name.
            var gameProxy = Facade.GetProxy<GameProxy>("GameProxy");  
            //删除数据区并清理提供器中映射        
			if (gameProxy.ChooseBabyId == babyId)
			{
                _dataSave?.Dispose();
				XPI.Save.Provider.DeleteRegion(GetFileName());
                _fileName = null;
				_dataSave = null;
                _datas = null;
                return;
			}
			
            // Must match the name pattern built in GetFileName.
            var fileName = $"_{babyId}_PlayData";
            XPI.Save.Provider.DeleteRegion(fileName);
        }
        
		/// <summary>
		/// 存储学习报告到本地
		/// </summary>
		/// <param name="data"></param>
		/// <param name="autoSend">自动上报</param>
		public void AddPlayData(CoursePlayData data, bool autoSend = true)
		{
			if (data == null)
            {
				return;
            }

			// A Chapter of 0 and a timestamp of 0 are treated as unset and filled in.
			if (data.Chapter == 0)
            {
				data.Chapter = Facade.GetProxy<ConfigProxy>("CommonProxy").OldConvertCheckpointToChapter(data.CourseNo);
			}
			
			if (data.LearnTimestamp == 0)
            {
				data.LearnTimestamp = ChineseCharacterUtility.ConvertDateTimeInt(ChineseCharacterUtility.GetCurrentTime());
            }

			// Merged before sending so the new report can go out in this batch. The queue is saved
			// afterwards whether or not a send started.
			Datas.AddPlayData(data);
			Log.Info("qa 学习报告保存:" + BBJson.Serialize(data), Color.green);
			if (autoSend)
            {
				SendData();
			}
            Save(Datas);
		}

		/// <summary>
		/// 学习报告发送
		/// </summary>
		public void SendData()
		{
			// Each check below returns with only a log line: an upload already running, an empty
			// queue, no logged-in baby, or a disconnected network.
			if (_isSending)
			{
				Log.Info("qa 学习报告保存_isSending为true不发送", Color.green);
				return;
			}

			var datas = Datas;
			if (datas.Datas == null|| datas.Datas.Count == 0)
			{
				Log.Info("qa 学习报告保存Datas.Datas == null|| Datas.Datas.Count == 0不发送", Color.green);
				return;
			}

			var gameProxy = Facade.GetProxy<GameProxy>("GameProxy");
			if (!gameProxy.IsLoginBaby())
            {
				Log.Info("qa 学习报告保存未登录不发送", Color.green);
				return;
            }

			var networkProxy = Facade.GetProxy<NetworkStatusProxy>("NetworkStatusProxy");
			if (networkProxy.CurrentStatus == NetworkStatusProxy.NetworkStatus.Disconnected)
			{
				Log.Info("qa 学习报告保存断网不发送", Color.green);
				return;
			}
			
			// Takes the first queued reports up to the limit; they stay in the queue until the
			// server confirms them.
			List<CoursePlayData> sendDatas = new List<CoursePlayData>();
			for (int i = 0; i < datas.Datas.Count; i++)
			{
				sendDatas.Add(datas.Datas[i]);
				if (sendDatas.Count >= _maxDataCount)
				{
					break;
				}
			}

			Log.Info("qa 一切正常发送学习报告", Color.green);
			SendBabyPlayData(sendDatas);
		}

		public void Save(PlaySaveData data)
        {
            DataSave.TValue(typeof(PlaySaveData))[_key] = data;        
        }

		/// <summary>
		/// 发送游戏数据
		/// </summary>
		private void SendBabyPlayData(List<CoursePlayData> data)
		{
            if(data == null || data.Count == 0)
            {
                return;
            }

            if(_isSending)
            {
                return;
            }

			var gameProxy = Facade.GetProxy<GameProxy>("GameProxy");
			var selectBaby = gameProxy.GetSelectedBaby();
			if (selectBaby == null)
			{
				return;
			}

			var request = new SendPlayDataRequest();
			request.babyID = selectBaby.BabyID;
			request.dataList = data;
			for (int i = 0; i < data.Count; i++)
            {
				// Keys are recorded before sending so SendSuccess knows which entries to remove.
				_checkpoint.Add(new DataInfo(){checkpoint = data[i].CourseNo, courseType = data[i].CourseType});		
			}
			
			_isSending = true;

			var networkProxy = Facade.GetProxy<NetworkMessageProxy>(NetworkMessageProxy.NAME);
			networkProxy.SendGameMessage(request, SendSuccess, SendFail);
		}

		private void SendSuccess(BBJsonObject jsonObject)
		{
			_isSending = false;
			Log.Info("qa 学习报告发送成功", Color.green);
			var datas = Datas;
			
			// RemoveData drops every entry matching a sent key.
			for (int i = 0; i < _checkpoint.Count;i++)
            {
				datas.RemoveData(_checkpoint[i].checkpoint, _checkpoint[i].courseType);
			}
			_checkpoint.Clear();
			// Chains the next batch while entries remain; _isSending is already false here, so
			// SendData proceeds.
			if (datas.Datas.Count > 0)
			{
				SendData();
			}
			Save(datas);
		}

		/// <summary>
		/// Clearing the busy flag lets a later AddPlayData or ClearData send again; the queued
		/// reports stay saved.
		/// </summary>
		private void SendFail(string code, string msg)
		{
			_isSending = false;
			Log.Info("qa 学习报告发送失败：" + msg, Color.red);
		}

		public void ClearData(bool isNewUser = false)
		{
			// A new user gets the region deleted and an empty container written to a freshly
			// opened region. Otherwise only the caches are dropped, so the next access reloads
			// from the region of the baby selected at that time.
			if (isNewUser)
			{
                _dataSave?.Dispose();
				XPI.Save.Provider.DeleteRegion(GetFileName());
				_fileName = null;
				_dataSave = null;
				Save(_datas);
			}
			else
			{
			    _dataSave?.Dispose();
                _fileName = null;
                _dataSave = null;  
                _datas = null;
            }

            // Attempts an upload of whatever the newly loaded queue holds.
            SendData();            
        }

		private string GetFileName()
		{
			// Selected baby ID 12 gives "_12_PlayData"; with no selected baby, 0 stands in for the
			// ID.
			if (_fileName != null)
			{
				return _fileName;
			}

			var baby = Facade.GetProxy<GameProxy>("GameProxy").GetSelectedBaby();
			if (baby == null)
			{
				_fileName = "_0_PlayData";
			}
			else
			{
				_fileName = $"_{baby.BabyID}_PlayData";
			}

			return _fileName;
		}
	}
}
