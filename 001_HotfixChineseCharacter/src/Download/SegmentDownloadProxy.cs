/*
 * Tracks download state for the segments of the current sub-app and runs two download queues: a
 * foreground one and a silent background one. Callers enqueue segments with AddFileData and take
 * the next one with GetDownloadFileData or GetSilenceDownloadFileData. They register the running
 * entry with AddDownloadEntry and report its end through DownloadFinish. Per-segment
 * DownloadFileData objects are cached in one dictionary that the queues, the playability checks
 * and the size queries all share. Pause and continue move foreground work into and out of a
 * holding list. Sizes come from the segmentSize cache or, failing that, from subAppModel's segment
 * resources.
 */
using System;
using System.Collections.Generic;
using App.Main;
using Babybus.Evo.SubAppSys;
using Babybus.Evo.SubAppSys.SuperDownload;

namespace Hotfix.ChineseCharacter.Download
{
    public class SegmentDownloadProxy : BaseProxy
    {
        /// <summary>
        /// Hides the base constant and is passed to the base constructor as this proxy's
        /// registration name.
        /// </summary>
        public new const string NAME = "SegmentDownloadProxy";
        /// <summary>
        /// Size cache keyed by segment name, filled by the private GetSegmentSize; a segment absent
        /// from subAppModel is cached as 0.
        /// </summary>
        internal Dictionary<string, long> segmentSize = new Dictionary<string, long>();
        /// <summary>
        /// Size source for FindSegmentSize; while it is null every uncached size resolves to 0.
        /// </summary>
        internal BundleSubAppDataModel.SubAppModel subAppModel;
        /// <summary>
        /// One DownloadFileData per segment name, shared by all queues so that list membership and
        /// Remove work on the same object.
        /// </summary>
        private Dictionary<string, DownloadFileData> _downloadFileDatas = new Dictionary<string, DownloadFileData>();
        private string _subAppId;
        /// <summary>
        /// Foreground queue, drained in order by GetDownloadFileData.
        /// </summary>
        private List<DownloadFileData> _needDownloadFiles = new List<DownloadFileData>();
        /// <summary>
        /// Holds foreground items moved out by PauseDownload until ContinueDownload puts them back.
        /// </summary>
        private List<DownloadFileData> _tempDownloadFiles = new List<DownloadFileData>();
        private List<DownloadFileData> _backgroundNeedDownloadFiles = new List<DownloadFileData>();
        /// <summary>
        /// Downloads currently running; an item with a key here is skipped when picking the next
        /// item and counts as downloading.
        /// </summary>
        private Dictionary<DownloadFileData, IDownloadEntry> _fileDownloader = new Dictionary<DownloadFileData, IDownloadEntry>();
        /// <summary>
        /// Only written in this class, by PauseDownload and ContinueDownload.
        /// </summary>
        public bool isPause;
        
        public SegmentDownloadProxy():base(NAME)
        {

        }

        /// <summary>
        /// The sub-app id is captured on registration, so the SubAppMan lookups below need the
        /// proxy to be registered first.
        /// </summary>
        protected override void OnRegistered()
        {
            _subAppId = AppCore.SubAppID;
        }

