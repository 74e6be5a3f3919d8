/*
 * Holds app-wide checkpoint limits and a map popup flag parsed from server JSON, with built-in
 * defaults for when no usable data arrives.
 */
using Babybus.Uno;

namespace Hotfix.ChineseCharacter
{
    public class AppConfigResult : IServerResult
    {
        public int FreeMaxCheckpointNum { get; private set; }
        public int DayMaxCheckpointNum { get; private set; }
        public bool MapRenewalPop { get; private set; }
        
        public AppConfigResult()
        {
            Init();
        }
        
        /// <summary>
        /// Sets the defaults: 5 free checkpoints, 0 daily checkpoints and popup on. The JSON
        /// constructor calls this before Format, so a null or empty input still yields these
        /// values.
        /// </summary>
        void Init()
        {
            FreeMaxCheckpointNum = 5;
            DayMaxCheckpointNum = 0;
            MapRenewalPop = true;
        }

        public AppConfigResult(BBJsonObject jsonObject)
        {
            Init();
            Format(jsonObject);
        }

        /// <summary>
        /// 解析数据
        /// </summary>
        /// <param name="jsonObject"></param>
        public void Format(BBJsonObject jsonObject)
        {
            if (jsonObject == null) return;

            if (!jsonObject.IsDictionary)
            {
                if (string.IsNullOrEmpty(jsonObject.AsString())){return;}
                jsonObject = BBJson.Deserialize(jsonObject.AsString());
            }
            var dataDic = jsonObject.AsDictionary();
            if (dataDic == null) return;
            
            // Once a dictionary is present, all three keys are read without presence checks, and
            // each replaces its default.
            FreeMaxCheckpointNum = dataDic["freeMaxCheckpointNum"].AsInt();
            DayMaxCheckpointNum = dataDic["dayMaxCheckpointNum"].AsInt();
            MapRenewalPop = dataDic["mapRenewalPop"].AsBool();
        }
    }
}
