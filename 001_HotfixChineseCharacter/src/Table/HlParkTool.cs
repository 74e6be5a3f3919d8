/*
 * Holds one row of a park tool sheet. SetValues converts seventeen positional string cells through
 * Finder into string and int properties, and PropertyCount reports that count so the two stay in
 * step. The k-prefixed consts name known ID texts. Each property's setter is private, so after
 * construction only SetValues changes it.
 */
using System.Collections.Generic;
using Hotfix.Table;

namespace Hotfix.ChineseCharacter.Table
{
    public class HlParkTool : BaseSheet
    {
        /// <summary>
        /// Filled from cell 0. The consts below share its text format and, as consts, are baked
        /// into referencing code at compile time.
        /// </summary>
        public string ID { get; private set; } = "";

        /// <summary>公园_蛋糕店</summary>
        public const string k公园_蛋糕店 = "公园_蛋糕店";
        /// <summary>公园_放屁花</summary>
        public const string k公园_放屁花 = "公园_放屁花";
        /// <summary>公园_蜜蜂门</summary>
        public const string k公园_蜜蜂门 = "公园_蜜蜂门";
        /// <summary>公园_普通钓鱼</summary>
        public const string k公园_普通钓鱼 = "公园_普通钓鱼";
        /// <summary>公园_普通钓鱼_鱼</summary>
        public const string k公园_普通钓鱼_鱼 = "公园_普通钓鱼_鱼";
        /// <summary>公园_普通钓鱼_轮胎</summary>
        public const string k公园_普通钓鱼_轮胎 = "公园_普通钓鱼_轮胎";
        /// <summary>公园_普通钓鱼_花盆</summary>
        public const string k公园_普通钓鱼_花盆 = "公园_普通钓鱼_花盆";
        /// <summary>公园_普通钓鱼_路牌</summary>
        public const string k公园_普通钓鱼_路牌 = "公园_普通钓鱼_路牌";
        /// <summary>公园_普通钓鱼_石头</summary>
        public const string k公园_普通钓鱼_石头 = "公园_普通钓鱼_石头";
        /// <summary>公园_风筝机</summary>
        public const string k公园_风筝机 = "公园_风筝机";
        /// <summary>公园_烧烤区</summary>
        public const string k公园_烧烤区 = "公园_烧烤区";
        /// <summary>公园_烧烤区_香肠串</summary>
        public const string k公园_烧烤区_香肠串 = "公园_烧烤区_香肠串";
        /// <summary>公园_烧烤区_牛肉串</summary>
        public const string k公园_烧烤区_牛肉串 = "公园_烧烤区_牛肉串";
        /// <summary>公园_烧烤区_鸡翅串</summary>
        public const string k公园_烧烤区_鸡翅串 = "公园_烧烤区_鸡翅串";
        /// <summary>公园_烧烤区_鱿鱼串</summary>
        public const string k公园_烧烤区_鱿鱼串 = "公园_烧烤区_鱿鱼串";
        /// <summary>公园_烧烤区_玉米串</summary>
        public const string k公园_烧烤区_玉米串 = "公园_烧烤区_玉米串";
        /// <summary>公园_烧烤区_土豆串</summary>
        public const string k公园_烧烤区_土豆串 = "公园_烧烤区_土豆串";
        /// <summary>公园_烧烤区_青椒串</summary>
        public const string k公园_烧烤区_青椒串 = "公园_烧烤区_青椒串";
        /// <summary>公园_烧烤区_香菇串</summary>
        public const string k公园_烧烤区_香菇串 = "公园_烧烤区_香菇串";
        /// <summary>公园_烧烤区_黄瓜串</summary>
        public const string k公园_烧烤区_黄瓜串 = "公园_烧烤区_黄瓜串";
        /// <summary>公园_烧烤区_黑胡椒粉</summary>
        public const string k公园_烧烤区_黑胡椒粉 = "公园_烧烤区_黑胡椒粉";
        /// <summary>公园_烧烤区_蜂蜜</summary>
        public const string k公园_烧烤区_蜂蜜 = "公园_烧烤区_蜂蜜";
        /// <summary>公园_石头花</summary>
        public const string k公园_石头花 = "公园_石头花";

        /// <summary>
        /// Filled from cell 1, directly after ID, ahead of the consts' layout in the file.
        /// </summary>
        public string Area { get; private set; } = "";

        /// <summary>
        /// Filled from cell 2 by Finder.ToInt; it reads 0 before SetValues.
        /// </summary>
        public int Price { get; private set; }

        public int ToolGetType { get; private set; }

        /// <summary>
        /// Filled from cell 4 as an int.
        /// </summary>
        public int IsUnlockRepeat { get; private set; }

        /// <summary>
        /// Filled from cell 5, followed by Tag in cell 6.
        /// </summary>
        public string TagVoiceKey { get; private set; } = "";

        public string Tag { get; private set; } = "";

        /// <summary>
        /// Filled from cell 7, followed by ToolName in cell 8.
        /// </summary>
        public string ToolNameVoiceKey { get; private set; } = "";

        public string ToolName { get; private set; } = "";

        /// <summary>
        /// Filled from cell 9, with VoiceContent in cell 10.
        /// </summary>
        public string VoiceKey { get; private set; } = "";

        public string VoiceContent { get; private set; } = "";

        /// <summary>
        /// Filled from cell 11, with the girl variant in cell 12 and MissionContent in cell 13.
        /// </summary>
        public string MissionVoiceKeyBoy { get; private set; } = "";

        public string MissionVoiceKeyGirl { get; private set; } = "";

        public string MissionContent { get; private set; } = "";

        /// <summary>
        /// Filled from cell 14 here, whereas HlSpriteHouseTool reads its MissionFinishedType from
        /// cell 16. Shared property names do not share column indexes across sheets.
        /// </summary>
        public int MissionFinishedType { get; private set; }

        /// <summary>
        /// Filled from cell 15 as an int.
        /// </summary>
        public int MissionProgressLength { get; private set; }

        /// <summary>
        /// Filled from cell 16, the last index, giving a count of 17.
        /// </summary>
        public int Ignore { get; private set; }

        /// <summary>
        /// Indexes 0 through 16 give 17. Keep this equal to the highest index in SetValues plus
        /// one.
        /// </summary>
        public override int PropertyCount()
        {
            return 17;
        }

        /// <summary>
        /// values must hold at least 17 entries. If the list is shorter, the indexer fails after
        /// the earlier properties are already overwritten.
        /// </summary>
        public override void SetValues(IReadOnlyList<string> values)
        {
            ID = Finder.ToString(values[0]);
            Area = Finder.ToString(values[1]);
            Price = Finder.ToInt(values[2]);
            ToolGetType = Finder.ToInt(values[3]);
            IsUnlockRepeat = Finder.ToInt(values[4]);
            TagVoiceKey = Finder.ToString(values[5]);
            Tag = Finder.ToString(values[6]);
            ToolNameVoiceKey = Finder.ToString(values[7]);
            ToolName = Finder.ToString(values[8]);
            VoiceKey = Finder.ToString(values[9]);
            VoiceContent = Finder.ToString(values[10]);
            MissionVoiceKeyBoy = Finder.ToString(values[11]);
            MissionVoiceKeyGirl = Finder.ToString(values[12]);
            MissionContent = Finder.ToString(values[13]);
            MissionFinishedType = Finder.ToInt(values[14]);
            MissionProgressLength = Finder.ToInt(values[15]);
            Ignore = Finder.ToInt(values[16]);
        }
    }
}
