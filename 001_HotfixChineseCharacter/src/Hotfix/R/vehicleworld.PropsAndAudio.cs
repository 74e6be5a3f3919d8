/*
 * Maps game asset files under the vehicleworld folder to string constants, so callers name a path
 * through nested classes instead of typing the literal. The nesting mirrors the folders. For
 * example, vehicleworld.prefab.obstacle.stone.zf_stone_1_prefab holds
 * "vehicleworld/prefab/obstacle/stone/zf_stone_1.prefab". Each constant is named after its file,
 * with the dot before the extension turned into an underscore. Most leaf classes also expose a
 * static readonly array named all, which lists the same paths in the same order so a caller can
 * walk a whole folder. Nothing here runs logic: the consts are fixed at compile time and each
 * array is built once when its class is first used, so there is no call order to keep.
 */
namespace Hotfix.R
{
    public static partial class vehicleworld
    {
        public static partial class prefab 
        {
            public static partial class obstacle 
            {
                public static partial class mimamound 
                {
                    /// <summary>
                    /// Only the array is declared for this folder, so a single mimamound path is
                    /// reached by index: all[0] is czf_mimamound_1.prefab and all[3] is
                    /// mimamound.prefab. Entries sort by ordinal comparison of file names ('c'
                    /// before 'm' before 'z'). Adding an entry in sorted position shifts every
                    /// later index, and code that picks an entry by number would then get a
                    /// different file.
                    /// </summary>
                    public static readonly string[] all = new[] {@"vehicleworld/prefab/obstacle/mimamound/czf_mimamound_1.prefab", @"vehicleworld/prefab/obstacle/mimamound/czf_mimamound_2.prefab", @"vehicleworld/prefab/obstacle/mimamound/czf_mimamound_3.prefab", @"vehicleworld/prefab/obstacle/mimamound/mimamound.prefab", @"vehicleworld/prefab/obstacle/mimamound/zf_mimamound_1.prefab", @"vehicleworld/prefab/obstacle/mimamound/zf_mimamound_3.prefab", @"vehicleworld/prefab/obstacle/mimamound/zf_mimamound_4.prefab"};
                }
                
                /// <summary>
                /// Holds the two paper obstacle prefabs: the plain one and one zf_ variant.
                /// </summary>
                public static class paper 
                {
                    /// <summary>
                    /// A const string is copied into each compiled caller. If this path changes,
                    /// callers in other assemblies keep the old text until they are rebuilt.
                    /// </summary>
                    public const string paper_prefab = @"vehicleworld/prefab/obstacle/paper/paper.prefab";
                    public const string zf_paper_1_prefab = @"vehicleworld/prefab/obstacle/paper/zf_paper_1.prefab";
                    /// <summary>
                    /// The array repeats the literals instead of referring to the consts above.
                    /// Renaming a file means editing both the const and its array entry, or the two
                    /// will disagree.
                    /// </summary>
                    public static readonly string[] all = new[] {@"vehicleworld/prefab/obstacle/paper/paper.prefab", @"vehicleworld/prefab/obstacle/paper/zf_paper_1.prefab"};
                }
                
                /// <summary>
                /// Has the same shape as paper: a base prefab plus one zf_ variant, with an array
                /// in declaration order.
                /// </summary>
                public static class spiderweb 
                {
                    public const string spiderweb_prefab = @"vehicleworld/prefab/obstacle/spiderweb/spiderweb.prefab";
                    public const string zf_spiderweb_1_prefab = @"vehicleworld/prefab/obstacle/spiderweb/zf_spiderweb_1.prefab";
                    /// <summary>
                    /// Readonly stops the field from being reassigned but not its elements from
                    /// being written. Writing all[0] would change the path for every reader in the
                    /// process, so treat the array's contents as fixed.
                    /// </summary>
                    public static readonly string[] all = new[] {@"vehicleworld/prefab/obstacle/spiderweb/spiderweb.prefab", @"vehicleworld/prefab/obstacle/spiderweb/zf_spiderweb_1.prefab"};
                }
                
