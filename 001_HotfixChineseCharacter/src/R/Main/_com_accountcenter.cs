// ------------------------------------------------------------------------------
//
// 此代码由工具生成，任何更改将在重新生成时丢失
//
// ------------------------------------------------------------------------------
namespace Hotfix.ChineseCharacter.R.Main
{
    /// <summary>
    /// _com_accountcenter
    /// </summary>
    public static class _com_accountcenter
    {
        /// <summary>
        /// prefab
        /// </summary>
        public static class prefab
        {
            /// <summary>
            /// _com#accountcenter/prefab/accountview.prefab
            /// </summary>
            public const string accountview_prefab = "_com#accountcenter/prefab/accountview.prefab";

            /// <summary>
            /// _com#accountcenter/prefab/clearbabyinfo.prefab
            /// </summary>
            public const string clearbabyinfo_prefab = "_com#accountcenter/prefab/clearbabyinfo.prefab";

            /// <summary>
            /// _com#accountcenter/prefab/durationset.prefab
            /// </summary>
            public const string durationset_prefab = "_com#accountcenter/prefab/durationset.prefab";

            /// <summary>
            /// _com#accountcenter/prefab/getbabyinfo.prefab
            /// </summary>
            public const string getbabyinfo_prefab = "_com#accountcenter/prefab/getbabyinfo.prefab";

            /// <summary>
            /// _com#accountcenter/prefab/hldaynighttimeset.prefab
            /// </summary>
            public const string hldaynighttimeset_prefab = "_com#accountcenter/prefab/hldaynighttimeset.prefab";

            /// <summary>
            /// _com#accountcenter/prefab/informationeditingpop.prefab
            /// </summary>
            public const string informationeditingpop_prefab = "_com#accountcenter/prefab/informationeditingpop.prefab";

            /// <summary>
            /// _com#accountcenter/prefab/nightsetting.prefab
            /// </summary>
            public const string nightsetting_prefab = "_com#accountcenter/prefab/nightsetting.prefab";

            /// <summary>
            /// _com#accountcenter/prefab/noresourceview.prefab
            /// </summary>
            public const string noresourceview_prefab = "_com#accountcenter/prefab/noresourceview.prefab";

            /// <summary>
            /// _com#accountcenter/prefab/ui_wnd_accountmanager.prefab
            /// </summary>
            public const string ui_wnd_accountmanager_prefab = "_com#accountcenter/prefab/ui_wnd_accountmanager.prefab";

            /// <summary>
            /// _com#accountcenter/prefab/ui_wnd_deletebabydata.prefab
            /// </summary>
            public const string ui_wnd_deletebabydata_prefab = "_com#accountcenter/prefab/ui_wnd_deletebabydata.prefab";

            /// <summary>
            /// _com#accountcenter/prefab/ui_wnd_enablefullmode.prefab
            /// </summary>
            public const string ui_wnd_enablefullmode_prefab = "_com#accountcenter/prefab/ui_wnd_enablefullmode.prefab";

            /// <summary>
            /// _com#accountcenter/prefab/ui_wnd_headselect.prefab
            /// </summary>
            public const string ui_wnd_headselect_prefab = "_com#accountcenter/prefab/ui_wnd_headselect.prefab";

            /// <summary>
            /// _com#accountcenter/prefab/ui_wnd_parentcenter.prefab
            /// </summary>
            public const string ui_wnd_parentcenter_prefab = "_com#accountcenter/prefab/ui_wnd_parentcenter.prefab";

            /// <summary>
            /// _com#accountcenter/prefab/ui_wnd_privacycenter.prefab
            /// </summary>
            public const string ui_wnd_privacycenter_prefab = "_com#accountcenter/prefab/ui_wnd_privacycenter.prefab";
            
            /// <summary>
            /// Repeats the fourteen top-level prefab paths above as literal strings, ordered by
            /// ordinal comparison of the path, for code that must walk them all rather than name
            /// one. The entries are separate literals, not references to the constants, so adding,
            /// renaming or removing a prefab means editing both the constant and this array. Paths
            /// in the account subfolder live in account.all and are not included here, so covering
            /// every prefab of this folder takes both arrays. An index into this array shifts
            /// whenever a path is inserted before it, so an index is not a stable key.
            /// </summary>
            public static readonly string[] all = new string[]
            {
                "_com#accountcenter/prefab/accountview.prefab",
                "_com#accountcenter/prefab/clearbabyinfo.prefab",
                "_com#accountcenter/prefab/durationset.prefab",
                "_com#accountcenter/prefab/getbabyinfo.prefab",
                "_com#accountcenter/prefab/hldaynighttimeset.prefab",
                "_com#accountcenter/prefab/informationeditingpop.prefab",
                "_com#accountcenter/prefab/nightsetting.prefab",
                "_com#accountcenter/prefab/noresourceview.prefab",
                "_com#accountcenter/prefab/ui_wnd_accountmanager.prefab",
                "_com#accountcenter/prefab/ui_wnd_deletebabydata.prefab",
                "_com#accountcenter/prefab/ui_wnd_enablefullmode.prefab",
                "_com#accountcenter/prefab/ui_wnd_headselect.prefab",
                "_com#accountcenter/prefab/ui_wnd_parentcenter.prefab",
                "_com#accountcenter/prefab/ui_wnd_privacycenter.prefab"
            };

