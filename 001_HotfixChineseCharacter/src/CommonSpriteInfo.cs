/*
 * Describes one sprite the player owns: its current blood, a new-get flag and its maximum blood.
 * Max blood comes from TableDataProxy when the sprite is built by ID, or from JSON through Format.
 * UpdateInfo merges another record into this one, keeping the larger values and a cleared new
 * flag, and returns whether anything changed.
 */
using Babybus.Uno;

namespace Hotfix.ChineseCharacter
{
    public class CommonSpriteInfo : IServerResult
    {
        public string spriteID;
        public float blood;
        public bool isNewGet;
        public int currentMaxBlood;

        public CommonSpriteInfo()
        {

        }
        
        /// <summary>
        /// The max HP lookup falls back to 3 only when it throws; if the proxy is null,
        /// currentMaxBlood stays 0.
        /// </summary>
        public CommonSpriteInfo(string id, float bl, bool isNew)
        {
            spriteID = id;
            blood = bl;
            isNewGet = isNew;

            try
            {
                var tableProxy = AppCore.Facade.GetProxy<TableDataProxy>("TableDataProxy");
                if (tableProxy != null)
                {
                    currentMaxBlood = tableProxy.GetSpriteMaxHp(id);
                }
            }
            catch (System.Exception e)
            {
                XPI.Log.Error(e.Message);
                currentMaxBlood = 3;
            }
        }

        /// <summary>
        /// Used for a freshly granted sprite: blood starts at 1, and max blood defaults to 3 unless
        /// the table lookup succeeds, so both a null proxy and an exception leave 3.
        /// </summary>
        public CommonSpriteInfo(string id)
        {
            spriteID = id;
            int maxBlood = 3;

            try
            {
                var tableProxy = AppCore.Facade.GetProxy<TableDataProxy>("TableDataProxy");
                if (tableProxy != null)
                {
                    maxBlood = tableProxy.GetSpriteMaxHp(id);
                }
            }
            catch (System.Exception e)
            {
                XPI.Log.Error(e.Message);
            }
            blood = 1f;
            currentMaxBlood = maxBlood;
        }

        public CommonSpriteInfo(BBJsonObject obj)
        {
            Format(obj);
        }

        public void Format(BBJsonObject jsonObject)
        {
            var dic = jsonObject.AsDictionary();
            spriteID = dic["spriteID"].AsString();
            blood = dic["blood"].AsFloat();
            isNewGet = dic["isNewGet"].AsBool();
            currentMaxBlood = dic["currentMaxBlood"].AsInt();
        }

        /// <summary>
        /// Merges in one direction only: blood 1 against an incoming 2 becomes 2, but an incoming
        /// 0.5 leaves it at 1. isNewGet can only go from true to false.
        /// </summary>
        public bool UpdateInfo(CommonSpriteInfo info)
        {
            bool hasChange = false;
            if (info.blood > blood)
            {
                blood = info.blood;
                hasChange = true;
            }
            if (isNewGet && !info.isNewGet)
            {
                isNewGet = false;
                hasChange = true;
            }
            if (info.currentMaxBlood > currentMaxBlood)
            {
                currentMaxBlood = info.currentMaxBlood;
                hasChange = true;
            }

            return hasChange;
        }
    }
}