                /// <summary>
                /// Holds six stone prefabs that mix czf_ and zf_ prefixes with a plain
                /// stone.prefab. Neither prefix has contiguous numbers (czf has 2 and 4; zf has 1,
                /// 3 and 5), so building names by counting from 1 would produce paths that have no
                /// constant here.
                /// </summary>
                public static class stone 
                {
                    public const string czf_stone_2_prefab = @"vehicleworld/prefab/obstacle/stone/czf_stone_2.prefab";
                    public const string czf_stone_4_prefab = @"vehicleworld/prefab/obstacle/stone/czf_stone_4.prefab";
                    /// <summary>
                    /// The plain stone.prefab falls between the czf_ and zf_ names because ordinal
                    /// order puts 'c' before 's' before 'z'. The array keeps that same position.
                    /// </summary>
                    public const string stone_prefab = @"vehicleworld/prefab/obstacle/stone/stone.prefab";
                    public const string zf_stone_1_prefab = @"vehicleworld/prefab/obstacle/stone/zf_stone_1.prefab";
                    public const string zf_stone_3_prefab = @"vehicleworld/prefab/obstacle/stone/zf_stone_3.prefab";
                    public const string zf_stone_5_prefab = @"vehicleworld/prefab/obstacle/stone/zf_stone_5.prefab";
                    /// <summary>
                    /// The array has six entries in declaration order. Index 2 is stone.prefab, and
                    /// indexes 3 to 5 are zf_stone_1, zf_stone_3 and zf_stone_5.
                    /// </summary>
                    public static readonly string[] all = new[] {@"vehicleworld/prefab/obstacle/stone/czf_stone_2.prefab", @"vehicleworld/prefab/obstacle/stone/czf_stone_4.prefab", @"vehicleworld/prefab/obstacle/stone/stone.prefab", @"vehicleworld/prefab/obstacle/stone/zf_stone_1.prefab", @"vehicleworld/prefab/obstacle/stone/zf_stone_3.prefab", @"vehicleworld/prefab/obstacle/stone/zf_stone_5.prefab"};
                }
                
                /// <summary>
                /// Holds the treasure chest prefabs: a base file plus zf_ variants 1 through 5,
                /// with no numbers skipped.
                /// </summary>
                public static class treasurechest 
                {
                    public const string treasurechest_prefab = @"vehicleworld/prefab/obstacle/treasurechest/treasurechest.prefab";
                    public const string zf_treasurechest_1_prefab = @"vehicleworld/prefab/obstacle/treasurechest/zf_treasurechest_1.prefab";
                    public const string zf_treasurechest_2_prefab = @"vehicleworld/prefab/obstacle/treasurechest/zf_treasurechest_2.prefab";
                    public const string zf_treasurechest_3_prefab = @"vehicleworld/prefab/obstacle/treasurechest/zf_treasurechest_3.prefab";
                    public const string zf_treasurechest_4_prefab = @"vehicleworld/prefab/obstacle/treasurechest/zf_treasurechest_4.prefab";
                    public const string zf_treasurechest_5_prefab = @"vehicleworld/prefab/obstacle/treasurechest/zf_treasurechest_5.prefab";
                    /// <summary>
                    /// The array has six entries. all[0] is the base prefab and all[k] for k from 1
                    /// to 5 is zf_treasurechest_k; for example, all[3] is
                    /// zf_treasurechest_3.prefab. This is the only obstacle folder where the
                    /// variant number equals the array index.
                    /// </summary>
                    public static readonly string[] all = new[] {@"vehicleworld/prefab/obstacle/treasurechest/treasurechest.prefab", @"vehicleworld/prefab/obstacle/treasurechest/zf_treasurechest_1.prefab", @"vehicleworld/prefab/obstacle/treasurechest/zf_treasurechest_2.prefab", @"vehicleworld/prefab/obstacle/treasurechest/zf_treasurechest_3.prefab", @"vehicleworld/prefab/obstacle/treasurechest/zf_treasurechest_4.prefab", @"vehicleworld/prefab/obstacle/treasurechest/zf_treasurechest_5.prefab"};
                }
                
                /// <summary>
                /// Holds seven wooden box prefabs. Both czf_woodenbox_4 and zf_woodenbox_4 exist;
                /// the prefix alone tells the two files apart.
                /// </summary>
                public static class woodenbox 
                {
                    public const string czf_woodenbox_2_prefab = @"vehicleworld/prefab/obstacle/woodenbox/czf_woodenbox_2.prefab";
                    public const string czf_woodenbox_4_prefab = @"vehicleworld/prefab/obstacle/woodenbox/czf_woodenbox_4.prefab";
                    public const string woodenbox_prefab = @"vehicleworld/prefab/obstacle/woodenbox/woodenbox.prefab";
                    public const string zf_woodenbox_1_prefab = @"vehicleworld/prefab/obstacle/woodenbox/zf_woodenbox_1.prefab";
                    public const string zf_woodenbox_3_prefab = @"vehicleworld/prefab/obstacle/woodenbox/zf_woodenbox_3.prefab";
                    /// <summary>
                    /// The zf_ form of number 4 is declared here, separate from
                    /// czf_woodenbox_4_prefab above. Choosing the wrong prefix still compiles but
                    /// loads the other file.
                    /// </summary>
                    public const string zf_woodenbox_4_prefab = @"vehicleworld/prefab/obstacle/woodenbox/zf_woodenbox_4.prefab";
                    public const string zf_woodenbox_5_prefab = @"vehicleworld/prefab/obstacle/woodenbox/zf_woodenbox_5.prefab";
                    /// <summary>
                    /// The array has seven entries, ordered czf_2, czf_4, the base, then zf_1,
                    /// zf_3, zf_4 and zf_5. zf_woodenbox_4 therefore sits at index 5, not 4,
                    /// because the two czf entries and the base come first.
                    /// </summary>
                    public static readonly string[] all = new[] {@"vehicleworld/prefab/obstacle/woodenbox/czf_woodenbox_2.prefab", @"vehicleworld/prefab/obstacle/woodenbox/czf_woodenbox_4.prefab", @"vehicleworld/prefab/obstacle/woodenbox/woodenbox.prefab", @"vehicleworld/prefab/obstacle/woodenbox/zf_woodenbox_1.prefab", @"vehicleworld/prefab/obstacle/woodenbox/zf_woodenbox_3.prefab", @"vehicleworld/prefab/obstacle/woodenbox/zf_woodenbox_4.prefab", @"vehicleworld/prefab/obstacle/woodenbox/zf_woodenbox_5.prefab"};
                }
            }
            
