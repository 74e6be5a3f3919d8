/*
 * Holds string constants with the relative paths of the assets under the hscharactershennong.seg
 * root. Nested static classes follow that root's folders: prefab, prefab/item, audio/sound and
 * audio/talkingvoice. Each folder class has one const per file and an `all` array listing the same
 * paths in the same order, for code that needs every asset of a group at once. The arrays write
 * the literals out again instead of referring to the constants, so a const and its array entry
 * have to be edited together. There are no methods; the only run-time values are the arrays.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using BBString = System.String;
using BBFloat = System.Single;
using BBDouble = System.Double;
using BBInt = System.Int32;
using BBLong = System.Int64;
using BBShort = System.Int16;
using BBByte = System.Byte;
using BBChar = System.Char;
using BBSByte = System.SByte;
using BBBool = System.Boolean;
using BBUShort = System.UInt16;
using BBUInt = System.UInt32;
using BBULong = System.UInt64;
using BBObject = System.Object;
using BBVector2 = UnityEngine.Vector2;
using BBVector3 = UnityEngine.Vector3;
using BBVector4 = UnityEngine.Vector4;
using BBQuaternion = UnityEngine.Quaternion;
using BBColor = UnityEngine.Color;
using BBColor32 = UnityEngine.Color32;
using BBList = System.Collections.Generic.List<System.Object>;

namespace Hotfix.ChineseCharacter.R.Misc.History {
    /// <summary>
    /// .cs 文件由工具，工具函数和预制文件生成，不需要动这些文件，有需要都放到另外一个文件中实现 。
    /// 路径指定资源加载的路径。
    /// </summary>
    ///<summary>
    /// 神农氏
    ///</summary>
    public static class hscharactershennong_seg {

        /// <summary>
        /// 路径变量
        /// </summary>
        public static class prefab {
            //- assets
            public const string shennong0102_prefab = "hscharactershennong.seg/prefab/shennong0102.prefab";
            /// <summary>
            /// Each constant name is the file name with the dot before the extension changed to an
            /// underscore, so shennong0103.prefab becomes shennong0103_prefab. The numbers are not
            /// continuous: there is no shennong0105 or shennong0204. A name built from a counter
            /// can therefore point at a file that is not listed here.
            /// </summary>
            public const string shennong0103_prefab = "hscharactershennong.seg/prefab/shennong0103.prefab";
            public const string shennong0104_prefab = "hscharactershennong.seg/prefab/shennong0104.prefab";
            /// <summary>
            /// The suffixes differ from group to group: 02xx has 0202, 0203 and 0205, while 03xx
            /// has 0302, 0303 and 0304. Do not assume the same set of suffixes in every group.
            /// </summary>
            public const string shennong0202_prefab = "hscharactershennong.seg/prefab/shennong0202.prefab";
            public const string shennong0203_prefab = "hscharactershennong.seg/prefab/shennong0203.prefab";
            public const string shennong0205_prefab = "hscharactershennong.seg/prefab/shennong0205.prefab";
            public const string shennong0302_prefab = "hscharactershennong.seg/prefab/shennong0302.prefab";
            public const string shennong0303_prefab = "hscharactershennong.seg/prefab/shennong0303.prefab";
            public const string shennong0304_prefab = "hscharactershennong.seg/prefab/shennong0304.prefab";
            public const string shennong0402_prefab = "hscharactershennong.seg/prefab/shennong0402.prefab";
            public const string shennong0403_prefab = "hscharactershennong.seg/prefab/shennong0403.prefab";
            public const string shennong0404_prefab = "hscharactershennong.seg/prefab/shennong0404.prefab";
            public const string shennong0502_prefab = "hscharactershennong.seg/prefab/shennong0502.prefab";
            public const string shennong0504_prefab = "hscharactershennong.seg/prefab/shennong0504.prefab";
            public const string shennong0505_prefab = "hscharactershennong.seg/prefab/shennong0505.prefab";
            /// <summary>
            /// Fifteen entries, one per const above and in the same order. Being static readonly
            /// only stops the field from being reassigned. The elements can still be overwritten by
            /// any caller, which would change the path every later reader sees. The item paths are
            /// not here; they are in prefab.item.all, so going through this array alone leaves out
            /// those four files.
            /// </summary>
            public static readonly string[] all = new string[] {
                //- _array
                "hscharactershennong.seg/prefab/shennong0102.prefab",
                "hscharactershennong.seg/prefab/shennong0103.prefab",
                "hscharactershennong.seg/prefab/shennong0104.prefab",
                "hscharactershennong.seg/prefab/shennong0202.prefab",
                "hscharactershennong.seg/prefab/shennong0203.prefab",
                "hscharactershennong.seg/prefab/shennong0205.prefab",
                "hscharactershennong.seg/prefab/shennong0302.prefab",
                "hscharactershennong.seg/prefab/shennong0303.prefab",
                "hscharactershennong.seg/prefab/shennong0304.prefab",
                "hscharactershennong.seg/prefab/shennong0402.prefab",
                "hscharactershennong.seg/prefab/shennong0403.prefab",
                "hscharactershennong.seg/prefab/shennong0404.prefab",
                "hscharactershennong.seg/prefab/shennong0502.prefab",
                "hscharactershennong.seg/prefab/shennong0504.prefab",
                "hscharactershennong.seg/prefab/shennong0505.prefab",
            };

            /// <summary>
            /// Nested under prefab to match the prefab/item folder. Its paths are reached as
            /// hscharactershennong_seg.prefab.item plus the constant name, and they are kept out of
            /// the parent's list.
            /// </summary>
            public static class item{
                /// <summary>
                /// The file names in this folder use non-ASCII characters. The identifiers begin
                /// with an underscore and are not a character-for-character copy of the file name,
                /// so match an identifier to its file by its string value.
                /// </summary>
                public const string _jian_prefab = "hscharactershennong.seg/prefab/item/箭.prefab";
                public const string _cao_yao_prefab = "hscharactershennong.seg/prefab/item/草药.prefab";
                public const string _chu_tou_prefab = "hscharactershennong.seg/prefab/item/锄头.prefab";
                public const string _mai_zi_prefab = "hscharactershennong.seg/prefab/item/麦子.prefab";
                /// <summary>
                /// Four entries, in the same order as the constants above. A new item file needs
                /// both a new const and a new line here, or code that goes through this array will
                /// not see it.
                /// </summary>
                public static readonly string[] all = new string[] {
                    "hscharactershennong.seg/prefab/item/箭.prefab",
                    "hscharactershennong.seg/prefab/item/草药.prefab",
                    "hscharactershennong.seg/prefab/item/锄头.prefab",
                    "hscharactershennong.seg/prefab/item/麦子.prefab",
                };
            }
        }
        /// <summary>
        /// Only a container for the sound and talkingvoice groups below. No array covers both, so
        /// code that wants every audio path has to join the two `all` arrays.
        /// </summary>
        public static class audio{
            public static class sound{
                //- assets
                public const string snhd0103001_ogg = "hscharactershennong.seg/audio/sound/snhd0103001.ogg";
                /// <summary>
                /// Because these are const, they can be used in switch case labels and attribute
                /// arguments. The `all` array below is a run-time value and cannot be used there.
                /// </summary>
                public const string snhd0104001_ogg = "hscharactershennong.seg/audio/sound/snhd0104001.ogg";
                public const string snhd0203001_ogg = "hscharactershennong.seg/audio/sound/snhd0203001.ogg";
                public const string snhd0203002_ogg = "hscharactershennong.seg/audio/sound/snhd0203002.ogg";
                public const string snhd0205001_ogg = "hscharactershennong.seg/audio/sound/snhd0205001.ogg";
                public const string snhd0304001_ogg = "hscharactershennong.seg/audio/sound/snhd0304001.ogg";
                public const string snhd0402001_ogg = "hscharactershennong.seg/audio/sound/snhd0402001.ogg";
                public const string snhd0403001_ogg = "hscharactershennong.seg/audio/sound/snhd0403001.ogg";
                public const string snhd0403002_ogg = "hscharactershennong.seg/audio/sound/snhd0403002.ogg";
                public const string snhd0404001_ogg = "hscharactershennong.seg/audio/sound/snhd0404001.ogg";
                public const string snhd0404002_ogg = "hscharactershennong.seg/audio/sound/snhd0404002.ogg";
                /// <summary>
                /// The _1 belongs to the file name itself (snhd0504001_1.ogg). The underscore
                /// before ogg is different: it replaces the dot.
                /// </summary>
                public const string snhd0504001_1_ogg = "hscharactershennong.seg/audio/sound/snhd0504001_1.ogg";
                public const string snhd0505001_ogg = "hscharactershennong.seg/audio/sound/snhd0505001.ogg";
                /// <summary>
                /// Thirteen sound paths, matching the constants one for one and in const order. An
                /// index into this array only points at the same file as long as that order stays
                /// unchanged.
                /// </summary>
                public static readonly string[] all = new string[] {
                    //- _array
                    "hscharactershennong.seg/audio/sound/snhd0103001.ogg",
                    "hscharactershennong.seg/audio/sound/snhd0104001.ogg",
                    "hscharactershennong.seg/audio/sound/snhd0203001.ogg",
                    "hscharactershennong.seg/audio/sound/snhd0203002.ogg",
                    "hscharactershennong.seg/audio/sound/snhd0205001.ogg",
                    "hscharactershennong.seg/audio/sound/snhd0304001.ogg",
                    "hscharactershennong.seg/audio/sound/snhd0402001.ogg",
                    "hscharactershennong.seg/audio/sound/snhd0403001.ogg",
                    "hscharactershennong.seg/audio/sound/snhd0403002.ogg",
                    "hscharactershennong.seg/audio/sound/snhd0404001.ogg",
                    "hscharactershennong.seg/audio/sound/snhd0404002.ogg",
                    "hscharactershennong.seg/audio/sound/snhd0504001_1.ogg",
                    "hscharactershennong.seg/audio/sound/snhd0505001.ogg",
                };
            }
            /// <summary>
            /// Paths under audio/talkingvoice. Hyphens in the file names are not valid in C#
            /// identifiers, so each one becomes an underscore: db16-2-02.ogg is exposed as
            /// db16_2_02_ogg.
            /// </summary>
            public static class talkingvoice{
                //- assets
                public const string db16_2_02_ogg = "hscharactershennong.seg/audio/talkingvoice/db16-2-02.ogg";
                public const string db16_4_02_ogg = "hscharactershennong.seg/audio/talkingvoice/db16-4-02.ogg";
                public const string db18_2_02_ogg = "hscharactershennong.seg/audio/talkingvoice/db18-2-02.ogg";
                public const string db18_4_01_ogg = "hscharactershennong.seg/audio/talkingvoice/db18-4-01.ogg";
                public const string db19_2_02_ogg = "hscharactershennong.seg/audio/talkingvoice/db19-2-02.ogg";
                public const string db19_4_01_ogg = "hscharactershennong.seg/audio/talkingvoice/db19-4-01.ogg";
                public const string db19_4_03_ogg = "hscharactershennong.seg/audio/talkingvoice/db19-4-03.ogg";
                public const string db19_4_05_ogg = "hscharactershennong.seg/audio/talkingvoice/db19-4-05.ogg";
                public const string db20_2_02_ogg = "hscharactershennong.seg/audio/talkingvoice/db20-2-02.ogg";
                public const string db20_3_02_ogg = "hscharactershennong.seg/audio/talkingvoice/db20-3-02.ogg";
                public const string db20_5_02_ogg = "hscharactershennong.seg/audio/talkingvoice/db20-5-02.ogg";
                /// <summary>
                /// The constants come in two runs by prefix, the db files first and the xdd files
                /// after, each sorted by the numbers in the name. The array below keeps the same
                /// split.
                /// </summary>
                public const string xdd16_1_01_ogg = "hscharactershennong.seg/audio/talkingvoice/xdd16-1-01.ogg";
                public const string xdd16_2_01_ogg = "hscharactershennong.seg/audio/talkingvoice/xdd16-2-01.ogg";
                public const string xdd16_4_01_ogg = "hscharactershennong.seg/audio/talkingvoice/xdd16-4-01.ogg";
                public const string xdd16_4_03_ogg = "hscharactershennong.seg/audio/talkingvoice/xdd16-4-03.ogg";
                public const string xdd17_1_01_ogg = "hscharactershennong.seg/audio/talkingvoice/xdd17-1-01.ogg";
                public const string xdd18_1_01_ogg = "hscharactershennong.seg/audio/talkingvoice/xdd18-1-01.ogg";
                public const string xdd18_2_01_ogg = "hscharactershennong.seg/audio/talkingvoice/xdd18-2-01.ogg";
                public const string xdd18_4_02_ogg = "hscharactershennong.seg/audio/talkingvoice/xdd18-4-02.ogg";
                public const string xdd19_1_01_ogg = "hscharactershennong.seg/audio/talkingvoice/xdd19-1-01.ogg";
                public const string xdd19_2_01_ogg = "hscharactershennong.seg/audio/talkingvoice/xdd19-2-01.ogg";
                public const string xdd19_4_02_ogg = "hscharactershennong.seg/audio/talkingvoice/xdd19-4-02.ogg";
                public const string xdd19_4_04_ogg = "hscharactershennong.seg/audio/talkingvoice/xdd19-4-04.ogg";
                public const string xdd20_1_01_ogg = "hscharactershennong.seg/audio/talkingvoice/xdd20-1-01.ogg";
                public const string xdd20_2_01_ogg = "hscharactershennong.seg/audio/talkingvoice/xdd20-2-01.ogg";
                public const string xdd20_3_01_ogg = "hscharactershennong.seg/audio/talkingvoice/xdd20-3-01.ogg";
                public const string xdd20_5_01_ogg = "hscharactershennong.seg/audio/talkingvoice/xdd20-5-01.ogg";
                public const string xdd20_5_03_ogg = "hscharactershennong.seg/audio/talkingvoice/xdd20-5-03.ogg";
                /// <summary>
                /// Twenty-eight entries: eleven db paths followed by seventeen xdd paths, matching
                /// the constants. These are string literals, not references to the constants, so a
                /// renamed file must be changed in both places or the const and the array will
                /// disagree.
                /// </summary>
                public static readonly string[] all = new string[] {
                    //- _array
                    "hscharactershennong.seg/audio/talkingvoice/db16-2-02.ogg",
                    "hscharactershennong.seg/audio/talkingvoice/db16-4-02.ogg",
                    "hscharactershennong.seg/audio/talkingvoice/db18-2-02.ogg",
                    "hscharactershennong.seg/audio/talkingvoice/db18-4-01.ogg",
                    "hscharactershennong.seg/audio/talkingvoice/db19-2-02.ogg",
                    "hscharactershennong.seg/audio/talkingvoice/db19-4-01.ogg",
                    "hscharactershennong.seg/audio/talkingvoice/db19-4-03.ogg",
                    "hscharactershennong.seg/audio/talkingvoice/db19-4-05.ogg",
                    "hscharactershennong.seg/audio/talkingvoice/db20-2-02.ogg",
                    "hscharactershennong.seg/audio/talkingvoice/db20-3-02.ogg",
                    "hscharactershennong.seg/audio/talkingvoice/db20-5-02.ogg",
                    "hscharactershennong.seg/audio/talkingvoice/xdd16-1-01.ogg",
                    "hscharactershennong.seg/audio/talkingvoice/xdd16-2-01.ogg",
                    "hscharactershennong.seg/audio/talkingvoice/xdd16-4-01.ogg",
                    "hscharactershennong.seg/audio/talkingvoice/xdd16-4-03.ogg",
                    "hscharactershennong.seg/audio/talkingvoice/xdd17-1-01.ogg",
                    "hscharactershennong.seg/audio/talkingvoice/xdd18-1-01.ogg",
                    "hscharactershennong.seg/audio/talkingvoice/xdd18-2-01.ogg",
                    "hscharactershennong.seg/audio/talkingvoice/xdd18-4-02.ogg",
                    "hscharactershennong.seg/audio/talkingvoice/xdd19-1-01.ogg",
                    "hscharactershennong.seg/audio/talkingvoice/xdd19-2-01.ogg",
                    "hscharactershennong.seg/audio/talkingvoice/xdd19-4-02.ogg",
                    "hscharactershennong.seg/audio/talkingvoice/xdd19-4-04.ogg",
                    "hscharactershennong.seg/audio/talkingvoice/xdd20-1-01.ogg",
                    "hscharactershennong.seg/audio/talkingvoice/xdd20-2-01.ogg",
                    "hscharactershennong.seg/audio/talkingvoice/xdd20-3-01.ogg",
                    "hscharactershennong.seg/audio/talkingvoice/xdd20-5-01.ogg",
                    "hscharactershennong.seg/audio/talkingvoice/xdd20-5-03.ogg",
                };
            }
        }
    }
}
