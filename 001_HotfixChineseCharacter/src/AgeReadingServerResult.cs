/*
 * Turns a server JSON reply into a tree of age-reading areas. The top result reads the "areaData"
 * list and builds one AgeReadingAreaData per element. Each area then reads its name, its content
 * items, its button style and its module code, and each content item reads its own fields plus an
 * optional fieldData object. Parsing runs inside the constructors through Format, so a constructed
 * object is already filled. The check methods read the parsed arrays afterwards and treat a null
 * array the same as an empty one.
 */
using Babybus.Uno;

namespace Hotfix.ChineseCharacter
{


    public class AgeReadingServerResult : IServerResult
    {
        public AgeReadingAreaData[] areaData;

        public AgeReadingServerResult(BBJsonObject jsonObject)
        {
            Format(jsonObject);
        }

        public void Format(BBJsonObject jsonObject)
        {
            var areaDataInfoDic = jsonObject.AsDictionary();

            var returnDatas = areaDataInfoDic["areaData"].AsList();
            // When "areaData" is not a list, the array stays null, and CheckIsNull reports that
            // the same as an empty result.
            if (returnDatas != null)
            {
                areaData = new AgeReadingAreaData[returnDatas.Count];
                for (int i = 0; i < areaData.Length; i++)
                {
                    areaData[i] = new AgeReadingAreaData(returnDatas[i]);
                }
            }
        }

        /// <summary>
        /// Returns true for both a null array and a zero-length array, so callers need only this
        /// one test before indexing areaData.
        /// </summary>
        public bool CheckIsNull()
        {
            if (areaData == null || areaData.Length == 0)
            {
                return true;
            }

            return false;
        }
    }

    public class AgeReadingAreaData : IServerResult
    {
        public string areaName; //区域名称
        public AgeReadingContentItemData[] data; //区域展示内容数据
        public AgeReadingMenuItemData style; //导航栏按钮样式
        public string moduleCode;//模块编码

        public AgeReadingAreaData(BBJsonObject jsonObject)
        {
            Format(jsonObject);
        }

        public void Format(BBJsonObject jsonObject)
        {
            var areaDataInfoDic = jsonObject.AsDictionary();

            /*解析区域名称*/
            areaName = areaDataInfoDic["areaName"].AsString();

            /*解析内容数据*/
            var returnDatas = areaDataInfoDic["data"].AsList();
            
            // A non-list "data" value leaves data null, which CheckIsContainAlbumId then treats as
            // having no match.
            if (returnDatas != null)
            {
                data = new AgeReadingContentItemData[returnDatas.Count];
                for (int i = 0; i < data.Length; i++)
                {
                    data[i] = new AgeReadingContentItemData(returnDatas[i]);
                }
            }
            
            /*解析按钮样式*/
            style = new AgeReadingMenuItemData(areaDataInfoDic["style"]);
            moduleCode = areaDataInfoDic["moduleCode"].AsString();
        }

        /// <summary>
        /// Scans the items in order and compares each item's id with albumId by string equality.
        /// For example, ids ["7","9"] with albumId "9" return true on the second item. An area with
        /// no parsed items returns false.
        /// </summary>
        public bool CheckIsContainAlbumId(string albumId)
        {
            if (data== null||data.Length == 0)
            {
                return false;
            }

            for (int i = 0; i < data.Length; i++)
            {
                if (data[i].id == albumId)
                {
                    return true;
                }
            }
            
            return false;
        }
    }

    public class AgeReadingContentItemData : IServerResult
    {
        public string dataCode;
        public string picUrl;
        public string title;
        public string id;
        public string refID;
        public AgeReadingContentItemFieldData fieldData;

        public AgeReadingContentItemData()
        {
        }

        public AgeReadingContentItemData(BBJsonObject jsonObject)
        {
            Format(jsonObject);
        }

        public void Format(BBJsonObject jsonObject)
        {
            var areaContentItemDataInfoDic = jsonObject.AsDictionary();

            dataCode = areaContentItemDataInfoDic["dataCode"].AsString();
            // picUrl and refID are read only when their keys are present, so they stay null for
            // items that omit them; the remaining keys are read unconditionally.
            if (areaContentItemDataInfoDic.ContainsKey("picUrl"))
            {
                picUrl = areaContentItemDataInfoDic["picUrl"].AsString();
            }
            title = areaContentItemDataInfoDic["title"].AsString();
            id = areaContentItemDataInfoDic["id"].AsString();
            if (areaContentItemDataInfoDic.ContainsKey("refID"))
            {
                refID = areaContentItemDataInfoDic["refID"].AsString();
            }
            
            var json = areaContentItemDataInfoDic["fieldData"].AsDictionary();
            // An empty fieldData object leaves fieldData null and ends parsing after logging the
            // title, so code that reads fieldData must check it for null.
            if (json.Count == 0)
            {
                XPI.Log.Info("title:"+title+" fieldData对象为空跳出");
                return;
            }

            fieldData = new AgeReadingContentItemFieldData(areaContentItemDataInfoDic["fieldData"]);
        }
    }
}