            /// <summary>
            /// Lists prefabs that sit directly in the prop folder; the two nested classes below
            /// cover its subfolders. The all array here holds only these five direct files, so a
            /// caller that wants every prop path must also read propboxmodel.all and wheel.all.
            /// </summary>
            public static class prop 
            {
                /// <summary>
                /// This constant points to a file that is itself named all.prefab. The _prefab
                /// suffix keeps it distinct from the array member all declared below in the same
                /// class.
                /// </summary>
                public const string all_prefab = @"vehicleworld/prefab/prop/all.prefab";
                public const string propbase_prefab = @"vehicleworld/prefab/prop/propbase.prefab";
                public const string propgiftitem_prefab = @"vehicleworld/prefab/prop/propgiftitem.prefab";
                public const string propgiftshow_prefab = @"vehicleworld/prefab/prop/propgiftshow.prefab";
                public const string propitem_prefab = @"vehicleworld/prefab/prop/propitem.prefab";
                /// <summary>
                /// The array has five entries, with all.prefab first because it sorts ahead of the
                /// prop-prefixed names.
                /// </summary>
                public static readonly string[] all = new[] {@"vehicleworld/prefab/prop/all.prefab", @"vehicleworld/prefab/prop/propbase.prefab", @"vehicleworld/prefab/prop/propgiftitem.prefab", @"vehicleworld/prefab/prop/propgiftshow.prefab", @"vehicleworld/prefab/prop/propitem.prefab"};
                
                /// <summary>
                /// Holds the prop box models. Model 01 is split into shell, tool and wheel files,
                /// while models 02 and 03 each have a single prefab.
                /// </summary>
                public static class propboxmodel 
                {
                    public const string propboxmodel01shell_prefab = @"vehicleworld/prefab/prop/propboxmodel/propboxmodel01shell.prefab";
                    public const string propboxmodel01tool_prefab = @"vehicleworld/prefab/prop/propboxmodel/propboxmodel01tool.prefab";
                    public const string propboxmodel01wheel_prefab = @"vehicleworld/prefab/prop/propboxmodel/propboxmodel01wheel.prefab";
                    public const string propboxmodel02_prefab = @"vehicleworld/prefab/prop/propboxmodel/propboxmodel02.prefab";
                    public const string propboxmodel03_prefab = @"vehicleworld/prefab/prop/propboxmodel/propboxmodel03.prefab";
                    /// <summary>
                    /// The array has five entries. Indexes 0 to 2 are the three model 01 parts, and
                    /// indexes 3 and 4 are models 02 and 03.
                    /// </summary>
                    public static readonly string[] all = new[] {@"vehicleworld/prefab/prop/propboxmodel/propboxmodel01shell.prefab", @"vehicleworld/prefab/prop/propboxmodel/propboxmodel01tool.prefab", @"vehicleworld/prefab/prop/propboxmodel/propboxmodel01wheel.prefab", @"vehicleworld/prefab/prop/propboxmodel/propboxmodel02.prefab", @"vehicleworld/prefab/prop/propboxmodel/propboxmodel03.prefab"};
                }
                
                /// <summary>
                /// Holds six numbered wheel prefabs plus wheelbase and wheelunselect.
                /// </summary>
                public static class wheel 
                {
                    public const string wheel01_prefab = @"vehicleworld/prefab/prop/wheel/wheel01.prefab";
                    public const string wheel02_prefab = @"vehicleworld/prefab/prop/wheel/wheel02.prefab";
                    public const string wheel03_prefab = @"vehicleworld/prefab/prop/wheel/wheel03.prefab";
                    public const string wheel04_prefab = @"vehicleworld/prefab/prop/wheel/wheel04.prefab";
                    public const string wheel05_prefab = @"vehicleworld/prefab/prop/wheel/wheel05.prefab";
                    public const string wheel06_prefab = @"vehicleworld/prefab/prop/wheel/wheel06.prefab";
                    /// <summary>
                    /// wheelbase and wheelunselect sort after wheel06 because the letters 'b' and
                    /// 'u' order after the digit '0' in ordinal comparison.
                    /// </summary>
                    public const string wheelbase_prefab = @"vehicleworld/prefab/prop/wheel/wheelbase.prefab";
                    public const string wheelunselect_prefab = @"vehicleworld/prefab/prop/wheel/wheelunselect.prefab";
                    /// <summary>
                    /// The array has eight entries. wheelNN sits at index NN minus 1, for example
                    /// wheel04 at index 3. wheelbase is at index 6 and wheelunselect at index 7, so
                    /// a loop over numbered wheels should stop before index 6.
                    /// </summary>
                    public static readonly string[] all = new[] {@"vehicleworld/prefab/prop/wheel/wheel01.prefab", @"vehicleworld/prefab/prop/wheel/wheel02.prefab", @"vehicleworld/prefab/prop/wheel/wheel03.prefab", @"vehicleworld/prefab/prop/wheel/wheel04.prefab", @"vehicleworld/prefab/prop/wheel/wheel05.prefab", @"vehicleworld/prefab/prop/wheel/wheel06.prefab", @"vehicleworld/prefab/prop/wheel/wheelbase.prefab", @"vehicleworld/prefab/prop/wheel/wheelunselect.prefab"};
                }
            }
            
