using UnityEngine;

namespace Hotfix.ChineseCharacter.R.Main.ConnectingCourses
{
    /// <summary>
    /// 场景: `Main/Main3D/ConnectingCourses/connectingcoursespoetry.seg/connectingcoursespoetry.unity`
    /// 所在Yoo Asset地址: `main/connectingcoursespoetry_seg`
    /// 资源总数: `4`
    /// </summary>
    public static class connectingcoursespoetry_seg
    {
        /// <summary>
        /// 场景路径: `Main/Main3D/ConnectingCourses/connectingcoursespoetry.seg/connectingcoursespoetry.unity`
        /// </summary>
        public const string connectingcoursespoetry_unity = "connectingcoursespoetry.seg/connectingcoursespoetry.unity";
        /// <summary>
        /// 路径: `Main/Main3D/ConnectingCourses/connectingcoursespoetry.seg/video`
        /// </summary>
        public static class video
        {
            /// <summary>
            /// 资源路径: `connectingcoursespoetry.seg/video/咏鹅.mp4`
            /// </summary>
            public const string _yong_e_mp4 = "connectingcoursespoetry.seg/video/咏鹅.mp4";
            /// <summary>
            /// 资源路径: `connectingcoursespoetry.seg/video/悯农.mp4`
            /// </summary>
            public const string _min_nong_mp4 = "connectingcoursespoetry.seg/video/悯农.mp4";
            /// <summary>
            /// 资源路径: `connectingcoursespoetry.seg/video/画.mp4`
            /// </summary>
            public const string _hua_mp4 = "connectingcoursespoetry.seg/video/画.mp4";
            /// <summary>
            /// 集合: `咏鹅.mp4`, `悯农.mp4`, `画.mp4`
            /// </summary>
            public static readonly string[] all = new string[]{_yong_e_mp4, _min_nong_mp4, _hua_mp4};
        }
        /// <summary>
        /// 路径: `Main/Main3D/ConnectingCourses/connectingcoursespoetry.seg/audio`
        /// </summary>
        public static class audio
        {
            /// <summary>
            /// 路径: `Main/Main3D/ConnectingCourses/connectingcoursespoetry.seg/audio/voice`
            /// </summary>
            public static class voice
            {
                /// <summary>
                /// 资源路径: `connectingcoursespoetry.seg/audio/voice/vyxxj01006.ogg`
                /// </summary>
                public const string vyxxj01006_ogg = "connectingcoursespoetry.seg/audio/voice/vyxxj01006.ogg";
            }
        }
    }
}
