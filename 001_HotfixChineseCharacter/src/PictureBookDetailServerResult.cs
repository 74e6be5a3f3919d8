/*
 * Parses a picture book detail response into three parts: a song audio record, an ordered array of
 * page entries and a playback file record. PictureBookDetailServerResult reads the top-level
 * dictionary and hands each nested object to its class's constructor, which calls that class's
 * Format. Unlike several other parsers, these do not re-parse JSON text. A null input, or one
 * whose AsDictionary gives null, leaves the fields unset. PicBookAudioInfo also derives keywords
 * from its subtitle and a duration in seconds.
 */
using App.Main;
using Babybus.Uno;
using XPI;

namespace Hotfix.ChineseCharacter {
    public class PictureBookDetailServerResult : IServerResult {
        public PictureBookDetailServerResult(BBJsonObject obj) {
            Format(obj);
        }
        
        /// <summary>
        /// 儿歌音频
        /// </summary>
        public PicBookAudioInfo audioInfo;

        /// <summary>
        /// 视频组
        /// </summary>
        public PicBookData[] bookList;

        public PicBookPlayDataInfo playDataInfo;

        public void Format(BBJsonObject jsonObject) {
            // The null-conditional makes a null input give null here, so Format returns early.
            var dataDic = jsonObject?.AsDictionary();
            if (dataDic == null) {
                return;
            }

            if (dataDic.ContainsKey("audioInfo")) {
                audioInfo = new PicBookAudioInfo(dataDic["audioInfo"]);
            }

            // bookList is read without a key check, unlike audioInfo and playDataInfo. A null list
            // leaves bookList null; otherwise each element becomes one PicBookData, in the same
            // order.
            var list = dataDic["bookList"].AsList();
            if (list != null) {
                bookList = new PicBookData[list.Count];
                for (int i = 0; i < bookList.Length; i++) {
                    bookList[i] = new PicBookData(list[i]);
                }
            }

            if (dataDic.ContainsKey("playDataInfo")) {
                playDataInfo = new PicBookPlayDataInfo(dataDic["playDataInfo"]);
            }
        }
    }

    /// <summary>
    /// audioInfo{
    ///   audioAuthor":"",
    ///   "audioDes":"",
    ///   "audioID":"p40001_1.d.01_C",
    ///   "audioName":"有趣的字.我上幼儿园(果宝版)",
    ///   "coverUrl":"",
    ///   "duration":1,
    ///   "nameSoundUrl":"",
    ///   "lrcUrl":"/BBOssServer/upload/vedio/20240929164605_69424231lrc"
    /// }
    /// </summary>
    public class PicBookAudioInfo : IServerResult {
        public string audioAuthor;
        public string audioDes;
        public string subTitle;
        public string audioID;
        public string audioName;
        public string coverUrl;
        /// <summary>
        /// Whole seconds. GetDuration uses this only when durationMS is 0.
        /// </summary>
        public int duration;
        /// <summary>
        /// Milliseconds. This takes priority over duration in GetDuration.
        /// </summary>
        public int durationMS;
        public string nameSoundUrl;
        public string lrcUrl;

        public PicBookAudioInfo(BBJsonObject obj) {
            Format(obj);
        }

        public void Format(BBJsonObject jsonObject) {
            var dataDic = jsonObject?.AsDictionary();
            if (dataDic == null) {
                return;
            }

            if (dataDic.ContainsKey("audioAuthor")) {
                audioAuthor = dataDic["audioAuthor"].AsString();
            }

            if (dataDic.ContainsKey("audioDes")) {
                audioDes = dataDic["audioDes"].AsString();
            }
            
            // subTitle is the one field with a fallback. When it is absent, it is set to a
            // one-character placeholder with no separator, so GetKeyWord splits it into a single
            // segment and returns null.
            if (dataDic.ContainsKey("subTitle")) {
                subTitle = dataDic["subTitle"].AsString();
            }
            else {
                subTitle = "空";
            }

            if (dataDic.ContainsKey("audioID")) {
                audioID = dataDic["audioID"].AsString();
            }

            if (dataDic.ContainsKey("audioName")) {
                audioName = dataDic["audioName"].AsString();
            }

            if (dataDic.ContainsKey("coverUrl")) {
                coverUrl = dataDic["coverUrl"].AsString();
            }

            if (dataDic.ContainsKey("duration")) {
                duration = dataDic["duration"].AsInt();
            }
            
            if (dataDic.ContainsKey("durationMS")) {
                durationMS = dataDic["durationMS"].AsInt();
            }

            if (dataDic.ContainsKey("nameSoundUrl")) {
                nameSoundUrl = dataDic["nameSoundUrl"].AsString();
            }

            if (dataDic.ContainsKey("lrcUrl")) {
                lrcUrl = dataDic["lrcUrl"].AsString();
            }
        }

