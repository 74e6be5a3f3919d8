/*
 * Holds shared state for the connecting-courses feature and resolves server videos to locally
 * cached files. OnRegistered must run first, since it looks up the resource, game and storage
 * proxies and creates the button list that the other methods use. Course progress, VIP status and
 * table data are read through those proxies, and the colour constants and public flags are simply
 * stored here. GetServerVideo returns a cached local file when one exists and passes its MD5 check
 * (or when no MD5 is given). Otherwise it starts one background download per key and returns the
 * original path meanwhile. CheckServerVideoCache applies the same key and hash rules but never
 * downloads.
 */
using System.Collections.Generic;
using UnityEngine;
using XPI;
using System.IO;
using App.Main;
using UnityEngine.UI;
using Babybus.Uno;
using System;

namespace Hotfix.ChineseCharacter.ConnectingCourses
{
    public class ConnectingCoursesProxy : BaseProxy 
    {
        public const string NAME = "ConnectingCoursesProxy";
        public ResourceUtilityProxy resourceUtilityProxy;
		public GameProxy gameProxy;
		public StorageCCoursesDataProxy dataProxy;
		public bool isVipSwitch;
		public bool isPlayingAward;
		public bool isEnterCourse;
		public List<Button> courseItems;
		public bool isTodayLearnfinish;
		public bool isCheatStroke;
		public bool isTest;


		#region 颜色
		public readonly Color titleFinishColor = new Color(0x94 / 255f, 0xa3 / 255f, 0xc5 / 255f);//完成
		public readonly Color titlePlayingColor = new Color(0xd5 / 255f, 0x7b / 255f, 0x07 / 255f);//正在玩
		public readonly Color titleNotStartColor = new Color(0x58 / 255f, 0x71 / 255f, 0x93 / 255f);//未开始

		public readonly Color wordFinishColor = new Color(0x7d / 255f, 0x93 / 255f, 0xb5 / 255f);//完成
		public readonly Color wordPlayingColor = new Color(0xbd / 255f, 0x4a / 255f, 0x1b / 255f);//正在玩
		public readonly Color wordNotStartColor = new Color(0x58 / 255f, 0x71 / 255f, 0x93 / 255f);//未开始

		public readonly Color imagePlayingColor = new Color(0xff / 255f, 0xf6 / 255f, 0x68 / 255f);//正在玩
		public readonly Color imageFinishColor = new Color(0xe4 / 255f, 0xf9 / 255f, 0xff / 255f);//完成

		public readonly Color lineFinishColor = new Color(0xbb / 255f, 0xcd / 255f, 0xe1 / 255f);//完成
		public readonly Color linePlayingColor = new Color(0xfa / 255f, 0xd7 / 255f, 0x41 / 255f);//正在玩
		public readonly Color lineNotStartColor = new Color(0.8855464f, 0.8855464f, 0.9433962f);//未开始
		#endregion

        /// <summary>
        /// Keys whose download has started and not yet finished; GetServerVideo checks this list so
        /// the same key never starts a second download.
        /// </summary>
        private List<string> _cacheingList = new List<string>();
        private Dictionary<string, MediaInfoData> _mediaInfoDic = new Dictionary<string, MediaInfoData>();
        private Dictionary<string, AlbumMediaServerResult> _albumMediaInfoDic = new Dictionary<string, AlbumMediaServerResult>();
        /// <summary>
        /// Maps a key to a local path that already passed the checks, so later calls skip the file
        /// system and hashing; only ClearFileCache empties it.
        /// </summary>
        private Dictionary<string, string> _fileCacheDic = new Dictionary<string, string>();
        private MediaNetDisState _netDisState;
        public MediaNetDisState NetDisState => _netDisState;

        public ConnectingCoursesProxy() : base(NAME) { }

