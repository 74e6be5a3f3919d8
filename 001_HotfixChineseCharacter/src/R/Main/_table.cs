/*
 * Keeps relative paths to the data files under the "_table/" folder as compile-time constants,
 * together with an `all` array of the same 39 values. The class name matches the folder prefix
 * that every path starts with, as the per-folder classes elsewhere in this namespace do. Each
 * constant name is the file name with its dot turned into an underscore, so config.bytes becomes
 * config_bytes. Code that needs one file uses its constant, and code that must handle every file
 * goes through `all`.
 */
namespace Hotfix.ChineseCharacter.R.Main
{
    /// <summary>
    /// Static holder with no state beyond these strings and the array built from them.
    /// </summary>
    public static class _table
    {
        /// <summary>
        /// The `const` values are compiled into the code that reads them, so renaming a file means
        /// updating its string here and rebuilding that code as well.
        /// </summary>
        public const string arcardword_bytes = "_table/arcardword.bytes";
        public const string archinesehistory_bytes = "_table/archinesehistory.bytes";
        public const string checkpointgame_bytes = "_table/checkpointgame.bytes";
        public const string config_bytes = "_table/config.bytes";
        public const string connectingcoursesdata_bytes = "_table/connectingcoursesdata.bytes";
        public const string connectingcoursesstroke_bytes = "_table/connectingcoursesstroke.bytes";
        public const string customquestion_bytes = "_table/customquestion.bytes";
        public const string dialogdata_bytes = "_table/dialogdata.bytes";
        public const string finalfightdata_bytes = "_table/finalfightdata.bytes";
        public const string finalfightnormalbeardata_bytes = "_table/finalfightnormalbeardata.bytes";
        public const string finalfightnormalturtledata_bytes = "_table/finalfightnormalturtledata.bytes";
        public const string hlfenlei_bytes = "_table/hlfenlei.bytes";
        public const string hlfestivaltool_bytes = "_table/hlfestivaltool.bytes";
        public const string hlparktool_bytes = "_table/hlparktool.bytes";
        public const string hlspritehousefinishfood_bytes = "_table/hlspritehousefinishfood.bytes";
        public const string hlspritehousetool_bytes = "_table/hlspritehousetool.bytes";
        public const string hlspriteinfo_bytes = "_table/hlspriteinfo.bytes";
        public const string hlsupermarkettool_bytes = "_table/hlsupermarkettool.bytes";
        public const string hltongyinzixingjinzi_bytes = "_table/hltongyinzixingjinzi.bytes";
        public const string hltooldata_bytes = "_table/hltooldata.bytes";
        public const string hlwardrobetool_bytes = "_table/hlwardrobetool.bytes";
        public const string lessonconfig_bytes = "_table/lessonconfig.bytes";
        public const string localization_bytes = "_table/localization.bytes";
        public const string reuseinteractionconfig_bytes = "_table/reuseinteractionconfig.bytes";
        public const string rolesuits_bytes = "_table/rolesuits.bytes";
        public const string sentencefragment_bytes = "_table/sentencefragment.bytes";
        public const string sound_bytes = "_table/sound.bytes";
        public const string spritedata_bytes = "_table/spritedata.bytes";
        public const string spriteresdata_bytes = "_table/spriteresdata.bytes";
        public const string stagewordsnumlimit_bytes = "_table/stagewordsnumlimit.bytes";
        public const string storymapconfig_bytes = "_table/storymapconfig.bytes";
        public const string trainingcoursedata_bytes = "_table/trainingcoursedata.bytes";
        public const string traininggamedata_bytes = "_table/traininggamedata.bytes";
        public const string transitionaldata_bytes = "_table/transitionaldata.bytes";
        public const string transitionalworddata_bytes = "_table/transitionalworddata.bytes";
        public const string voice_bytes = "_table/voice.bytes";
        public const string worddescriptionaddition_bytes = "_table/worddescriptionaddition.bytes";
        public const string wordlibrary_bytes = "_table/wordlibrary.bytes";
        public const string writestepdata_bytes = "_table/writestepdata.bytes";
        /// <summary>
        /// Lists all 39 constants in the order they are declared, which is ascending ASCII order of
        /// file name: all[0] is arcardword.bytes and all[38] is writestepdata.bytes. A file added
        /// above is not picked up by code that walks this array until it is also added here, and
        /// keeping the order lets such code find an entry by its position in the sequence.
        /// </summary>
        public static readonly string[] all = new string[]{
                arcardword_bytes,
                archinesehistory_bytes,
                checkpointgame_bytes,
                config_bytes,
                connectingcoursesdata_bytes,
                connectingcoursesstroke_bytes,
                customquestion_bytes,
                dialogdata_bytes,
                finalfightdata_bytes,
                finalfightnormalbeardata_bytes,
                finalfightnormalturtledata_bytes,
                hlfenlei_bytes,
                hlfestivaltool_bytes,
                hlparktool_bytes,
                hlspritehousefinishfood_bytes,
                hlspritehousetool_bytes,
                hlspriteinfo_bytes,
                hlsupermarkettool_bytes,
                hltongyinzixingjinzi_bytes,
                hltooldata_bytes,
                hlwardrobetool_bytes,
                lessonconfig_bytes,
                localization_bytes,
                reuseinteractionconfig_bytes,
                rolesuits_bytes,
                sentencefragment_bytes,
                sound_bytes,
                spritedata_bytes,
                spriteresdata_bytes,
                stagewordsnumlimit_bytes,
                storymapconfig_bytes,
                trainingcoursedata_bytes,
                traininggamedata_bytes,
                transitionaldata_bytes,
                transitionalworddata_bytes,
                voice_bytes,
                worddescriptionaddition_bytes,
                wordlibrary_bytes,
                writestepdata_bytes,
        };
    }
}