        protected override void OnRemoved()
        {
        }
        public bool CheckNeedUpdateSegment(string segment, bool isReCheck = false)
        {
            // Goes through CheckFileData, so asking about an unknown segment also creates and
            // caches an entry for it.
            return !CheckFileData(segment).CheckIsDownloaded(isReCheck);
        }
        /// <summary>
        /// Returns the segments that are not playable. A segment with no cached entry is sent to
        /// the sub-app's CheckPlayable. A cached but undownloaded one is not playable directly, and
        /// a cached downloaded one is taken as playable without asking.
        /// </summary>
        public List<string> CheckPlayableSegment(List<string> segments, bool isReCheck = false)
        {
            if (segments == null)
            {
                return new List<string>();
            }

            List<string> nonplayableSegments = new List<string>();
            List<string> playableSegments = new List<string>();
            for (int i = 0; i < segments.Count; i++)
            {
                DownloadFileData data = GetFileData(segments[i]);
                if (data == null)
                {
                    playableSegments.Add(segments[i]);
                    continue;
                }
                if (!data.CheckIsDownloaded(isReCheck))
                {
                    nonplayableSegments.Add(segments[i]);
                }
            }
            if (playableSegments.Count == 0)
            {
                return nonplayableSegments;
            }
            // The result is read by index against playableSegments. If the array is longer, the
            // whole answer is ignored; if it is shorter, only the leading segments are updated and
            // judged.
            var result = SubAppMan.GetData(_subAppId, true).CheckPlayable(playableSegments);
            if (result == null
                || result.Length > playableSegments.Count
            )
            {
                return nonplayableSegments;
            }
            for (int i = 0; i < result.Length; i++)
            {
                if (result[i])
                {
                    // Caches the verdict as state 1 (playable) or 0, so a later GetFileData for
                    // this segment finds an entry.
                    UpdateFileData(playableSegments[i],1);
                }
                else
                {
                    UpdateFileData(playableSegments[i],0);
                    nonplayableSegments.Add(playableSegments[i]);
                }
            }

            return nonplayableSegments;
        }
        
        /// <summary>
        /// True when at least one segment is not playable; a null list gives false.
        /// </summary>
        public bool CheckNeedUpdateSegmentAll(List<string> segments, bool isReCheck = false)
        {
            if (segments == null)
            {
                return false;
            }

            var noPlayableSeg = CheckPlayableSegment(segments,isReCheck);
            if (noPlayableSeg?.Count > 0)
            {
                return true;
            }

            return false;
        }
        
        /// <summary>
        /// Per-segment variant that checks only the cached download state and never calls
        /// CheckPlayable.
        /// </summary>
        public List<string> CheckPlayableSegmentTest(List<string> segments)
        {
            if (segments == null)
            {
                return new List<string>(); 
            }

            List<string> nonplayableSegments = new List<string>();
            for (int i = 0; i < segments.Count; i++)
            {
                if(CheckNeedUpdateSegment(segments[i]))
                {
                    nonplayableSegments.Add(segments[i]);
                }
            }

            return nonplayableSegments;
        }

        /// <summary>
        /// True as soon as any segment is neither in the integrity hash table nor in the embedded
        /// segment list. Otherwise it is true only if CheckPlayable rejects one of them or returns
        /// an unusable answer. A null array gives false.
        /// </summary>
        public bool CheckHasNoPlayableSegment(string[] segments)
        {
            if (segments == null)
            {
                return false;
            }

            var playableSegments = new List<string>();
            var subApp = SubAppMan.GetData(_subAppId, true);
            for (int i = 0; i < segments.Length; i++)
            {
                // Both tables are keyed by the built identifier, while the file data cache stays
                // keyed by the plain segment name.
                var seg = SubAppManUtil.BuildSegmentIdentifier(segments[i]);
                if (!subApp.IntegrityFileHashes.ContainsKey(seg) && !HasContainKey(seg, subApp.StructInfo.embededSegments))
                {
                    return true;
                }
                playableSegments.Add(segments[i]);
            }

            if (playableSegments.Count == 0)
            {
                return false;
            }

            var hasNoPlayable = false;
            var result = SubAppMan.GetData(_subAppId, true).CheckPlayable(playableSegments);
            // Unlike CheckPlayableSegment, a null or oversized answer counts as "has a
            // non-playable segment".
            if (result == null || result.Length > playableSegments.Count)
            {
                return true;
            }

            for (int i = 0; i < result.Length; i++)
            {
                if (result[i])
                {
                    UpdateFileData(playableSegments[i],1);
                }
                else
                {
                    UpdateFileData(playableSegments[i],0);
                    hasNoPlayable = true;
                }
            }
            return hasNoPlayable;
        }
        /// <summary>
        /// False when the segment is unknown to the sub-app, or still needs updating. Any exception
        /// from the lookups is logged and also gives false.
        /// </summary>
        public bool CheckHasSegment(string segment)
        {
            var subAppData = SubAppMan.GetData(_subAppId, true);
            var segID = SubAppManUtil.BuildSegmentIdentifier(segment);
            try
            {
                if (!subAppData.IntegrityFileHashes.ContainsKey(segID) && !HasContainKey(segID, subAppData.StructInfo.embededSegments))
                {
                    return false;
                }
                return !CheckNeedUpdateSegment(segment);
            }
            catch (Exception e)
            {
                XPI.Log.Exception(e);
                return false;
            }
        }