		protected override void OnRegistered()
		{
			resourceUtilityProxy = AppCore.Facade.GetProxy<ResourceUtilityProxy>("ResourceUtilityProxy");
			gameProxy = AppCore.Facade.GetProxy<GameProxy>("GameProxy");
			dataProxy = AppCore.Facade.GetProxy<StorageCCoursesDataProxy>("StorageCCoursesDataProxy");
			courseItems = new List<Button>();
		}

		public Table.ConnectingCoursesData GetCourseData(int lessonId)
		{
			return Hotfix.Table.Finder.Get<Table.ConnectingCoursesData>(lessonId);
		}

		/// <summary>
		/// Sets isEnterCourse to the opposite of canClick, so disabling the buttons also marks that
		/// a course is being entered.
		/// </summary>
		public void SetButtonClick(bool canClick)
		{
			isEnterCourse = !canClick;
			for (int i = 0; i < courseItems.Count; i++)
			{
				courseItems[i].interactable = canClick;
			}
		}

		//判断试玩阶段的课程是否学习完
		public bool FreeCourseNotFinish()
		{
			// Returns true as soon as any of courses 1 to 21 is unfinished while isVipSwitch is
			// false; for example, if 1 to 20 are done and 21 is not, the result is true. When
			// isVipSwitch is true, the loop never returns true.
			for (int i = 1; i <= 21; i++)
			{
				if (!isVipSwitch && !GetCourseFinishStep(i))
				{
					return true;
				}
			}
			return false;
		}

		public bool IsVip()
		{
			return this.gameProxy.IsVip();
		}

		/// <summary>
		/// 课程是否结束
		/// </summary>
		/// <param name="courseId"></param>
		/// <returns></returns>
		public bool GetCourseFinishStep(int courseId)
		{
			return this.dataProxy.GetCourseFinish(courseId);
		}

		//获取组合字过关步骤
		public int GetStudyCourseStep(int courseId)
		{
			return this.dataProxy.GetStudyCourseStep(courseId);
		}

		//获取组合字字
		public string[] GetCharacters(int lessonId)
		{
			// Returns a shallow copy of the table's array, so callers can change it without
			// altering the table data.
			return (string[])(GetCourseData(lessonId).Word.Clone());
		}

		protected override void OnRemoved()
		{
		}

        public void SetNetDisState(MediaNetDisState state)
        {
            _netDisState = state;
        }

        public void SetAlbumMediaInfo(string albumId, AlbumMediaServerResult info)
        {
            _albumMediaInfoDic[albumId] = info;
        }

        public void SetMediaInfo(string mediaId, MediaInfoData data)
        {
            _mediaInfoDic[mediaId] = data;
        }

        public MediaInfoData GetMediaInfoData(string mediaId)
        {
            // Returns null when no info was stored for the id.
            if (_mediaInfoDic.ContainsKey(mediaId))
            {
                return _mediaInfoDic[mediaId];
            }
            return null;
        }

        public bool CheckServerVideoCache(string path, string md5)
        {
            // An empty or null path counts as cached.
            if (path.IsNullOrEmpty())
            {
                return true;
            }
            bool hasMd5 = true;
            string md5Key = md5;
            // Without an MD5, the key becomes "vi" plus the file name without extension, so a path
            // ending in clip01.mp4 gives the key viclip01. In that case, whether the file exists
            // decides the result alone.
            if (md5.IsNullOrEmpty())
            {
                md5Key = "vi" + Path.GetFileNameWithoutExtension(path);
                hasMd5 = false;
            }
            string savePath = GetVideoCachePath(path, md5Key);

            var hasFile = File.Exists(savePath);
            if (!hasFile || !hasMd5)
            {
                return hasFile;
            }

            // The file is hashed only when a real MD5 was given; on a mismatch it is deleted and
            // false is returned, so the next GetServerVideo call downloads it again.
            if (resourceUtilityProxy.CheckMD5HashFromFile(savePath, md5))
            {
                return true;
            }
            File.Delete(savePath);
            return false;
        }

