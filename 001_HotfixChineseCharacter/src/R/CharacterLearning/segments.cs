/*
 * Lists segment names as string constants whose values repeat their identifiers exactly, so code
 * can name a segment through a checked member rather than a typed literal. Several of these names
 * also start the paths in the per-segment classes: learnstepbumpercarice plus ".seg" gives the
 * folder that begins the path in learnstepbumpercarice_seg. The class is static, declares only
 * constants and holds no state, so no order of calls is needed. Because the members are const,
 * each use is copied into the calling code when it compiles, so a changed value reaches a caller
 * only after that caller is rebuilt.
 */
#pragma warning disable CS0109
namespace Hotfix.ChineseCharacter.R.CharacterLearning
{
    /// <summary>
    /// Members are read as segments.learnstep and so on. Every value here equals its own
    /// identifier, and C# forbids two members with the same name in one class, so no two values can
    /// be equal. A new entry that follows the same rule cannot duplicate an existing value without
    /// also duplicating its name, and that does not compile.
    /// </summary>
    public static class segments
    {
        /// <summary>
        /// String equality in C# is ordinal and case-sensitive, so "CharacterLearningManager" would
        /// not match this value. The name shares its characterlearning start with
        /// characterlearningpremiummanager, which is declared further down.
        /// </summary>
        public const string characterlearningmanager = "characterlearningmanager";

        /// <summary>
        /// interactionstep is also the ending of premiuminteractionstep, declared later, so a test
        /// with EndsWith("interactionstep") matches both; compare whole values when only one is
        /// meant.
        /// </summary>
        public const string interactionstep = "interactionstep";

        /// <summary>
        /// learnstep is the first part of every other learnstep name here, such as
        /// learnstepdragcard and learnstepclawmachine. learnstepbumpercar is in turn the first part
        /// of learnstepbumpercarice, learnstepbumpercarcandy and learnstepbumpercargrass, so a
        /// StartsWith check on learnstepbumpercar matches four entries, not one.
        /// </summary>
        public const string learnstep = "learnstep";

        public const string learnstepdragcard = "learnstepdragcard";

        public const string learnstepfreezecard = "learnstepfreezecard";

        /// <summary>
        /// From here the entries named z_0x followed by four lowercase hex digits run in ascending
        /// order of that suffix, from z_0x4e00 to z_0x9f9f just before writestep. Constants have no
        /// position at run time, so this order affects nothing at run time. It does show where a
        /// new suffix belongs when the entries are compared as hex.
        /// </summary>
        public const string z_0x4e00 = "z_0x4e00";

        public const string z_0x4e03 = "z_0x4e03";

        public const string z_0x4e07 = "z_0x4e07";

        public const string z_0x4e09 = "z_0x4e09";

        /// <summary>
        /// For these equal-length lowercase suffixes, hex order is the same as ordinal string
        /// order. For example, 4e09 comes before 4e0a because '9' (0x39) is less than 'a' (0x61),
        /// and 5e03 comes before 5f00 because 'e' is less than 'f' in the third digit. An uppercase
        /// suffix such as 4E0A would break both the ordering and any match.
        /// </summary>
        public const string z_0x4e0a = "z_0x4e0a";

        public const string z_0x4e0b = "z_0x4e0b";

        public const string z_0x4e1c = "z_0x4e1c";

        public const string z_0x4e1d = "z_0x4e1d";

        public const string z_0x4e2a = "z_0x4e2a";

        public const string z_0x4e2d = "z_0x4e2d";

        public const string z_0x4e32 = "z_0x4e32";

        public const string z_0x4e5d = "z_0x4e5d";

        public const string z_0x4e66 = "z_0x4e66";

        public const string z_0x4e86 = "z_0x4e86";

        public const string z_0x4e8c = "z_0x4e8c";

        public const string z_0x4e91 = "z_0x4e91";

        public const string z_0x4e94 = "z_0x4e94";

        public const string z_0x4e95 = "z_0x4e95";

        public const string z_0x4eba = "z_0x4eba";

