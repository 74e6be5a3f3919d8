/*
 * Keeps a lookup table from single Chinese characters to the Block type that runs that character's
 * interaction step, and builds it when the proxy is registered. InitBindDic fills a fresh
 * Dictionary on each registration. GetCharacterBlockType answers lookups with the plain indexer,
 * so a character that is not in the table throws instead of falling back.
 * InteractionStepProxy.GetInteractionBlockType fetches this proxy by NAME through AppCore.Facade
 * and passes it the load character of a slot. Every character that can reach that call as a load
 * character therefore needs an entry here.
 */
using System.Collections.Generic;
using static Hotfix.AppCore;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x7531;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x84dd;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x9ec4;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x7ea2;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x74dc;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x722a;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x8d1d;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x89c1;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x975e;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x98de;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5347;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x73a9;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x770b;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x8d70;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x53ea;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x53cc;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x8282;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x77ed;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x957f;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x53cd;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x6b63;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5199;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x8bfb;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x8bf4;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x542c;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4ee4;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4eca;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x51e1;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x51e0;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5b83;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5979;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4ed6;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5973;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x513f;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5988;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x7238;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x51ac;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x79cb;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x590f;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x6625;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5df2;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5df1;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5b50;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4e86;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x53bb;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x6765;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5173;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5f00;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5154;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x71d5;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x864e;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x8c61;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5750;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x7ad9;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5165;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x51fa;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5206;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x89d2;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5143;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x9875;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x6735;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4e32;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x7247;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4e95;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x76fe;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x77db;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x821f;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5f13;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x7535;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x7533;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x7532;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x6211;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x60a8;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4f60;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5916;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x91cc;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4e0b;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4e2d;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4e0a;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x72ac;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x592a;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x592b;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5929;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5c11;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x591a;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5c0f;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5927;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x65e7;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x65e6;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x767d;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x7530;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x53f3;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5de6;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x540e;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x524d;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5305;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5c3a;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5200;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4e66;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x77f3;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5c71;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x9e1f;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x82b1;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5e03;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x8863;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5dfe;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4e1d;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x672b;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x672f;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x79be;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x672c;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x571f;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x706b;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x6c34;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x6728;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x91d1;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5fc3;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x8db3;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5934;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x6c14;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x96e8;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5915;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x897f;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5317;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5357;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4e1c;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4e07;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5343;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x767e;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4e2a;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x9f99;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x9c7c;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x529b;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x516c;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5341;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4e5d;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4e03;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4f1e;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x8f66;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x95e8;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x9a6c;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x7f8a;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x725b;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x516d;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4e94;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x56db;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4e91;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x6708;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4e00;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x866b;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x7acb;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x98ce;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5de5;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4eba;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x53e3;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x624b;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4e8c;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4e09;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x751f;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x516b;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x7259;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x8033;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x76ee;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x65e5;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5207;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x9f9f;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x661f;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x652f;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x6c7d;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep
{
    /// <summary>
    /// Holds no per-session state. Its only data is the character-to-type table, which this class
    /// never changes once InitBindDic has filled it, and nothing here creates instances of the
    /// mapped types.
    /// </summary>
    public class InteractionBindProxy : BaseProxy
    {
        /// <summary>
        /// Registration key. InteractionStepProxy passes this same constant to GetProxy, so a
        /// rename must keep both sides pointing at one value.
        /// </summary>
        public const string NAME = "InteractionBindProxy";

        /// <summary>
        /// Null until OnRegistered runs. After that it maps each one-character key to a type. Keys
        /// are compared by the default ordinal string equality, so no trimming, case folding or
        /// width folding happens on lookup.
        /// </summary>
        private Dictionary<string, System.Type> _characterBindTypeDic;

        /// <summary>
        /// Passes NAME to the base so the facade can find this proxy under that key. The table is
        /// not built here; it is built in OnRegistered.
        /// </summary>
        public InteractionBindProxy() : base(NAME)
        {
        }

        /// <summary>
        /// Builds the table at registration time. Calling GetCharacterBlockType before this has run
        /// dereferences the null field and throws NullReferenceException.
        /// </summary>
        protected override void OnRegistered()
        {
            InitBindDic();
        }

        /// <summary>
        /// Fills the table with one Add call per character. Add throws ArgumentException on a
        /// repeated key, so a duplicated character line stops registration at that point. The
        /// characters listed after it then stay unmapped.
        /// </summary>
        private void InitBindDic()
        {
            // A new dictionary on each call means a second registration replaces the old table
            // instead of adding into it; reusing the old instance would make the very first Add
            // throw for an existing key. No initial capacity is given, so the dictionary grows and
            // rehashes several times while the 169 entries below are added.
            _characterBindTypeDic = new Dictionary<string, System.Type>();

            // Each key is a one-character string, and the value is only stored and returned, never
            // instantiated here. For example, if a slot's load character is "由",
            // GetInteractionBlockType looks up "由" and gets typeof(Interaction_0x7531_Block). The
            // path builders in InteractionStepProxy read only index 0 of a load character, but
            // this lookup uses the whole string. A longer string would still produce asset paths
            // yet miss here.
            _characterBindTypeDic.Add("由", typeof(Interaction_0x7531_Block));
            _characterBindTypeDic.Add("蓝", typeof(Interaction_0x84dd_Block));
            _characterBindTypeDic.Add("黄", typeof(Interaction_0x9ec4_Block));
            _characterBindTypeDic.Add("红", typeof(Interaction_0x7ea2_Block));
            // The order of these lines only sets insertion order. Lookups by key return the same
            // type whatever position an entry has in the list.
            _characterBindTypeDic.Add("瓜", typeof(Interaction_0x74dc_Block));
            _characterBindTypeDic.Add("爪", typeof(Interaction_0x722a_Block));
            _characterBindTypeDic.Add("贝", typeof(Interaction_0x8d1d_Block));
            _characterBindTypeDic.Add("见", typeof(Interaction_0x89c1_Block));
            _characterBindTypeDic.Add("非", typeof(Interaction_0x975e_Block));
            _characterBindTypeDic.Add("飞", typeof(Interaction_0x98de_Block));
            _characterBindTypeDic.Add("升", typeof(Interaction_0x5347_Block));
            _characterBindTypeDic.Add("玩", typeof(Interaction_0x73a9_Block));
            _characterBindTypeDic.Add("看", typeof(Interaction_0x770b_Block));
            _characterBindTypeDic.Add("走", typeof(Interaction_0x8d70_Block));
            _characterBindTypeDic.Add("只", typeof(Interaction_0x53ea_Block));
            _characterBindTypeDic.Add("双", typeof(Interaction_0x53cc_Block));
            _characterBindTypeDic.Add("节", typeof(Interaction_0x8282_Block));
            _characterBindTypeDic.Add("短", typeof(Interaction_0x77ed_Block));
            _characterBindTypeDic.Add("长", typeof(Interaction_0x957f_Block));
            _characterBindTypeDic.Add("反", typeof(Interaction_0x53cd_Block));
            _characterBindTypeDic.Add("正", typeof(Interaction_0x6b63_Block));
            _characterBindTypeDic.Add("写", typeof(Interaction_0x5199_Block));
            _characterBindTypeDic.Add("读", typeof(Interaction_0x8bfb_Block));
            _characterBindTypeDic.Add("说", typeof(Interaction_0x8bf4_Block));
            _characterBindTypeDic.Add("听", typeof(Interaction_0x542c_Block));
            // 今 and 令 differ by a single code point but are separate keys. The exact-match lookup
            // never treats one as the other, so upstream data holding the wrong one yields the
            // other character's block type without any error.
            _characterBindTypeDic.Add("令", typeof(Interaction_0x4ee4_Block));
            _characterBindTypeDic.Add("今", typeof(Interaction_0x4eca_Block));
            // 凡 and 几 behave the same way: distinct keys, no look-alike matching between them.
            _characterBindTypeDic.Add("凡", typeof(Interaction_0x51e1_Block));
            _characterBindTypeDic.Add("几", typeof(Interaction_0x51e0_Block));
            // 它, 她 and 他 are three independent keys, each bound to its own type. A request for one
            // never resolves to another.
            _characterBindTypeDic.Add("它", typeof(Interaction_0x5b83_Block));
            _characterBindTypeDic.Add("她", typeof(Interaction_0x5979_Block));
            _characterBindTypeDic.Add("他", typeof(Interaction_0x4ed6_Block));
            _characterBindTypeDic.Add("女", typeof(Interaction_0x5973_Block));
            _characterBindTypeDic.Add("儿", typeof(Interaction_0x513f_Block));
            _characterBindTypeDic.Add("妈", typeof(Interaction_0x5988_Block));
            _characterBindTypeDic.Add("爸", typeof(Interaction_0x7238_Block));
            // The four season characters are plain independent entries. Grouping them together has
            // no effect on how they are stored or found.
            _characterBindTypeDic.Add("冬", typeof(Interaction_0x51ac_Block));
            _characterBindTypeDic.Add("秋", typeof(Interaction_0x79cb_Block));
            _characterBindTypeDic.Add("夏", typeof(Interaction_0x590f_Block));
            _characterBindTypeDic.Add("春", typeof(Interaction_0x6625_Block));
            // 已 and 己 are separate keys. Upstream data that confuses them gets the other entry's
            // type, not an exception.
            _characterBindTypeDic.Add("已", typeof(Interaction_0x5df2_Block));
            _characterBindTypeDic.Add("己", typeof(Interaction_0x5df1_Block));
            _characterBindTypeDic.Add("子", typeof(Interaction_0x5b50_Block));
            _characterBindTypeDic.Add("了", typeof(Interaction_0x4e86_Block));
            _characterBindTypeDic.Add("去", typeof(Interaction_0x53bb_Block));
            _characterBindTypeDic.Add("来", typeof(Interaction_0x6765_Block));
            _characterBindTypeDic.Add("关", typeof(Interaction_0x5173_Block));
            _characterBindTypeDic.Add("开", typeof(Interaction_0x5f00_Block));
            _characterBindTypeDic.Add("兔", typeof(Interaction_0x5154_Block));
            _characterBindTypeDic.Add("燕", typeof(Interaction_0x71d5_Block));
            _characterBindTypeDic.Add("虎", typeof(Interaction_0x864e_Block));
            _characterBindTypeDic.Add("象", typeof(Interaction_0x8c61_Block));
            _characterBindTypeDic.Add("坐", typeof(Interaction_0x5750_Block));
            _characterBindTypeDic.Add("站", typeof(Interaction_0x7ad9_Block));
            _characterBindTypeDic.Add("入", typeof(Interaction_0x5165_Block));
            _characterBindTypeDic.Add("出", typeof(Interaction_0x51fa_Block));
            // 分, 角 and 元 are ordinary single-character keys like the rest. Nothing in the table
            // relates one entry to another.
            _characterBindTypeDic.Add("分", typeof(Interaction_0x5206_Block));
            _characterBindTypeDic.Add("角", typeof(Interaction_0x89d2_Block));
            _characterBindTypeDic.Add("元", typeof(Interaction_0x5143_Block));
            _characterBindTypeDic.Add("页", typeof(Interaction_0x9875_Block));
            _characterBindTypeDic.Add("朵", typeof(Interaction_0x6735_Block));
            _characterBindTypeDic.Add("串", typeof(Interaction_0x4e32_Block));
            _characterBindTypeDic.Add("片", typeof(Interaction_0x7247_Block));
            _characterBindTypeDic.Add("井", typeof(Interaction_0x4e95_Block));
            _characterBindTypeDic.Add("盾", typeof(Interaction_0x76fe_Block));
            _characterBindTypeDic.Add("矛", typeof(Interaction_0x77db_Block));
            _characterBindTypeDic.Add("舟", typeof(Interaction_0x821f_Block));
            _characterBindTypeDic.Add("弓", typeof(Interaction_0x5f13_Block));
            // 电, 申 and 甲 (with 由 at the top of the list) look alike but are four distinct keys
            // with four distinct types.
            _characterBindTypeDic.Add("电", typeof(Interaction_0x7535_Block));
            _characterBindTypeDic.Add("申", typeof(Interaction_0x7533_Block));
            _characterBindTypeDic.Add("甲", typeof(Interaction_0x7532_Block));
            _characterBindTypeDic.Add("我", typeof(Interaction_0x6211_Block));
            _characterBindTypeDic.Add("您", typeof(Interaction_0x60a8_Block));
            _characterBindTypeDic.Add("你", typeof(Interaction_0x4f60_Block));
            _characterBindTypeDic.Add("外", typeof(Interaction_0x5916_Block));
            _characterBindTypeDic.Add("里", typeof(Interaction_0x91cc_Block));
            _characterBindTypeDic.Add("下", typeof(Interaction_0x4e0b_Block));
            _characterBindTypeDic.Add("中", typeof(Interaction_0x4e2d_Block));
            _characterBindTypeDic.Add("上", typeof(Interaction_0x4e0a_Block));
            _characterBindTypeDic.Add("犬", typeof(Interaction_0x72ac_Block));
            // 太, 夫, 天 and 大 are another group of close-looking keys. Each maps only to its own
            // type.
            _characterBindTypeDic.Add("太", typeof(Interaction_0x592a_Block));
            _characterBindTypeDic.Add("夫", typeof(Interaction_0x592b_Block));
            _characterBindTypeDic.Add("天", typeof(Interaction_0x5929_Block));
            _characterBindTypeDic.Add("少", typeof(Interaction_0x5c11_Block));
            _characterBindTypeDic.Add("多", typeof(Interaction_0x591a_Block));
            _characterBindTypeDic.Add("小", typeof(Interaction_0x5c0f_Block));
            _characterBindTypeDic.Add("大", typeof(Interaction_0x5927_Block));
            _characterBindTypeDic.Add("旧", typeof(Interaction_0x65e7_Block));
            _characterBindTypeDic.Add("旦", typeof(Interaction_0x65e6_Block));
            _characterBindTypeDic.Add("白", typeof(Interaction_0x767d_Block));
            _characterBindTypeDic.Add("田", typeof(Interaction_0x7530_Block));
            _characterBindTypeDic.Add("右", typeof(Interaction_0x53f3_Block));
            _characterBindTypeDic.Add("左", typeof(Interaction_0x5de6_Block));
            _characterBindTypeDic.Add("后", typeof(Interaction_0x540e_Block));
            _characterBindTypeDic.Add("前", typeof(Interaction_0x524d_Block));
            _characterBindTypeDic.Add("包", typeof(Interaction_0x5305_Block));
            _characterBindTypeDic.Add("尺", typeof(Interaction_0x5c3a_Block));
            _characterBindTypeDic.Add("刀", typeof(Interaction_0x5200_Block));
            _characterBindTypeDic.Add("书", typeof(Interaction_0x4e66_Block));
            _characterBindTypeDic.Add("石", typeof(Interaction_0x77f3_Block));
            _characterBindTypeDic.Add("山", typeof(Interaction_0x5c71_Block));
            _characterBindTypeDic.Add("鸟", typeof(Interaction_0x9e1f_Block));
            _characterBindTypeDic.Add("花", typeof(Interaction_0x82b1_Block));
            _characterBindTypeDic.Add("布", typeof(Interaction_0x5e03_Block));
            _characterBindTypeDic.Add("衣", typeof(Interaction_0x8863_Block));
            _characterBindTypeDic.Add("巾", typeof(Interaction_0x5dfe_Block));
            _characterBindTypeDic.Add("丝", typeof(Interaction_0x4e1d_Block));
            // 末, 术, 本 and 木 are separate entries spread over these lines. An exact key is required
            // to reach each one.
            _characterBindTypeDic.Add("末", typeof(Interaction_0x672b_Block));
            _characterBindTypeDic.Add("术", typeof(Interaction_0x672f_Block));
            _characterBindTypeDic.Add("禾", typeof(Interaction_0x79be_Block));
            _characterBindTypeDic.Add("本", typeof(Interaction_0x672c_Block));
            _characterBindTypeDic.Add("土", typeof(Interaction_0x571f_Block));
            _characterBindTypeDic.Add("火", typeof(Interaction_0x706b_Block));
            _characterBindTypeDic.Add("水", typeof(Interaction_0x6c34_Block));
            _characterBindTypeDic.Add("木", typeof(Interaction_0x6728_Block));
            _characterBindTypeDic.Add("金", typeof(Interaction_0x91d1_Block));
            _characterBindTypeDic.Add("心", typeof(Interaction_0x5fc3_Block));
            _characterBindTypeDic.Add("足", typeof(Interaction_0x8db3_Block));
            _characterBindTypeDic.Add("头", typeof(Interaction_0x5934_Block));
            _characterBindTypeDic.Add("气", typeof(Interaction_0x6c14_Block));
            _characterBindTypeDic.Add("雨", typeof(Interaction_0x96e8_Block));
            _characterBindTypeDic.Add("夕", typeof(Interaction_0x5915_Block));
            _characterBindTypeDic.Add("西", typeof(Interaction_0x897f_Block));
            _characterBindTypeDic.Add("北", typeof(Interaction_0x5317_Block));
            _characterBindTypeDic.Add("南", typeof(Interaction_0x5357_Block));
            _characterBindTypeDic.Add("东", typeof(Interaction_0x4e1c_Block));
            // Numeral characters are split between this run and the one that starts at 六. Adding a
            // numeral that is already present in either run would make Add throw during
            // registration, so the whole list has to be checked before a character is added.
            _characterBindTypeDic.Add("万", typeof(Interaction_0x4e07_Block));
            _characterBindTypeDic.Add("千", typeof(Interaction_0x5343_Block));
            _characterBindTypeDic.Add("百", typeof(Interaction_0x767e_Block));
            _characterBindTypeDic.Add("个", typeof(Interaction_0x4e2a_Block));
            _characterBindTypeDic.Add("龙", typeof(Interaction_0x9f99_Block));
            _characterBindTypeDic.Add("鱼", typeof(Interaction_0x9c7c_Block));
            _characterBindTypeDic.Add("力", typeof(Interaction_0x529b_Block));
            _characterBindTypeDic.Add("公", typeof(Interaction_0x516c_Block));
            _characterBindTypeDic.Add("十", typeof(Interaction_0x5341_Block));
            _characterBindTypeDic.Add("九", typeof(Interaction_0x4e5d_Block));
            _characterBindTypeDic.Add("七", typeof(Interaction_0x4e03_Block));
            _characterBindTypeDic.Add("伞", typeof(Interaction_0x4f1e_Block));
            _characterBindTypeDic.Add("车", typeof(Interaction_0x8f66_Block));
            _characterBindTypeDic.Add("门", typeof(Interaction_0x95e8_Block));
            _characterBindTypeDic.Add("马", typeof(Interaction_0x9a6c_Block));
            _characterBindTypeDic.Add("羊", typeof(Interaction_0x7f8a_Block));
            _characterBindTypeDic.Add("牛", typeof(Interaction_0x725b_Block));

            // The blank line above changes nothing. The entries from here on go into the same
            // dictionary during the same InitBindDic call.
            _characterBindTypeDic.Add("六", typeof(Interaction_0x516d_Block));
            _characterBindTypeDic.Add("五", typeof(Interaction_0x4e94_Block));
            _characterBindTypeDic.Add("四", typeof(Interaction_0x56db_Block));
            _characterBindTypeDic.Add("云", typeof(Interaction_0x4e91_Block));
            _characterBindTypeDic.Add("月", typeof(Interaction_0x6708_Block));
            _characterBindTypeDic.Add("一", typeof(Interaction_0x4e00_Block));
            _characterBindTypeDic.Add("虫", typeof(Interaction_0x866b_Block));
            _characterBindTypeDic.Add("立", typeof(Interaction_0x7acb_Block));
            _characterBindTypeDic.Add("风", typeof(Interaction_0x98ce_Block));
            _characterBindTypeDic.Add("工", typeof(Interaction_0x5de5_Block));
            // 人 and 入 (added earlier) are distinct keys, so a slot loading one never receives the
            // other's block type.
            _characterBindTypeDic.Add("人", typeof(Interaction_0x4eba_Block));
            _characterBindTypeDic.Add("口", typeof(Interaction_0x53e3Block));
            _characterBindTypeDic.Add("手", typeof(Interaction_0x624b_Block));
            _characterBindTypeDic.Add("二", typeof(Interaction_0x4e8c_Block));
            _characterBindTypeDic.Add("三", typeof(Interaction_0x4e09_Block));
            _characterBindTypeDic.Add("生", typeof(Interaction_0x751f_Block));
            _characterBindTypeDic.Add("八", typeof(Interaction_0x516b_Block));
            _characterBindTypeDic.Add("牙", typeof(Interaction_0x7259_Block));
            _characterBindTypeDic.Add("耳", typeof(Interaction_0x8033_Block));
            _characterBindTypeDic.Add("目", typeof(Interaction_0x76ee_Block));
            _characterBindTypeDic.Add("日", typeof(Interaction_0x65e5Block));
            _characterBindTypeDic.Add("切", typeof(Interaction_0x5207_Block));
            _characterBindTypeDic.Add("龟", typeof(Interaction_0x9f9f_Block));
            _characterBindTypeDic.Add("星", typeof(Interaction_0x661f_Block));
            _characterBindTypeDic.Add("支", typeof(Interaction_0x652f_Block));
            // Last entry of the table. After this line InitBindDic returns, and this class only
            // reads the table from then on.
            _characterBindTypeDic.Add("汽", typeof(Interaction_0x6c7d_Block));
        }

        /// <summary>
        /// Returns the Block type bound to a character through a direct indexer lookup. A key that
        /// is not in the table throws KeyNotFoundException, and a null key throws
        /// ArgumentNullException. This method has no fallback result, so callers that need to
        /// tolerate a miss must avoid passing unmapped characters.
        /// </summary>
        public System.Type GetCharacterBlockType(string character)
        {
            return _characterBindTypeDic[character];
        }

        /// <summary>
        /// Leaves the table in place. It is only replaced when OnRegistered runs again and
        /// InitBindDic assigns a new dictionary.
        /// </summary>
        protected override void OnRemoved()
        {
        }
    }
}
