/*
 * Holds the relative asset paths under the hscharactersimaguang.seg root as string constants.
 * Nested static classes follow its folders: prefab with its item subfolder, and audio with sound
 * and talkingvoice. Each folder class pairs one const per file with an `all` array that lists the
 * same paths in const order. The layout matches hscharactershennong_seg, but the file names and
 * counts differ, so code written against one cannot assume the other's members. There are no
 * methods; the only upkeep is keeping each const list in step with its array.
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
    /// 司马光
    ///</summary>
    public static class hscharactersimaguang_seg {

        /// <summary>
        /// 路径变量
        /// </summary>
        public static class prefab {
            //- assets
            public const string simaguang0102_prefab = "hscharactersimaguang.seg/prefab/simaguang0102.prefab";
            /// <summary>
            /// Identifiers copy the file name, with the extension dot replaced by an underscore.
            /// The numbers are not contiguous (there is no simaguang0105, for instance), so do not
            /// build paths from a counter.
            /// </summary>
            public const string simaguang0103_prefab = "hscharactersimaguang.seg/prefab/simaguang0103.prefab";
            public const string simaguang0104_prefab = "hscharactersimaguang.seg/prefab/simaguang0104.prefab";
            public const string simaguang0202_prefab = "hscharactersimaguang.seg/prefab/simaguang0202.prefab";
            public const string simaguang0203_prefab = "hscharactersimaguang.seg/prefab/simaguang0203.prefab";
            public const string simaguang0205_prefab = "hscharactersimaguang.seg/prefab/simaguang0205.prefab";
            public const string simaguang0302_prefab = "hscharactersimaguang.seg/prefab/simaguang0302.prefab";
            public const string simaguang0303_prefab = "hscharactersimaguang.seg/prefab/simaguang0303.prefab";
            public const string simaguang0304_prefab = "hscharactersimaguang.seg/prefab/simaguang0304.prefab";
            public const string simaguang0402_prefab = "hscharactersimaguang.seg/prefab/simaguang0402.prefab";
            public const string simaguang0403_prefab = "hscharactersimaguang.seg/prefab/simaguang0403.prefab";
            public const string simaguang0404_prefab = "hscharactersimaguang.seg/prefab/simaguang0404.prefab";
            public const string simaguang0502_prefab = "hscharactersimaguang.seg/prefab/simaguang0502.prefab";
            /// <summary>
            /// This group is not the same as the matching one in hscharactershennong_seg: it has
            /// 0503 where that class has 0504. Code shared between the two classes must not assume
            /// the same set of numbers.
            /// </summary>
            public const string simaguang0503_prefab = "hscharactersimaguang.seg/prefab/simaguang0503.prefab";
            public const string simaguang0505_prefab = "hscharactersimaguang.seg/prefab/simaguang0505.prefab";
            /// <summary>
            /// Fifteen paths, in const order. The array object is shared by every reader, and
            /// readonly only stops the field from being reassigned; writing to an element changes
            /// what all later readers get. Item prefabs are not included here; they are listed
            /// separately in prefab.item.all.
            /// </summary>
            public static readonly string[] all = new string[] {
                //- _array
                "hscharactersimaguang.seg/prefab/simaguang0102.prefab",
                "hscharactersimaguang.seg/prefab/simaguang0103.prefab",
                "hscharactersimaguang.seg/prefab/simaguang0104.prefab",
                "hscharactersimaguang.seg/prefab/simaguang0202.prefab",
                "hscharactersimaguang.seg/prefab/simaguang0203.prefab",
                "hscharactersimaguang.seg/prefab/simaguang0205.prefab",
                "hscharactersimaguang.seg/prefab/simaguang0302.prefab",
                "hscharactersimaguang.seg/prefab/simaguang0303.prefab",
                "hscharactersimaguang.seg/prefab/simaguang0304.prefab",
                "hscharactersimaguang.seg/prefab/simaguang0402.prefab",
                "hscharactersimaguang.seg/prefab/simaguang0403.prefab",
                "hscharactersimaguang.seg/prefab/simaguang0404.prefab",
                "hscharactersimaguang.seg/prefab/simaguang0502.prefab",
                "hscharactersimaguang.seg/prefab/simaguang0503.prefab",
                "hscharactersimaguang.seg/prefab/simaguang0505.prefab",
            };

            /// <summary>
            /// Mirrors the prefab/item folder. It holds two paths, against four in the
            /// hscharactershennong_seg counterpart, and the outer prefab class does not refer to
            /// them.
            /// </summary>
            public static class item{
                /// <summary>
                /// The file names use non-ASCII characters. The identifiers start with an
                /// underscore and are not a direct copy of those names, so identify an entry by its
                /// string value.
                /// </summary>
                public const string _shi_tou_prefab = "hscharactersimaguang.seg/prefab/item/石头.prefab";
                public const string _chui_zi_prefab = "hscharactersimaguang.seg/prefab/item/锤子.prefab";
                /// <summary>
                /// Two entries matching the constants above. A new item file needs both a const and
                /// an entry here.
                /// </summary>
                public static readonly string[] all = new string[] {
                    "hscharactersimaguang.seg/prefab/item/石头.prefab",
                    "hscharactersimaguang.seg/prefab/item/锤子.prefab",
                };
            }
        }
        /// <summary>
        /// Only a container for the two audio groups. No array covers sound and talkingvoice
        /// together, so code that wants every audio path has to join both `all` arrays.
        /// </summary>
        public static class audio{
            /// <summary>
            /// Paths under audio/sound. All are .ogg files whose names share the smg prefix.
            /// </summary>
            public static class sound{
                //- assets
                public const string smg0103001_ogg = "hscharactersimaguang.seg/audio/sound/smg0103001.ogg";
                /// <summary>
                /// Several numbers come in pairs ending 001 and 002, such as smg0103001 and
                /// smg0103002. Each is a separate file with its own constant and its own array
                /// entry.
                /// </summary>
                public const string smg0103002_ogg = "hscharactersimaguang.seg/audio/sound/smg0103002.ogg";
                public const string smg0104001_ogg = "hscharactersimaguang.seg/audio/sound/smg0104001.ogg";
                public const string smg0104002_ogg = "hscharactersimaguang.seg/audio/sound/smg0104002.ogg";
                public const string smg0205001_ogg = "hscharactersimaguang.seg/audio/sound/smg0205001.ogg";
                public const string smg0205002_ogg = "hscharactersimaguang.seg/audio/sound/smg0205002.ogg";
                public const string smg0403001_ogg = "hscharactersimaguang.seg/audio/sound/smg0403001.ogg";
                public const string smg0503001_ogg = "hscharactersimaguang.seg/audio/sound/smg0503001.ogg";
                public const string smg0503002_ogg = "hscharactersimaguang.seg/audio/sound/smg0503002.ogg";
                /// <summary>
                /// Nine entries, one per constant and in the same order, so index i here is the
                /// i-th const listed above. Reordering the constants without reordering the array
                /// breaks that match.
                /// </summary>
                public static readonly string[] all = new string[] {
                    //- _array
                    "hscharactersimaguang.seg/audio/sound/smg0103001.ogg",
                    "hscharactersimaguang.seg/audio/sound/smg0103002.ogg",
                    "hscharactersimaguang.seg/audio/sound/smg0104001.ogg",
                    "hscharactersimaguang.seg/audio/sound/smg0104002.ogg",
                    "hscharactersimaguang.seg/audio/sound/smg0205001.ogg",
                    "hscharactersimaguang.seg/audio/sound/smg0205002.ogg",
                    "hscharactersimaguang.seg/audio/sound/smg0403001.ogg",
                    "hscharactersimaguang.seg/audio/sound/smg0503001.ogg",
                    "hscharactersimaguang.seg/audio/sound/smg0503002.ogg",
                };
            }
            /// <summary>
            /// Paths under audio/talkingvoice. Hyphens cannot appear in C# identifiers, so each one
            /// in a file name is replaced by an underscore: db216-3-02.ogg becomes db216_3_02_ogg.
            /// The db constants come first, then the xdd ones.
            /// </summary>
            public static class talkingvoice{
                //- assets
                public const string db216_3_02_ogg = "hscharactersimaguang.seg/audio/talkingvoice/db216-3-02.ogg";
                /// <summary>
                /// As compile-time constants these can be used in switch case labels or attribute
                /// arguments. The `all` array that follows is a run-time value and cannot be used
                /// there.
                /// </summary>
                public const string db217_4_02_ogg = "hscharactersimaguang.seg/audio/talkingvoice/db217-4-02.ogg";
                public const string db217_5_02_ogg = "hscharactersimaguang.seg/audio/talkingvoice/db217-5-02.ogg";
                public const string db218_3_02_ogg = "hscharactersimaguang.seg/audio/talkingvoice/db218-3-02.ogg";
                public const string db218_4_02_ogg = "hscharactersimaguang.seg/audio/talkingvoice/db218-4-02.ogg";
                /// <summary>
                /// db219 has the 2, 3 and 4 variants but no 5, while db220 has all four from 2 to
                /// 5. The set is simply whatever the folder holds, not a fixed pattern.
                /// </summary>
                public const string db219_2_02_ogg = "hscharactersimaguang.seg/audio/talkingvoice/db219-2-02.ogg";
                public const string db219_3_02_ogg = "hscharactersimaguang.seg/audio/talkingvoice/db219-3-02.ogg";
                public const string db219_4_02_ogg = "hscharactersimaguang.seg/audio/talkingvoice/db219-4-02.ogg";
                public const string db220_2_02_ogg = "hscharactersimaguang.seg/audio/talkingvoice/db220-2-02.ogg";
                public const string db220_3_02_ogg = "hscharactersimaguang.seg/audio/talkingvoice/db220-3-02.ogg";
                public const string db220_4_02_ogg = "hscharactersimaguang.seg/audio/talkingvoice/db220-4-02.ogg";
                public const string db220_5_02_ogg = "hscharactersimaguang.seg/audio/talkingvoice/db220-5-02.ogg";
                /// <summary>
                /// The xdd run starts here and continues to the end of the list, sorted by the
                /// numbers in the name. The array below uses the same order.
                /// </summary>
                public const string xdd216_1_01_ogg = "hscharactersimaguang.seg/audio/talkingvoice/xdd216-1-01.ogg";
                public const string xdd216_2_01_ogg = "hscharactersimaguang.seg/audio/talkingvoice/xdd216-2-01.ogg";
                public const string xdd216_3_01_ogg = "hscharactersimaguang.seg/audio/talkingvoice/xdd216-3-01.ogg";
                public const string xdd216_3_03_ogg = "hscharactersimaguang.seg/audio/talkingvoice/xdd216-3-03.ogg";
                public const string xdd217_1_01_ogg = "hscharactersimaguang.seg/audio/talkingvoice/xdd217-1-01.ogg";
                public const string xdd217_2_01_ogg = "hscharactersimaguang.seg/audio/talkingvoice/xdd217-2-01.ogg";
                public const string xdd217_4_01_ogg = "hscharactersimaguang.seg/audio/talkingvoice/xdd217-4-01.ogg";
                public const string xdd217_5_01_ogg = "hscharactersimaguang.seg/audio/talkingvoice/xdd217-5-01.ogg";
                public const string xdd218_1_01_ogg = "hscharactersimaguang.seg/audio/talkingvoice/xdd218-1-01.ogg";
                public const string xdd218_2_01_ogg = "hscharactersimaguang.seg/audio/talkingvoice/xdd218-2-01.ogg";
                public const string xdd218_3_01_ogg = "hscharactersimaguang.seg/audio/talkingvoice/xdd218-3-01.ogg";
                public const string xdd218_4_01_ogg = "hscharactersimaguang.seg/audio/talkingvoice/xdd218-4-01.ogg";
                public const string xdd218_4_03_ogg = "hscharactersimaguang.seg/audio/talkingvoice/xdd218-4-03.ogg";
                public const string xdd219_1_01_ogg = "hscharactersimaguang.seg/audio/talkingvoice/xdd219-1-01.ogg";
                public const string xdd219_2_01_ogg = "hscharactersimaguang.seg/audio/talkingvoice/xdd219-2-01.ogg";
                public const string xdd219_3_01_ogg = "hscharactersimaguang.seg/audio/talkingvoice/xdd219-3-01.ogg";
                public const string xdd219_4_01_ogg = "hscharactersimaguang.seg/audio/talkingvoice/xdd219-4-01.ogg";
                public const string xdd220_1_01_ogg = "hscharactersimaguang.seg/audio/talkingvoice/xdd220-1-01.ogg";
                public const string xdd220_2_01_ogg = "hscharactersimaguang.seg/audio/talkingvoice/xdd220-2-01.ogg";
                public const string xdd220_3_01_ogg = "hscharactersimaguang.seg/audio/talkingvoice/xdd220-3-01.ogg";
                public const string xdd220_4_01_ogg = "hscharactersimaguang.seg/audio/talkingvoice/xdd220-4-01.ogg";
                public const string xdd220_4_03_ogg = "hscharactersimaguang.seg/audio/talkingvoice/xdd220-4-03.ogg";
                public const string xdd220_5_01_ogg = "hscharactersimaguang.seg/audio/talkingvoice/xdd220-5-01.ogg";
                public const string xdd220_5_03_ogg = "hscharactersimaguang.seg/audio/talkingvoice/xdd220-5-03.ogg";
                /// <summary>
                /// Thirty-six entries: twelve db paths, then twenty-four xdd paths, matching the
                /// constants. The literals are written out again instead of referencing the consts,
                /// so a renamed or removed file has to be changed here as well, or the array and
                /// the constants will disagree.
                /// </summary>
                public static readonly string[] all = new string[] {
                    //- _array
                    "hscharactersimaguang.seg/audio/talkingvoice/db216-3-02.ogg",
                    "hscharactersimaguang.seg/audio/talkingvoice/db217-4-02.ogg",
                    "hscharactersimaguang.seg/audio/talkingvoice/db217-5-02.ogg",
                    "hscharactersimaguang.seg/audio/talkingvoice/db218-3-02.ogg",
                    "hscharactersimaguang.seg/audio/talkingvoice/db218-4-02.ogg",
                    "hscharactersimaguang.seg/audio/talkingvoice/db219-2-02.ogg",
                    "hscharactersimaguang.seg/audio/talkingvoice/db219-3-02.ogg",
                    "hscharactersimaguang.seg/audio/talkingvoice/db219-4-02.ogg",
                    "hscharactersimaguang.seg/audio/talkingvoice/db220-2-02.ogg",
                    "hscharactersimaguang.seg/audio/talkingvoice/db220-3-02.ogg",
                    "hscharactersimaguang.seg/audio/talkingvoice/db220-4-02.ogg",
                    "hscharactersimaguang.seg/audio/talkingvoice/db220-5-02.ogg",
                    "hscharactersimaguang.seg/audio/talkingvoice/xdd216-1-01.ogg",
                    "hscharactersimaguang.seg/audio/talkingvoice/xdd216-2-01.ogg",
                    "hscharactersimaguang.seg/audio/talkingvoice/xdd216-3-01.ogg",
                    "hscharactersimaguang.seg/audio/talkingvoice/xdd216-3-03.ogg",
                    "hscharactersimaguang.seg/audio/talkingvoice/xdd217-1-01.ogg",
                    "hscharactersimaguang.seg/audio/talkingvoice/xdd217-2-01.ogg",
                    "hscharactersimaguang.seg/audio/talkingvoice/xdd217-4-01.ogg",
                    "hscharactersimaguang.seg/audio/talkingvoice/xdd217-5-01.ogg",
                    "hscharactersimaguang.seg/audio/talkingvoice/xdd218-1-01.ogg",
                    "hscharactersimaguang.seg/audio/talkingvoice/xdd218-2-01.ogg",
                    "hscharactersimaguang.seg/audio/talkingvoice/xdd218-3-01.ogg",
                    "hscharactersimaguang.seg/audio/talkingvoice/xdd218-4-01.ogg",
                    "hscharactersimaguang.seg/audio/talkingvoice/xdd218-4-03.ogg",
                    "hscharactersimaguang.seg/audio/talkingvoice/xdd219-1-01.ogg",
                    "hscharactersimaguang.seg/audio/talkingvoice/xdd219-2-01.ogg",
                    "hscharactersimaguang.seg/audio/talkingvoice/xdd219-3-01.ogg",
                    "hscharactersimaguang.seg/audio/talkingvoice/xdd219-4-01.ogg",
                    "hscharactersimaguang.seg/audio/talkingvoice/xdd220-1-01.ogg",
                    "hscharactersimaguang.seg/audio/talkingvoice/xdd220-2-01.ogg",
                    "hscharactersimaguang.seg/audio/talkingvoice/xdd220-3-01.ogg",
                    "hscharactersimaguang.seg/audio/talkingvoice/xdd220-4-01.ogg",
                    "hscharactersimaguang.seg/audio/talkingvoice/xdd220-4-03.ogg",
                    "hscharactersimaguang.seg/audio/talkingvoice/xdd220-5-01.ogg",
                    "hscharactersimaguang.seg/audio/talkingvoice/xdd220-5-03.ogg",
                };
            }
        }
    }
}