        public const string z_0x4eca = "z_0x4eca";

        public const string z_0x4ed6 = "z_0x4ed6";

        public const string z_0x4ee4 = "z_0x4ee4";

        public const string z_0x4f1e = "z_0x4f1e";

        public const string z_0x4f60 = "z_0x4f60";

        public const string z_0x513f = "z_0x513f";

        public const string z_0x5143 = "z_0x5143";

        public const string z_0x5154 = "z_0x5154";

        public const string z_0x5165 = "z_0x5165";

        public const string z_0x516b = "z_0x516b";

        public const string z_0x516c = "z_0x516c";

        public const string z_0x516d = "z_0x516d";

        public const string z_0x5173 = "z_0x5173";

        public const string z_0x5199 = "z_0x5199";

        public const string z_0x51ac = "z_0x51ac";

        public const string z_0x51e0 = "z_0x51e0";

        public const string z_0x51e1 = "z_0x51e1";

        public const string z_0x51fa = "z_0x51fa";

        public const string z_0x5200 = "z_0x5200";

        public const string z_0x5206 = "z_0x5206";

        public const string z_0x5207 = "z_0x5207";

        public const string z_0x524d = "z_0x524d";

        public const string z_0x529b = "z_0x529b";

        public const string z_0x5305 = "z_0x5305";

        public const string z_0x5317 = "z_0x5317";

        public const string z_0x5341 = "z_0x5341";

        public const string z_0x5343 = "z_0x5343";

        public const string z_0x5347 = "z_0x5347";

        public const string z_0x5357 = "z_0x5357";

        public const string z_0x53bb = "z_0x53bb";

        public const string z_0x53cc = "z_0x53cc";

        public const string z_0x53cd = "z_0x53cd";

        public const string z_0x53e3 = "z_0x53e3";

        public const string z_0x53ea = "z_0x53ea";

        public const string z_0x53f3 = "z_0x53f3";

        public const string z_0x540e = "z_0x540e";

        public const string z_0x542c = "z_0x542c";

        public const string z_0x56db = "z_0x56db";

        public const string z_0x571f = "z_0x571f";

        public const string z_0x5750 = "z_0x5750";

        public const string z_0x590f = "z_0x590f";

        public const string z_0x5915 = "z_0x5915";

        public const string z_0x5916 = "z_0x5916";

        public const string z_0x591a = "z_0x591a";

        public const string z_0x5927 = "z_0x5927";

        public const string z_0x5929 = "z_0x5929";

        public const string z_0x592a = "z_0x592a";

        public const string z_0x592b = "z_0x592b";

        public const string z_0x5934 = "z_0x5934";

        public const string z_0x5973 = "z_0x5973";

        public const string z_0x5979 = "z_0x5979";

        public const string z_0x5988 = "z_0x5988";

        public const string z_0x5b50 = "z_0x5b50";

        public const string z_0x5b83 = "z_0x5b83";

        public const string z_0x5c0f = "z_0x5c0f";

        public const string z_0x5c11 = "z_0x5c11";

        public const string z_0x5c3a = "z_0x5c3a";

        public const string z_0x5c71 = "z_0x5c71";

        /// <summary>
        /// Each identifier must be a legal C# name. Every value here uses only lowercase letters,
        /// digits and underscores, which lets the value and the identifier be the same text. A name
        /// holding a dot, like the .seg folders, cannot be copied this way; the per-segment classes
        /// show the dot written as '_'.
        /// </summary>
        public const string z_0x5de5 = "z_0x5de5";

        public const string z_0x5de6 = "z_0x5de6";

        public const string z_0x5df1 = "z_0x5df1";

        public const string z_0x5df2 = "z_0x5df2";

        public const string z_0x5dfe = "z_0x5dfe";

        public const string z_0x5e03 = "z_0x5e03";

        public const string z_0x5f00 = "z_0x5f00";

        public const string z_0x5f13 = "z_0x5f13";

        public const string z_0x5fc3 = "z_0x5fc3";