            /// <summary>
            /// Holds three prefabs from the tunnel folder.
            /// </summary>
            public static class tunnel 
            {
                public const string car2d_prefab = @"vehicleworld/prefab/tunnel/car2d.prefab";
                /// <summary>
                /// This gold2d path lives in the tunnel folder and is a different file from
                /// gold.gold_prefab in the gold folder further down.
                /// </summary>
                public const string gold2d_prefab = @"vehicleworld/prefab/tunnel/gold2d.prefab";
                public const string tunnel_prefab = @"vehicleworld/prefab/tunnel/tunnel.prefab";
                /// <summary>
                /// The array has three entries in the same order as the consts: car2d, gold2d,
                /// tunnel.
                /// </summary>
                public static readonly string[] all = new[] {@"vehicleworld/prefab/tunnel/car2d.prefab", @"vehicleworld/prefab/tunnel/gold2d.prefab", @"vehicleworld/prefab/tunnel/tunnel.prefab"};
            }
            
            /// <summary>
            /// Holds two UI prefabs from the ui folder.
            /// </summary>
            public static class ui 
            {
                public const string chosecaroption_prefab = @"vehicleworld/prefab/ui/chosecaroption.prefab";
                public const string ui_wnd_guidefirst_prefab = @"vehicleworld/prefab/ui/ui_wnd_guidefirst.prefab";
                /// <summary>
                /// The array has two entries, chosecaroption first and ui_wnd_guidefirst second.
                /// </summary>
                public static readonly string[] all = new[] {@"vehicleworld/prefab/ui/chosecaroption.prefab", @"vehicleworld/prefab/ui/ui_wnd_guidefirst.prefab"};
            }
            
            /// <summary>
            /// Holds two prefabs from the virtualcameras folder.
            /// </summary>
            public static class virtualcameras 
            {
                public const string diycam_prefab = @"vehicleworld/prefab/virtualcameras/diycam.prefab";
                public const string vircams01_prefab = @"vehicleworld/prefab/virtualcameras/vircams01.prefab";
                /// <summary>
                /// The array has two entries, diycam at index 0 and vircams01 at index 1.
                /// </summary>
                public static readonly string[] all = new[] {@"vehicleworld/prefab/virtualcameras/diycam.prefab", @"vehicleworld/prefab/virtualcameras/vircams01.prefab"};
            }
            
            /// <summary>
            /// Declares a single const and no all array. Code that gathers paths by walking the all
            /// arrays of the prefab classes will not reach this one and must name it directly.
            /// </summary>
            public static class gold 
            {
                public const string gold_prefab = @"vehicleworld/prefab/gold/gold.prefab";
            }
        }
        
        public static partial class audio 
        {
            /// <summary>
            /// Holds seven background music .ogg paths. Number 6900004 has two files, the plain one
            /// and an _1 variant.
            /// </summary>
            public static class bgm 
            {
                public const string bgms6900001_ogg = @"vehicleworld/audio/bgm/bgms6900001.ogg";
                public const string bgms6900002_ogg = @"vehicleworld/audio/bgm/bgms6900002.ogg";
                public const string bgms6900003_ogg = @"vehicleworld/audio/bgm/bgms6900003.ogg";
                public const string bgms6900004_ogg = @"vehicleworld/audio/bgm/bgms6900004.ogg";
                /// <summary>
                /// The _1 file is a separate path from bgms6900004_ogg. Both constants resolve to
                /// existing entries in the array below.
                /// </summary>
                public const string bgms6900004_1_ogg = @"vehicleworld/audio/bgm/bgms6900004_1.ogg";
                public const string bgms6900005_ogg = @"vehicleworld/audio/bgm/bgms6900005.ogg";
                public const string bgms6900006_ogg = @"vehicleworld/audio/bgm/bgms6900006.ogg";
                /// <summary>
                /// The array has seven entries. bgms6900004.ogg comes before bgms6900004_1.ogg
                /// because ordinal comparison puts '.' (0x2E) ahead of '_' (0x5F). That places them
                /// at indexes 3 and 4, with bgms6900005 at 5 and bgms6900006 at 6.
                /// </summary>
                public static readonly string[] all = new[] {@"vehicleworld/audio/bgm/bgms6900001.ogg", @"vehicleworld/audio/bgm/bgms6900002.ogg", @"vehicleworld/audio/bgm/bgms6900003.ogg", @"vehicleworld/audio/bgm/bgms6900004.ogg", @"vehicleworld/audio/bgm/bgms6900004_1.ogg", @"vehicleworld/audio/bgm/bgms6900005.ogg", @"vehicleworld/audio/bgm/bgms6900006.ogg"};
            }
            
