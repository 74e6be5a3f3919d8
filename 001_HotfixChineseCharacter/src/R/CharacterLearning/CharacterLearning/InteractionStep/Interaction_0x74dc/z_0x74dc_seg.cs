/*
 * Lists the asset paths of segment z_0x74dc.seg as const strings in nested static classes:
 * texture, audio sound and voice, a folder named materia, and one prefab. The texture, sound and
 * voice groups have all arrays in declaration order. The materia and prefab groups hold a single
 * constant each, with no array.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x74dc
{
    public static class z_0x74dc_seg
    {
        public static class texture
        {
            public const string bookpage_png = "z_0x74dc.seg/texture/bookpage.png";
            /// <summary>
            /// The identifier is an ASCII spelling of the file name, and the string keeps the
            /// original characters.
            /// </summary>
            public const string _han_zi_gua_png = "z_0x74dc.seg/texture/汉字瓜.png";

            public static readonly string[] all = new string[] {bookpage_png, _han_zi_gua_png};
        }

        public static class audio
        {
            public static class sound
            {
                public const string sfxcgxzgua16201_ogg = "z_0x74dc.seg/audio/sound/sfxcgxzgua16201.ogg";
                public const string sfxcgxzgua16202_ogg = "z_0x74dc.seg/audio/sound/sfxcgxzgua16202.ogg";
                public static readonly string[] all = new string[] {sfxcgxzgua16201_ogg,sfxcgxzgua16202_ogg};
            }

            public static class voice
            {
                public const string vxzgua001_ogg = "z_0x74dc.seg/audio/voice/vxzgua001.ogg";
                public const string vxzgua002_ogg = "z_0x74dc.seg/audio/voice/vxzgua002.ogg";
                public const string vxzgua003_ogg = "z_0x74dc.seg/audio/voice/vxzgua003.ogg";
                public const string vxzgua004_ogg = "z_0x74dc.seg/audio/voice/vxzgua004.ogg";
                public static readonly string[] all = new string[] {vxzgua001_ogg,vxzgua002_ogg,vxzgua003_ogg,vxzgua004_ogg};
            }

        }

        /// <summary>
        /// The class and the folder in the path are both spelled materia. Renaming the class does
        /// not change the path string.
        /// </summary>
        public static class materia
        {
            public const string blackmateria_mat = "z_0x74dc.seg/materia/blackmateria.mat";
        }

        public static class prefab
        {
            /// <summary>
            /// This is the only prefab, and there is no all array for this group.
            /// </summary>
            public const string interaction_0x74dc_prefab = "z_0x74dc.seg/prefab/interaction_0x74dc.prefab";
        }
    }
}