        /// <summary>
        /// subTitle 获取副标题（关键词）
        /// </summary>
        /// <returns></returns>
        public string[] GetKeyWord() {
            // Splits subTitle on the ideographic comma, drops the first segment and returns the
            // rest as keywords, logging each one. For example, X、A、B returns [A, B]. A single
            // segment, a null subtitle or an empty subtitle returns null.
            if (subTitle.IsNullOrEmpty()) {
                return null;
            }

            string[] strs = subTitle.Split("、");
            if (strs.Length > 1) {
                string[] keyWords = new string[strs.Length - 1];
                for (int i = 1; i < strs.Length; i++) {
                    keyWords[i - 1] = strs[i];
                    Log.Info($"获取音频：{audioName} 关键字：{keyWords[i - 1]}");
                }
                
                return keyWords;
            }

            return null;
        }

        public float GetDuration() {
            // Prefers the millisecond field and converts it to seconds, so durationMS 95500 gives
            // 95.5. When durationMS is 0, because it is absent or zero, the whole-second duration
            // is returned, so duration 96 gives 96.
            return durationMS == 0 ? duration : durationMS * 0.001f;
        }
    }

    /// <summary>
    /// 绘本数据
    /// </summary>
    public class PicBookData : IServerResult {
        /// <summary>
        /// 图片Url
        /// </summary>
        public string pictureUrl;

        /// <summary>
        /// pictureMidUrl
        /// </summary>
        public string pictureMidUrl;

        /// <summary>
        /// 开始播放位置
        /// </summary>
        public int startMilliTime;

        /// <summary>
        /// 结束时间 以毫秒为单位
        /// </summary>
        public int startTime;

        public PicBookData(BBJsonObject obj) {
            Format(obj);
        }

        public void Format(BBJsonObject jsonObject) {
            var dataDic = jsonObject?.AsDictionary();
            if (dataDic == null) {
                return;
            }

            if (dataDic.ContainsKey("pictureUrl")) {
                pictureUrl = dataDic["pictureUrl"].AsString();
            }

            if (dataDic.ContainsKey("pictureMidUrl")) {
                pictureMidUrl = dataDic["pictureMidUrl"].AsString();
            }

            if (dataDic.ContainsKey("startMilliTime")) {
                startMilliTime = dataDic["startMilliTime"].AsInt();
            }

            if (dataDic.ContainsKey("startTime")) {
                startTime = dataDic["startTime"].AsInt();
            }
        }
    }

    /// <summary>
    /// playDataInfo{
    ///   playUrl":"",
    ///   "fileSize":161752950,
    ///   "fileMD5":""
    /// }
    /// </summary>
    public class PicBookPlayDataInfo : IServerResult {
        public string playUrl;

        public string fileMD5;

        public long fileSize;

        public PicBookPlayDataInfo(BBJsonObject obj) {
            Format(obj);
        }

        public void Format(BBJsonObject jsonObject) {
            var dataDic = jsonObject?.AsDictionary();
            if (dataDic == null) {
                return;
            }

            if (dataDic.ContainsKey("playUrl")) {
                playUrl = dataDic["playUrl"].AsString();
            }

            // fileSize is the only key here read without a presence check. It is converted to
            // long, so sizes beyond the int range fit.
            fileSize = (long)dataDic["fileSize"].To(typeof(long));

            if (dataDic.ContainsKey("fileMD5")) {
                fileMD5 = dataDic["fileMD5"].AsString();
            }
        }
    }
}