        public const string z_0x60a8 = "z_0x60a8";

        public const string z_0x6211 = "z_0x6211";

        public const string z_0x624b = "z_0x624b";

        public const string z_0x652f = "z_0x652f";

        public const string z_0x65e5 = "z_0x65e5";

        public const string z_0x65e6 = "z_0x65e6";

        public const string z_0x65e7 = "z_0x65e7";

        public const string z_0x661f = "z_0x661f";

        public const string z_0x6625 = "z_0x6625";

        public const string z_0x6708 = "z_0x6708";

        public const string z_0x6728 = "z_0x6728";

        public const string z_0x672b = "z_0x672b";

        public const string z_0x672c = "z_0x672c";

        public const string z_0x672f = "z_0x672f";

        public const string z_0x6735 = "z_0x6735";

        public const string z_0x6765 = "z_0x6765";

        public const string z_0x6b63 = "z_0x6b63";

        public const string z_0x6c14 = "z_0x6c14";

        public const string z_0x6c34 = "z_0x6c34";

        public const string z_0x706b = "z_0x706b";

        public const string z_0x71d5 = "z_0x71d5";

        public const string z_0x722a = "z_0x722a";

        public const string z_0x7238 = "z_0x7238";

        public const string z_0x7247 = "z_0x7247";

        public const string z_0x7259 = "z_0x7259";

        public const string z_0x725b = "z_0x725b";

        public const string z_0x72ac = "z_0x72ac";

        public const string z_0x73a9 = "z_0x73a9";

        public const string z_0x74dc = "z_0x74dc";

        public const string z_0x751f = "z_0x751f";

        public const string z_0x7530 = "z_0x7530";

        public const string z_0x7531 = "z_0x7531";

        public const string z_0x7532 = "z_0x7532";

        public const string z_0x7533 = "z_0x7533";

        public const string z_0x7535 = "z_0x7535";

        public const string z_0x767d = "z_0x767d";

        public const string z_0x767e = "z_0x767e";

        public const string z_0x76ee = "z_0x76ee";

        public const string z_0x76fe = "z_0x76fe";

        public const string z_0x770b = "z_0x770b";

        public const string z_0x77db = "z_0x77db";

        public const string z_0x77ed = "z_0x77ed";

        public const string z_0x77f3 = "z_0x77f3";

        public const string z_0x79be = "z_0x79be";

        public const string z_0x79cb = "z_0x79cb";

        public const string z_0x7acb = "z_0x7acb";

        public const string z_0x7ad9 = "z_0x7ad9";

        public const string z_0x7ea2 = "z_0x7ea2";

        public const string z_0x7f8a = "z_0x7f8a";

        public const string z_0x8033 = "z_0x8033";

        public const string z_0x821f = "z_0x821f";

        public const string z_0x8282 = "z_0x8282";

        public const string z_0x82b1 = "z_0x82b1";

        public const string z_0x84dd = "z_0x84dd";

        public const string z_0x864e = "z_0x864e";

        public const string z_0x866b = "z_0x866b";

        public const string z_0x8863 = "z_0x8863";

        public const string z_0x897f = "z_0x897f";

        public const string z_0x89c1 = "z_0x89c1";

        public const string z_0x89d2 = "z_0x89d2";

        public const string z_0x8bf4 = "z_0x8bf4";

        public const string z_0x8bfb = "z_0x8bfb";

        public const string z_0x8c61 = "z_0x8c61";

        public const string z_0x8d1d = "z_0x8d1d";

        public const string z_0x8d70 = "z_0x8d70";

        public const string z_0x8db3 = "z_0x8db3";

        /// <summary>
        /// A base entry keeps its own value even where an _addition entry with the same suffix also
        /// exists. "z_0x8f66" and "z_0x8f66_addition" are unequal strings, and neither stands in
        /// for the other.
        /// </summary>
        public const string z_0x8f66 = "z_0x8f66";

        public const string z_0x91cc = "z_0x91cc";

        public const string z_0x91d1 = "z_0x91d1";