            public static partial class sound 
            {
                /// <summary>
                /// Holds fourteen sound effects. The numbers are not contiguous: 6999004 and
                /// 6999008, then every number from 6999017 through 6999028.
                /// </summary>
                public static class charactersound 
                {
                    public const string sfxs6999004_ogg = @"vehicleworld/audio/sound/charactersound/sfxs6999004.ogg";
                    public const string sfxs6999008_ogg = @"vehicleworld/audio/sound/charactersound/sfxs6999008.ogg";
                    public const string sfxs6999017_ogg = @"vehicleworld/audio/sound/charactersound/sfxs6999017.ogg";
                    public const string sfxs6999018_ogg = @"vehicleworld/audio/sound/charactersound/sfxs6999018.ogg";
                    public const string sfxs6999019_ogg = @"vehicleworld/audio/sound/charactersound/sfxs6999019.ogg";
                    public const string sfxs6999020_ogg = @"vehicleworld/audio/sound/charactersound/sfxs6999020.ogg";
                    public const string sfxs6999021_ogg = @"vehicleworld/audio/sound/charactersound/sfxs6999021.ogg";
                    public const string sfxs6999022_ogg = @"vehicleworld/audio/sound/charactersound/sfxs6999022.ogg";
                    public const string sfxs6999023_ogg = @"vehicleworld/audio/sound/charactersound/sfxs6999023.ogg";
                    public const string sfxs6999024_ogg = @"vehicleworld/audio/sound/charactersound/sfxs6999024.ogg";
                    public const string sfxs6999025_ogg = @"vehicleworld/audio/sound/charactersound/sfxs6999025.ogg";
                    public const string sfxs6999026_ogg = @"vehicleworld/audio/sound/charactersound/sfxs6999026.ogg";
                    public const string sfxs6999027_ogg = @"vehicleworld/audio/sound/charactersound/sfxs6999027.ogg";
                    public const string sfxs6999028_ogg = @"vehicleworld/audio/sound/charactersound/sfxs6999028.ogg";
                    /// <summary>
                    /// The array has fourteen entries. Index 0 is 6999004 and index 1 is 6999008.
                    /// For k from 2 to 13, index k holds 6999 followed by 015 plus k; for example,
                    /// index 2 is 6999017 and index 13 is 6999028.
                    /// </summary>
                    public static readonly string[] all = new[] {@"vehicleworld/audio/sound/charactersound/sfxs6999004.ogg", @"vehicleworld/audio/sound/charactersound/sfxs6999008.ogg", @"vehicleworld/audio/sound/charactersound/sfxs6999017.ogg", @"vehicleworld/audio/sound/charactersound/sfxs6999018.ogg", @"vehicleworld/audio/sound/charactersound/sfxs6999019.ogg", @"vehicleworld/audio/sound/charactersound/sfxs6999020.ogg", @"vehicleworld/audio/sound/charactersound/sfxs6999021.ogg", @"vehicleworld/audio/sound/charactersound/sfxs6999022.ogg", @"vehicleworld/audio/sound/charactersound/sfxs6999023.ogg", @"vehicleworld/audio/sound/charactersound/sfxs6999024.ogg", @"vehicleworld/audio/sound/charactersound/sfxs6999025.ogg", @"vehicleworld/audio/sound/charactersound/sfxs6999026.ogg", @"vehicleworld/audio/sound/charactersound/sfxs6999027.ogg", @"vehicleworld/audio/sound/charactersound/sfxs6999028.ogg"};
                }
                
