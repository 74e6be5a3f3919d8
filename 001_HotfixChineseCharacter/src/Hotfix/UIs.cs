/*
 * Static catalogue of 22 UIProfile entries. Each pairs a prefab asset path with its view class, a
 * UISchema, a UIMaskType and the CanAndroidBack and IsClosePopView flags. The fields are static,
 * not readonly, and created once during type initialization, so every caller shares the same
 * instances and a change made through one is seen by all.
 */
namespace Hotfix.VehicleWorld
{
    public static class UIs
    {
        /// <summary>
        /// DIY vehicle type choice with Normal schema, no mask and both flags false, the most
        /// common settings in this list.
        /// </summary>
        public static UIProfile WndDIYChoiceVehicleType = new UIProfile()
        {
            schema = UISchema.Normal,
            assetName = "vehicleworld/prefab/diyworkshop/assembly/ui_wnd_diychoicevehicletype.prefab",
            viewClass = typeof(UI_Wnd_DIYChoiceVehicleTypeView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };
        /// <summary>
        /// Shares its asset path and view class with WndDIYAssemblyVehicle below but uses the Full
        /// schema, no mask and both flags false.
        /// </summary>
        public static UIProfile WndDIYAssemblyVehical = new UIProfile()
        {
            schema = UISchema.Full,
            assetName = "vehicleworld/prefab/diyworkshop/assembly/ui_wnd_diyassemblyvehicle.prefab",
            viewClass = typeof(UI_Wnd_DIYAssemblyVehicleView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };
        /// <summary>
        /// Map frame and the only profile with the Menu schema; no mask and both flags false.
        /// </summary>
        public static UIProfile FrmMap = new UIProfile()
        {
            schema = UISchema.Menu,
            assetName = "vehicleworld/prefab/ui_frm_map.prefab",
            viewClass = typeof(UI_Frm_MapView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };
        
        /// <summary>
        /// The only HUD-schema profile, and one of five with CanAndroidBack set.
        /// </summary>
        public static UIProfile WndToolItemInfo = new UIProfile()
        {
            schema = UISchema.HUD,
            assetName = "vehicleworld/prefab/diyworkshop/ui/ui_wnd_tooliteminfo.prefab",
            viewClass = typeof(UI_Wnd_ToolItemInfoView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = true,
            IsClosePopView = false,
        };
        /// <summary>
        /// One of three profiles with IsClosePopView true, together with WndGuideChangeCar and
        /// WndGarageLoading; all three are Normal with no mask.
        /// </summary>
        public static UIProfile WndMapToDiyLoading = new UIProfile()
        {
            schema = UISchema.Normal,
            assetName = "vehicleworld/prefab/ui_wnd_maptodiyloading.prefab",
            viewClass = typeof(UI_Wnd_MapToDiyLoadingView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = true,
        };
        /// <summary>
        /// IsClosePopView true like WndMapToDiyLoading, while CanAndroidBack stays false.
        /// </summary>
        public static UIProfile WndGuideChangeCar = new UIProfile()
        {
            schema = UISchema.Normal,
            assetName = "vehicleworld/prefab/ui_wnd_guidechangecar.prefab",
            viewClass = typeof(UI_Wnd_GuideChangeCarView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = true,
        };
        /// <summary>
        /// The only profile using the TouchCloseAlpha mask; CanAndroidBack is true.
        /// </summary>
        public static UIProfile WndChoseCar = new UIProfile()
        {
            schema = UISchema.Normal,
            assetName = "vehicleworld/prefab/ui_wnd_chosecar.prefab",
            viewClass = typeof(UI_Wnd_ChoseCarView),
            uiMaskType = UIMaskType.TouchCloseAlpha,
            CanAndroidBack = true,
            IsClosePopView = false,
        };

        /// <summary>
        /// Common frame on the Guide schema, one of five Guide profiles, all with no mask and both
        /// flags false.
        /// </summary>
        public static UIProfile FrmCommon = new UIProfile()
        {
            schema = UISchema.Guide,
            assetName = "vehicleworld/prefab/ui_frm_common.prefab",
            viewClass = typeof(UI_Frm_CommonView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// Quick-assemble options loaded from the diyworkshop ui folder; Normal, no mask, both
        /// flags false.
        /// </summary>
        public static UIProfile WndQuickAssembleOptions = new UIProfile()
        {
            schema = UISchema.Normal,
            assetName = "vehicleworld/prefab/diyworkshop/ui/ui_wnd_quickassembleoptions.prefab",
            viewClass = typeof(UI_Wnd_QuickAssembleOptionsView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };
        /// <summary>
        /// The third profile with IsClosePopView true.
        /// </summary>
        public static UIProfile WndGarageLoading = new UIProfile()
        {
            schema = UISchema.Normal,
            assetName = "vehicleworld/prefab/ui_wnd_garageloading.prefab",
            viewClass = typeof(UI_Wnd_GarageLoadingView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = true,
        };
        /// <summary>
        /// Guide-named but on the Normal schema, unlike WndGuide and WndGuideDragCar.
        /// </summary>
        public static UIProfile WndGuideFirst = new UIProfile()
        {
            schema = UISchema.Normal,
            assetName = "vehicleworld/prefab/ui/ui_wnd_guidefirst.prefab",
            viewClass = typeof(UI_Wnd_GuideFirstView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// Mask panel frame and the only Full-schema entry besides WndDIYAssemblyVehical.
        /// </summary>
        public static UIProfile FrmMaskPanel = new UIProfile()
        {
            schema = UISchema.Full,
            assetName = "vehicleworld/prefab/ui_frm_maskpanel.prefab",
            viewClass = typeof(UI_Frm_MaskPanelView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// Guide schema; its assetName is a plain string without the folder path and .prefab suffix
        /// the other entries use.
        /// </summary>
        public static UIProfile FrmWelcomePlay = new UIProfile()
        {
            schema = UISchema.Guide,
            assetName = "已经移除",
            viewClass = typeof(UI_Frm_WelcomePlayView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// Guide schema, no mask, both flags false.
        /// </summary>
        public static UIProfile WndGuide = new UIProfile()
        {
            schema = UISchema.Guide,
            assetName = "vehicleworld/prefab/ui_wnd_guide.prefab",
            viewClass = typeof(UI_Wnd_GuideView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// Guide schema with the same mask and flags as WndGuide.
        /// </summary>
        public static UIProfile FrmShieldOprationPanel = new UIProfile()
        {
            schema = UISchema.Guide,
            assetName = "vehicleworld/prefab/ui_frm_shieldoprationpanel.prefab",
            viewClass = typeof(UI_Frm_ShieldOprationPanelView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };


        /// <summary>
        /// Task window loaded from the map/ui folder; Normal, no mask, both flags false.
        /// </summary>
        public static UIProfile WndTask = new UIProfile()
        {
            schema = UISchema.Normal,
            assetName = "vehicleworld/prefab/map/ui/ui_wnd_task.prefab",
            viewClass = typeof(UI_Wnd_TaskView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };
        /// <summary>
        /// Prop hint and the only profile on the Popup schema, with no mask and both flags false.
        /// </summary>
        public static UIProfile WndFindPropHint = new UIProfile()
        {
            schema = UISchema.Popup,
            assetName = "vehicleworld/prefab/ui_wnd_findprophint.prefab",
            viewClass = typeof(UI_Wnd_FindPropHintView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };
        /// <summary>
        /// Guide schema, unlike WndGuideChangeCar, which is Normal.
        /// </summary>
        public static UIProfile WndGuideDragCar = new UIProfile()
        {
            schema = UISchema.Guide,
            assetName = "vehicleworld/prefab/ui_wnd_guidedragcar.prefab",
            viewClass = typeof(UI_Wnd_GuideDragCarView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// Normal, no mask, both flags false.
        /// </summary>
        public static UIProfile WndFindAllProp = new UIProfile()
        {
            schema = UISchema.Normal,
            assetName = "vehicleworld/prefab/ui_wnd_findallprop.prefab",
            viewClass = typeof(UI_Wnd_FindAllPropView),
            uiMaskType = UIMaskType.None,
            CanAndroidBack = false,
            IsClosePopView = false,
        };

        /// <summary>
        /// First of three DIY profiles using the OnlyShow mask, each with CanAndroidBack true and
        /// IsClosePopView false.
        /// </summary>
        public static UIProfile WndDIYCommonConfirmBtn = new UIProfile()
        {
            schema = UISchema.Normal,
            assetName = "vehicleworld/prefab/diyworkshop/assembly/ui_wnd_diycommonconfirmbtn.prefab",
            viewClass = typeof(UI_Wnd_DIYCommonConfirmBtnView),
            uiMaskType = UIMaskType.OnlyShow,
            CanAndroidBack = true,
            IsClosePopView = false,
        };

        /// <summary>
        /// Same asset and view as WndDIYAssemblyVehical, but with Normal schema, OnlyShow mask and
        /// CanAndroidBack true; callers pick the variant by field.
        /// </summary>
        public static UIProfile WndDIYAssemblyVehicle = new UIProfile()
        {
            schema = UISchema.Normal,
            assetName = "vehicleworld/prefab/diyworkshop/assembly/ui_wnd_diyassemblyvehicle.prefab",
            viewClass = typeof(UI_Wnd_DIYAssemblyVehicleView),
            uiMaskType = UIMaskType.OnlyShow,
            CanAndroidBack = true,
            IsClosePopView = false,
        };

        /// <summary>
        /// Decoration toolbar, the third OnlyShow profile with CanAndroidBack true.
        /// </summary>
        public static UIProfile WndDIYDecorationToolBar= new UIProfile()
        {
            schema = UISchema.Normal,
            assetName = "vehicleworld/prefab/diyworkshop/decoration/ui_wnd_diydecorationtoolbar.prefab",
            viewClass = typeof(UI_Wnd_DIYDecorationToolBarView),
            uiMaskType = UIMaskType.OnlyShow,
            CanAndroidBack = true,
            IsClosePopView = false,
        };


    }

}