        public const string z_0x957f = "z_0x957f";

        public const string z_0x95e8 = "z_0x95e8";

        public const string z_0x96e8 = "z_0x96e8";

        public const string z_0x975e = "z_0x975e";

        public const string z_0x9875 = "z_0x9875";

        public const string z_0x98ce = "z_0x98ce";

        public const string z_0x98de = "z_0x98de";

        public const string z_0x9a6c = "z_0x9a6c";

        public const string z_0x9c7c = "z_0x9c7c";

        public const string z_0x9e1f = "z_0x9e1f";

        public const string z_0x9ec4 = "z_0x9ec4";

        public const string z_0x9f99 = "z_0x9f99";

        public const string z_0x9f9f = "z_0x9f9f";

        /// <summary>
        /// writestep variants join their suffix with an underscore, as in writestep_makecake, while
        /// readstep variants run straight on, as in readsteptugofwar. Splitting on '_' therefore
        /// yields "writestep" and "makecake" for one but leaves the other whole.
        /// </summary>
        public const string writestep = "writestep";

        public const string writestep_makecake = "writestep_makecake";

        public const string readsteptugofwar = "readsteptugofwar";

        public const string readsteplayeggs = "readsteplayeggs";

        public const string readstepopenflower = "readstepopenflower";

        /// <summary>
        /// The bare readstep entry comes after several of its variants, and that placement has no
        /// effect. readstepfishing, declared later, differs from writestep_fishing only in its
        /// prefix and separator.
        /// </summary>
        public const string readstep = "readstep";

        public const string writestep_fishing = "writestep_fishing";

        public const string writestep_eatfood = "writestep_eatfood";

        public const string readstepplayjet = "readstepplayjet";

        public const string readstepmakejuice = "readstepmakejuice";

        public const string readstepfirework = "readstepfirework";

        /// <summary>
        /// writestep_assamblytoymodify, declared later, begins with this value, and
        /// writestep_playgiftmodify begins with writestep_playgift. Prefix tests on either base
        /// therefore match two entries.
        /// </summary>
        public const string writestep_assamblytoy = "writestep_assamblytoy";

        public const string writestep_makedrink = "writestep_makedrink";

        public const string writestep_playgift = "writestep_playgift";

        public const string learnstepbumpercar = "learnstepbumpercar";

        public const string learnsteppuzzle = "learnsteppuzzle";

        /// <summary>
        /// Entries ending in _addition are a base z_0x name with "_addition" appended, so
        /// "z_0x4e09" + "_addition" gives "z_0x4e09_addition". The two sets do not match one to
        /// one: z_0x6c7d, declared just after this run, has no _addition entry, and later some
        /// _addition entries have no base entry.
        /// </summary>
        public const string z_0x4e09_addition = "z_0x4e09_addition";

        public const string z_0x4e00_addition = "z_0x4e00_addition";

        public const string z_0x4e8c_addition = "z_0x4e8c_addition";

        public const string z_0x4eba_addition = "z_0x4eba_addition";

        public const string z_0x56db_addition = "z_0x56db_addition";

        public const string z_0x624b_addition = "z_0x624b_addition";

        public const string z_0x65e5_addition = "z_0x65e5_addition";

        public const string z_0x6708_addition = "z_0x6708_addition";

        public const string z_0x725b_addition = "z_0x725b_addition";

        public const string z_0x8f66_addition = "z_0x8f66_addition";

        public const string z_0x95e8_addition = "z_0x95e8_addition";

        public const string z_0x9a6c_addition = "z_0x9a6c_addition";

        /// <summary>
        /// This entry sits outside the ascending z_0x block. It is reached by name only, and
        /// someone scanning the sorted block will not find it there.
        /// </summary>
        public const string z_0x6c7d = "z_0x6c7d";

        public const string writestep_assamblytoymodify = "writestep_assamblytoymodify";

        public const string writestep_playgiftmodify = "writestep_playgiftmodify";

        public const string globalassets = "globalassets";

