/*
 * Parses media album entries (id, display name and icon) and the list that groups them. Both
 * Format methods accept either a JSON dictionary or a string holding JSON text, deserializing the
 * string first. Both return early on null or empty input. MediaAlbumListConfig hands each element
 * of "mediaAlbumList" to MediaServerResult.
 */
using System.Collections.Generic;
using Babybus.Uno;

namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// 媒体库音频、视频专辑数据
    /// </summary>
    public class MediaServerResult : IServerResult
    {
        public string albumID;
        public string albumShowName;
        public string albumShowIcon;

        public MediaServerResult(BBJsonObject jsonObject)
        {
            this.Format(jsonObject);
        }
        
        public void Format(BBJsonObject jsonObject)
        {
            if (jsonObject == null)
                return;

            // A non-dictionary value is treated as JSON text and deserialized; an empty string
            // leaves the album fields null.
            if (!jsonObject.IsDictionary)
            {
                if (string.IsNullOrEmpty(jsonObject.AsString()))
                    return;
                
                jsonObject = BBJson.Deserialize(jsonObject.AsString());
            }
            
            IDictionary<string, BBJsonObject> dict = jsonObject.AsDictionary();
            if (dict == null)
                return;

            albumID = dict["albumID"].AsString();
            albumShowName = dict["albumShowName"].AsString();
            albumShowIcon = dict["albumShowIcon"].AsString();
        }
    }

    /// <summary>
    /// 媒体专辑列表 配置表
    /// </summary>
    public class MediaAlbumListConfig
    {
        public List<MediaServerResult> mediaAlbumList;

        public MediaAlbumListConfig(BBJsonObject jsonObject)
        {
            this.Format(jsonObject);
        }
        
        public void Format(BBJsonObject jsonObject)
        {
            // Created before any early return, so mediaAlbumList is never null after construction,
            // only possibly empty.
            mediaAlbumList = new List<MediaServerResult>();
            if (jsonObject == null)
                return;

            if (!jsonObject.IsDictionary)
            {
                if (string.IsNullOrEmpty(jsonObject.AsString()))
                    return;
                
                jsonObject = BBJson.Deserialize(jsonObject.AsString());
            }

            IDictionary<string, BBJsonObject> dict = jsonObject.AsDictionary();
            if (dict == null)
                return;

            // Read with AsArray and no presence check; each element may be a dictionary or a JSON
            // string, since MediaServerResult accepts both.
            var array = dict["mediaAlbumList"].AsArray();
            foreach (var o in array)
            {
                var item = new MediaServerResult(o);
            
                mediaAlbumList.Add(item);
            }
        }
    }
}
