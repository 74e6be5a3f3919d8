namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// 资源路径
    /// </summary>
    public static class ResPath
    {
        /// <summary>
        /// The key of an asset in the hot-fix bundles: the asset's own key, which the resource
        /// manager resolves to its segment.
        /// </summary>
        public static string HotfixAssetBundle(string path)
        {
            return path;
        }

        /// <summary>
        /// 互动0x767e（第9课 小狗灯泡）
        /// </summary>
        public static class 互动0x767e
        {
            /// <summary>
            /// The dog bulb's lit texture, then its unlit one.
            /// </summary>
            public static readonly string[] BulbTexture =
            {
                "z_0x767e.seg/texture/新汉字-新字教学-第9课角色-小狗灯泡01.png",
                "z_0x767e.seg/texture/新汉字-新字教学-第9课角色-小狗灯泡02.png",
            };
        }
    }
}