        public const string learnstepcollectcards = "learnstepcollectcards";

        /// <summary>
        /// interferenceaddition ends in "addition" without an underscore. An EndsWith("_addition")
        /// test excludes it, while EndsWith("addition") includes it along with every
        /// z_0x..._addition entry.
        /// </summary>
        public const string interferenceaddition = "interferenceaddition";

        public const string writestep_painting = "writestep_painting";

        public const string z_0x4e94_addition = "z_0x4e94_addition";

        public const string z_0x516d_addition = "z_0x516d_addition";

        public const string z_0x4e1c_addition = "z_0x4e1c_addition";

        public const string z_0x4e5d_addition = "z_0x4e5d_addition";

        public const string z_0x516b_addition = "z_0x516b_addition";

        public const string z_0x516c_addition = "z_0x516c_addition";

        public const string z_0x529b_addition = "z_0x529b_addition";

        public const string z_0x5317_addition = "z_0x5317_addition";

        public const string z_0x5341_addition = "z_0x5341_addition";

        public const string z_0x5343_addition = "z_0x5343_addition";

        public const string z_0x53e3_addition = "z_0x53e3_addition";

        public const string z_0x5915_addition = "z_0x5915_addition";

        public const string z_0x5934_addition = "z_0x5934_addition";

        public const string z_0x5de5_addition = "z_0x5de5_addition";

        public const string z_0x661f_addition = "z_0x661f_addition";

        public const string z_0x6c14_addition = "z_0x6c14_addition";

        public const string z_0x7259_addition = "z_0x7259_addition";

        public const string z_0x767e_addition = "z_0x767e_addition";

        public const string z_0x7acb_addition = "z_0x7acb_addition";

        public const string z_0x7f8a_addition = "z_0x7f8a_addition";

        public const string z_0x8033_addition = "z_0x8033_addition";

        public const string z_0x866b_addition = "z_0x866b_addition";

        public const string z_0x897f_addition = "z_0x897f_addition";

        public const string z_0x8db3_addition = "z_0x8db3_addition";

        public const string z_0x96e8_addition = "z_0x96e8_addition";

        public const string z_0x98ce_addition = "z_0x98ce_addition";

        public const string z_0x9c7c_addition = "z_0x9c7c_addition";

        public const string z_0x9f9f_addition = "z_0x9f9f_addition";

        public const string z_0x4e03_addition = "z_0x4e03_addition";

        public const string z_0x5357_addition = "z_0x5357_addition";

        /// <summary>
        /// The three bumper-car variants each have a per-segment class whose paths start with the
        /// value plus ".seg". For example, learnstepbumpercarice gives
        /// "learnstepbumpercarice.seg/prefab/icespace.prefab". Changing a value here without
        /// changing those path prefixes would leave the two texts out of step.
        /// </summary>
        public const string learnstepbumpercarice = "learnstepbumpercarice";

        public const string learnstepbumpercarcandy = "learnstepbumpercarcandy";

        public const string learnstepbumpercargrass = "learnstepbumpercargrass";

        /// <summary>
        /// Matches learnstepdisplaypanel_seg, whose sound and window prefab paths both begin
        /// "learnstepdisplaypanel.seg/".
        /// </summary>
        public const string learnstepdisplaypanel = "learnstepdisplaypanel";

        public const string learnstepmaze = "learnstepmaze";

        public const string learnstepanglingmachine = "learnstepanglingmachine";

        /// <summary>
        /// This value and readstepcottoncandymachine end in "machine", as do
        /// learnstepanglingmachine above and learnstepclawmachine below. A suffix test on "machine"
        /// therefore spans the read and learn groups.
        /// </summary>
        public const string readstepeggtwistingmachine = "readstepeggtwistingmachine";

        public const string readstepcottoncandymachine = "readstepcottoncandymachine";

        public const string writestep_digsand = "writestep_digsand";

        public const string writestep_embroider = "writestep_embroider";

        public const string z_0x5fc3_addition = "z_0x5fc3_addition";