        private string GetVideoCachePath(string path, string md5)
        {
            // The cached file keeps the last segment of the path as its name, inside a directory
            // obtained for the key.
            string cachedDir = resourceUtilityProxy.GetDirectory(md5, "Video");
            string fileName = Path.GetFileName(path);
            return PathUtil.Build(cachedDir, fileName);
        }

        public void ClearFileCache()
        {
            _fileCacheDic.Clear();
        }

        public string GetServerVideo(string path, string md5)
        {
            // Unlike CheckServerVideoCache, an empty path here yields null.
            if (path.IsNullOrEmpty())
            {
                return null;
            }
            //无空间暂时使用web资源 server资源还是需要检查资源的完整性 再下载
            if (!Sys.Info.HasFreeDiskSpace)
            {
                // Even a file that is already cached is not used in this case.
                return path;
            }

            bool hasMd5 = true;
            if (md5.IsNullOrEmpty())
            {
                md5 = "vi" + Path.GetFileNameWithoutExtension(path);
                hasMd5 = false;//现在服务器还没开启视频md5校验 临时判断
            }
            string videoPath;
            // A memory hit returns before any file or hash check, so the entry is not checked
            // again.
            if (_fileCacheDic.TryGetValue(md5, out videoPath))
            {
                return videoPath;
            }
            string savePath = GetVideoCachePath(path, md5);
            // An existing file is remembered only after it passes the hash check, or at once when
            // there is no MD5. A file that fails the check is deleted and falls through to the
            // download.
            if (File.Exists(savePath))
            {
                if (hasMd5)
                {
                    if (resourceUtilityProxy.CheckMD5HashFromFile(savePath, md5))
                    {
                        _fileCacheDic[md5] = savePath;
                        return savePath;
                    }
                    File.Delete(savePath);
                }
                else
                {
                    _fileCacheDic[md5] = savePath;
                    return savePath;
                }
            }
            // The caller gets the remote path on this call and on later calls until the downloaded
            // file is found on disk.
            if (!_cacheingList.Contains(md5))
            {
                _cacheingList.Add(md5);
                // CheckDownloadServerFile is async void and not awaited, so control returns here
                // at its first await.
                CheckDownloadServerFile(path, md5, savePath);
            }
            return path;
        }

        /// <summary>
        /// 检查下载网络文件
        /// </summary>
        /// <param name="path">下载地址</param>
        /// <param name="md5">md5</param>
        /// <param name="dest">下载存放的目标地址</param>
        /// <param name="onProgress">下载进度回调</param>
        /// <param name="onDone">下载完成回调</param>
        private async void CheckDownloadServerFile(string path, string md5, string dest, System.Action<float> onProgress = null, System.Action<bool, string, string> onDone = null)
        {
            // GetServerVideo passes no callbacks, so onDone is null on that path.
            if (path.IsNullOrEmpty())
            {
                onDone?.Invoke(false, "下载地址为空", path);
                return;
            }
			//剩余空间不足或不存在时 直接采用原地址
			if (!Sys.Info.HasFreeDiskSpace)
			{
				onDone?.Invoke(false, "设备空间不足", path);
				SendNotification("appcmd_show_simple_tip", SimpleTipType.设备空间不足);//设备空间不足
				return;
			}

			//xpi下载
			var download = XPI.DL.DownloadFile(path, dest, new XPI.DL.ComplexDownloadOptions());
            download.SetCallbacks(this.AsDestroyable(), onProgress);
            await download;

			//数据做下处理
			if (!md5.IsNullOrEmpty() && _cacheingList.Contains(md5))
			{
				_cacheingList.Remove(md5);
			}
			//下载成功
			if (download.Exception == null)
            {
				onDone?.Invoke(true, null, path);
				return;
			}
			//取消下载
			if (download.Exception is System.Threading.Tasks.TaskCanceledException || download.Exception is System.OperationCanceledException)
            {
                onDone?.Invoke(false, "取消操作", path);
            }
            else
            {
                var exTip = ChineseCharacterUtility.GetDownloadExTip(download.Exception);
                onDone?.Invoke(false, exTip, path);
            }
        }
	}
}