                /// <summary>
                /// Holds thirty-six sound effects. 6900001 has _1 and _2 variants, 6900005 has no
                /// constant, and five more files come from the 6901 series.
                /// </summary>
                public static class common 
                {
                    public const string sfxs6900001_ogg = @"vehicleworld/audio/sound/common/sfxs6900001.ogg";
                    public const string sfxs6900001_1_ogg = @"vehicleworld/audio/sound/common/sfxs6900001_1.ogg";
                    public const string sfxs6900001_2_ogg = @"vehicleworld/audio/sound/common/sfxs6900001_2.ogg";
                    public const string sfxs6900002_ogg = @"vehicleworld/audio/sound/common/sfxs6900002.ogg";
                    public const string sfxs6900003_ogg = @"vehicleworld/audio/sound/common/sfxs6900003.ogg";
                    public const string sfxs6900004_ogg = @"vehicleworld/audio/sound/common/sfxs6900004.ogg";
                    /// <summary>
                    /// A constant with this same name exists in diy with a different folder in its
                    /// path. The qualifying class (common or diy) decides which file is meant.
                    /// </summary>
                    public const string sfxs6900006_ogg = @"vehicleworld/audio/sound/common/sfxs6900006.ogg";
                    public const string sfxs6900007_ogg = @"vehicleworld/audio/sound/common/sfxs6900007.ogg";
                    public const string sfxs6900008_ogg = @"vehicleworld/audio/sound/common/sfxs6900008.ogg";
                    public const string sfxs6900009_ogg = @"vehicleworld/audio/sound/common/sfxs6900009.ogg";
                    public const string sfxs6900010_ogg = @"vehicleworld/audio/sound/common/sfxs6900010.ogg";
                    public const string sfxs6900011_ogg = @"vehicleworld/audio/sound/common/sfxs6900011.ogg";
                    public const string sfxs6900012_ogg = @"vehicleworld/audio/sound/common/sfxs6900012.ogg";
                    public const string sfxs6900013_ogg = @"vehicleworld/audio/sound/common/sfxs6900013.ogg";
                    public const string sfxs6900014_ogg = @"vehicleworld/audio/sound/common/sfxs6900014.ogg";
                    public const string sfxs6900015_ogg = @"vehicleworld/audio/sound/common/sfxs6900015.ogg";
                    public const string sfxs6900016_ogg = @"vehicleworld/audio/sound/common/sfxs6900016.ogg";
                    public const string sfxs6900017_ogg = @"vehicleworld/audio/sound/common/sfxs6900017.ogg";
                    public const string sfxs6900018_ogg = @"vehicleworld/audio/sound/common/sfxs6900018.ogg";
                    public const string sfxs6900019_ogg = @"vehicleworld/audio/sound/common/sfxs6900019.ogg";
                    public const string sfxs6900020_ogg = @"vehicleworld/audio/sound/common/sfxs6900020.ogg";
                    public const string sfxs6900021_ogg = @"vehicleworld/audio/sound/common/sfxs6900021.ogg";
                    public const string sfxs6900022_ogg = @"vehicleworld/audio/sound/common/sfxs6900022.ogg";
                    public const string sfxs6900023_ogg = @"vehicleworld/audio/sound/common/sfxs6900023.ogg";
                    public const string sfxs6900024_ogg = @"vehicleworld/audio/sound/common/sfxs6900024.ogg";
                    public const string sfxs6900025_ogg = @"vehicleworld/audio/sound/common/sfxs6900025.ogg";
                    public const string sfxs6900026_ogg = @"vehicleworld/audio/sound/common/sfxs6900026.ogg";
                    public const string sfxs6900027_ogg = @"vehicleworld/audio/sound/common/sfxs6900027.ogg";
                    public const string sfxs6900028_ogg = @"vehicleworld/audio/sound/common/sfxs6900028.ogg";
                    public const string sfxs6900029_ogg = @"vehicleworld/audio/sound/common/sfxs6900029.ogg";
                    public const string sfxs6900030_ogg = @"vehicleworld/audio/sound/common/sfxs6900030.ogg";
                    /// <summary>
                    /// The 6901 series starts here and runs without skips from 6901001 to 6901005.
                    /// </summary>
                    public const string sfxs6901001_ogg = @"vehicleworld/audio/sound/common/sfxs6901001.ogg";
                    public const string sfxs6901002_ogg = @"vehicleworld/audio/sound/common/sfxs6901002.ogg";
                    public const string sfxs6901003_ogg = @"vehicleworld/audio/sound/common/sfxs6901003.ogg";
                    public const string sfxs6901004_ogg = @"vehicleworld/audio/sound/common/sfxs6901004.ogg";
                    public const string sfxs6901005_ogg = @"vehicleworld/audio/sound/common/sfxs6901005.ogg";
                    /// <summary>
                    /// The array has thirty-six entries. Indexes 0 to 2 are 6900001 and its _1 and
                    /// _2 files, and indexes 3 to 5 are 6900002 to 6900004. Because 6900005 is
                    /// skipped, index n holds 69000nn for every n from 6 to 30. Indexes 31 to 35
                    /// hold 6901001 to 6901005.
                    /// </summary>
                    public static readonly string[] all = new[] {@"vehicleworld/audio/sound/common/sfxs6900001.ogg", @"vehicleworld/audio/sound/common/sfxs6900001_1.ogg", @"vehicleworld/audio/sound/common/sfxs6900001_2.ogg", @"vehicleworld/audio/sound/common/sfxs6900002.ogg", @"vehicleworld/audio/sound/common/sfxs6900003.ogg", @"vehicleworld/audio/sound/common/sfxs6900004.ogg", @"vehicleworld/audio/sound/common/sfxs6900006.ogg", @"vehicleworld/audio/sound/common/sfxs6900007.ogg", @"vehicleworld/audio/sound/common/sfxs6900008.ogg", @"vehicleworld/audio/sound/common/sfxs6900009.ogg", @"vehicleworld/audio/sound/common/sfxs6900010.ogg", @"vehicleworld/audio/sound/common/sfxs6900011.ogg", @"vehicleworld/audio/sound/common/sfxs6900012.ogg", @"vehicleworld/audio/sound/common/sfxs6900013.ogg", @"vehicleworld/audio/sound/common/sfxs6900014.ogg", @"vehicleworld/audio/sound/common/sfxs6900015.ogg", @"vehicleworld/audio/sound/common/sfxs6900016.ogg", @"vehicleworld/audio/sound/common/sfxs6900017.ogg", @"vehicleworld/audio/sound/common/sfxs6900018.ogg", @"vehicleworld/audio/sound/common/sfxs6900019.ogg", @"vehicleworld/audio/sound/common/sfxs6900020.ogg", @"vehicleworld/audio/sound/common/sfxs6900021.ogg", @"vehicleworld/audio/sound/common/sfxs6900022.ogg", @"vehicleworld/audio/sound/common/sfxs6900023.ogg", @"vehicleworld/audio/sound/common/sfxs6900024.ogg", @"vehicleworld/audio/sound/common/sfxs6900025.ogg", @"vehicleworld/audio/sound/common/sfxs6900026.ogg", @"vehicleworld/audio/sound/common/sfxs6900027.ogg", @"vehicleworld/audio/sound/common/sfxs6900028.ogg", @"vehicleworld/audio/sound/common/sfxs6900029.ogg", @"vehicleworld/audio/sound/common/sfxs6900030.ogg", @"vehicleworld/audio/sound/common/sfxs6901001.ogg", @"vehicleworld/audio/sound/common/sfxs6901002.ogg", @"vehicleworld/audio/sound/common/sfxs6901003.ogg", @"vehicleworld/audio/sound/common/sfxs6901004.ogg", @"vehicleworld/audio/sound/common/sfxs6901005.ogg"};
                }
                