        public const string z_0x76ee_addition = "z_0x76ee_addition";

        public const string z_0x592a_addition = "z_0x592a_addition";

        public const string z_0x5c11_addition = "z_0x5c11_addition";

        public const string z_0x4e2d_addition = "z_0x4e2d_addition";

        public const string z_0x767d_addition = "z_0x767d_addition";

        public const string z_0x5de6_addition = "z_0x5de6_addition";

        public const string z_0x5200_addition = "z_0x5200_addition";

        public const string z_0x672b_addition = "z_0x672b_addition";

        public const string z_0x706b_addition = "z_0x706b_addition";

        public const string z_0x524d_addition = "z_0x524d_addition";

        public const string z_0x5927_addition = "z_0x5927_addition";

        public const string z_0x82b1_addition = "z_0x82b1_addition";

        public const string z_0x4e66_addition = "z_0x4e66_addition";

        public const string z_0x571f_addition = "z_0x571f_addition";

        public const string z_0x4e91_addition = "z_0x4e91_addition";

        public const string z_0x4e0b_addition = "z_0x4e0b_addition";

        public const string z_0x72ac_addition = "z_0x72ac_addition";

        public const string z_0x5c0f_addition = "z_0x5c0f_addition";

        public const string z_0x540e_addition = "z_0x540e_addition";

        public const string z_0x672c_addition = "z_0x672c_addition";

        public const string z_0x53f3_addition = "z_0x53f3_addition";

        public const string z_0x591a_addition = "z_0x591a_addition";

        public const string z_0x65e6_addition = "z_0x65e6_addition";

        public const string z_0x89d2_addition = "z_0x89d2_addition";

        public const string z_0x65e7_addition = "z_0x65e7_addition";

        public const string z_0x5143_addition = "z_0x5143_addition";

        public const string z_0x4e0a_addition = "z_0x4e0a_addition";

        public const string z_0x592b_addition = "z_0x592b_addition";

        public const string z_0x77f3_addition = "z_0x77f3_addition";

        public const string z_0x5c71_addition = "z_0x5c71_addition";

        public const string z_0x5206_addition = "z_0x5206_addition";

        public const string z_0x5929_addition = "z_0x5929_addition";

        public const string z_0x672f_addition = "z_0x672f_addition";

        public const string z_0x79be_addition = "z_0x79be_addition";

        public const string z_0x6c34_addition = "z_0x6c34_addition";

        public const string z_0x7530_addition = "z_0x7530_addition";

        public const string z_0x4e07_addition = "z_0x4e07_addition";

        public const string z_0x5c3a_addition = "z_0x5c3a_addition";

        public const string z_0x5305_addition = "z_0x5305_addition";

        public const string z_0x91d1_addition = "z_0x91d1_addition";

        public const string z_0x6728_addition = "z_0x6728_addition";

        public const string z_0x9e1f_addition = "z_0x9e1f_addition";

        public const string readstepcamera = "readstepcamera";

        public const string readstepballoon = "readstepballoon";

        public const string readstepfishing = "readstepfishing";

        /// <summary>
        /// This is the only name built on wordstep, so any test on the learnstep, readstep or
        /// writestep prefix misses it.
        /// </summary>
        public const string wordstepprogressbar = "wordstepprogressbar";

        /// <summary>
        /// Shares its first seventeen characters, "characterlearning", with
        /// characterlearningmanager. StartsWith("characterlearning") matches both, while the two
        /// remain unequal.
        /// </summary>
        public const string characterlearningpremiummanager = "characterlearningpremiummanager";

        public const string premiuminteractionstep = "premiuminteractionstep";

        /// <summary>
        /// p_001 and the later p_002 entries use a zero-padded three-digit number, so ordinal
        /// sorting puts p_001 before p_002. Without padding, "p_10" would sort before "p_9",
        /// because '1' is less than '9'.
        /// </summary>
        public const string p_001 = "p_001";

        public const string z_0x4e86_addition = "z_0x4e86_addition";