        private bool HasContainKey(string key,string[] arr)
        {
            for (int i = 0; i < arr.Length; i++)
            {
                if(arr[i].Equals(key))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// An existing entry is told to delete its segment. Otherwise a fresh entry is stored,
        /// built with false as the third argument, where CheckFileData and AddFileData pass true.
        /// </summary>
        public void DeleteSegment(string segment)
        {
            DownloadFileData data = GetFileData(segment);
            if (data != null)
            {
                data.DeleteSeg();
                return ;
            }
            data = new DownloadFileData(segment, GetSegmentSize(segment), false);
            _downloadFileDatas[segment] = data;
        }
        
        /// <summary>
        /// Drops every cached entry and every queue, but leaves the running downloads in
        /// _fileDownloader.
        /// </summary>
        public void ClearSegmentCache()
        {
            _downloadFileDatas.Clear();
            ClearDownloadQueue();
        }

        public void DeleteSegments(string[] segments)
        {
            for (int i = 0; i < segments.Length; i++)
            {
                DeleteSegment(segments[i]);
            }
        }

        /// <summary>
        /// Looks only at the first segment, through the array overload of GetFileData.
        /// </summary>
        public bool IsDownloading(string[] segment)
        {
            DownloadFileData data = GetFileData(segment);
            return data != null && _fileDownloader.ContainsKey(data);
        }

        /// <summary>
        /// Sums sizes from the cache, falling back to the model without caching. With "a" cached at
        /// 100 and "b" at 50 in the model, it returns 150. Afterwards it fixes cached entries whose
        /// size is still 0.
        /// </summary>
        public long GetSegmentSize(string[] segments)
        {
            long size = 0;
            for (int i = 0; i < segments.Length; i++)
            {
                if (segmentSize.ContainsKey(segments[i]))
                {
                    size += segmentSize[segments[i]];
                }
                else
                {
                    size += FindSegmentSize(segments[i]);
                }
            }
            CheckAssetSize(segments);
            return size;
        }

        /// <summary>
        /// Linear search by name; 0 when the model is missing or has no such segment.
        /// </summary>
        private long FindSegmentSize(string segment)
        {
            if (subAppModel == null)
            {
                return 0;
            }
            for (int i = 0; i < subAppModel.SegmentResources.Length; i++)
            {
                if (subAppModel.SegmentResources[i].SegmentName == segment)
                {
                    return subAppModel.SegmentResources[i].FileSize;
                }
            }
            return 0;
        }

        /// <summary>
        /// Caching version of the lookup: the first call stores the model size, even 0, and later
        /// calls reuse it.
        /// </summary>
        private long GetSegmentSize(string seg)
        {
            long size = 0;
            if (segmentSize.TryGetValue(seg, out var s))
            {
                size = s;
            }
            else
            {
                size = FindSegmentSize(seg);
                segmentSize.Add(seg, size);
            }
            return size;
        }

        /// <summary>
        /// True while any download entry is registered and not yet finished through DownloadFinish.
        /// </summary>
        public bool CheckIsDownloading()
        {
            return _fileDownloader.Keys.Count > 0;
        }

        public void AddDownloadEntry(DownloadFileData data, IDownloadEntry entry)
        {
            // Keyed by the DownloadFileData object, so the same object must later reach
            // DownloadFinish for the entry to be removed.
            _fileDownloader[data] = entry;
        }

        public void UpdateDownloadFiles(string[] segs)
        {
            for (int i = 0; i < segs.Length; i++)
            {
                // CheckFileData creates missing entries, so each listed segment has an entry after
                // this call.
                CheckFileData(segs[i])?.UpdateState();
            }
        }


        // 填坑逻辑，对于段当前情况下版本未覆盖的数据，补充完数据
        public DownloadFileData CheckFileData(string seg)
        {
            // Returns the cached entry or creates and caches one, so repeated calls give the same
            // object and never null.
            if (_downloadFileDatas.TryGetValue(seg, out var data))
            {
                return data;
            }
            var downloadFileData = new DownloadFileData(seg, GetSegmentSize(seg),
                true);
            _downloadFileDatas[seg] = downloadFileData;
            return downloadFileData;
        }

        /// <summary>
        /// Changes the state of an existing entry in place; otherwise it creates one with that
        /// state and caches it.
        /// </summary>
        public void UpdateFileData(string seg,int downloadState)
        {
            if (_downloadFileDatas.TryGetValue(seg, out var data))
            {
                data.UpdateDownloadState(downloadState);
                return;
            }
            var downloadFileData = new DownloadFileData(seg, GetSegmentSize(seg),
                downloadState);
            _downloadFileDatas[seg] = downloadFileData;
        }
        /// <summary>
        /// Moves the foreground queue into the holding list; the background queue keeps its items.
        /// </summary>
        public void PauseDownload()
        {
            isPause = true;
            List<DownloadFileData> datas = new List<DownloadFileData>(_needDownloadFiles);
            _tempDownloadFiles.AddRange(datas);
            _needDownloadFiles.Clear();
        }

        public void ClearDownloadQueue()
        {
            _needDownloadFiles.Clear();
            _backgroundNeedDownloadFiles.Clear();
            _tempDownloadFiles.Clear();
        }

        /// <summary>
        /// Only foreground items are marked done and failed with a network error. The background
        /// and holding lists are just emptied, and running downloads are not touched.
        /// </summary>
        public void DisConnectCancel()
        {
            for (int i = 0; i < _needDownloadFiles.Count; i++)
            {
                _needDownloadFiles[i].isDone = true;
                _needDownloadFiles[i].DownloadFail(new SubAppSuperDownloadException(SubAppSuperDownloadException.ErrorType.NetworkError));
            }
            ClearDownloadQueue();
        }

        /// <summary>
        /// Held items go to the end of the foreground queue, after anything added while paused.
        /// </summary>
        public void ContinueDownload()
        {
            isPause = false;
            if (_tempDownloadFiles.Count > 0)
            {
                _needDownloadFiles.AddRange(_tempDownloadFiles);
            }
            _tempDownloadFiles.Clear();
        }

        /// <summary>
        /// A non-silent call queues the segment for the foreground unless it is already queued
        /// there or already downloaded. It then takes it out of the background and holding lists,
        /// so the object sits in at most one of them.
        /// </summary>
        public void AddFileData(string seg, bool isSilence)
        {
            DownloadFileData data;
            if (!_downloadFileDatas.TryGetValue(seg, out data))
            {
                data = new DownloadFileData(seg, GetSegmentSize(seg), true);
                _downloadFileDatas[seg] = data;
            }
            if (!isSilence && !CheckInNeedDownload(seg)&& !data.CheckIsDownloaded())
            {
                _needDownloadFiles.Add(data);
                if (CheckInNeedBackgroundDownload(seg))
                {
                    _backgroundNeedDownloadFiles.Remove(data);
                }
                if (CheckInTempDownload(seg))
                {
                    _tempDownloadFiles.Remove(data);
                }
            }

            // The silent path skips the download-state check, and a segment already in the
            // foreground queue is not added to the background.
            if(isSilence && !CheckInNeedDownload(seg)&& !CheckInNeedBackgroundDownload(seg))
            {
                _backgroundNeedDownloadFiles.Add(data);
            }
        }

        /// <summary>
        /// Scans the foreground queue in order, dropping downloaded items and taking the first item
        /// with no running download. For example, with [A done, B running, C idle], A and C are
        /// removed, C is returned and B stays queued.
        /// </summary>
        public DownloadFileData GetDownloadFileData()
        {
            if (_needDownloadFiles.Count <= 0)
            {
                return null;
            }

            List<DownloadFileData> removeDatas = new List<DownloadFileData>();
            DownloadFileData result = null;
            foreach (DownloadFileData data in _needDownloadFiles)
            {
                if (data.CheckIsDownloaded())
                {
                    removeDatas.Add(data);
                }
                else if (!_fileDownloader.ContainsKey(data))
                {
                    result = data;
                    removeDatas.Add(data);
                    break;
                }
            }

            // Removal is done after the foreach, because changing a List while enumerating it
            // throws InvalidOperationException.
            for (int i = 0; i < removeDatas.Count; i++)
            {
                RemoveNeedDownload(removeDatas[i]);
            }
            return result;
        }

        /// <summary>
        /// Takes the item out of both queues; the holding list is left alone.
        /// </summary>
        private void RemoveNeedDownload(DownloadFileData data)
        {
            if (data == null)
            {
                return;
            }
            if (_needDownloadFiles.Contains(data))
            {
                _needDownloadFiles.Remove(data);
            }
            if (_backgroundNeedDownloadFiles.Contains(data))
            {
                _backgroundNeedDownloadFiles.Remove(data);
            }
        }
        
        /// <summary>
        /// Returns the first background item with no running download, or null. RemoveNeedDownload
        /// returns early on null, so nothing is removed when every item is running.
        /// </summary>
        public DownloadFileData GetSilenceDownloadFileData()
        {
            if (_backgroundNeedDownloadFiles.Count <= 0)
            {
                return null;
            }

            DownloadFileData result = null;
            foreach (DownloadFileData data in _backgroundNeedDownloadFiles)
            {
                if (!_fileDownloader.ContainsKey(data))
                {
                    result = data;
                    break;
                }
            }
            RemoveNeedDownload(result);
            return result;
        }

        public bool CheckHasNeedDownload()
        {
            return _needDownloadFiles.Count > 0;
        }

        private bool CheckInNeedDownload(string seg)
        {
            if (_needDownloadFiles.Find(x => x.segName == seg) == null)
                return false;
            return true;
        }

        private bool CheckInNeedBackgroundDownload(string seg)
        {
            if (_backgroundNeedDownloadFiles.Find(x => x.segName == seg) == null)
                return false;
            return true;
        }

        private bool CheckInTempDownload(string seg)
        {
            if (_tempDownloadFiles.Find(x => x.segName == seg) == null)
                return false;
            return true;
        }

        /// <summary>
        /// Uses the isDone flag, which DownloadFinish and DisConnectCancel set on success and on
        /// failure alike.
        /// </summary>
        private bool CheckAssetIsDownloadDone(string segment)
        {
            if (_downloadFileDatas.TryGetValue(segment, out var downloadFileData) && downloadFileData.isDone)
                return true;
            return false;
        }

        private bool CheckIsDownloading(DownloadFileData data)
        {
            return data != null && _fileDownloader.ContainsKey(data);
        }

        /// <summary>
        /// An empty array gives true.
        /// </summary>
        public bool CheckAssetsIsDownloadDone(string[] segments)
        {
            for (int i = 0; i < segments.Length; i++)
            {
                if (!CheckAssetIsDownloadDone(segments[i]))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Only entries already cached with size 0 are refreshed; unknown segments are skipped.
        /// </summary>
        public void CheckAssetSize(string[] segments)
        {
            for (int i = 0; i < segments.Length; i++)
            {
                if (_downloadFileDatas.ContainsKey(segments[i]) && _downloadFileDatas[segments[i]].size == 0)
                {
                    _downloadFileDatas[segments[i]].UpdateSize(GetSegmentSize(segments[i]));
                }
            }
        }

        /// <summary>
        /// Segments without a cached entry add nothing to the total.
        /// </summary>
        public long GetDownloadedSize(string[] segments)
        {
            long size = 0;
            for (int i = 0; i < segments.Length; i++)
            {
                if (_downloadFileDatas.ContainsKey(segments[i]))
                {
                    size += _downloadFileDatas[segments[i]].GetDownloadSize();
                }
            }
            return size;
        }

        /// <summary>
        /// Looks only at the foreground queue; background and held items do not count.
        /// </summary>
        public bool CheckAssetsNotInNeedDownload(string[] segs)
        {
            if (_needDownloadFiles.Count == 0)
            {
                return true;
            }
            for (int i = 0; i < segs.Length; i++)
            {
                if (CheckInNeedDownload(segs[i]))
                {
                    return false;
                }
            }
            return true;
        }

        public bool CheckAssetsIsDownloading(string[] segs)
        {
            for (int i = 0; i < segs.Length; i++)
            {
                DownloadFileData data = GetFileData(segs[i]);
                if (data != null && CheckIsDownloading(data))
                {
                    return true;
                }
            }
            return false;
        }

        public int GetDownloadedCount(string[] segments)
        {
            int count = 0;
            for (int i = 0; i < segments.Length; i++)
            {
                if (_downloadFileDatas.ContainsKey(segments[i]) && _downloadFileDatas[segments[i]].CheckIsDownloaded())
                {
                    count++;
                }
            }
            return count;
        }

        /// <summary>
        /// An uncached segment reports no failure.
        /// </summary>
        public (bool, Exception) CheckAssetIsDownloadFail(string seg)
        {
            if (_downloadFileDatas.ContainsKey(seg))
            {
                return (_downloadFileDatas[seg].isDownloadFailed, _downloadFileDatas[seg].exception);
            }
            return (false, null);
        }

        /// <summary>
        /// Returns the exception of the first failed segment in array order.
        /// </summary>
        public (bool, Exception) CheckAssetsIsDownloadFail(string[] segments)
        {
            for (int i = 0; i < segments.Length; i++)
            {
                var (isFail, exception) = CheckAssetIsDownloadFail(segments[i]);

                if (isFail)
                {
                    return (true, exception);
                }
            }
            return (false, null);
        }

        public DownloadFileData GetFileData(string seg)
        {
            return !_downloadFileDatas.TryGetValue(seg, out var data) ? null : data;
        }
        
        /// <summary>
        /// Only the first segment is used. When it has no cached entry, the running downloads are
        /// searched by segment name instead.
        /// </summary>
        public DownloadFileData GetFileData(string[] segs)
        {
            if (segs == null || segs.Length == 0)
            {
                return null;
            }

            if (_downloadFileDatas.ContainsKey(segs[0]))
            {
                return _downloadFileDatas[segs[0]];
            }
            else
            {
                foreach(DownloadFileData data in _fileDownloader.Keys)
                {
                    if (data.segName == segs[0])
                    {
                        return data;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// The entry is matched back to its data through the segment list in its options. If no
        /// match is found, every running entry is cleared, so CheckIsDownloading then reports
        /// false.
        /// </summary>
        public void DownloadFinish(IDownloadEntry entry)
        {
            DownloadFileData data = GetFileData(entry.Options.Segments);
            if (data == null)
            {
                _fileDownloader.Clear();
                return;
            }

            // isDone is set whether or not the download failed; the failure is recorded separately
            // through DownloadFail.
            data.isDone = true;
            if (entry.Exception != null)
            {
                data.DownloadFail(entry.Exception);
            }

            if (_fileDownloader.ContainsKey(data))
            {
                _fileDownloader.Remove(data);
            }
            RemoveNeedDownload(data);
        }
    }
}
