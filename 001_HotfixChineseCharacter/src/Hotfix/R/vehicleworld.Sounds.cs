/*
 * Lays out relative Ogg audio paths under vehicleworld/audio/sound as compile-time data in nested
 * static classes. The nesting mirrors the folder names, so a caller writes
 * vehicleworld.audio.sound.map.sfxs6902001_ogg instead of a string literal. No logic runs here,
 * and the only state is one array: the diy folder is exposed only as an ordered array, and the map
 * folder only as individually named constants. The outer classes and diy are partial, so other
 * declarations may add members to them under the same names. map is not partial, so every map path
 * it holds is listed here.
 */
namespace Hotfix.R
{
    public static partial class vehicleworld
    {
        public static partial class audio
        {
            public static partial class sound
            {
                public static partial class diy
                {
                    /// <summary>
                    /// Holds 57 diy paths in ascending file-number order. Index 0 is sfxs6900006,
                    /// and from index 1 on, the entry at index i is sfxs(6903000 + i).ogg. So
                    /// all[5] is .../sfxs6903005.ogg, and the last index, 56, is
                    /// .../sfxs6903056.ogg; reading index 57 or a negative index throws
                    /// IndexOutOfRangeException. Inserting or removing an entry shifts every later
                    /// index, which affects any caller that keeps indices rather than paths.
                    /// readonly only stops the field from being pointed at another array. Its
                    /// elements can still be assigned, and such a write is seen by every reader
                    /// because the one array is shared.
                    /// </summary>
                    public static readonly string[] all = new string[]{
        "vehicleworld/audio/sound/diy/sfxs6900006.ogg",
        "vehicleworld/audio/sound/diy/sfxs6903001.ogg",
        "vehicleworld/audio/sound/diy/sfxs6903002.ogg",
        "vehicleworld/audio/sound/diy/sfxs6903003.ogg",
        "vehicleworld/audio/sound/diy/sfxs6903004.ogg",
        "vehicleworld/audio/sound/diy/sfxs6903005.ogg",
        "vehicleworld/audio/sound/diy/sfxs6903006.ogg",
        "vehicleworld/audio/sound/diy/sfxs6903007.ogg",
        "vehicleworld/audio/sound/diy/sfxs6903008.ogg",
        "vehicleworld/audio/sound/diy/sfxs6903009.ogg",
        "vehicleworld/audio/sound/diy/sfxs6903010.ogg",
        "vehicleworld/audio/sound/diy/sfxs6903011.ogg",
        "vehicleworld/audio/sound/diy/sfxs6903012.ogg",
        "vehicleworld/audio/sound/diy/sfxs6903013.ogg",
        "vehicleworld/audio/sound/diy/sfxs6903014.ogg",
        "vehicleworld/audio/sound/diy/sfxs6903015.ogg",
        "vehicleworld/audio/sound/diy/sfxs6903016.ogg",
        "vehicleworld/audio/sound/diy/sfxs6903017.ogg",
        "vehicleworld/audio/sound/diy/sfxs6903018.ogg",
        "vehicleworld/audio/sound/diy/sfxs6903019.ogg",
        "vehicleworld/audio/sound/diy/sfxs6903020.ogg",
        "vehicleworld/audio/sound/diy/sfxs6903021.ogg",
        "vehicleworld/audio/sound/diy/sfxs6903022.ogg",
        "vehicleworld/audio/sound/diy/sfxs6903023.ogg",
        "vehicleworld/audio/sound/diy/sfxs6903024.ogg",
        "vehicleworld/audio/sound/diy/sfxs6903025.ogg",
        "vehicleworld/audio/sound/diy/sfxs6903026.ogg",
        "vehicleworld/audio/sound/diy/sfxs6903027.ogg",
        "vehicleworld/audio/sound/diy/sfxs6903028.ogg",
        "vehicleworld/audio/sound/diy/sfxs6903029.ogg",
        "vehicleworld/audio/sound/diy/sfxs6903030.ogg",
        "vehicleworld/audio/sound/diy/sfxs6903031.ogg",
        "vehicleworld/audio/sound/diy/sfxs6903032.ogg",
        "vehicleworld/audio/sound/diy/sfxs6903033.ogg",
        "vehicleworld/audio/sound/diy/sfxs6903034.ogg",
        "vehicleworld/audio/sound/diy/sfxs6903035.ogg",
        "vehicleworld/audio/sound/diy/sfxs6903036.ogg",
        "vehicleworld/audio/sound/diy/sfxs6903037.ogg",
        "vehicleworld/audio/sound/diy/sfxs6903038.ogg",
        "vehicleworld/audio/sound/diy/sfxs6903039.ogg",
        "vehicleworld/audio/sound/diy/sfxs6903040.ogg",
        "vehicleworld/audio/sound/diy/sfxs6903041.ogg",
        "vehicleworld/audio/sound/diy/sfxs6903042.ogg",
        "vehicleworld/audio/sound/diy/sfxs6903043.ogg",
        "vehicleworld/audio/sound/diy/sfxs6903044.ogg",
        "vehicleworld/audio/sound/diy/sfxs6903045.ogg",
        "vehicleworld/audio/sound/diy/sfxs6903046.ogg",
        "vehicleworld/audio/sound/diy/sfxs6903047.ogg",
        "vehicleworld/audio/sound/diy/sfxs6903048.ogg",
        "vehicleworld/audio/sound/diy/sfxs6903049.ogg",
        "vehicleworld/audio/sound/diy/sfxs6903050.ogg",
        "vehicleworld/audio/sound/diy/sfxs6903051.ogg",
        "vehicleworld/audio/sound/diy/sfxs6903052.ogg",
        "vehicleworld/audio/sound/diy/sfxs6903053.ogg",
        "vehicleworld/audio/sound/diy/sfxs6903054.ogg",
        "vehicleworld/audio/sound/diy/sfxs6903055.ogg",
        "vehicleworld/audio/sound/diy/sfxs6903056.ogg"
    };
                }
                /// <summary>
                /// Gives each map clip its own public const, named after the file with the dot
                /// turned into an underscore, since an identifier cannot contain a dot. A const
                /// string is copied into each caller's compiled code. So changing a value here
                /// reaches another assembly only after that assembly is rebuilt. There is no array
                /// of these paths, so code that must walk every map clip has to list the constants
                /// itself or find them through reflection.
                /// </summary>
                public static class map
                {
                    /// <summary>
                    /// Members run in ascending file number: three in the 69000xx range, then an
                    /// unbroken run in the 69020xx range, then one final entry, 102 constants in
                    /// all.
                    /// </summary>
                    public const string sfxs6900031_ogg = "vehicleworld/audio/sound/map/sfxs6900031.ogg";
                    public const string sfxs6900032_ogg = "vehicleworld/audio/sound/map/sfxs6900032.ogg";
                    public const string sfxs6900033_ogg = "vehicleworld/audio/sound/map/sfxs6900033.ogg";
                    /// <summary>
                    /// From here to sfxs6902098_ogg, each number rises by one with no gaps, giving
                    /// 98 paths. Each value is the prefix vehicleworld/audio/sound/map/ plus the
                    /// member name with its trailing _ogg written back as .ogg.
                    /// </summary>
                    public const string sfxs6902001_ogg = "vehicleworld/audio/sound/map/sfxs6902001.ogg";
                    public const string sfxs6902002_ogg = "vehicleworld/audio/sound/map/sfxs6902002.ogg";
                    public const string sfxs6902003_ogg = "vehicleworld/audio/sound/map/sfxs6902003.ogg";
                    public const string sfxs6902004_ogg = "vehicleworld/audio/sound/map/sfxs6902004.ogg";
                    public const string sfxs6902005_ogg = "vehicleworld/audio/sound/map/sfxs6902005.ogg";
                    public const string sfxs6902006_ogg = "vehicleworld/audio/sound/map/sfxs6902006.ogg";
                    public const string sfxs6902007_ogg = "vehicleworld/audio/sound/map/sfxs6902007.ogg";
                    public const string sfxs6902008_ogg = "vehicleworld/audio/sound/map/sfxs6902008.ogg";
                    public const string sfxs6902009_ogg = "vehicleworld/audio/sound/map/sfxs6902009.ogg";
                    public const string sfxs6902010_ogg = "vehicleworld/audio/sound/map/sfxs6902010.ogg";
                    public const string sfxs6902011_ogg = "vehicleworld/audio/sound/map/sfxs6902011.ogg";
                    public const string sfxs6902012_ogg = "vehicleworld/audio/sound/map/sfxs6902012.ogg";
                    public const string sfxs6902013_ogg = "vehicleworld/audio/sound/map/sfxs6902013.ogg";
                    public const string sfxs6902014_ogg = "vehicleworld/audio/sound/map/sfxs6902014.ogg";
                    public const string sfxs6902015_ogg = "vehicleworld/audio/sound/map/sfxs6902015.ogg";
                    public const string sfxs6902016_ogg = "vehicleworld/audio/sound/map/sfxs6902016.ogg";
                    public const string sfxs6902017_ogg = "vehicleworld/audio/sound/map/sfxs6902017.ogg";
                    public const string sfxs6902018_ogg = "vehicleworld/audio/sound/map/sfxs6902018.ogg";
                    public const string sfxs6902019_ogg = "vehicleworld/audio/sound/map/sfxs6902019.ogg";
                    public const string sfxs6902020_ogg = "vehicleworld/audio/sound/map/sfxs6902020.ogg";
                    public const string sfxs6902021_ogg = "vehicleworld/audio/sound/map/sfxs6902021.ogg";
                    public const string sfxs6902022_ogg = "vehicleworld/audio/sound/map/sfxs6902022.ogg";
                    public const string sfxs6902023_ogg = "vehicleworld/audio/sound/map/sfxs6902023.ogg";
                    public const string sfxs6902024_ogg = "vehicleworld/audio/sound/map/sfxs6902024.ogg";
                    public const string sfxs6902025_ogg = "vehicleworld/audio/sound/map/sfxs6902025.ogg";
                    public const string sfxs6902026_ogg = "vehicleworld/audio/sound/map/sfxs6902026.ogg";
                    public const string sfxs6902027_ogg = "vehicleworld/audio/sound/map/sfxs6902027.ogg";
                    public const string sfxs6902028_ogg = "vehicleworld/audio/sound/map/sfxs6902028.ogg";
                    public const string sfxs6902029_ogg = "vehicleworld/audio/sound/map/sfxs6902029.ogg";
                    public const string sfxs6902030_ogg = "vehicleworld/audio/sound/map/sfxs6902030.ogg";
                    public const string sfxs6902031_ogg = "vehicleworld/audio/sound/map/sfxs6902031.ogg";
                    public const string sfxs6902032_ogg = "vehicleworld/audio/sound/map/sfxs6902032.ogg";
                    public const string sfxs6902033_ogg = "vehicleworld/audio/sound/map/sfxs6902033.ogg";
                    public const string sfxs6902034_ogg = "vehicleworld/audio/sound/map/sfxs6902034.ogg";
                    public const string sfxs6902035_ogg = "vehicleworld/audio/sound/map/sfxs6902035.ogg";
                    public const string sfxs6902036_ogg = "vehicleworld/audio/sound/map/sfxs6902036.ogg";
                    public const string sfxs6902037_ogg = "vehicleworld/audio/sound/map/sfxs6902037.ogg";
                    public const string sfxs6902038_ogg = "vehicleworld/audio/sound/map/sfxs6902038.ogg";
                    public const string sfxs6902039_ogg = "vehicleworld/audio/sound/map/sfxs6902039.ogg";
                    public const string sfxs6902040_ogg = "vehicleworld/audio/sound/map/sfxs6902040.ogg";
                    public const string sfxs6902041_ogg = "vehicleworld/audio/sound/map/sfxs6902041.ogg";
                    public const string sfxs6902042_ogg = "vehicleworld/audio/sound/map/sfxs6902042.ogg";
                    public const string sfxs6902043_ogg = "vehicleworld/audio/sound/map/sfxs6902043.ogg";
                    public const string sfxs6902044_ogg = "vehicleworld/audio/sound/map/sfxs6902044.ogg";
                    public const string sfxs6902045_ogg = "vehicleworld/audio/sound/map/sfxs6902045.ogg";
                    public const string sfxs6902046_ogg = "vehicleworld/audio/sound/map/sfxs6902046.ogg";
                    public const string sfxs6902047_ogg = "vehicleworld/audio/sound/map/sfxs6902047.ogg";
                    public const string sfxs6902048_ogg = "vehicleworld/audio/sound/map/sfxs6902048.ogg";
                    public const string sfxs6902049_ogg = "vehicleworld/audio/sound/map/sfxs6902049.ogg";
                    public const string sfxs6902050_ogg = "vehicleworld/audio/sound/map/sfxs6902050.ogg";
                    public const string sfxs6902051_ogg = "vehicleworld/audio/sound/map/sfxs6902051.ogg";
                    public const string sfxs6902052_ogg = "vehicleworld/audio/sound/map/sfxs6902052.ogg";
                    public const string sfxs6902053_ogg = "vehicleworld/audio/sound/map/sfxs6902053.ogg";
                    public const string sfxs6902054_ogg = "vehicleworld/audio/sound/map/sfxs6902054.ogg";
                    public const string sfxs6902055_ogg = "vehicleworld/audio/sound/map/sfxs6902055.ogg";
                    public const string sfxs6902056_ogg = "vehicleworld/audio/sound/map/sfxs6902056.ogg";
                    public const string sfxs6902057_ogg = "vehicleworld/audio/sound/map/sfxs6902057.ogg";
                    /// <summary>
                    /// Every path is lowercase, uses forward slashes, has no leading slash and
                    /// includes the extension. A loader that compares names exactly will not find a
                    /// file whose case or separator differs from these strings.
                    /// </summary>
                    public const string sfxs6902058_ogg = "vehicleworld/audio/sound/map/sfxs6902058.ogg";
                    public const string sfxs6902059_ogg = "vehicleworld/audio/sound/map/sfxs6902059.ogg";
                    public const string sfxs6902060_ogg = "vehicleworld/audio/sound/map/sfxs6902060.ogg";
                    public const string sfxs6902061_ogg = "vehicleworld/audio/sound/map/sfxs6902061.ogg";
                    public const string sfxs6902062_ogg = "vehicleworld/audio/sound/map/sfxs6902062.ogg";
                    public const string sfxs6902063_ogg = "vehicleworld/audio/sound/map/sfxs6902063.ogg";
                    public const string sfxs6902064_ogg = "vehicleworld/audio/sound/map/sfxs6902064.ogg";
                    public const string sfxs6902065_ogg = "vehicleworld/audio/sound/map/sfxs6902065.ogg";
                    public const string sfxs6902066_ogg = "vehicleworld/audio/sound/map/sfxs6902066.ogg";
                    public const string sfxs6902067_ogg = "vehicleworld/audio/sound/map/sfxs6902067.ogg";
                    public const string sfxs6902068_ogg = "vehicleworld/audio/sound/map/sfxs6902068.ogg";
                    public const string sfxs6902069_ogg = "vehicleworld/audio/sound/map/sfxs6902069.ogg";
                    public const string sfxs6902070_ogg = "vehicleworld/audio/sound/map/sfxs6902070.ogg";
                    public const string sfxs6902071_ogg = "vehicleworld/audio/sound/map/sfxs6902071.ogg";
                    public const string sfxs6902072_ogg = "vehicleworld/audio/sound/map/sfxs6902072.ogg";
                    public const string sfxs6902073_ogg = "vehicleworld/audio/sound/map/sfxs6902073.ogg";
                    public const string sfxs6902074_ogg = "vehicleworld/audio/sound/map/sfxs6902074.ogg";
                    public const string sfxs6902075_ogg = "vehicleworld/audio/sound/map/sfxs6902075.ogg";
                    public const string sfxs6902076_ogg = "vehicleworld/audio/sound/map/sfxs6902076.ogg";
                    public const string sfxs6902077_ogg = "vehicleworld/audio/sound/map/sfxs6902077.ogg";
                    public const string sfxs6902078_ogg = "vehicleworld/audio/sound/map/sfxs6902078.ogg";
                    public const string sfxs6902079_ogg = "vehicleworld/audio/sound/map/sfxs6902079.ogg";
                    public const string sfxs6902080_ogg = "vehicleworld/audio/sound/map/sfxs6902080.ogg";
                    public const string sfxs6902081_ogg = "vehicleworld/audio/sound/map/sfxs6902081.ogg";
                    public const string sfxs6902082_ogg = "vehicleworld/audio/sound/map/sfxs6902082.ogg";
                    public const string sfxs6902083_ogg = "vehicleworld/audio/sound/map/sfxs6902083.ogg";
                    public const string sfxs6902084_ogg = "vehicleworld/audio/sound/map/sfxs6902084.ogg";
                    public const string sfxs6902085_ogg = "vehicleworld/audio/sound/map/sfxs6902085.ogg";
                    public const string sfxs6902086_ogg = "vehicleworld/audio/sound/map/sfxs6902086.ogg";
                    public const string sfxs6902087_ogg = "vehicleworld/audio/sound/map/sfxs6902087.ogg";
                    public const string sfxs6902088_ogg = "vehicleworld/audio/sound/map/sfxs6902088.ogg";
                    public const string sfxs6902089_ogg = "vehicleworld/audio/sound/map/sfxs6902089.ogg";
                    public const string sfxs6902090_ogg = "vehicleworld/audio/sound/map/sfxs6902090.ogg";
                    public const string sfxs6902091_ogg = "vehicleworld/audio/sound/map/sfxs6902091.ogg";
                    public const string sfxs6902092_ogg = "vehicleworld/audio/sound/map/sfxs6902092.ogg";
                    public const string sfxs6902093_ogg = "vehicleworld/audio/sound/map/sfxs6902093.ogg";
                    public const string sfxs6902094_ogg = "vehicleworld/audio/sound/map/sfxs6902094.ogg";
                    public const string sfxs6902095_ogg = "vehicleworld/audio/sound/map/sfxs6902095.ogg";
                    public const string sfxs6902096_ogg = "vehicleworld/audio/sound/map/sfxs6902096.ogg";
                    public const string sfxs6902097_ogg = "vehicleworld/audio/sound/map/sfxs6902097.ogg";
                    public const string sfxs6902098_ogg = "vehicleworld/audio/sound/map/sfxs6902098.ogg";
                    /// <summary>
                    /// This is the only 6903xxx entry in map, and its number comes right after the
                    /// last diy entry, sfxs6903056. Yet it sits in the map folder, so a file number
                    /// alone does not tell which folder holds a file; callers need the full path.
                    /// </summary>
                    public const string sfxs6903057_ogg = "vehicleworld/audio/sound/map/sfxs6903057.ogg";
                }
            }
        }
    }
}