        public const string z_0x5165_addition = "z_0x5165_addition";

        public const string z_0x51fa_addition = "z_0x51fa_addition";

        public const string z_0x53bb_addition = "z_0x53bb_addition";

        public const string z_0x5b50_addition = "z_0x5b50_addition";

        public const string z_0x5173_addition = "z_0x5173_addition";

        public const string z_0x5750_addition = "z_0x5750_addition";

        public const string z_0x590f_addition = "z_0x590f_addition";

        public const string z_0x5df1_addition = "z_0x5df1_addition";

        public const string z_0x5df2_addition = "z_0x5df2_addition";

        public const string z_0x6625_addition = "z_0x6625_addition";

        public const string z_0x6765_addition = "z_0x6765_addition";

        public const string z_0x79cb_addition = "z_0x79cb_addition";

        public const string z_0x7ad9_addition = "z_0x7ad9_addition";

        public const string z_0x51ac_addition = "z_0x51ac_addition";

        public const string z_0x4e1d_addition = "z_0x4e1d_addition";

        public const string z_0x4e32_addition = "z_0x4e32_addition";

        public const string z_0x4e95_addition = "z_0x4e95_addition";

        public const string z_0x4f1e_addition = "z_0x4f1e_addition";

        public const string z_0x4f60_addition = "z_0x4f60_addition";

        public const string z_0x5154_addition = "z_0x5154_addition";

        public const string z_0x5916_addition = "z_0x5916_addition";

        public const string z_0x5dfe_addition = "z_0x5dfe_addition";

        public const string z_0x5e03_addition = "z_0x5e03_addition";

        public const string z_0x5f00_addition = "z_0x5f00_addition";

        public const string z_0x5f13_addition = "z_0x5f13_addition";

        public const string z_0x60a8_addition = "z_0x60a8_addition";

        public const string z_0x6211_addition = "z_0x6211_addition";

        public const string z_0x6735_addition = "z_0x6735_addition";

        public const string z_0x71d5_addition = "z_0x71d5_addition";

        public const string z_0x7247_addition = "z_0x7247_addition";

        public const string z_0x7531_addition = "z_0x7531_addition";

        public const string z_0x7532_addition = "z_0x7532_addition";

        public const string z_0x7533_addition = "z_0x7533_addition";

        public const string z_0x7535_addition = "z_0x7535_addition";

        public const string z_0x76fe_addition = "z_0x76fe_addition";

        public const string z_0x77db_addition = "z_0x77db_addition";

        public const string z_0x821f_addition = "z_0x821f_addition";

        public const string z_0x864e_addition = "z_0x864e_addition";

        public const string z_0x8863_addition = "z_0x8863_addition";

        public const string z_0x8c61_addition = "z_0x8c61_addition";

        public const string z_0x91cc_addition = "z_0x91cc_addition";

        public const string z_0x9875_addition = "z_0x9875_addition";

        /// <summary>
        /// Does not start with characterlearning, so StartsWith("characterlearning") skips it,
        /// while EndsWith("manager") matches it and both characterlearning managers.
        /// </summary>
        public const string characterusingmanager = "characterusingmanager";

        public const string z_0x4eca_addition = "z_0x4eca_addition";

        public const string z_0x4ed6_addition = "z_0x4ed6_addition";

        public const string z_0x4ee4_addition = "z_0x4ee4_addition";

        public const string z_0x513f_addition = "z_0x513f_addition";

        public const string z_0x51e0_addition = "z_0x51e0_addition";

        public const string z_0x51e1_addition = "z_0x51e1_addition";

        public const string z_0x5973_addition = "z_0x5973_addition";

        public const string z_0x5979_addition = "z_0x5979_addition";

        public const string z_0x5988_addition = "z_0x5988_addition";

        public const string z_0x5b83_addition = "z_0x5b83_addition";

        public const string z_0x7238_addition = "z_0x7238_addition";

        public const string writestep_magicliquid = "writestep_magicliquid";

        public const string learnstepclawmachine = "learnstepclawmachine";