            /// <summary>
            /// account
            /// </summary>
            public static class account
            {
                /// <summary>
                /// _com#accountcenter/prefab/account/bindbase.prefab
                /// </summary>
                public const string bindbase_prefab = "_com#accountcenter/prefab/account/bindbase.prefab";

                /// <summary>
                /// _com#accountcenter/prefab/account/honorbind.prefab
                /// </summary>
                public const string honorbind_prefab = "_com#accountcenter/prefab/account/honorbind.prefab";

                /// <summary>
                /// _com#accountcenter/prefab/account/huaweibind.prefab
                /// </summary>
                public const string huaweibind_prefab = "_com#accountcenter/prefab/account/huaweibind.prefab";

                /// <summary>
                /// _com#accountcenter/prefab/account/lenovobind.prefab
                /// </summary>
                public const string lenovobind_prefab = "_com#accountcenter/prefab/account/lenovobind.prefab";

                /// <summary>
                /// _com#accountcenter/prefab/account/privacyitem.prefab
                /// </summary>
                public const string privacyitem_prefab = "_com#accountcenter/prefab/account/privacyitem.prefab";

                /// <summary>
                /// _com#accountcenter/prefab/account/xiaomibind.prefab
                /// </summary>
                public const string xiaomibind_prefab = "_com#accountcenter/prefab/account/xiaomibind.prefab";
                
                /// <summary>
                /// Lists the six account-subfolder prefab paths, bindbase through xiaomibind, in
                /// the same ordinal order and literal form as the constants beside it. This array
                /// is distinct from prefab.all even though both are named all. Code outside this
                /// nested class must write prefab.account.all to reach it, and a bare all resolves
                /// to the nearest enclosing class that declares one. Each string must keep exactly
                /// the same prefix, subfolder and file name as its constant; a path typed
                /// differently here would point at another asset than the constant of the same
                /// name.
                /// </summary>
                public static readonly string[] all = new string[]
                {
                    "_com#accountcenter/prefab/account/bindbase.prefab",
                    "_com#accountcenter/prefab/account/honorbind.prefab",
                    "_com#accountcenter/prefab/account/huaweibind.prefab",
                    "_com#accountcenter/prefab/account/lenovobind.prefab",
                    "_com#accountcenter/prefab/account/privacyitem.prefab",
                    "_com#accountcenter/prefab/account/xiaomibind.prefab"
                };
            }
        }

        /// <summary>
        /// ui
        /// </summary>
        public static class ui
        {
            /// <summary>
            /// vip
            /// </summary>
            public static class vip
            {
                /// <summary>
                /// _com#accountcenter/ui/vip/svip-gray.png
                /// </summary>
                public const string svip_gray_png = "_com#accountcenter/ui/vip/svip-gray.png";

                /// <summary>
                /// _com#accountcenter/ui/vip/svip.png
                /// </summary>
                public const string svip_png = "_com#accountcenter/ui/vip/svip.png";

                /// <summary>
                /// _com#accountcenter/ui/vip/汉字vip-gray.png
                /// </summary>
                public const string _han_zivip_gray_png = "_com#accountcenter/ui/vip/汉字vip-gray.png";

                /// <summary>
                /// _com#accountcenter/ui/vip/汉字vip.png
                /// </summary>
                public const string _han_zivip_png = "_com#accountcenter/ui/vip/汉字vip.png";
                
                /// <summary>
                /// Collects the four vip image paths, ordered by ordinal comparison of the full
                /// path. That is why svip-gray.png comes before svip.png: the '-' character (0x2D)
                /// is lower than '.' (0x2E). The entries that begin with Chinese characters come
                /// last because those code points are above every ASCII letter. As a result, each
                /// gray image sits just before its colored counterpart only because of this
                /// ordering. As with the other arrays, the literals duplicate the constants and
                /// must be kept in step with them.
                /// </summary>
                public static readonly string[] all = new string[]
                {
                    "_com#accountcenter/ui/vip/svip-gray.png",
                    "_com#accountcenter/ui/vip/svip.png",
                    "_com#accountcenter/ui/vip/汉字vip-gray.png",
                    "_com#accountcenter/ui/vip/汉字vip.png"
                };
            }
        }
    }
}