                public static partial class diy 
                {
                    /// <summary>
                    /// Holds fifty-seven sound constants for the diy folder and declares no all
                    /// array, so these paths can only be reached one const at a time. This entry
                    /// shares its file name with common.sfxs6900006_ogg, but its folder differs, so
                    /// the two paths are distinct strings.
                    /// </summary>
                    public const string sfxs6900006_ogg = @"vehicleworld/audio/sound/diy/sfxs6900006.ogg";
                    /// <summary>
                    /// From here the 6903 series runs without skips from 6903001 to 6903056, one
                    /// const per number in ascending order.
                    /// </summary>
                    public const string sfxs6903001_ogg = @"vehicleworld/audio/sound/diy/sfxs6903001.ogg";
                    public const string sfxs6903002_ogg = @"vehicleworld/audio/sound/diy/sfxs6903002.ogg";
                    public const string sfxs6903003_ogg = @"vehicleworld/audio/sound/diy/sfxs6903003.ogg";
                    public const string sfxs6903004_ogg = @"vehicleworld/audio/sound/diy/sfxs6903004.ogg";
                    public const string sfxs6903005_ogg = @"vehicleworld/audio/sound/diy/sfxs6903005.ogg";
                    public const string sfxs6903006_ogg = @"vehicleworld/audio/sound/diy/sfxs6903006.ogg";
                    public const string sfxs6903007_ogg = @"vehicleworld/audio/sound/diy/sfxs6903007.ogg";
                    public const string sfxs6903008_ogg = @"vehicleworld/audio/sound/diy/sfxs6903008.ogg";
                    public const string sfxs6903009_ogg = @"vehicleworld/audio/sound/diy/sfxs6903009.ogg";
                    public const string sfxs6903010_ogg = @"vehicleworld/audio/sound/diy/sfxs6903010.ogg";
                    public const string sfxs6903011_ogg = @"vehicleworld/audio/sound/diy/sfxs6903011.ogg";
                    public const string sfxs6903012_ogg = @"vehicleworld/audio/sound/diy/sfxs6903012.ogg";
                    public const string sfxs6903013_ogg = @"vehicleworld/audio/sound/diy/sfxs6903013.ogg";
                    public const string sfxs6903014_ogg = @"vehicleworld/audio/sound/diy/sfxs6903014.ogg";
                    public const string sfxs6903015_ogg = @"vehicleworld/audio/sound/diy/sfxs6903015.ogg";
                    public const string sfxs6903016_ogg = @"vehicleworld/audio/sound/diy/sfxs6903016.ogg";
                    public const string sfxs6903017_ogg = @"vehicleworld/audio/sound/diy/sfxs6903017.ogg";
                    public const string sfxs6903018_ogg = @"vehicleworld/audio/sound/diy/sfxs6903018.ogg";
                    public const string sfxs6903019_ogg = @"vehicleworld/audio/sound/diy/sfxs6903019.ogg";
                    public const string sfxs6903020_ogg = @"vehicleworld/audio/sound/diy/sfxs6903020.ogg";
                    public const string sfxs6903021_ogg = @"vehicleworld/audio/sound/diy/sfxs6903021.ogg";
                    public const string sfxs6903022_ogg = @"vehicleworld/audio/sound/diy/sfxs6903022.ogg";
                    public const string sfxs6903023_ogg = @"vehicleworld/audio/sound/diy/sfxs6903023.ogg";
                    public const string sfxs6903024_ogg = @"vehicleworld/audio/sound/diy/sfxs6903024.ogg";
                    public const string sfxs6903025_ogg = @"vehicleworld/audio/sound/diy/sfxs6903025.ogg";
                    public const string sfxs6903026_ogg = @"vehicleworld/audio/sound/diy/sfxs6903026.ogg";
                    /// <summary>
                    /// Names follow the same pattern throughout: sfxs6903027_ogg maps to
                    /// "vehicleworld/audio/sound/diy/sfxs6903027.ogg". A new file in this folder
                    /// needs one new const written the same way.
                    /// </summary>
                    public const string sfxs6903027_ogg = @"vehicleworld/audio/sound/diy/sfxs6903027.ogg";
                    public const string sfxs6903028_ogg = @"vehicleworld/audio/sound/diy/sfxs6903028.ogg";
                    public const string sfxs6903029_ogg = @"vehicleworld/audio/sound/diy/sfxs6903029.ogg";
                    public const string sfxs6903030_ogg = @"vehicleworld/audio/sound/diy/sfxs6903030.ogg";
                    public const string sfxs6903031_ogg = @"vehicleworld/audio/sound/diy/sfxs6903031.ogg";
                    public const string sfxs6903032_ogg = @"vehicleworld/audio/sound/diy/sfxs6903032.ogg";
                    public const string sfxs6903033_ogg = @"vehicleworld/audio/sound/diy/sfxs6903033.ogg";
                    public const string sfxs6903034_ogg = @"vehicleworld/audio/sound/diy/sfxs6903034.ogg";
                    public const string sfxs6903035_ogg = @"vehicleworld/audio/sound/diy/sfxs6903035.ogg";
                    public const string sfxs6903036_ogg = @"vehicleworld/audio/sound/diy/sfxs6903036.ogg";
                    public const string sfxs6903037_ogg = @"vehicleworld/audio/sound/diy/sfxs6903037.ogg";
                    public const string sfxs6903038_ogg = @"vehicleworld/audio/sound/diy/sfxs6903038.ogg";
                    public const string sfxs6903039_ogg = @"vehicleworld/audio/sound/diy/sfxs6903039.ogg";
                    public const string sfxs6903040_ogg = @"vehicleworld/audio/sound/diy/sfxs6903040.ogg";
                    public const string sfxs6903041_ogg = @"vehicleworld/audio/sound/diy/sfxs6903041.ogg";
                    public const string sfxs6903042_ogg = @"vehicleworld/audio/sound/diy/sfxs6903042.ogg";
                    public const string sfxs6903043_ogg = @"vehicleworld/audio/sound/diy/sfxs6903043.ogg";
                    public const string sfxs6903044_ogg = @"vehicleworld/audio/sound/diy/sfxs6903044.ogg";
                    public const string sfxs6903045_ogg = @"vehicleworld/audio/sound/diy/sfxs6903045.ogg";
                    public const string sfxs6903046_ogg = @"vehicleworld/audio/sound/diy/sfxs6903046.ogg";
                    public const string sfxs6903047_ogg = @"vehicleworld/audio/sound/diy/sfxs6903047.ogg";
                    public const string sfxs6903048_ogg = @"vehicleworld/audio/sound/diy/sfxs6903048.ogg";
                    public const string sfxs6903049_ogg = @"vehicleworld/audio/sound/diy/sfxs6903049.ogg";
                    public const string sfxs6903050_ogg = @"vehicleworld/audio/sound/diy/sfxs6903050.ogg";
                    public const string sfxs6903051_ogg = @"vehicleworld/audio/sound/diy/sfxs6903051.ogg";
                    public const string sfxs6903052_ogg = @"vehicleworld/audio/sound/diy/sfxs6903052.ogg";
                    public const string sfxs6903053_ogg = @"vehicleworld/audio/sound/diy/sfxs6903053.ogg";
                    public const string sfxs6903054_ogg = @"vehicleworld/audio/sound/diy/sfxs6903054.ogg";
                    public const string sfxs6903055_ogg = @"vehicleworld/audio/sound/diy/sfxs6903055.ogg";
                    /// <summary>
                    /// Last constant of the diy series, number 6903056, so the series holds
                    /// fifty-six entries from 6903001 up to here.
                    /// </summary>
                    public const string sfxs6903056_ogg = @"vehicleworld/audio/sound/diy/sfxs6903056.ogg";
                }
            }
        }
    }
}