        public const string readstepmagicmirror = "readstepmagicmirror";

        public const string writestep_shopping = "writestep_shopping";

        public const string writestep_icecream = "writestep_icecream";

        /// <summary>
        /// This run of _addition entries, up to z_0x9f99_addition, is in ascending order of suffix.
        /// The earlier runs are not all sorted, since z_0x5b50_addition comes before
        /// z_0x5173_addition.
        /// </summary>
        public const string z_0x4e2a_addition = "z_0x4e2a_addition";

        public const string z_0x5199_addition = "z_0x5199_addition";

        public const string z_0x5207_addition = "z_0x5207_addition";

        public const string z_0x5347_addition = "z_0x5347_addition";

        /// <summary>
        /// From here several _addition entries, such as z_0x53c8_addition, z_0x53c9_addition and
        /// z_0x9f20_addition, have no matching base z_0x constant in this class. Removing
        /// "_addition" from a value therefore does not always give a member of segments.
        /// </summary>
        public const string z_0x53c8_addition = "z_0x53c8_addition";

        public const string z_0x53c9_addition = "z_0x53c9_addition";

        public const string z_0x53cc_addition = "z_0x53cc_addition";

        public const string z_0x53cd_addition = "z_0x53cd_addition";

        public const string z_0x53ea_addition = "z_0x53ea_addition";

        public const string z_0x542c_addition = "z_0x542c_addition";

        public const string z_0x5976_addition = "z_0x5976_addition";

        public const string z_0x59b9_addition = "z_0x59b9_addition";

        public const string z_0x59d0_addition = "z_0x59d0_addition";

        public const string z_0x5c38_addition = "z_0x5c38_addition";

        public const string z_0x6237_addition = "z_0x6237_addition";

        public const string z_0x652f_addition = "z_0x652f_addition";

        public const string z_0x65e0_addition = "z_0x65e0_addition";

        public const string z_0x6709_addition = "z_0x6709_addition";

        public const string z_0x6b63_addition = "z_0x6b63_addition";

        public const string z_0x722a_addition = "z_0x722a_addition";

        public const string z_0x7237_addition = "z_0x7237_addition";

        public const string z_0x72d7_addition = "z_0x72d7_addition";

        public const string z_0x73a9_addition = "z_0x73a9_addition";

        public const string z_0x74dc_addition = "z_0x74dc_addition";

        public const string z_0x751f_addition = "z_0x751f_addition";

        public const string z_0x770b_addition = "z_0x770b_addition";

        public const string z_0x77ed_addition = "z_0x77ed_addition";

        public const string z_0x7ea2_addition = "z_0x7ea2_addition";

        public const string z_0x8282_addition = "z_0x8282_addition";

        public const string z_0x84dd_addition = "z_0x84dd_addition";

        public const string z_0x89c1_addition = "z_0x89c1_addition";

        public const string z_0x8bf4_addition = "z_0x8bf4_addition";

        public const string z_0x8bfb_addition = "z_0x8bfb_addition";

        public const string z_0x8d1d_addition = "z_0x8d1d_addition";

        public const string z_0x8d70_addition = "z_0x8d70_addition";

        public const string z_0x957f_addition = "z_0x957f_addition";

        public const string z_0x975e_addition = "z_0x975e_addition";

        public const string z_0x98de_addition = "z_0x98de_addition";

        public const string z_0x9e7f_addition = "z_0x9e7f_addition";

        public const string z_0x9ec4_addition = "z_0x9ec4_addition";

        public const string z_0x9f20_addition = "z_0x9f20_addition";

        public const string z_0x9f99_addition = "z_0x9f99_addition";

        /// <summary>
        /// p_002, p_002_game and p_002_tl are three separate values. p_002 is the start of the
        /// other two, so StartsWith("p_002") matches all three, and only an exact comparison picks
        /// out the bare one.
        /// </summary>
        public const string p_002 = "p_002";

        public const string p_002_game = "p_002_game";

        public const string p_002_tl = "p_002_tl";
    }
}
