/*
 * Defines one row type of a data table, built on BaseSheet, plus string constants that name row
 * IDs. SetValues reads a row of 15 text cells by position and converts each one, through Finder,
 * into a typed property. PropertyCount reports the same count of 15. Each constant's value is its
 * own name without the leading k, so code can refer to a row by a constant instead of a typed
 * string.
 */
using Hotfix.Table;

namespace Hotfix.ChineseCharacter.Table
{
    /// <summary>
    /// Overrides PropertyCount and SetValues from BaseSheet. All properties have private setters,
    /// so after SetValues runs the row is read-only to other code.
    /// </summary>
    public class HlSuperMarketTool : BaseSheet
    {
        /// <summary>
        /// These are compile-time constants, so they can be used as switch labels. Their values use
        /// underscores to join four segments. The third segment of each item key repeats the last
        /// segment of one of the 家具 keys, such as 水果摊 here and in the 水果摊 rows below.
        /// </summary>
        public const string k超市_果蔬_家具_水果摊 = "超市_果蔬_家具_水果摊";
        public const string k超市_果蔬_家具_蔬菜摊 = "超市_果蔬_家具_蔬菜摊";
        public const string k超市_果蔬_家具_打折摊 = "超市_果蔬_家具_打折摊";
        public const string k超市_果蔬_水果摊_苹果 = "超市_果蔬_水果摊_苹果";
        public const string k超市_果蔬_水果摊_草莓 = "超市_果蔬_水果摊_草莓";
        public const string k超市_果蔬_水果摊_橙子 = "超市_果蔬_水果摊_橙子";
        public const string k超市_果蔬_水果摊_香蕉 = "超市_果蔬_水果摊_香蕉";
        public const string k超市_果蔬_水果摊_火龙果 = "超市_果蔬_水果摊_火龙果";
        public const string k超市_果蔬_水果摊_西瓜 = "超市_果蔬_水果摊_西瓜";
        public const string k超市_果蔬_水果摊_梨 = "超市_果蔬_水果摊_梨";
        public const string k超市_果蔬_蔬菜摊_胡萝卜 = "超市_果蔬_蔬菜摊_胡萝卜";
        public const string k超市_果蔬_蔬菜摊_土豆 = "超市_果蔬_蔬菜摊_土豆";
        public const string k超市_果蔬_蔬菜摊_西蓝花 = "超市_果蔬_蔬菜摊_西蓝花";
        public const string k超市_果蔬_蔬菜摊_豆角 = "超市_果蔬_蔬菜摊_豆角";
        public const string k超市_果蔬_蔬菜摊_玉米 = "超市_果蔬_蔬菜摊_玉米";
        public const string k超市_果蔬_蔬菜摊_西红柿 = "超市_果蔬_蔬菜摊_西红柿";
        public const string k超市_果蔬_打折摊_桃子 = "超市_果蔬_打折摊_桃子";
        public const string k超市_果蔬_打折摊_葡萄 = "超市_果蔬_打折摊_葡萄";
        public const string k超市_果蔬_打折摊_柚子 = "超市_果蔬_打折摊_柚子";
        public const string k超市_果蔬_打折摊_山竹 = "超市_果蔬_打折摊_山竹";
        public const string k超市_果蔬_打折摊_茄子 = "超市_果蔬_打折摊_茄子";
        public const string k超市_果蔬_打折摊_南瓜 = "超市_果蔬_打折摊_南瓜";
        public const string k超市_果蔬_打折摊_芋头 = "超市_果蔬_打折摊_芋头";
        public const string k超市_玩具_家具_普通采购 = "超市_玩具_家具_普通采购";
        public const string k超市_玩具_家具_春节限定 = "超市_玩具_家具_春节限定";
        public const string k超市_玩具_家具_买一送一 = "超市_玩具_家具_买一送一";
        public const string k超市_玩具_普通采购_皮球 = "超市_玩具_普通采购_皮球";
        public const string k超市_玩具_普通采购_木马 = "超市_玩具_普通采购_木马";
        public const string k超市_玩具_普通采购_玩偶小熊 = "超市_玩具_普通采购_玩偶小熊";
        public const string k超市_玩具_普通采购_恐龙公仔 = "超市_玩具_普通采购_恐龙公仔";
        public const string k超市_玩具_普通采购_玩具火车 = "超市_玩具_普通采购_玩具火车";
        public const string k超市_玩具_普通采购_书包 = "超市_玩具_普通采购_书包";
        public const string k超市_玩具_春节限定_春联 = "超市_玩具_春节限定_春联";
        public const string k超市_玩具_春节限定_中国结 = "超市_玩具_春节限定_中国结";
        public const string k超市_玩具_春节限定_烟花棒 = "超市_玩具_春节限定_烟花棒";
        public const string k超市_玩具_春节限定_红灯笼 = "超市_玩具_春节限定_红灯笼";
        public const string k超市_玩具_春节限定_年糕 = "超市_玩具_春节限定_年糕";
        public const string k超市_玩具_春节限定_汤圆 = "超市_玩具_春节限定_汤圆";
        public const string k超市_玩具_买一送一_玩具飞机 = "超市_玩具_买一送一_玩具飞机";
        public const string k超市_玩具_买一送一_公主娃娃 = "超市_玩具_买一送一_公主娃娃";
        public const string k超市_玩具_买一送一_玩具车 = "超市_玩具_买一送一_玩具车";
        public const string k超市_玩具_买一送一_玩具船 = "超市_玩具_买一送一_玩具船";
        public const string k超市_玩具_买一送一_积木 = "超市_玩具_买一送一_积木";
        public const string k超市_玩具_买一送一_玩具钢琴 = "超市_玩具_买一送一_玩具钢琴";
        public const string k超市_冷鲜_家具_主食架 = "超市_冷鲜_家具_主食架";
        public const string k超市_冷鲜_家具_冰箱 = "超市_冷鲜_家具_冰箱";
        public const string k超市_冷鲜_家具_冰柜 = "超市_冷鲜_家具_冰柜";
        public const string k超市_冷鲜_主食_方便面 = "超市_冷鲜_主食_方便面";
        public const string k超市_冷鲜_主食_大米 = "超市_冷鲜_主食_大米";
        public const string k超市_冷鲜_主食_意大利面 = "超市_冷鲜_主食_意大利面";
        public const string k超市_冷鲜_冰箱_速冻饺子 = "超市_冷鲜_冰箱_速冻饺子";
        public const string k超市_冷鲜_冰箱_速冻包子 = "超市_冷鲜_冰箱_速冻包子";
        public const string k超市_冷鲜_冰箱_速冻鱼丸 = "超市_冷鲜_冰箱_速冻鱼丸";
        public const string k超市_冷鲜_冰箱_牛奶 = "超市_冷鲜_冰箱_牛奶";
        public const string k超市_冷鲜_冰箱_酸奶 = "超市_冷鲜_冰箱_酸奶";
        public const string k超市_冷鲜_冰箱_奶酪棒 = "超市_冷鲜_冰箱_奶酪棒";
        public const string k超市_冷鲜_冰箱_冰淇淋 = "超市_冷鲜_冰箱_冰淇淋";
        public const string k超市_冷鲜_冰柜_三文鱼 = "超市_冷鲜_冰柜_三文鱼";
        public const string k超市_冷鲜_冰柜_鸡腿 = "超市_冷鲜_冰柜_鸡腿";
        public const string k超市_冷鲜_冰柜_香肠 = "超市_冷鲜_冰柜_香肠";
        public const string k超市_冷鲜_冰柜_牛肉 = "超市_冷鲜_冰柜_牛肉";
        public const string k超市_零食_家具_普通货架 = "超市_零食_家具_普通货架";
        public const string k超市_零食_家具_饮料摊 = "超市_零食_家具_饮料摊";
        public const string k超市_零食_普通货架_饼干 = "超市_零食_普通货架_饼干";
        public const string k超市_零食_普通货架_薯片 = "超市_零食_普通货架_薯片";
        public const string k超市_零食_普通货架_蛋糕 = "超市_零食_普通货架_蛋糕";
        public const string k超市_零食_普通货架_巧克力 = "超市_零食_普通货架_巧克力";
        public const string k超市_零食_普通货架_果冻 = "超市_零食_普通货架_果冻";
        public const string k超市_零食_饮料摊_可乐 = "超市_零食_饮料摊_可乐";
        public const string k超市_零食_饮料摊_椰子水 = "超市_零食_饮料摊_椰子水";
        public const string k超市_零食_饮料摊_桔子汁 = "超市_零食_饮料摊_桔子汁";
        public const string k超市_零食_家具_糖果屋 = "超市_零食_家具_糖果屋";
        public const string k超市_零食_糖果屋_棒棒糖 = "超市_零食_糖果屋_棒棒糖";
        /// <summary>
        /// These numeric properties are filled only by SetValues and stay 0 until it runs. Their
        /// values come from Finder.ToInt on columns 3, 4, 5, 6 and 11.
        /// </summary>
        public int Price { get; private set; }
        public int VirtualPrice { get; private set; }
        public int ToolGetType { get; private set; }
        public int IsUnlockRepeat { get; private set; }
        public int Ignore { get; private set; }
        /// <summary>
        /// These two float properties are parsed from columns 13 and 14. They are separate from the
        /// string Size read from column 12.
        /// </summary>
        public float SizeInBasket { get; private set; }
        public float SizeOnConvyer { get; private set; }
    	/// <summary>
    	/// This count must equal the highest column index read in SetValues plus one. Here indexes
    	/// 0 to 14 give 15. Adding or removing a column means changing both members together.
    	/// </summary>
    	public override int PropertyCount()
    	{
    		return 15;
    	}
    	/// <summary>
    	/// Cells are read only by position, with no header lookup. The list must therefore hold at
    	/// least 15 entries in the column order below.
    	/// </summary>
    	public override void SetValues(System.Collections.Generic.IReadOnlyList<string> values)
    	{
    		// Column order is not the order in which the properties are declared. Strings and
    		// numbers alternate: for example, column 7 is TagVoiceKey and column 11 is Ignore.
    		// Reordering these lines without changing the indexes keeps the mapping unchanged.
    		ID = Finder.ToString(values[0]);
    		Area = Finder.ToString(values[1]);
    		FurnitureArea = Finder.ToString(values[2]);
    		Price = Finder.ToInt(values[3]);
    		VirtualPrice = Finder.ToInt(values[4]);
    		ToolGetType = Finder.ToInt(values[5]);
    		IsUnlockRepeat = Finder.ToInt(values[6]);
    		// Each VoiceKey column comes just before its text column: TagVoiceKey (7) before Tag
    		// (8), and ToolNameVoiceKey (9) before ToolName (10).
    		TagVoiceKey = Finder.ToString(values[7]);
    		Tag = Finder.ToString(values[8]);
    		ToolNameVoiceKey = Finder.ToString(values[9]);
    		ToolName = Finder.ToString(values[10]);
    		Ignore = Finder.ToInt(values[11]);
    		// Size is kept as raw text from Finder.ToString. The numeric sizes are the two float
    		// columns that follow it.
    		Size = Finder.ToString(values[12]);
    		SizeInBasket = Finder.ToFloat(values[13]);
    		SizeOnConvyer = Finder.ToFloat(values[14]);
    	}
        /// <summary>
        /// The string properties start as empty strings, so a row that has not yet passed through
        /// SetValues exposes "" instead of null.
        /// </summary>
        public string ID { get; private set; } = "";
        public string Area { get; private set; } = "";
        public string FurnitureArea { get; private set; } = "";
        public string TagVoiceKey { get; private set; } = "";
        public string Tag { get; private set; } = "";
        public string ToolNameVoiceKey { get; private set; } = "";
        public string ToolName { get; private set; } = "";
        public string Size { get; private set; } = "";
    }
}
