/*
 * Holds a fixed table of screen descriptions, one shared UIProfile per screen, which other code
 * reads when it needs to know how to show that screen. Each entry is built with an object
 * initializer that sets the same six things: a schema value, a lowercase prefab asset path, the
 * view class given with typeof, a mask type, whether the Android back key may act on it, and
 * IsClosePopView. The values differ only in a few places. Schema takes the values Full, Normal,
 * Guide, Popup, Toast or Menu; uiMaskType is mostly None, with OnlyShow or TouchCloseAlpha on some
 * windows; CanAndroidBack is true on a few windows, such as WndVerification, WndDownloadVc and
 * WndMessageTip. There is no lookup method, so callers pick a profile by naming its field.
 */
using UnityEngine;
using XPI;

namespace Hotfix.ChineseCharacter.Main
{
    /// <summary>
    /// Every member is a public static field that is not readonly, so each one holds a single
    /// UIProfile instance shared by all readers. The C# rules for static classes set all of them up
    /// the first time any member of UIs is used, running the field initializers in the order they
    /// are written. Any code can reassign a field or change a property on the shared instance, and
    /// that change is then seen by every later reader. The typeof in each entry ties the table to
    /// its view class at compile time, so renaming or removing a view class breaks this file until
    /// its entry is updated.
    /// </summary>
    public static class UIs
    {
        /// <summary>
        /// 开机动画窗口
        /// </summary>
        public static UIProfile FrmWelcome = new UIProfile()
        {
            schema = UISchema.Full,
            assetName = "welcome/prefab/ui_frm_welcome.prefab",
            viewClass = typeof(UI_Frm_WelcomeView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// 主页面-FrmStoryMap-FrmStoryMap
        /// </summary>
        public static UIProfile FrmStoryMap = new UIProfile()
        {
            schema = UISchema.Full,
            assetName = "_com#storymap/prefab/ui/ui_frm_storymap.prefab",
            viewClass = typeof(StoryMap.UI_Frm_StoryMapView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// 课程信息-WndLessonInfo-WndLessonInfo
        /// </summary>
        public static UIProfile WndLessonInfo = new UIProfile()
        {
            schema = UISchema.Normal,
            assetName = "_com#storymap/prefab/ui/ui_wnd_lessoninfo.prefab",
            viewClass = typeof(StoryMap.UI_Wnd_LessonInfoView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// 登录界面
        /// </summary>
        public static UIProfile WndLogin = new UIProfile()
        {
            schema = UISchema.Guide,
            assetName = "_com/prefab/ui_wnd_login.prefab",
            viewClass = typeof(UI_Wnd_LoginView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// ui_Wnd_VipWindow
        /// </summary>
        public static UIProfile WndVipWindow = new UIProfile()
        {
            schema = UISchema.Popup,
            assetName = "comaddition.seg/prefab/ui_wnd_vipwindow.prefab",
            viewClass = typeof(UI_Wnd_VipWindowView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// 课程计划信息-WndCoursePlan
        /// </summary>
        public static UIProfile WndCoursePlan = new UIProfile()
        {
            schema = UISchema.Normal,
            assetName = "storymapuiaddition.seg/prefab/ui_wnd_courseplan.prefab",
            viewClass = typeof(StoryMap.UI_Wnd_CoursePlanView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// 视频播放界面-片头-FrmVideoSkip
        /// </summary>
        public static UIProfile FrmVideoSkip = new UIProfile()
        {
            schema = UISchema.Full,
            assetName = "startvideo.seg/prefab/ui_frm_videoskip.prefab",
            viewClass = typeof(UI_Frm_VideoSkipView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// 选择baby界面
        /// </summary>
        public static UIProfile WndChooseBaby = new UIProfile()
        {
            schema = UISchema.Toast,
            assetName = "_com/prefab/ui_wnd_choosebaby.prefab",
            viewClass = typeof(UI_Wnd_ChooseBabyView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// 汉字表
        /// </summary>
        public static UIProfile FrmWtTablePage = new UIProfile()
        {
            schema = UISchema.Normal,
            assetName = "wordtable.seg/prefab/ui_frm_wttablepage.prefab",
            viewClass = typeof(WordTable.UI_Frm_WtTablePageView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// 练字表背景
        /// </summary>
        public static UIProfile FrmWtBg = new UIProfile()
        {
            schema = UISchema.Full,
            assetName = "wordtable.seg/prefab/ui_frm_wtbg.prefab",
            viewClass = typeof(WordTable.UI_Frm_WtBgView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// 专属练字表
        /// </summary>
        public static UIProfile FrmWtExclusivePage = new UIProfile()
        {
            schema = UISchema.Normal,
            assetName = "wordtable.seg/prefab/ui_frm_wtexclusivepage.prefab",
            viewClass = typeof(WordTable.UI_Frm_WtExclusivePageView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// 汉字表
        /// </summary>
        public static UIProfile WndWtStudyPage = new UIProfile()
        {
            schema = UISchema.Normal,
            assetName = "studywindow.seg/prefab/ui_wnd_wtstudypage.prefab",
            viewClass = typeof(StudyWindow.UI_Wnd_WtStudyPageView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// 插班综合表
        /// </summary>
        public static UIProfile FrmSkipTablePage = new UIProfile()
        {
            schema = UISchema.Normal,
            assetName = "skiptable.seg/prefab/ui_frm_skiptablepage.prefab",
            viewClass = typeof(SkipTable.UI_Frm_SkipTablePageView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// 射箭-FrmArchery
        /// </summary>
        public static UIProfile FrmArchery = new UIProfile()
        {
            schema = UISchema.Full,
            assetName = "spritetrainarchery.seg/prefab/ui_frm_archery.prefab",
            viewClass = typeof(SpriteTrain.UI_Frm_ArcheryView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// 捉迷藏-FrmHideSeek
        /// </summary>
        public static UIProfile FrmHideSeek = new UIProfile()
        {
            schema = UISchema.Full,
            assetName = "spritetrainhideseek.seg/prefab/ui_frm_hideseek.prefab",
            viewClass = typeof(SpriteTrain.UI_Frm_HideSeekView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// 稻草人靶-FrmScarecrowHit
        /// </summary>
        public static UIProfile FrmScarecrowHit = new UIProfile()
        {
            schema = UISchema.Full,
            assetName = "spritetrainscarecrowhit.seg/prefab/ui_frm_scarecrowhit.prefab",
            viewClass = typeof(SpriteTrain.UI_Frm_ScarecrowHitView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// 烤鸡-FrmRoastChicken
        /// </summary>
        public static UIProfile FrmRoastChicken = new UIProfile()
        {
            schema = UISchema.Full,
            assetName = "spritetrainroastchicken.seg/prefab/ui_frm_roastchicken.prefab",
            viewClass = typeof(SpriteTrain.UI_Frm_RoastChickenView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// 摇摇琴-FrmZither
        /// </summary>
        public static UIProfile FrmZither = new UIProfile()
        {
            schema = UISchema.Full,
            assetName = "spritetrainzither.seg/prefab/ui_frm_zither.prefab",
            viewClass = typeof(SpriteTrain.UI_Frm_ZitherView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// 开箱子-FrmOpenGit
        /// </summary>
        public static UIProfile FrmOpenGit = new UIProfile()
        {
            schema = UISchema.Full,
            assetName = "spritetrainopengit.seg/prefab/ui_frm_opengit.prefab",
            viewClass = typeof(SpriteTrain.UI_Frm_OpenGitView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// 开门-FrmOpenDoor
        /// </summary>
        public static UIProfile FrmOpenDoor = new UIProfile()
        {
            schema = UISchema.Full,
            assetName = "spritetrainopendoor.seg/prefab/ui_frm_opendoor.prefab",
            viewClass = typeof(SpriteTrain.UI_Frm_OpenDoorView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// 挖宝-FrmDigTreasures
        /// </summary>
        public static UIProfile FrmDigTreasures = new UIProfile()
        {
            schema = UISchema.Full,
            assetName = "spritetraindigtreasures.seg/prefab/ui_frm_digtreasures.prefab",
            viewClass = typeof(SpriteTrain.UI_Frm_DigTreasuresView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// 钓鱼-FrmCatchFish
        /// </summary>
        public static UIProfile FrmCatchFish = new UIProfile()
        {
            schema = UISchema.Full,
            assetName = "spritetraincatchfish.seg/prefab/ui_frm_catchfish.prefab",
            viewClass = typeof(SpriteTrain.UI_Frm_CatchFishView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// 点灯笼-FrmLightLantern
        /// </summary>
        public static UIProfile FrmLightLantern = new UIProfile()
        {
            schema = UISchema.Full,
            assetName = "spritetrainlightlantern.seg/prefab/ui_frm_lightlantern.prefab",
            viewClass = typeof(SpriteTrain.UI_Frm_LightLanternView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// 踢球-FrmKickTheBall
        /// </summary>
        public static UIProfile FrmKickTheBall = new UIProfile()
        {
            schema = UISchema.Full,
            assetName = "spritetrainkicktheball.seg/prefab/ui_frm_kicktheball.prefab",
            viewClass = typeof(SpriteTrain.UI_Frm_KickTheBallView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// 补墙-FrmRepairWall
        /// </summary>
        public static UIProfile FrmRepairWall = new UIProfile()
        {
            schema = UISchema.Full,
            assetName = "spritetrainrepairwall.seg/prefab/ui_frm_repairwall.prefab",
            viewClass = typeof(SpriteTrain.UI_Frm_RepairWallView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// 过桥-FrmBridgeCrossing
        /// </summary>
        public static UIProfile FrmBridgeCrossing = new UIProfile()
        {
            schema = UISchema.Full,
            assetName = "spritetrainbridgecrossing.seg/prefab/ui_frm_bridgecrossing.prefab",
            viewClass = typeof(SpriteTrain.UI_Frm_BridgeCrossingView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// 串水果-FrmFruitString
        /// </summary>
        public static UIProfile FrmFruitString = new UIProfile()
        {
            schema = UISchema.Full,
            assetName = "spritetrainfruitstring.seg/prefab/ui_frm_fruitstring.prefab",
            viewClass = typeof(SpriteTrain.UI_Frm_FruitStringView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// 变事物-FrmGenerateThing
        /// </summary>
        public static UIProfile FrmGenerateThing = new UIProfile()
        {
            schema = UISchema.Full,
            assetName = "spritetraingeneratething.seg/prefab/ui_frm_generatething.prefab",
            viewClass = typeof(SpriteTrain.UI_Frm_GenerateThingView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// 开锁-FrmUnlocking
        /// </summary>
        public static UIProfile FrmUnlocking = new UIProfile()
        {
            schema = UISchema.Full,
            assetName = "spritetrainunlocking.seg/prefab/ui_frm_unlocking.prefab",
            viewClass = typeof(SpriteTrain.UI_Frm_UnlockingView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// 气球-FrmBalloonHit
        /// </summary>
        public static UIProfile FrmBalloonHit = new UIProfile()
        {
            schema = UISchema.Full,
            assetName = "spritetrainballoonhit.seg/prefab/ui_frm_balloonhit.prefab",
            viewClass = typeof(SpriteTrain.UI_Frm_BalloonHitView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// 爬树-FrmClimbTree
        /// </summary>
        public static UIProfile FrmClimbTree = new UIProfile()
        {
            schema = UISchema.Full,
            assetName = "spritetrainclimbtree.seg/prefab/ui_frm_climbtree.prefab",
            viewClass = typeof(SpriteTrain.UI_Frm_ClimbTreeView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// 打鼓-FrmPlayDrum
        /// </summary>
        public static UIProfile FrmPlayDrum = new UIProfile()
        {
            schema = UISchema.Full,
            assetName = "spritetrainplaydrum.seg/prefab/ui_frm_playdrum.prefab",
            viewClass = typeof(SpriteTrain.UI_Frm_PlayDrumView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// 采摘-FrmPickFruit
        /// </summary>
        public static UIProfile FrmPickFruit = new UIProfile()
        {
            schema = UISchema.Full,
            assetName = "spritetrainpickfruit.seg/prefab/ui_frm_pickfruit.prefab",
            viewClass = typeof(SpriteTrain.UI_Frm_PickFruitView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// 踩云-FrmJumpCloud
        /// </summary>
        public static UIProfile FrmJumpCloud = new UIProfile()
        {
            schema = UISchema.Full,
            assetName = "spritetrainjumpcloud.seg/prefab/ui_frm_jumpcloud.prefab",
            viewClass = typeof(SpriteTrain.UI_Frm_JumpCloudView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// 过河-FrmRiverCrossing
        /// </summary>
        public static UIProfile FrmRiverCrossing = new UIProfile()
        {
            schema = UISchema.Full,
            assetName = "spritetrainrivercrossing.seg/prefab/ui_frm_rivercrossing.prefab",
            viewClass = typeof(SpriteTrain.UI_Frm_RiverCrossingView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// 花海头部
        /// </summary>
        public static UIProfile FrmHlFlowerTitle = new UIProfile()
        {
            schema = UISchema.Normal,
            assetName = "homeland.seg/prefab/ui_frm_hlflowertitle.prefab",
            viewClass = typeof(Homeland.UI_Frm_HlFlowerTitleView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// 陆地菜单
        /// </summary>
        public static UIProfile FrmHlLandMenuContainer = new UIProfile()
        {
            schema = UISchema.Normal,
            assetName = "homelandmainland.seg/prefab/ui_frm_hllandmenucontainer.prefab",
            viewClass = typeof(Homeland.UI_Frm_HlLandMenuContainerView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// 陆地精灵图鉴
        /// </summary>
        public static UIProfile FrmHlLandSpriteAtlas = new UIProfile()
        {
            schema = UISchema.Normal,
            assetName = "homelandspeiteatlas.seg/prefab/ui_frm_hllandspriteatlas.prefab",
            viewClass = typeof(Homeland.UI_Frm_HlLandSpriteAtlasView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// 关卡内容-剧情boss剧情结局提前播放
        /// </summary>
        public static UIProfile WndStoryMapDisplayBoss = new UIProfile()
        {
            schema = UISchema.Normal,
            assetName = "storymapboss.seg/prefab/ui_wnd_storymapdisplayboss.prefab",
            viewClass = typeof(StoryMap.UI_Wnd_StoryMapDisplayBossView),
            uiMaskType = UIMaskType.TouchCloseAlpha,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// ui_frm_hllandunlocktool
        /// </summary>
        public static UIProfile FrmHlLandUnlockTool = new UIProfile()
        {
            schema = UISchema.Guide,
            assetName = "homelandmainland.seg/prefab/ui_frm_hllandunlocktool.prefab",
            viewClass = typeof(Homeland.UI_Frm_HlLandUnlockToolView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// 挑战塔-FrmChallengeTower
        /// </summary>
        public static UIProfile FrmChallengeTower = new UIProfile()
        {
            schema = UISchema.Normal,
            assetName = "homelandchallengetower.seg/prefab/ui_frm_challengetower.prefab",
            viewClass = typeof(Homeland.UI_Frm_ChallengeTowerView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// 引导Wnd
        /// </summary>
        public static UIProfile WndGuide = new UIProfile()
        {
            schema = UISchema.Guide,
            assetName = "_com/prefab/ui_wnd_guide.prefab",
            viewClass = typeof(UI_Wnd_GuideView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// 家长中心
        /// </summary>
        public static UIProfile WndParentCenter = new UIProfile()
        {
            schema = UISchema.Normal,
            assetName = "_com#accountcenter/prefab/ui_wnd_parentcenter.prefab",
            viewClass = typeof(UI_Wnd_ParentCenterView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// 二级密码校验
        /// </summary>
        public static UIProfile WndVerification = new UIProfile()
        {
            schema = UISchema.Toast,
            assetName = "_com/prefab/ui_wnd_verification.prefab",
            viewClass = typeof(UI_Wnd_VerificationView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = true,
            IsClosePopView = false,
        };

        /// <summary>
        /// 缓存提示下载Wnd
        /// </summary>
        public static UIProfile WndDownloadVc = new UIProfile()
        {
            schema = UISchema.Guide,
            assetName = "_com/prefab/ui_wnd_downloadvc.prefab",
            viewClass = typeof(UI_Wnd_DownloadVcView),
            uiMaskType = UIMaskType.OnlyShow,
            CanAndroidBack = true,
            IsClosePopView = false,
        };

        /// <summary>
        /// 开学礼
        /// </summary>
        public static UIProfile FrmOpenGift = new UIProfile()
        {
            schema = UISchema.Menu,
            assetName = "opengiftcommon.seg/prefab/ui_frm_opengift.prefab",
            viewClass = typeof(OpenGift.UI_Frm_OpenGiftView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// 家主菜单
        /// </summary>
        public static UIProfile FrmHlLHouseUiContainer = new UIProfile()
        {
            schema = UISchema.Normal,
            assetName = "homelandspritehouse.seg/prefab/ui_frm_hllhouseuicontainer.prefab",
            viewClass = typeof(Homeland.UI_Frm_HlLHouseUiContainerView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// 超市菜单
        /// </summary>
        public static UIProfile FrmHlSuperMarketUiContainer = new UIProfile()
        {
            schema = UISchema.Normal,
            assetName = "homelandsupermarket.seg/prefab/ui_frm_hlsupermarketuicontainer.prefab",
            viewClass = typeof(Homeland.UI_Frm_HlSuperMarketUIContainerView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// 地图下载
        /// </summary>
        public static UIProfile FrmMapDownload = new UIProfile()
        {
            schema = UISchema.Guide,
            assetName = "comaddition.seg/prefab/ui_frm_mapdownload.prefab",
            viewClass = typeof(UI_Frm_MapDownloadView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// 血条显示
        /// </summary>
        public static UIProfile WndBossHpBar = new UIProfile()
        {
            schema = UISchema.Normal,
            assetName = "storycombatbase.seg/prefab/ui_wnd_bosshpbar.prefab",
            viewClass = typeof(StoryCombat.UI_Wnd_BossHpBarView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// 对话显示-搭桥传送用的
        /// </summary>
        public static UIProfile WndBBThinkBox = new UIProfile()
        {
            schema = UISchema.Normal,
            assetName = "opengiftbuildbridge.seg/prefab/ui_wnd_bbthinkbox.prefab",
            viewClass = typeof(OpenGift.UI_Wnd_BBThinkBoxView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// 关卡被锁警告
        /// </summary>
        public static UIProfile WndCheckpointLocked = new UIProfile()
        {
            schema = UISchema.Normal,
            assetName = "storymapuiaddition.seg/prefab/ui_wnd_checkpointlocked.prefab",
            viewClass = typeof(StoryMap.UI_Wnd_CheckpointLockedView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// 测试结果跳转页-WndTestingReport
        /// </summary>
        public static UIProfile WndTestingReport = new UIProfile()
        {
            schema = UISchema.Normal,
            assetName = "storymapuiaddition.seg/prefab/ui_wnd_testingreport.prefab",
            viewClass = typeof(StoryMap.UI_Wnd_TestingReportView),
            uiMaskType = UIMaskType.OnlyShow,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// 学习测试跳转界面-学习测试
        /// </summary>
        public static UIProfile WndLearningTesting = new UIProfile()
        {
            schema = UISchema.Normal,
            assetName = "storymapuiaddition.seg/prefab/ui_wnd_learningtesting.prefab",
            viewClass = typeof(StoryMap.UI_Wnd_LearningTestingView),
            uiMaskType = UIMaskType.OnlyShow,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// 决战小怪
        /// </summary>
        public static UIProfile WndFinalFightEnemy = new UIProfile()
        {
            schema = UISchema.Normal,
            assetName = "finalfight.seg/prefab/ui_wnd_finalfightenemy.prefab",
            viewClass = typeof(FinalFight.UI_Wnd_FinalFightEnemyView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// 决战小怪背后小兵
        /// </summary>
        public static UIProfile WndFinalFightSoldier = new UIProfile()
        {
            schema = UISchema.Normal,
            assetName = "finalfight.seg/prefab/ui_wnd_finalfightsoldier.prefab",
            viewClass = typeof(FinalFight.UI_Wnd_FinalFightSoldierView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// ui_wnd_sceraser
        /// </summary>
        public static UIProfile WndSCEraser = new UIProfile()
        {
            schema = UISchema.Normal,
            assetName = "opengiftsplicecard.seg/prefab/ui_wnd_sceraser.prefab",
            viewClass = typeof(OpenGift.UI_Wnd_SCEraserView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// 单花奖励结算
        /// </summary>
        public static UIProfile WndOneFlowerSettlement = new UIProfile()
        {
            schema = UISchema.Guide,
            assetName = "homelandcakesprite.seg/prefab/ui_wnd_oneflowersettlement.prefab",
            viewClass = typeof(UI_Wnd_OneFlowerSettlementView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// 玩家信息侧边栏
        /// </summary>
        public static UIProfile WndPlayerInfo = new UIProfile()
        {
            schema = UISchema.Normal,
            assetName = "_com/prefab/ui_wnd_playerinfo.prefab",
            viewClass = typeof(UI_Wnd_PlayerInfoView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// 用于处理下载和出入界面遮罩，升级为强弹窗了
        /// </summary>
        public static UIProfile FrmMask = new UIProfile()
        {
            schema = UISchema.Guide,
            assetName = "_com/prefab/ui_frm_mask.prefab",
            viewClass = typeof(UI_Frm_MaskView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// 人物大厅地图-WndCharacterLocation
        /// </summary>
        public static UIProfile WndCharacterLocation = new UIProfile()
        {
            schema = UISchema.Normal,
            assetName = "_com#storymap/prefab/ui/ui_wnd_characterlocation.prefab",
            viewClass = typeof(StoryMap.UI_Wnd_CharacterLocationView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// 消息提示界面
        /// </summary>
        public static UIProfile WndMessageTip = new UIProfile()
        {
            schema = UISchema.Toast,
            assetName = "_com/prefab/ui_wnd_messagetip.prefab",
            viewClass = typeof(UI_Wnd_MessageTipView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = true,
            IsClosePopView = false,
        };

        /// <summary>
        /// 跳关
        /// </summary>
        public static UIProfile FrmSkip = new UIProfile()
        {
            schema = UISchema.Normal,
            assetName = "_com/prefab/ui_frm_skip.prefab",
            viewClass = typeof(UI_Frm_SkipView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// 统一返回按钮
        /// </summary>
        public static UIProfile FrmBack = new UIProfile()
        {
            schema = UISchema.Guide,
            assetName = "_com/prefab/ui_frm_back.prefab",
            viewClass = typeof(UI_Frm_BackView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// 答题界面
        /// </summary>
        public static UIProfile WndAnswerPanel = new UIProfile()
        {
            schema = UISchema.Normal,
            assetName = "unittestingcommon.seg/prefab/ui_wnd_answerpanel.prefab",
            viewClass = typeof(UnitTesting.UI_Wnd_AnswerPanelView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// 基础测试页-FrmUnitTest
        /// </summary>
        public static UIProfile FrmUnitTest = new UIProfile()
        {
            schema = UISchema.Full,
            assetName = "unittestingcommon.seg/prefab/ui_frm_unittest.prefab",
            viewClass = typeof(UnitTesting.UI_Frm_UnitTestView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// 简单滚动提示
        /// </summary>
        public static UIProfile WndSimpleTip = new UIProfile()
        {
            schema = UISchema.Toast,
            assetName = "_com/prefab/ui_wnd_simpletip.prefab",
            viewClass = typeof(UI_Wnd_SimpleTipView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// 综合报告
        /// </summary>
        public static UIProfile WndWordTableReport = new UIProfile()
        {
            schema = UISchema.Normal,
            assetName = "spritetraincommon.seg/prefab/ui_wnd_wordtablereport.prefab",
            viewClass = typeof(SpriteTrain.UI_Wnd_WordTableReportView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// ui_wnd_renewvip
        /// </summary>
        public static UIProfile WndRenewVip = new UIProfile()
        {
            schema = UISchema.Normal,
            assetName = "storymapuiaddition.seg/prefab/ui_wnd_renewvip.prefab",
            viewClass = typeof(StoryMap.UI_Wnd_RenewVipView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// ui_wnd_vip
        /// </summary>
        public static UIProfile WndSuperVip = new UIProfile()
        {
            schema = UISchema.Normal,
            assetName = "storymapuiaddition.seg/prefab/ui_wnd_supervip.prefab",
            viewClass = typeof(StoryMap.UI_Wnd_SuperVipView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// 字母串的想象盒子
        /// </summary>
        public static UIProfile WndSkewerImagineBox = new UIProfile()
        {
            schema = UISchema.Normal,
            assetName = "unittestingskewer.seg/prefab/ui_wnd_skewerimaginebox.prefab",
            viewClass = typeof(UnitTesting.UI_Wnd_SkewerImagineBoxView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// 老数据收集面板
        /// </summary>
        public static UIProfile WndOldDataPanel = new UIProfile()
        {
            schema = UISchema.Normal,
            assetName = "storymapuiaddition.seg/prefab/ui_wnd_olddatapanel.prefab",
            viewClass = typeof(StoryMap.UI_Wnd_OldDataPanelView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// 课程微报告
        /// </summary>
        public static UIProfile WndLessonReport = new UIProfile()
        {
            schema = UISchema.Normal,
            assetName = "storymapuiaddition.seg/prefab/ui_wnd_lessonreport.prefab",
            viewClass = typeof(StoryMap.UI_Wnd_LessonReportView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// 跳过警告
        /// </summary>
        public static UIProfile WndSkipWarning = new UIProfile()
        {
            schema = UISchema.Guide,
            assetName = "_com/prefab/ui_wnd_skipwarning.prefab",
            viewClass = typeof(UI_Wnd_SkipWarningView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// 回收精灵破碎
        /// </summary>
        public static UIProfile FrmRecoverSprite = new UIProfile()
        {
            schema = UISchema.Full,
            assetName = "recoversprite.seg/prefab/ui_frm_recoversprite.prefab",
            viewClass = typeof(RecoverSprite.UI_Frm_RecoverSpriteView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// characterconsolidate整合界面
        /// </summary>
        public static UIProfile WndCharacterConsolidate = new UIProfile()
        {
            schema = UISchema.Normal,
            assetName = "characterconsolidate.seg/prefab/ui_wnd_characterconsolidate.prefab",
            viewClass = typeof(UI_Wnd_CharacterConsolidateView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// 课程标题面板-WndLessonInfoTitle
        /// </summary>
        public static UIProfile WndLessonInfoTitle = new UIProfile()
        {
            schema = UISchema.Normal,
            assetName = "_com/prefab/ui_wnd_lessoninfotitle.prefab",
            viewClass = typeof(UI_Wnd_LessonInfoTitleView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// 完成特效
        /// </summary>
        public static UIProfile WndFinishEffect = new UIProfile()
        {
            schema = UISchema.Normal,
            assetName = "unittestingskewer.seg/prefab/ui_wnd_finisheffect.prefab",
            viewClass = typeof(UnitTesting.UI_Wnd_FinishEffectView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// 屏幕mask-ui_frm_screenmask
        /// </summary>
        public static UIProfile FrmScreenMask = new UIProfile()
        {
            schema = UISchema.Full,
            assetName = "_com/prefab/ui_frm_screenmask.prefab",
            viewClass = typeof(UI_Frm_ScreenMaskView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// 离线提示面板
        /// </summary>
        public static UIProfile WndOfflineTip = new UIProfile()
        {
            schema = UISchema.Toast,
            assetName = "_com/prefab/ui_wnd_offlinetip.prefab",
            viewClass = typeof(UI_Wnd_OfflineTipView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// 战斗页提示
        /// </summary>
        public static UIProfile WndStoryCombat = new UIProfile()
        {
            schema = UISchema.Normal,
            assetName = "storycombatbase.seg/prefab/ui_wnd_storycombat.prefab",
            viewClass = typeof(StoryCombat.UI_Wnd_StoryCombatView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// 训练界面-FrmTrainAutoPage
        /// </summary>
        public static UIProfile FrmTrainAutoPage = new UIProfile()
        {
            schema = UISchema.Normal,
            assetName = "trainmodule.seg/prefab/ui_frm_trainautopage.prefab",
            viewClass = typeof(TrainModule.UI_Frm_TrainAutoPageView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// 紧贴训练模块-FrmTrainExercisePage
        /// </summary>
        public static UIProfile FrmTrainExercisePage = new UIProfile()
        {
            schema = UISchema.Normal,
            assetName = "trainmodule.seg/prefab/ui_frm_trainexercisepage.prefab",
            viewClass = typeof(TrainModule.UI_Frm_TrainExercisePageView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// 训练设置弹窗-WndTrainSettingWindow
        /// </summary>
        public static UIProfile WndTrainSettingWindow = new UIProfile()
        {
            schema = UISchema.Normal,
            assetName = "trainmodule.seg/prefab/ui_wnd_trainsettingwindow.prefab",
            viewClass = typeof(TrainModule.UI_Wnd_TrainSettingWindowView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// 紧贴训练主界面-FrmTrainMainPage
        /// </summary>
        public static UIProfile FrmTrainMainPage = new UIProfile()
        {
            schema = UISchema.Full,
            assetName = "trainmodule.seg/prefab/ui_frm_trainmainpage.prefab",
            viewClass = typeof(TrainModule.UI_Frm_TrainMainPageView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// hpbar
        /// </summary>
        public static UIProfile WndHPBar = new UIProfile()
        {
            schema = UISchema.Normal,
            assetName = "unittestingmagicpotionbase.seg/prefab/ui_wnd_hpbar.prefab",
            viewClass = typeof(UnitTesting.UI_Wnd_HPBarView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// 带有宝宝图标的文本提示
        /// </summary>
        public static UIProfile WndGetBabyInfo = new UIProfile()
        {
            schema = UISchema.Toast,
            assetName = "_com/prefab/ui_wnd_getbabyinfo.prefab",
            viewClass = typeof(UI_Wnd_GetBabyInfoView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// 分享结果
        /// </summary>
        public static UIProfile WndShareResult = new UIProfile()
        {
            schema = UISchema.Toast,
            assetName = "shareinformation.seg/prefab/ui_wnd_shareresult.prefab",
            viewClass = typeof(UI_Wnd_ShareResultView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// ImagineBox
        /// </summary>
        public static UIProfile WndImagineBox = new UIProfile()
        {
            schema = UISchema.Normal,
            assetName = "storycombatbase.seg/prefab/ui_wnd_imaginebox.prefab",
            viewClass = typeof(StoryCombat.UI_Wnd_ImagineBoxView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// 账户管理
        /// </summary>
        public static UIProfile WndAccountManager = new UIProfile()
        {
            schema = UISchema.Normal,
            assetName = "_com#accountcenter/prefab/ui_wnd_accountmanager.prefab",
            viewClass = typeof(UI_Wnd_AccountManagerView),
            uiMaskType = UIMaskType.OnlyShow,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// 测试Wnd
        /// </summary>
        public static UIProfile WndZTest = new UIProfile()
        {
            schema = UISchema.Normal,
            assetName = "ztest.seg/prefab/ui_wnd_ztest.prefab",
            viewClass = typeof(UI_Wnd_ZTestView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// 分享的推送弹窗
        /// </summary>
        public static UIProfile WndSharePushPop = new UIProfile()
        {
            schema = UISchema.Toast,
            assetName = "shareinformation.seg/prefab/ui_wnd_sharepushpop.prefab",
            viewClass = typeof(UI_Wnd_SharePushPopView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// 钓鱼想象盒子
        /// </summary>
        public static UIProfile WndUnitCatchFish = new UIProfile()
        {
            schema = UISchema.Normal,
            assetName = "unittestingcatchfish.seg/prefab/ui_wnd_unitcatchfish.prefab",
            viewClass = typeof(UnitTesting.UI_Wnd_UnitCatchFishView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// 入口界面(menu)
        /// </summary>
        public static UIProfile FrmEntryMenu = new UIProfile()
        {
            schema = UISchema.Menu,
            assetName = "_com#storymap/prefab/ui/ui_frm_entrymenu.prefab",
            viewClass = typeof(StoryMap.UI_Frm_EntryMenuView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// 家长中心-删除宝宝
        /// </summary>
        public static UIProfile WndDeleteBabyData = new UIProfile()
        {
            schema = UISchema.Normal,
            assetName = "_com#accountcenter/prefab/ui_wnd_deletebabydata.prefab",
            viewClass = typeof(UI_Wnd_DeleteBabyDataView),
            uiMaskType = UIMaskType.OnlyShow,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// 选择照片界面-_Com#AccountCenter/Prefab/UI_Wnd_HeadSelect.prefab-UI_Wnd_HeadSelect
        /// </summary>
        public static UIProfile WndHeadSelect = new UIProfile()
        {
            schema = UISchema.Toast,
            assetName = "_com#accountcenter/prefab/ui_wnd_headselect.prefab",
            viewClass = typeof(UI_Wnd_HeadSelectView),
            uiMaskType = UIMaskType.OnlyShow,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// combo提示
        /// </summary>
        public static UIProfile WndCombo = new UIProfile()
        {
            schema = UISchema.Normal,
            assetName = "homeland.seg/prefab/ui_wnd_combo.prefab",
            viewClass = typeof(Homeland.UI_Wnd_ComboView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// 客服中心
        /// </summary>
        public static UIProfile FrmCustomerCenter = new UIProfile()
        {
            schema = UISchema.Menu,
            assetName = "storymapuiaddition.seg/prefab/ui_frm_customercenter.prefab",
            viewClass = typeof(StoryMap.UI_Frm_CustomerCenterView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// 用户输入信息提示
        /// </summary>
        public static UIProfile WndLocalCustom = new UIProfile()
        {
            schema = UISchema.Normal,
            assetName = "storymapuiaddition.seg/prefab/ui_wnd_localcustom.prefab",
            viewClass = typeof(ParentCenter.UI_Wnd_LocalCustomView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// Help标签下提示内容
        /// </summary>
        public static UIProfile WndHelpContent = new UIProfile()
        {
            schema = UISchema.Normal,
            assetName = "storymapuiaddition.seg/prefab/ui_wnd_helpcontent.prefab",
            viewClass = typeof(StoryMap.UI_Wnd_HelpContentView),
            uiMaskType = UIMaskType.OnlyShow,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// 公园菜单
        /// </summary>
        public static UIProfile FrmHlLParkUiContainer = new UIProfile()
        {
            schema = UISchema.Normal,
            assetName = "homelandpark.seg/prefab/ui_frm_hllparkuicontainer.prefab",
            viewClass = typeof(Homeland.UI_Frm_HlLParkUiContainerView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// 图片展示
        /// </summary>
        public static UIProfile WndPictogram = new UIProfile()
        {
            schema = UISchema.Normal,
            assetName = "_segment/prefab/ui_wnd_pictogram.prefab",
            viewClass = typeof(UI_Wnd_PictogramView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// 老词新答
        /// </summary>
        public static UIProfile FrmOldWordReview = new UIProfile()
        {
            schema = UISchema.Full,
            assetName = "oldwordreviewcommon.seg/prefab/ui_frm_oldwordreview.prefab",
            viewClass = typeof(UI_Frm_OldWordReviewView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// ui_wnd_changebindphone
        /// </summary>
        public static UIProfile WndChangeBindPhone = new UIProfile()
        {
            schema = UISchema.Normal,
            assetName = "_com/prefab/ui_wnd_changebindphone.prefab",
            viewClass = typeof(UI_Wnd_ChangeBindPhoneView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// 挑战塔返回按钮
        /// </summary>
        public static UIProfile FrmTowerBack = new UIProfile()
        {
            schema = UISchema.Guide,
            assetName = "homelandchallengetower.seg/prefab/ui_frm_towerback.prefab",
            viewClass = typeof(Homeland.UI_Frm_TowerBackView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// characterlearningjoinpart整合界面
        /// </summary>
        public static UIProfile WndCharacterLearningJoinPart = new UIProfile()
        {
            schema = UISchema.Normal,
            assetName = "characterlearningjoinpart.seg/prefab/ui_wnd_characterlearningjoinpart.prefab",
            viewClass = typeof(CharacterLearning.UI_Wnd_CharacterLearningJoinPartView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// 挑战塔结算图
        /// </summary>
        public static UIProfile FrmHlTowerSettlement = new UIProfile()
        {
            schema = UISchema.Guide,
            assetName = "homelandchallengetower.seg/prefab/ui_frm_hltowersettlement.prefab",
            viewClass = typeof(Homeland.UI_Frm_HlTowerSettlementView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// 加载动画-WndNativeWaiting
        /// </summary>
        public static UIProfile WndNativeWaiting = new UIProfile()
        {
            schema = UISchema.Guide,
            assetName = "_com/prefab/ui_wnd_nativewaiting.prefab",
            viewClass = typeof(UI_Wnd_NativeWaitingView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// 下载提示
        /// </summary>
        public static UIProfile WndDownloadTip = new UIProfile()
        {
            schema = UISchema.Guide,
            assetName = "_com/prefab/ui_wnd_downloadtip.prefab",
            viewClass = typeof(UI_Wnd_DownloadTipView),
            uiMaskType = UIMaskType.OnlyShow,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// 预下载制作-装全量数据的购房窗口
        /// </summary>
        public static UIProfile FrmDownloadFull = new UIProfile()
        {
            schema = UISchema.Guide,
            assetName = "preinstallloading.seg/prefab/ui_frm_downloadfull.prefab",
            viewClass = typeof(UI_Frm_DownloadFullView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// 隐私政策弹窗
        /// </summary>
        public static UIProfile WndPrivacyCenter = new UIProfile()
        {
            schema = UISchema.Normal,
            assetName = "_com#accountcenter/prefab/ui_wnd_privacycenter.prefab",
            viewClass = typeof(UI_Wnd_PrivacyCenterView),
            uiMaskType = UIMaskType.OnlyShow,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// ui_wnd_enablefullmode
        /// </summary>
        public static UIProfile WndEnableFullMode = new UIProfile()
        {
            schema = UISchema.Toast,
            assetName = "_com#accountcenter/prefab/ui_wnd_enablefullmode.prefab",
            viewClass = typeof(UI_Wnd_EnableFullModeView),
            uiMaskType = UIMaskType.OnlyShow,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// 第四节课额外奖励
        /// </summary>
        public static UIProfile WndExReward = new UIProfile()
        {
            schema = UISchema.Normal,
            assetName = "characterconsolidate.seg/prefab/ui_wnd_exreward.prefab",
            viewClass = typeof(UI_Wnd_ExRewardView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// 消息提示界面
        /// </summary>
        public static UIProfile WndMessageTipMultiChoiceType = new UIProfile()
        {
            schema = UISchema.Toast,
            assetName = "_com/prefab/ui_wnd_messagetipmultichoicetype.prefab",
            viewClass = typeof(UI_Wnd_MessageTipMultiChoiceTypeView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// 总结算信
        /// </summary>
        public static UIProfile WndAllSettlement = new UIProfile()
        {
            schema = UISchema.Normal,
            assetName = "settlement.seg/prefab/ui_wnd_allsettlement.prefab",
            viewClass = typeof(UI_Wnd_AllSettlementView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// 结算页面
        /// </summary>
        public static UIProfile WndSettlementStudyPage = new UIProfile()
        {
            schema = UISchema.Normal,
            assetName = "studywindow.seg/prefab/ui_wnd_settlementstudypage.prefab",
            viewClass = typeof(StudyWindow.UI_Wnd_SettlementStudyPageView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// 简易的提示界面
        /// </summary>
        public static UIProfile WndSimpleToast = new UIProfile()
        {
            schema = UISchema.Toast,
            assetName = "_com/prefab/ui_wnd_simpletoast.prefab",
            viewClass = typeof(UI_Wnd_SimpleToastView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// 开学礼BB进度条
        /// </summary>
        public static UIProfile WndBBProgressBar = new UIProfile()
        {
            schema = UISchema.Normal,
            assetName = "opengiftcommon.seg/prefab/ui_wnd_bbprogressbar.prefab",
            viewClass = typeof(OpenGift.UI_Wnd_BBProgressBarView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// 加载动画-WndDownloadView
        /// </summary>
        public static UIProfile WndDownloadView = new UIProfile()
        {
            schema = UISchema.Guide,
            assetName = "_com/prefab/ui_wnd_downloadview.prefab",
            viewClass = typeof(UI_Wnd_DownloadViewView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// 老词新用-熊跳跃-FrmOldWordReviewAvoidBears
        /// </summary>
        public static UIProfile FrmOldWordReviewAvoidBears = new UIProfile()
        {
            schema = UISchema.Full,
            assetName = "oldwordreviewavoidbears.seg/prefab/ui_frm_oldwordreviewavoidbears.prefab",
            viewClass = typeof(OldWordReview.UI_Frm_OldWordReviewAvoidBearsView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// 学习上限提示弹窗
        /// </summary>
        public static UIProfile WndLessonLimit = new UIProfile()
        {
            schema = UISchema.Normal,
            assetName = "_com#storymap/prefab/ui/ui_wnd_lessonlimit.prefab",
            viewClass = typeof(StoryMap.UI_Wnd_LessonLimitView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// 老词新用-神庙逃跑-FrmOldWordReviewTreadMonster
        /// </summary>
        public static UIProfile FrmOldWordReviewTreadMonster = new UIProfile()
        {
            schema = UISchema.Full,
            assetName = "oldwordreviewtreadmonster.seg/prefab/ui_frm_oldwordreviewtreadmonster.prefab",
            viewClass = typeof(OldWordReview.UI_Frm_OldWordReviewTreadMonsterView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// WndHLDayNightSetDuartion
        /// </summary>
        public static UIProfile WndHlDayNightSetDuartion = new UIProfile()
        {
            schema = UISchema.Guide,
            assetName = "homelandmainland.seg/prefab/ui_wnd_hldaynightsetduartion.prefab",
            viewClass = typeof(Homeland.UI_Wnd_HlDayNightSetDuartionView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// AR视频播放器
        /// </summary>
        public static UIProfile WndVideoPlayView = new UIProfile()
        {
            schema = UISchema.Normal,
            assetName = "agereading.seg/prefab/videoplayview/ui_wnd_videoplayview.prefab",
            viewClass = typeof(UI_Wnd_VideoPlayViewView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// 快速跳过综合表-WndSkipConfirmWindow
        /// </summary>
        public static UIProfile WndSkipConfirmWindow = new UIProfile()
        {
            schema = UISchema.Popup,
            assetName = "skiptable.seg/prefab/ui_wnd_skipconfirmwindow.prefab",
            viewClass = typeof(SkipTable.UI_Wnd_SkipConfirmWindowView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// AR下载
        /// </summary>
        public static UIProfile WndARDownloadView = new UIProfile()
        {
            schema = UISchema.Normal,
            assetName = "agereading.seg/prefab/download/ui_wnd_ardownloadview.prefab",
            viewClass = typeof(UI_Wnd_ARDownloadViewView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// AR音频播放器
        /// </summary>
        public static UIProfile WndARAudioPlayView = new UIProfile()
        {
            schema = UISchema.Normal,
            assetName = "agereading.seg/prefab/audioplayview/ui_wnd_araudioplayview.prefab",
            viewClass = typeof(UI_Wnd_ARAudioPlayViewView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// 图片合成视频
        /// </summary>
        public static UIProfile WndPicBookPlayView = new UIProfile()
        {
            schema = UISchema.Normal,
            assetName = "agereading.seg/prefab/picbookplayview/ui_wnd_picbookplayview.prefab",
            viewClass = typeof(UI_Wnd_PicBookPlayViewView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// wifi连接提示Wnd
        /// </summary>
        public static UIProfile WndNetwork = new UIProfile()
        {
            schema = UISchema.Popup,
            assetName = "agereading.seg/prefab/ui_wnd_network.prefab",
            viewClass = typeof(UI_Wnd_NetworkView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// 电视码
        /// </summary>
        public static UIProfile WndTvQrCodeView = new UIProfile()
        {
            schema = UISchema.Normal,
            assetName = "_com/prefab/ui_wnd_tvqrcodeview.prefab",
            viewClass = typeof(UI_Wnd_TvQrCodeViewView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// Display_按钮控件-Frm_DisplayUGUI
        /// </summary>
        public static UIProfile FrmDisplayUGUI = new UIProfile()
        {
            schema = UISchema.Full,
            assetName = "startvideo.seg/prefab/ui_frm_displayugui.prefab",
            viewClass = typeof(UI_Frm_DisplayUGUIView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// 内容展示
        /// </summary>
        public static UIProfile WndArCardShowing = new UIProfile()
        {
            schema = UISchema.Normal,
            assetName = "arcard.seg/prefab/ui_wnd_arcardshowing.prefab",
            viewClass = typeof(ArCard.UI_Wnd_ArCardShowingView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// 内容展示
        /// </summary>
        public static UIProfile WndArCardChoose = new UIProfile()
        {
            schema = UISchema.Normal,
            assetName = "arcard.seg/prefab/ui_wnd_arcardchoose.prefab",
            viewClass = typeof(ArCard.UI_Wnd_ArCardChooseView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// 增强现实界面
        /// </summary>
        public static UIProfile WndArCardScan = new UIProfile()
        {
            schema = UISchema.Normal,
            assetName = "arcard.seg/prefab/ui_wnd_arcardscan.prefab",
            viewClass = typeof(ArCard.UI_Wnd_ArCardScanView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// 相机设置
        /// </summary>
        public static UIProfile WndArCardCameraSet = new UIProfile()
        {
            schema = UISchema.Normal,
            assetName = "arcard.seg/prefab/ui_wnd_arcardcameraset.prefab",
            viewClass = typeof(ArCard.UI_Wnd_ArCardCameraSetView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// 相机AR备份系列选择
        /// </summary>
        public static UIProfile WndArCardOpration = new UIProfile()
        {
            schema = UISchema.Popup,
            assetName = "arcard.seg/prefab/ui_wnd_arcardopration.prefab",
            viewClass = typeof(ArCard.UI_Wnd_ArCardOprationView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// 提问面板
        /// </summary>
        public static UIProfile WndQuestionPanelAR = new UIProfile()
        {
            schema = UISchema.Normal,
            assetName = "arquestionaddition.seg/prefab/ui_wnd_questionpanelar.prefab",
            viewClass = typeof(UI_Wnd_QuestionPanelARView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// AR配置展示
        /// </summary>
        public static UIProfile WndArConfigPop = new UIProfile()
        {
            schema = UISchema.Normal,
            assetName = "arcard.seg/prefab/ui_wnd_arconfigpop.prefab",
            viewClass = typeof(ArCard.UI_Wnd_ArConfigPopView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// AR页面下载预加载
        /// </summary>
        public static UIProfile FrmAssetsDownload = new UIProfile()
        {
            schema = UISchema.Guide,
            assetName = "comaddition.seg/prefab/ui_frm_assetsdownload.prefab",
            viewClass = typeof(UI_Frm_AssetsDownloadView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// UI_Wnd_SettingView
        /// </summary>
        public static UIProfile WndSettingView = new UIProfile()
        {
            schema = UISchema.Toast,
            assetName = "_com/prefab/ui_wnd_settingview.prefab",
            viewClass = typeof(UI_Wnd_SettingViewView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// AR场景
        /// </summary>
        public static UIProfile FrmArCard = new UIProfile()
        {
            schema = UISchema.Full,
            assetName = "arcard.seg/prefab/ui_frm_arcard.prefab",
            viewClass = typeof(ArCard.UI_Frm_ArCardView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// 老词新测-飞花令
        /// </summary>
        public static UIProfile WndThrowFlowers = new UIProfile()
        {
            schema = UISchema.Normal,
            assetName = "throwflowers.seg/prefab/ui_wnd_throwflowers.prefab",
            viewClass = typeof(ThrowFlowers.UI_Wnd_ThrowFlowersView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// 音频播放器
        /// </summary>
        public static UIProfile WndArCardBgm = new UIProfile()
        {
            schema = UISchema.Normal,
            assetName = "arcard.seg/prefab/ui_wnd_arcardbgm.prefab",
            viewClass = typeof(ArCard.UI_Wnd_ArCardBgmView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// 玩家输入组件
        /// </summary>
        public static UIProfile WndPlayerInput = new UIProfile()
        {
            schema = UISchema.Normal,
            assetName = "_com/prefab/ui_wnd_playerinput.prefab",
            viewClass = typeof(UI_Wnd_PlayerInputView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// 家长中心提示
        /// </summary>
        public static UIProfile WndParentTip = new UIProfile()
        {
            schema = UISchema.Toast,
            assetName = "_com/prefab/ui_wnd_parenttip.prefab",
            viewClass = typeof(UI_Wnd_ParentTipView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// 场景问题
        /// </summary>
        public static UIProfile FrmSceneQuestionCard = new UIProfile()
        {
            schema = UISchema.Normal,
            assetName = "homeland.seg/prefab/ui_frm_scenequestioncard.prefab",
            viewClass = typeof(Homeland.UI_Frm_SceneQuestionCardView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// 关卡内容VIP特殊-剧情boss剧情结局提前播放
        /// </summary>
        public static UIProfile WndStoryMapVipDisplayBoss = new UIProfile()
        {
            schema = UISchema.Normal,
            assetName = "vipboss.seg/prefab/ui_wnd_storymapvipdisplayboss.prefab",
            viewClass = typeof(StoryMap.UI_Wnd_StoryMapVipDisplayBossView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// 通用双ms弹窗
        /// </summary>
        public static UIProfile WndMsgDoubleChoice = new UIProfile()
        {
            schema = UISchema.Toast,
            assetName = "_com/prefab/ui_wnd_msgdoublechoice.prefab",
            viewClass = typeof(UI_Wnd_MsgDoubleChoiceView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// 相机使用弹窗
        /// </summary>
        public static UIProfile WndArCardCameraChoice = new UIProfile()
        {
            schema = UISchema.Popup,
            assetName = "arcard.seg/prefab/ui_wnd_arcardcamerachoice.prefab",
            viewClass = typeof(ArCard.UI_Wnd_ArCardCameraChoiceView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// 课程入门指南
        /// </summary>
        public static UIProfile WndHLConfigPanel = new UIProfile()
        {
            schema = UISchema.Guide,
            assetName = "homeland.seg/prefab/ui_wnd_hlconfigpanel.prefab",
            viewClass = typeof(Homeland.UI_Wnd_HLConfigPanelView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// 学习上限提示界面
        /// </summary>
        public static UIProfile WndLearnedLimit = new UIProfile()
        {
            schema = UISchema.Normal,
            assetName = "storymapuiaddition.seg/prefab/ui_wnd_learnedlimit.prefab",
            viewClass = typeof(StoryMap.UI_Wnd_LearnedLimitView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// 更改图片验证码密码弹窗(toast)
        /// </summary>
        public static UIProfile WndChangeVerifyPassword = new UIProfile()
        {
            schema = UISchema.Toast,
            assetName = "parentcenter.seg/prefab/ui_wnd_changeverifypassword.prefab",
            viewClass = typeof(ParentCenter.UI_Wnd_ChangeVerifyPasswordView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// characterlearningjoinpart学习设置
        /// </summary>
        public static UIProfile FrmLearningSetting = new UIProfile()
        {
            schema = UISchema.Guide,
            assetName = "characterlearningjoinpart.seg/prefab/ui_frm_learningsetting.prefab",
            viewClass = typeof(CharacterLearning.UI_Frm_LearningSettingView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// 欢迎语提示
        /// </summary>
        public static UIProfile WndWelcomeTip = new UIProfile()
        {
            schema = UISchema.Full,
            assetName = "welcome/prefab/ui_wnd_welcometip.prefab",
            viewClass = typeof(UI_Wnd_WelcomeTipView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// 单元测试-面板
        /// </summary>
        public static UIProfile WndUnitExamPanel = new UIProfile()
        {
            schema = UISchema.Normal,
            assetName = "unitexam.seg/prefab/ui_wnd_unitexampanel.prefab",
            viewClass = typeof(UnitExam.UI_Wnd_UnitExamPanelView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// 答错了特效
        /// </summary>
        public static UIProfile WndAnswerFail = new UIProfile()
        {
            schema = UISchema.Normal,
            assetName = "unitexam.seg/prefab/ui_wnd_answerfail.prefab",
            viewClass = typeof(UnitExam.UI_Wnd_AnswerFailView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// 连击特效
        /// </summary>
        public static UIProfile WndCombos = new UIProfile()
        {
            schema = UISchema.Normal,
            assetName = "unitexam.seg/prefab/ui_wnd_combos.prefab",
            viewClass = typeof(UnitExam.UI_Wnd_CombosView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// 衣柜菜单
        /// </summary>
        public static UIProfile FrmWardrobeUiContainer = new UIProfile()
        {
            schema = UISchema.Normal,
            assetName = "homelandwardrobe.seg/prefab/ui_frm_wardrobeuicontainer.prefab",
            viewClass = typeof(Homeland.UI_Frm_WardrobeUiContainerView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// 变成晚上弹出画面
        /// </summary>
        public static UIProfile WndHlChangeToNightPush = new UIProfile()
        {
            schema = UISchema.Guide,
            assetName = "homeland.seg/prefab/ui_wnd_hlchangetonightpush.prefab",
            viewClass = typeof(Homeland.UI_Wnd_HlChangeToNightPushView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// 遮罩层
        /// </summary>
        public static UIProfile FrmWhiteMask = new UIProfile()
        {
            schema = UISchema.Guide,
            assetName = "unitexam.seg/prefab/ui_frm_whitemask.prefab",
            viewClass = typeof(UnitExam.UI_Frm_WhiteMaskView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// 敌人
        /// </summary>
        public static UIProfile WndUnitExamEnemy = new UIProfile()
        {
            schema = UISchema.Normal,
            assetName = "unitexam.seg/prefab/ui_wnd_unitexamenemy.prefab",
            viewClass = typeof(UnitExam.UI_Wnd_UnitExamEnemyView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// 背后的敌兵
        /// </summary>
        public static UIProfile WndUnitExamSoldier = new UIProfile()
        {
            schema = UISchema.Normal,
            assetName = "unitexam.seg/prefab/ui_wnd_unitexamsoldier.prefab",
            viewClass = typeof(UnitExam.UI_Wnd_UnitExamSoldierView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// 打开三界关卡前的三线卡牌抽取界面
        /// </summary>
        public static UIProfile WndDrawCards = new UIProfile()
        {
            schema = UISchema.Normal,
            assetName = "settlement.seg/prefab/ui_wnd_drawcards.prefab",
            viewClass = typeof(UI_Wnd_DrawCardsView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// 奖励鼓励
        /// </summary>
        public static UIProfile WndAwardEncouragement = new UIProfile()
        {
            schema = UISchema.Normal,
            assetName = "awardencouragement.seg/prefab/ui_wnd_awardencouragement.prefab",
            viewClass = typeof(UI_Wnd_AwardEncouragementView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// 奖励陈列墙
        /// </summary>
        public static UIProfile WndAwardWall = new UIProfile()
        {
            schema = UISchema.Normal,
            assetName = "awardencouragement.seg/prefab/ui_wnd_awardwall.prefab",
            viewClass = typeof(UI_Wnd_AwardWallView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// 抽卡背景
        /// </summary>
        public static UIProfile FrmDrawCardBackground = new UIProfile()
        {
            schema = UISchema.Full,
            assetName = "settlement.seg/prefab/ui_frm_drawcardbackground.prefab",
            viewClass = typeof(UI_Frm_DrawCardBackgroundView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// 闪烁屏幕
        /// </summary>
        public static UIProfile WndFlashWhite = new UIProfile()
        {
            schema = UISchema.Normal,
            assetName = "storycombatbase.seg/prefab/ui_wnd_flashwhite.prefab",
            viewClass = typeof(StoryCombat.UI_Wnd_FlashWhiteView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// 连续点赞
        /// </summary>
        public static UIProfile WndContinuousLikes = new UIProfile()
        {
            schema = UISchema.Normal,
            assetName = "_segment/prefab/ui_wnd_continuouslikes.prefab",
            viewClass = typeof(UI_Wnd_ContinuousLikesView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// 射击马球 答题界面
        /// </summary>
        public static UIProfile WndShootPoloAnswerPanel = new UIProfile()
        {
            schema = UISchema.Normal,
            assetName = "opengiftshootingpolo.seg/prefab/ui_wnd_shootpoloanswerpanel.prefab",
            viewClass = typeof(OpenGift.UI_Wnd_ShootPoloAnswerPanelView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// 回收精灵 答题界面
        /// </summary>
        public static UIProfile WndRecoverSpriteAnswerPanel = new UIProfile()
        {
            schema = UISchema.Normal,
            assetName = "recoversprite.seg/prefab/ui_wnd_recoverspriteanswerpanel.prefab",
            viewClass = typeof(RecoverSprite.UI_Wnd_RecoverSpriteAnswerPanelView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// connectingcourses主界面
        /// </summary>
        public static UIProfile WndCoursePanel = new UIProfile()
        {
            schema = UISchema.Normal,
            assetName = "connectingcourses.seg/prefab/ui_wnd_coursepanel.prefab",
            viewClass = typeof(ConnectingCourses.UI_Wnd_CoursePanelView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// 方块跳答题界面
        /// </summary>
        public static UIProfile WndSquareJumpAnswerPanel = new UIProfile()
        {
            schema = UISchema.Normal,
            assetName = "opengiftsquarejump.seg/prefab/ui_wnd_squarejumpanswerpanel.prefab",
            viewClass = typeof(OpenGift.UI_Wnd_SquareJumpAnswerPanelView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// 试炼塔返回按钮
        /// </summary>
        public static UIProfile FrmExamBack = new UIProfile()
        {
            schema = UISchema.Guide,
            assetName = "unitexam.seg/prefab/ui_frm_examback.prefab",
            viewClass = typeof(UnitExam.UI_Frm_ExamBackView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// connectingcourseswrite进度条
        /// </summary>
        public static UIProfile FrmWriteStepBar = new UIProfile()
        {
            schema = UISchema.Guide,
            assetName = "connectingcourseswrite.seg/prefab/ui_frm_writestepbar.prefab",
            viewClass = typeof(ConnectingCourses.UI_Frm_WriteStepBarView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// connectingcourses视频播放界面
        /// </summary>
        public static UIProfile WndCcourseVideo = new UIProfile()
        {
            schema = UISchema.Normal,
            assetName = "connectingcourses.seg/prefab/video/ui_wnd_ccoursevideo.prefab",
            viewClass = typeof(ConnectingCourses.UI_Wnd_CcourseVideoView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// connectingcourseswrite学习
        /// </summary>
        public static UIProfile FrmWriteLearn = new UIProfile()
        {
            schema = UISchema.Full,
            assetName = "connectingcourseswrite.seg/prefab/ui_frm_writelearn.prefab",
            viewClass = typeof(ConnectingCourses.UI_Frm_WriteLearnView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// 节假日表演-画面-FrmHLHolidayPerform
        /// </summary>
        public static UIProfile FrmHlHolidayPerform = new UIProfile()
        {
            schema = UISchema.Toast,
            assetName = "homelandholiday.seg/prefab/ui_frm_hlholidayperform.prefab",
            viewClass = typeof(Homeland.UI_Frm_HlHolidayPerformView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// connecting courses入口
        /// </summary>
        public static UIProfile FrmConnectingCoursesBack = new UIProfile()
        {
            schema = UISchema.Guide,
            assetName = "connectingcourses.seg/prefab/ui_frm_connectingcoursesback.prefab",
            viewClass = typeof(ConnectingCourses.UI_Frm_ConnectingCoursesBackView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// 设置年龄-ui_wnd_settingageview
        /// </summary>
        public static UIProfile WndSettingAgeView = new UIProfile()
        {
            schema = UISchema.Normal,
            assetName = "storymapuiaddition.seg/prefab/ui_wnd_settingageview.prefab",
            viewClass = typeof(StoryMap.UI_Wnd_SettingAgeViewView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// 学设检查弹窗
        /// </summary>
        public static UIProfile WndPlanCheck = new UIProfile()
        {
            schema = UISchema.Normal,
            assetName = "storymapuiaddition.seg/prefab/ui_wnd_plancheck.prefab",
            viewClass = typeof(StoryMap.UI_Wnd_PlanCheckView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// connectingcourses完成界面
        /// </summary>
        public static UIProfile WndCcourseSettlement = new UIProfile()
        {
            schema = UISchema.Normal,
            assetName = "connectingcourses.seg/prefab/ui_wnd_ccoursesettlement.prefab",
            viewClass = typeof(ConnectingCourses.UI_Wnd_CcourseSettlementView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// 奖励碎片分享
        /// </summary>
        public static UIProfile WndAwardFragmentShow = new UIProfile()
        {
            schema = UISchema.Normal,
            assetName = "connectingcourses.seg/prefab/ui_wnd_awardfragmentshow.prefab",
            viewClass = typeof(ConnectingCourses.UI_Wnd_AwardFragmentShowView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// 龙舟主界面
        /// </summary>
        public static UIProfile FrmDragonBoatUiContainer = new UIProfile()
        {
            schema = UISchema.Normal,
            assetName = "homelanddragonboat.seg/prefab/ui_frm_dragonboatuicontainer.prefab",
            viewClass = typeof(Homeland.UI_Frm_DragonBoatUiContainerView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// 奖励说明
        /// </summary>
        public static UIProfile WndAwardCard = new UIProfile()
        {
            schema = UISchema.Guide,
            assetName = "connectingcourses.seg/prefab/ui_wnd_awardcard.prefab",
            viewClass = typeof(ConnectingCourses.UI_Wnd_AwardCardView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// 颁奖界面
        /// </summary>
        public static UIProfile FrmAwardCardBackground = new UIProfile()
        {
            schema = UISchema.Full,
            assetName = "connectingcourses.seg/prefab/ui_frm_awardcardbackground.prefab",
            viewClass = typeof(ConnectingCourses.UI_Frm_AwardCardBackgroundView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// connectingcourses去学习提示
        /// </summary>
        public static UIProfile WndGotoLearn = new UIProfile()
        {
            schema = UISchema.Normal,
            assetName = "connectingcourses.seg/prefab/ui_wnd_gotolearn.prefab",
            viewClass = typeof(ConnectingCourses.UI_Wnd_GotoLearnView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// 特殊用户推送
        /// </summary>
        public static UIProfile WndSpecialuserPush = new UIProfile()
        {
            schema = UISchema.Normal,
            assetName = "storymapuiaddition.seg/prefab/ui_wnd_specialuserpush.prefab",
            viewClass = typeof(StoryMap.UI_Wnd_SpecialuserPushView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// 文字选项窗口
        /// </summary>
        public static UIProfile WndToggleChoiceView = new UIProfile()
        {
            schema = UISchema.Popup,
            assetName = "_com/prefab/ui_wnd_togglechoiceview.prefab",
            viewClass = typeof(UI_Wnd_ToggleChoiceViewView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// 简单互动面板
        /// </summary>
        public static UIProfile FrmHlSimpleQuestionPanel = new UIProfile()
        {
            schema = UISchema.Normal,
            assetName = "homeland.seg/prefab/ui_frm_hlsimplequestionpanel.prefab",
            viewClass = typeof(Homeland.UI_Frm_HlSimpleQuestionPanelView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// boss攻击面板
        /// </summary>
        public static UIProfile FrmHlBossAttackPanel = new UIProfile()
        {
            schema = UISchema.Normal,
            assetName = "homelandmainland.seg/prefab/ui_frm_hlbossattackpanel.prefab",
            viewClass = typeof(Homeland.UI_Frm_HlBossAttackPanelView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// 冰淇淋制作机开发圈
        /// </summary>
        public static UIProfile WndIceCreamImagineBox = new UIProfile()
        {
            schema = UISchema.Normal,
            assetName = "unittestingicecreammechine.seg/prefab/ui_wnd_icecreamimaginebox.prefab",
            viewClass = typeof(UnitTesting.UI_Wnd_IceCreamImagineBoxView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// 驾校UI
        /// </summary>
        public static UIProfile WndDriving = new UIProfile()
        {
            schema = UISchema.Normal,
            assetName = "unittestingdriving.seg/prefab/ui/ui_wnd_driving.prefab",
            viewClass = typeof(UnitTesting.UI_Wnd_DrivingView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// 闪现（穿越火线小球）
        /// </summary>
        public static UIProfile WndFlash = new UIProfile()
        {
            schema = UISchema.Normal,
            assetName = "unittestingdriving.seg/prefab/ui/ui_wnd_flash.prefab",
            viewClass = typeof(UnitTesting.UI_Wnd_FlashView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// 岛屿水上活动界面
        /// </summary>
        public static UIProfile FrmSwimmingGameUiContainer = new UIProfile()
        {
            schema = UISchema.Normal,
            assetName = "homelandswimminggame.seg/prefab/ui_frm_swimminggameuicontainer.prefab",
            viewClass = typeof(Homeland.UI_Frm_SwimmingGameUiContainerView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// 水下钓鱼想象盒子
        /// </summary>
        public static UIProfile WndUnderSeaFishingImagineBox = new UIProfile()
        {
            schema = UISchema.Normal,
            assetName = "unittestingunderseafishing.seg/prefab/ui_wnd_underseafishingimaginebox.prefab",
            viewClass = typeof(UI_Wnd_UnderSeaFishingImagineBoxView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };
    }
}
