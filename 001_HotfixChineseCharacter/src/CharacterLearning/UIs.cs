/*
 * Holds a fixed catalogue of window profiles: each public static field pairs a prefab asset path
 * with the view class that drives it and a UISchema value, plus three options that are the same in
 * every entry. The class has no methods, so other code reads these fields and passes the UIProfile
 * objects on to whatever opens or closes windows. Every field is built by a static initializer
 * before the field is first read. Callers that read the same field get the same object, so a
 * change to one of its members is seen by all of them.
 */
namespace Hotfix.ChineseCharacter.CharacterLearning
{

/// <summary>
/// Static, so it cannot be instantiated. Its 83 fields are plain fields, not readonly or const, so
/// an assignment elsewhere would replace a profile for every later reader. A new window is
/// registered by adding one more field of the same shape: a UISchema, an asset path string, and
/// typeof the view class. Because viewClass uses typeof, renaming or removing a view type breaks
/// the build here. A mistyped assetName still compiles and only fails once that string is used to
/// find the prefab.
/// </summary>
public static class UIs
{
    /// <summary>
    /// Every entry in this class sets uiMaskType to None and both CanAndroidBack and IsClosePopView
    /// to false, so only schema, assetName and viewClass tell the entries apart. Each initializer
    /// creates its own UIProfile, so editing a flag in one line affects that window's object alone.
    /// </summary>
    public static UIProfile FrmStepProgressBar = new UIProfile() { schema = UISchema.Menu, assetName = "characterlearningmanager.seg/prefab/ui_frm_stepprogressbar.prefab", viewClass = typeof(UI_Frm_StepProgressBarView), uiMaskType = UIMaskType.None, CanAndroidBack = false, IsClosePopView = false };
    /// <summary>
    /// Uses the Menu schema, like the step progress bar above. The asset path has the
    /// folder.seg/prefab/name.prefab form that most entries use.
    /// </summary>
    public static UIProfile FrmCharacterProgressBar = new UIProfile() { schema = UISchema.Menu, assetName = "characterlearningmanager.seg/prefab/ui_frm_characterprogressbar.prefab", viewClass = typeof(UI_Frm_CharacterProgressBarView), uiMaskType = UIMaskType.None, CanAndroidBack = false, IsClosePopView = false };
    /// <summary>
    /// The view type is written relative to this namespace. C# resolves InteractionStep by
    /// searching from Hotfix.ChineseCharacter.CharacterLearning outward, so moving this class to
    /// another namespace could change which type these typeof expressions bind to, or break them.
    /// </summary>
    public static UIProfile WndInteractionCharacter = new UIProfile() { schema = UISchema.Normal, assetName = "interactionstep.seg/prefab/ui_wnd_interactioncharacter.prefab", viewClass = typeof(InteractionStep.UI_Wnd_InteractionCharacterView), uiMaskType = UIMaskType.None, CanAndroidBack = false, IsClosePopView = false };
    public static UIProfile WndCommonOptionBar = new UIProfile() { schema = UISchema.Normal, assetName = "interactionstep.seg/prefab/ui_wnd_commonoptionbar.prefab", viewClass = typeof(InteractionStep.UI_Wnd_CommonOptionBarView), uiMaskType = UIMaskType.None, CanAndroidBack = false, IsClosePopView = false };
    /// <summary>
    /// This path starts with _segment# instead of ending its folder with .seg. Nothing in this
    /// class converts one path form to the other; each string is stored exactly as written. The
    /// schema here is HUD, one of three HUD entries, and the view type is qualified starting from
    /// CharacterLearning.
    /// </summary>
    public static UIProfile FrmScreenDownCheck = new UIProfile() { schema = UISchema.HUD, assetName = "_segment#characterlearningmanager/prefab/ui_frm_screendowncheck.prefab", viewClass = typeof(CharacterLearning.CharacterLearningManager.UI_Frm_ScreenDownCheckView), uiMaskType = UIMaskType.None, CanAndroidBack = false, IsClosePopView = false };
    /// <summary>
    /// The globalassets.seg folder is shared by several entries further down, but their view types
    /// sit in different namespaces. The asset folder and the view's namespace are independent
    /// choices in each line.
    /// </summary>
    public static UIProfile WndHorizontalFillBar = new UIProfile() { schema = UISchema.Normal, assetName = "globalassets.seg/prefab/ui_wnd_horizontalfillbar.prefab", viewClass = typeof(UI_Wnd_HorizontalFillBarView), uiMaskType = UIMaskType.None, CanAndroidBack = false, IsClosePopView = false };
    /// <summary>
    /// One of two entries using the Guide schema; the other is FrmSkipAndPause. Its prefab lives
    /// under the _segment# form of the manager folder, and its view type is named without
    /// qualification.
    /// </summary>
    public static UIProfile WndGuide = new UIProfile() { schema = UISchema.Guide, assetName = "_segment#characterlearningmanager/prefab/ui_wnd_guide.prefab", viewClass = typeof(UI_Wnd_GuideView), uiMaskType = UIMaskType.None, CanAndroidBack = false, IsClosePopView = false };
    public static UIProfile WndScrollOptionBar = new UIProfile() { schema = UISchema.Normal, assetName = "interactionstep.seg/prefab/ui_wnd_scrolloptionbar.prefab", viewClass = typeof(InteractionStep.UI_Wnd_ScrollOptionBarView), uiMaskType = UIMaskType.None, CanAndroidBack = false, IsClosePopView = false };
    public static UIProfile WndCompetitionBar = new UIProfile() { schema = UISchema.Normal, assetName = "globalassets.seg/prefab/ui_wnd_competitionbar.prefab", viewClass = typeof(UI_Wnd_CompetitionBarView), uiMaskType = UIMaskType.None, CanAndroidBack = false, IsClosePopView = false };
    /// <summary>
    /// The prefab comes from the shared globalassets.seg folder, while the view type is taken from
    /// the InteractionStep namespace rather than this one.
    /// </summary>
    public static UIProfile WndConfirmMark = new UIProfile() { schema = UISchema.Normal, assetName = "globalassets.seg/prefab/ui_wnd_confirmmark.prefab", viewClass = typeof(InteractionStep.UI_Wnd_ConfirmMarkView), uiMaskType = UIMaskType.None, CanAndroidBack = false, IsClosePopView = false };
    /// <summary>
    /// The same hex-style suffix appears in the asset folder and in the view's namespace, a pattern
    /// most of the z_ entries below follow. The code does not link the two, so each must be spelled
    /// out by hand.
    /// </summary>
    public static UIProfile WndNineGrid = new UIProfile() { schema = UISchema.Normal, assetName = "z_0x4e5d.seg/prefab/ui_wnd_ninegrid.prefab", viewClass = typeof(InteractionStep.Interaction_0x4e5d.UI_Wnd_NineGridView), uiMaskType = UIMaskType.None, CanAndroidBack = false, IsClosePopView = false };
    public static UIProfile WndBlackMask = new UIProfile() { schema = UISchema.Normal, assetName = "z_0x592b.seg/prefab/ui_wnd_blackmask.prefab", viewClass = typeof(InteractionStep.Interaction_0x592b.UI_Wnd_BlackMaskView), uiMaskType = UIMaskType.None, CanAndroidBack = false, IsClosePopView = false };
    /// <summary>
    /// A second _segment# path, pointing at a different folder from the manager entries. The view
    /// type is unqualified, so it resolves from this namespace outward or through using directives.
    /// </summary>
    public static UIProfile WndPartitionProgressBar = new UIProfile() { schema = UISchema.Normal, assetName = "_segment#interaction/prefab/ui_wnd_partitionprogressbar.prefab", viewClass = typeof(UI_Wnd_PartitionProgressBarView), uiMaskType = UIMaskType.None, CanAndroidBack = false, IsClosePopView = false };
    public static UIProfile WndNormalBar = new UIProfile() { schema = UISchema.Normal, assetName = "globalassets.seg/prefab/ui_wnd_normalbar.prefab", viewClass = typeof(UI_Wnd_NormalBarView), uiMaskType = UIMaskType.None, CanAndroidBack = false, IsClosePopView = false };
    /// <summary>
    /// Guide schema. The view type is qualified as CharacterLearningManager.X without the leading
    /// CharacterLearning that entries such as FrmScreenDownCheck use. Both forms are ordinary C#
    /// name lookups starting from this namespace.
    /// </summary>
    public static UIProfile FrmSkipAndPause = new UIProfile() { schema = UISchema.Guide, assetName = "_segment#characterlearningmanager/prefab/ui_frm_skipandpause.prefab", viewClass = typeof(CharacterLearningManager.UI_Frm_SkipAndPauseView), uiMaskType = UIMaskType.None, CanAndroidBack = false, IsClosePopView = false };
    /// <summary>
    /// The field name carries only the suffix, and the view type and prefab name follow it. Code
    /// elsewhere refers to this window by the field name, not by the prefab name.
    /// </summary>
    public static UIProfile Wnd0x4e2d = new UIProfile() { schema = UISchema.Normal, assetName = "z_0x4e2d.seg/prefab/ui_wnd_0x4e2d.prefab", viewClass = typeof(InteractionStep.Interaction_0x4e2d.UI_Wnd_0x4e2dView), uiMaskType = UIMaskType.None, CanAndroidBack = false, IsClosePopView = false };
    public static UIProfile WndBlood = new UIProfile() { schema = UISchema.Normal, assetName = "z_0x5c71.seg/prefab/ui_wnd_blood.prefab", viewClass = typeof(InteractionStep.Interaction_0x5c71.UI_Wnd_BloodView), uiMaskType = UIMaskType.None, CanAndroidBack = false, IsClosePopView = false };
    /// <summary>
    /// This entry and the next three each have their own z_ folder, prefab and view type, so they
    /// are four separate profiles rather than one shared compass view.
    /// </summary>
    public static UIProfile WndCompass0x4e1c = new UIProfile() { schema = UISchema.Normal, assetName = "z_0x4e1c.seg/prefab/ui_wnd_compass0x4e1c.prefab", viewClass = typeof(InteractionStep.Interaction_0x4e1c.UI_Wnd_Compass0x4e1cView), uiMaskType = UIMaskType.None, CanAndroidBack = false, IsClosePopView = false };
    public static UIProfile WndCompass0x897f = new UIProfile() { schema = UISchema.Normal, assetName = "z_0x897f.seg/prefab/ui_wnd_compass0x897f.prefab", viewClass = typeof(InteractionStep.Interaction_0x897f.UI_Wnd_Compass0x897fView), uiMaskType = UIMaskType.None, CanAndroidBack = false, IsClosePopView = false };
    public static UIProfile WndCompass0x5317 = new UIProfile() { schema = UISchema.Normal, assetName = "z_0x5317.seg/prefab/ui_wnd_compass0x5317.prefab", viewClass = typeof(InteractionStep.Interaction_0x5317.UI_Wnd_Compass0x5317View), uiMaskType = UIMaskType.None, CanAndroidBack = false, IsClosePopView = false };
    public static UIProfile WndCompass0x5357 = new UIProfile() { schema = UISchema.Normal, assetName = "z_0x5357.seg/prefab/ui_wnd_compass0x5357.prefab", viewClass = typeof(InteractionStep.Interaction_0x5357.UI_Wnd_Compass0x5357View), uiMaskType = UIMaskType.None, CanAndroidBack = false, IsClosePopView = false };
    public static UIProfile WndInteraction0x4f60 = new UIProfile() { schema = UISchema.Normal, assetName = "z_0x4f60.seg/prefab/ui_wnd_interaction0x4f60.prefab", viewClass = typeof(InteractionStep.Interaction_0x4f60.UI_Wnd_Interaction0x4f60View), uiMaskType = UIMaskType.None, CanAndroidBack = false, IsClosePopView = false };
    public static UIProfile Wnd0x706bProgress = new UIProfile() { schema = UISchema.Normal, assetName = "z_0x706b.seg/prefab/ui_wnd_0x706bprogress.prefab", viewClass = typeof(InteractionStep.Interaction_0x706b.UI_Wnd_0x706bProgressView), uiMaskType = UIMaskType.None, CanAndroidBack = false, IsClosePopView = false };
    /// <summary>
    /// This entry and WndGuidefinger0x60a8 share the z_0x60a8.seg folder and the Interaction_0x60a8
    /// namespace but load different prefabs, so one folder can back several profiles.
    /// </summary>
    public static UIProfile WndImageBox0x5916 = new UIProfile() { schema = UISchema.Normal, assetName = "z_0x5916.seg/prefab/ui_wnd_imagebox0x5916.prefab", viewClass = typeof(InteractionStep.Interaction_0x5916.UI_Wnd_ImageBox0x5916View), uiMaskType = UIMaskType.None, CanAndroidBack = false, IsClosePopView = false };
    public static UIProfile WndImageBox0x60a8 = new UIProfile() { schema = UISchema.Normal, assetName = "z_0x60a8.seg/prefab/ui_wnd_imagebox0x60a8.prefab", viewClass = typeof(InteractionStep.Interaction_0x60a8.UI_Wnd_ImageBox0x60a8View), uiMaskType = UIMaskType.None, CanAndroidBack = false, IsClosePopView = false };
    public static UIProfile WndGuidefinger0x60a8 = new UIProfile() { schema = UISchema.Normal, assetName = "z_0x60a8.seg/prefab/ui_wnd_guidefinger0x60a8.prefab", viewClass = typeof(InteractionStep.Interaction_0x60a8.UI_Wnd_Guidefinger0x60a8View), uiMaskType = UIMaskType.None, CanAndroidBack = false, IsClosePopView = false };
    /// <summary>
    /// Uses the Menu schema despite the Wnd prefix. The Frm or Wnd prefix of a field does not
    /// determine its schema: WndMask and WndMaoUI are also Menu, and FrmScreenDownCheck is HUD.
    /// </summary>
    public static UIProfile WndBallFly = new UIProfile() { schema = UISchema.Menu, assetName = "z_0x51ac.seg/prefab/ui_wnd_ballfly.prefab", viewClass = typeof(InteractionStep.Interaction_0x51ac.UI_Wnd_BallFlyView), uiMaskType = UIMaskType.None, CanAndroidBack = false, IsClosePopView = false };
    public static UIProfile WndFlowerArrows = new UIProfile() { schema = UISchema.Normal, assetName = "z_0x82b1.seg/prefab/ui_wnd_flowerarrows.prefab", viewClass = typeof(InteractionStep.Interaction_0x82b1.UI_Wnd_FlowerArrowsView), uiMaskType = UIMaskType.None, CanAndroidBack = false, IsClosePopView = false };
    public static UIProfile Wnd0x524dProgress = new UIProfile() { schema = UISchema.Normal, assetName = "z_0x524d.seg/prefab/ui_wnd_0x524dprogress.prefab", viewClass = typeof(InteractionStep.Interaction_0x524d.UI_Wnd_0x524dProgressView), uiMaskType = UIMaskType.None, CanAndroidBack = false, IsClosePopView = false };
    public static UIProfile WndOldPanel0x65e7 = new UIProfile() { schema = UISchema.Normal, assetName = "z_0x65e7.seg/prefab/ui_wnd_oldpanel0x65e7.prefab", viewClass = typeof(InteractionStep.Interaction_0x65e7.UI_Wnd_OldPanel0x65e7View), uiMaskType = UIMaskType.None, CanAndroidBack = false, IsClosePopView = false };
    /// <summary>
    /// One of the three HUD entries; the others are FrmScreenDownCheck and Wnd0x770bMask.
    /// </summary>
    public static UIProfile Wnd0x53f3Progress = new UIProfile() { schema = UISchema.HUD, assetName = "z_0x53f3.seg/prefab/ui_wnd_0x53f3progress.prefab", viewClass = typeof(InteractionStep.Interaction_0x53f3.UI_Wnd_0x53f3ProgressView), uiMaskType = UIMaskType.None, CanAndroidBack = false, IsClosePopView = false };
    /// <summary>
    /// The prefab comes from globalassets.seg, but the view type is qualified into
    /// CharacterLearning.CharacterLearningManager, so the folder does not tell which namespace a
    /// view belongs to.
    /// </summary>
    public static UIProfile WndDoubleCompetitionBar = new UIProfile() { schema = UISchema.Normal, assetName = "globalassets.seg/prefab/ui_wnd_doublecompetitionbar.prefab", viewClass = typeof(CharacterLearning.CharacterLearningManager.UI_Wnd_DoubleCompetitionBarView), uiMaskType = UIMaskType.None, CanAndroidBack = false, IsClosePopView = false };
    /// <summary>
    /// The first WriteStep entry: a writestep.seg folder paired with a view type from the WriteStep
    /// namespace.
    /// </summary>
    public static UIProfile WndWriteStepPanel = new UIProfile() { schema = UISchema.Normal, assetName = "writestep.seg/prefab/ui_wnd_writesteppanel.prefab", viewClass = typeof(WriteStep.UI_Wnd_WriteStepPanelView), uiMaskType = UIMaskType.None, CanAndroidBack = false, IsClosePopView = false };
    public static UIProfile WndMask = new UIProfile() { schema = UISchema.Menu, assetName = "_segment#characterlearningmanager/prefab/ui_wnd_mask.prefab", viewClass = typeof(CharacterLearning.CharacterLearningManager.UI_Wnd_MaskView), uiMaskType = UIMaskType.None, CanAndroidBack = false, IsClosePopView = false };
    public static UIProfile Wnd0x8bfb = new UIProfile() { schema = UISchema.Normal, assetName = "z_0x8bfb.seg/prefab/ui_wnd_0x8bfb.prefab", viewClass = typeof(InteractionStep.Interaction_0x8bfb.UI_Wnd_0x8bfbView), uiMaskType = UIMaskType.None, CanAndroidBack = false, IsClosePopView = false };
    public static UIProfile Wnd0x5199 = new UIProfile() { schema = UISchema.Normal, assetName = "z_0x5199.seg/prefab/ui_wnd_0x5199.prefab", viewClass = typeof(InteractionStep.Interaction_0x5199.UI_Wnd_0x5199View), uiMaskType = UIMaskType.None, CanAndroidBack = false, IsClosePopView = false };
    public static UIProfile WndChangeMoon0x6708 = new UIProfile() { schema = UISchema.Normal, assetName = "z_0x6708.seg/prefab/ui_wnd_changemoon0x6708.prefab", viewClass = typeof(InteractionStep.Interaction_0x6708.UI_Wnd_ChangeMoon0x6708View), uiMaskType = UIMaskType.None, CanAndroidBack = false, IsClosePopView = false };
    public static UIProfile WndMaoUI = new UIProfile() { schema = UISchema.Menu, assetName = "z_0x77db.seg/prefab/ui_wnd_maoui.prefab", viewClass = typeof(InteractionStep.Interaction_0x77db.UI_Wnd_MaoUIView), uiMaskType = UIMaskType.None, CanAndroidBack = false, IsClosePopView = false };
    public static UIProfile WndGuidefinger0x89c1 = new UIProfile() { schema = UISchema.Normal, assetName = "z_0x89c1.seg/prefab/ui_wnd_guidefinger0x89c1.prefab", viewClass = typeof(InteractionStep.Interaction_0x89c1.UI_Wnd_Guidefinger0x89c1View), uiMaskType = UIMaskType.None, CanAndroidBack = false, IsClosePopView = false };
    public static UIProfile Wnd0x7247 = new UIProfile() { schema = UISchema.Normal, assetName = "z_0x7247.seg/prefab/ui_wnd_0x7247.prefab", viewClass = typeof(InteractionStep.Interaction_0x7247.UI_Wnd_0x7247View), uiMaskType = UIMaskType.None, CanAndroidBack = false, IsClosePopView = false };
    public static UIProfile WndUIPart5988 = new UIProfile() { schema = UISchema.Normal, assetName = "z_0x5988.seg/prefab/ui_wnd_uipart5988.prefab", viewClass = typeof(InteractionStep.Interaction_0x5988.UI_Wnd_UIPart5988View), uiMaskType = UIMaskType.None, CanAndroidBack = false, IsClosePopView = false };
    /// <summary>
    /// The prefab file is interaction_0x4e32.prefab, not the ui_wnd_ name most other entries use.
    /// Asset names are literal strings and are not built from the field name.
    /// </summary>
    public static UIProfile Wnd0x4e32 = new UIProfile() { schema = UISchema.Normal, assetName = "z_0x4e32.seg/prefab/interaction_0x4e32.prefab", viewClass = typeof(InteractionStep.Interaction_0x4e32.UI_Wnd_0x4e32View), uiMaskType = UIMaskType.None, CanAndroidBack = false, IsClosePopView = false };
    public static UIProfile Wnd0x6735 = new UIProfile() { schema = UISchema.Normal, assetName = "z_0x6735.seg/prefab/ui_wnd_0x6735.prefab", viewClass = typeof(InteractionStep.Interaction_0x6735.UI_Wnd_0x6735View), uiMaskType = UIMaskType.None, CanAndroidBack = false, IsClosePopView = false };
    /// <summary>
    /// The folder writestep_makecake.seg differs from the plain writestep.seg of WndWriteStepPanel,
    /// while the view type stays in the same WriteStep namespace.
    /// </summary>
    public static UIProfile WndCakeDotLine = new UIProfile() { schema = UISchema.Normal, assetName = "writestep_makecake.seg/prefab/ui_wnd_cakedotline.prefab", viewClass = typeof(WriteStep.UI_Wnd_CakeDotLineView), uiMaskType = UIMaskType.None, CanAndroidBack = false, IsClosePopView = false };
    public static UIProfile WndNotes5973 = new UIProfile() { schema = UISchema.Normal, assetName = "z_0x5973.seg/prefab/ui_wnd_notes5973.prefab", viewClass = typeof(InteractionStep.Interaction_0x5973.UI_Wnd_Notes5973View), uiMaskType = UIMaskType.None, CanAndroidBack = false, IsClosePopView = false };
    public static UIProfile WndThinking77f3 = new UIProfile() { schema = UISchema.Normal, assetName = "z_0x77f3.seg/prefab/ui_wnd_thinking77f3.prefab", viewClass = typeof(InteractionStep.Interaction_0x77f3.UI_Wnd_Thinking77f3View), uiMaskType = UIMaskType.None, CanAndroidBack = false, IsClosePopView = false };
    public static UIProfile WndWantBubble0x4e86 = new UIProfile() { schema = UISchema.Normal, assetName = "z_0x4e86.seg/prefab/ui_wnd_wantbubble0x4e86.prefab", viewClass = typeof(InteractionStep.Interaction_0x4e86.UI_Wnd_WantBubble0x4e86View), uiMaskType = UIMaskType.None, CanAndroidBack = false, IsClosePopView = false };
    public static UIProfile WndReadStepCharacterPanel = new UIProfile() { schema = UISchema.Normal, assetName = "readstep.seg/prefab/ui_wnd_readstepcharacterpanel.prefab", viewClass = typeof(ReadStep.UI_Wnd_ReadStepCharacterPanelView), uiMaskType = UIMaskType.None, CanAndroidBack = false, IsClosePopView = false };
    /// <summary>
    /// The field is named by its suffix, but the prefab is ui_wnd_popthink and the view is
    /// UI_Wnd_PopThinkView. Code looks this window up through the field, so the three names can
    /// differ without effect here.
    /// </summary>
    public static UIProfile Wnd0x5b83 = new UIProfile() { schema = UISchema.Normal, assetName = "z_0x5b83.seg/prefab/ui_wnd_popthink.prefab", viewClass = typeof(InteractionStep.Interaction_0x5b83.UI_Wnd_PopThinkView), uiMaskType = UIMaskType.None, CanAndroidBack = false, IsClosePopView = false };
    public static UIProfile WndFrame0x6765 = new UIProfile() { schema = UISchema.Normal, assetName = "z_0x6765.seg/prefab/ui_wnd_frame0x6765.prefab", viewClass = typeof(InteractionStep.Interaction_0x6765.UI_Wnd_Frame0x6765View), uiMaskType = UIMaskType.None, CanAndroidBack = false, IsClosePopView = false };
    public static UIProfile Wnd0x6b63 = new UIProfile() { schema = UISchema.Normal, assetName = "z_0x6b63.seg/prefab/ui_wnd_0x6b63.prefab", viewClass = typeof(InteractionStep.Interaction_0x6b63.UI_Wnd_0x6b63View), uiMaskType = UIMaskType.None, CanAndroidBack = false, IsClosePopView = false };
    /// <summary>
    /// C# identifiers are case-sensitive. The field and the view type both use a capital X, while
    /// the asset folder uses a lowercase x, so references must keep that exact spelling.
    /// </summary>
    public static UIProfile Wnd0X51e0Line = new UIProfile() { schema = UISchema.Normal, assetName = "z_0x51e0.seg/prefab/ui_wnd_0x51e0line.prefab", viewClass = typeof(InteractionStep.Interaction_0x51e0.UI_Wnd_0X51e0LineView), uiMaskType = UIMaskType.None, CanAndroidBack = false, IsClosePopView = false };
    public static UIProfile Wnd0x4ed6Progress = new UIProfile() { schema = UISchema.Normal, assetName = "z_0x4ed6.seg/prefab/ui_wnd_0x4ed6progress.prefab", viewClass = typeof(InteractionStep.Interaction_0x4ed6.UI_Wnd_0x4ed6ProgressView), uiMaskType = UIMaskType.None, CanAndroidBack = false, IsClosePopView = false };
    /// <summary>
    /// HUD schema, unlike the other mask entries such as Wnd0x91d1Mask and Wnd0x8d70Mask, which use
    /// Normal.
    /// </summary>
    public static UIProfile Wnd0x770bMask = new UIProfile() { schema = UISchema.HUD, assetName = "z_0x770b.seg/prefab/ui_wnd_0x770bmask.prefab", viewClass = typeof(InteractionStep.Interaction_0x770b.UI_Wnd_0x770bMaskView), uiMaskType = UIMaskType.None, CanAndroidBack = false, IsClosePopView = false };
    public static UIProfile Wnd0x91d1Mask = new UIProfile() { schema = UISchema.Normal, assetName = "z_0x91d1.seg/prefab/ui_wnd_0x91d1mask.prefab", viewClass = typeof(InteractionStep.Interaction_0x91d1.UI_Wnd_0x91d1MaskView), uiMaskType = UIMaskType.None, CanAndroidBack = false, IsClosePopView = false };
    /// <summary>
    /// Another _segment# manager prefab; its view type sits in
    /// CharacterLearning.CharacterLearningManager, like the character cards entry on the next line.
    /// </summary>
    public static UIProfile WndFinishEffect = new UIProfile() { schema = UISchema.Normal, assetName = "_segment#characterlearningmanager/prefab/ui_wnd_finisheffect.prefab", viewClass = typeof(CharacterLearning.CharacterLearningManager.UI_Wnd_FinishEffectView), uiMaskType = UIMaskType.None, CanAndroidBack = false, IsClosePopView = false };
    public static UIProfile WndCharacterCards = new UIProfile() { schema = UISchema.Normal, assetName = "_segment#characterlearningmanager/prefab/ui_wnd_charactercards.prefab", viewClass = typeof(CharacterLearning.CharacterLearningManager.UI_Wnd_CharacterCardsView), uiMaskType = UIMaskType.None, CanAndroidBack = false, IsClosePopView = false };
    /// <summary>
    /// A writestep_eatfood.seg folder with a WriteStep view, the third WriteStep folder name in
    /// this class.
    /// </summary>
    public static UIProfile WndEatIceCream = new UIProfile() { schema = UISchema.Normal, assetName = "writestep_eatfood.seg/prefab/ui_wnd_eaticecream.prefab", viewClass = typeof(WriteStep.UI_Wnd_EatIceCreamView), uiMaskType = UIMaskType.None, CanAndroidBack = false, IsClosePopView = false };
    public static UIProfile WndTip0x5e03 = new UIProfile() { schema = UISchema.Normal, assetName = "z_0x5e03.seg/prefab/ui_wnd_tip0x5e03.prefab", viewClass = typeof(InteractionStep.Interaction_0x5e03.UI_Wnd_Tip0x5e03View), uiMaskType = UIMaskType.None, CanAndroidBack = false, IsClosePopView = false };
    /// <summary>
    /// The field name WndEndShow carries no suffix, yet the prefab and view come from z_0x591a and
    /// Interaction_0x591a, so finding this entry by suffix means searching the path or namespace.
    /// </summary>
    public static UIProfile WndEndShow = new UIProfile() { schema = UISchema.Normal, assetName = "z_0x591a.seg/prefab/ui_wnd_endshow.prefab", viewClass = typeof(InteractionStep.Interaction_0x591a.UI_Wnd_EndShowView), uiMaskType = UIMaskType.None, CanAndroidBack = false, IsClosePopView = false };
    public static UIProfile Wnd0x8d70Mask = new UIProfile() { schema = UISchema.Normal, assetName = "z_0x8d70.seg/prefab/ui_wnd_0x8d70mask.prefab", viewClass = typeof(InteractionStep.Interaction_0x8d70.UI_Wnd_0x8d70MaskView), uiMaskType = UIMaskType.None, CanAndroidBack = false, IsClosePopView = false };
    /// <summary>
    /// Also in globalassets.seg, with its view in InteractionStep, like WndConfirmMark.
    /// </summary>
    public static UIProfile WndNormalBarWithoutIcon = new UIProfile() { schema = UISchema.Normal, assetName = "globalassets.seg/prefab/ui_wnd_normalbarwithouticon.prefab", viewClass = typeof(InteractionStep.UI_Wnd_NormalBarWithoutIconView), uiMaskType = UIMaskType.None, CanAndroidBack = false, IsClosePopView = false };
    public static UIProfile WndAssamblyToy = new UIProfile() { schema = UISchema.Normal, assetName = "writestep_assamblytoy.seg/prefab/ui_wnd_assamblytoy.prefab", viewClass = typeof(WriteStep.UI_Wnd_AssamblyToyView), uiMaskType = UIMaskType.None, CanAndroidBack = false, IsClosePopView = false };
    /// <summary>
    /// The last globalassets.seg entry, again with an InteractionStep view type.
    /// </summary>
    public static UIProfile WndCursorProgressBar = new UIProfile() { schema = UISchema.Normal, assetName = "globalassets.seg/prefab/ui_wnd_cursorprogressbar.prefab", viewClass = typeof(InteractionStep.UI_Wnd_CursorProgressBarView), uiMaskType = UIMaskType.None, CanAndroidBack = false, IsClosePopView = false };
    public static UIProfile Wnd0x7532 = new UIProfile() { schema = UISchema.Normal, assetName = "z_0x7532.seg/prefab/ui_wnd_0x7532.prefab", viewClass = typeof(InteractionStep.Interaction_0x7532.UI_Wnd_0x7532View), uiMaskType = UIMaskType.None, CanAndroidBack = false, IsClosePopView = false };
    /// <summary>
    /// This entry and the next two each use their own .seg folder named after the window and a view
    /// type from the LearnStep namespace.
    /// </summary>
    public static UIProfile WndLearnStepPuzzle = new UIProfile() { schema = UISchema.Normal, assetName = "learnsteppuzzle.seg/prefab/ui_wnd_learnsteppuzzle.prefab", viewClass = typeof(LearnStep.UI_Wnd_LearnStepPuzzleView), uiMaskType = UIMaskType.None, CanAndroidBack = false, IsClosePopView = false };
    public static UIProfile WndLearnStepCollectCards = new UIProfile() { schema = UISchema.Normal, assetName = "learnstepcollectcards.seg/prefab/ui_wnd_learnstepcollectcards.prefab", viewClass = typeof(LearnStep.UI_Wnd_LearnStepCollectCardsView), uiMaskType = UIMaskType.None, CanAndroidBack = false, IsClosePopView = false };
    public static UIProfile WndLearnStepDisplayPanel = new UIProfile() { schema = UISchema.Normal, assetName = "learnstepdisplaypanel.seg/prefab/ui_wnd_learnstepdisplaypanel.prefab", viewClass = typeof(LearnStep.UI_Wnd_LearnStepDisplayPanelView), uiMaskType = UIMaskType.None, CanAndroidBack = false, IsClosePopView = false };
    /// <summary>
    /// The only entry using the Full schema. Its view type is unqualified, so it resolves like
    /// UI_Frm_StepProgressBarView at the top.
    /// </summary>
    public static UIProfile FrmWordStepProgressBar = new UIProfile() { schema = UISchema.Full, assetName = "wordstepprogressbar.seg/prefab/ui_frm_wordstepprogressbar.prefab", viewClass = typeof(UI_Frm_WordStepProgressBarView), uiMaskType = UIMaskType.None, CanAndroidBack = false, IsClosePopView = false };
    /// <summary>
    /// A third path form, _com/prefab/, with neither a .seg folder nor a _segment# prefix.
    /// </summary>
    public static UIProfile WndPlayerInput = new UIProfile() { schema = UISchema.Normal, assetName = "_com/prefab/ui_wnd_playerinput.prefab", viewClass = typeof(UI_Wnd_PlayerInputView), uiMaskType = UIMaskType.None, CanAndroidBack = false, IsClosePopView = false };
    /// <summary>
    /// The first PremiumInteractionStep entry; the premium game views below nest one level deeper,
    /// under P_001 or P_002.
    /// </summary>
    public static UIProfile WndPremiumCommonWritePanel = new UIProfile() { schema = UISchema.Normal, assetName = "premiuminteractionstep.seg/prefab/ui_wnd_premiumcommonwritepanel.prefab", viewClass = typeof(PremiumInteractionStep.UI_Wnd_PremiumCommonWritePanelView), uiMaskType = UIMaskType.None, CanAndroidBack = false, IsClosePopView = false };
    /// <summary>
    /// Menu schema, like the non-premium FrmCharacterProgressBar. The prefab comes from the premium
    /// manager folder, and the view lives in CharacterLearning.CharacterLearningManager.
    /// </summary>
    public static UIProfile FrmPremiumCharacterProgressBar = new UIProfile() { schema = UISchema.Menu, assetName = "characterlearningpremiummanager.seg/prefab/ui_frm_premiumcharacterprogressbar.prefab", viewClass = typeof(CharacterLearning.CharacterLearningManager.UI_Frm_PremiumCharacterProgressBarView), uiMaskType = UIMaskType.None, CanAndroidBack = false, IsClosePopView = false };
    /// <summary>
    /// This entry, WndGetMaterialsBar and WndCompareSizeOptionBar share p_001.seg and the P_001
    /// namespace, so several premium windows come from one folder.
    /// </summary>
    public static UIProfile WndDecorationCakeGame = new UIProfile() { schema = UISchema.Normal, assetName = "p_001.seg/prefab/ui_wnd_decorationcakegame.prefab", viewClass = typeof(PremiumInteractionStep.P_001.UI_Wnd_DecorationCakeGameView), uiMaskType = UIMaskType.None, CanAndroidBack = false, IsClosePopView = false };
    public static UIProfile WndGetMaterialsBar = new UIProfile() { schema = UISchema.Normal, assetName = "p_001.seg/prefab/ui_wnd_getmaterialsbar.prefab", viewClass = typeof(PremiumInteractionStep.P_001.UI_Wnd_GetMaterialsBarView), uiMaskType = UIMaskType.None, CanAndroidBack = false, IsClosePopView = false };
    public static UIProfile WndFadeWhiteToChange = new UIProfile() { schema = UISchema.Normal, assetName = "_segment#characterlearningmanager/prefab/ui_wnd_fadewhitechange.prefab", viewClass = typeof(CharacterLearning.CharacterLearningManager.UI_Wnd_FadeWhiteToChangeView), uiMaskType = UIMaskType.None, CanAndroidBack = false, IsClosePopView = false };
    /// <summary>
    /// The path has an extra ui/ folder under prefab/, as the p_002 entries do. Any prefab moved
    /// into or out of such a subfolder needs its string updated here.
    /// </summary>
    public static UIProfile WndCharacterUsingProgress = new UIProfile() { schema = UISchema.Normal, assetName = "characterusingmanager.seg/prefab/ui/ui_wnd_characterusingprogress.prefab", viewClass = typeof(CharacterLearning.CharacterLearningManager.UI_Wnd_CharacterUsingProgressView), uiMaskType = UIMaskType.None, CanAndroidBack = false, IsClosePopView = false };
    public static UIProfile WndCompareSizeOptionBar = new UIProfile() { schema = UISchema.Normal, assetName = "p_001.seg/prefab/ui_wnd_comparesizeoptionbar.prefab", viewClass = typeof(PremiumInteractionStep.P_001.UI_Wnd_CompareSizeOptionBarView), uiMaskType = UIMaskType.None, CanAndroidBack = false, IsClosePopView = false };
    public static UIProfile WndStepProgressPremiumBar = new UIProfile() { schema = UISchema.Normal, assetName = "characterlearningpremiummanager.seg/prefab/ui_wnd_stepprogresspremiumbar.prefab", viewClass = typeof(CharacterLearning.CharacterLearningManager.UI_Wnd_StepProgressPremiumBarView), uiMaskType = UIMaskType.None, CanAndroidBack = false, IsClosePopView = false };
    /// <summary>
    /// This entry and the next three all load from p_002.seg/prefab/ui/ with view types in
    /// PremiumInteractionStep.P_002.
    /// </summary>
    public static UIProfile WndPlaceCandlesGame = new UIProfile() { schema = UISchema.Normal, assetName = "p_002.seg/prefab/ui/ui_wnd_placecandlesgame.prefab", viewClass = typeof(PremiumInteractionStep.P_002.UI_Wnd_PlaceCandlesGameView), uiMaskType = UIMaskType.None, CanAndroidBack = false, IsClosePopView = false };
    public static UIProfile WndAssembleRail = new UIProfile() { schema = UISchema.Normal, assetName = "p_002.seg/prefab/ui/ui_wnd_assemblerail.prefab", viewClass = typeof(PremiumInteractionStep.P_002.UI_Wnd_AssembleRailView), uiMaskType = UIMaskType.None, CanAndroidBack = false, IsClosePopView = false };
    public static UIProfile WndCutTheCakeGame = new UIProfile() { schema = UISchema.Normal, assetName = "p_002.seg/prefab/ui/ui_wnd_cutthecakegame.prefab", viewClass = typeof(PremiumInteractionStep.P_002.UI_Wnd_CutTheCakeGameView), uiMaskType = UIMaskType.None, CanAndroidBack = false, IsClosePopView = false };
    public static UIProfile WndAssembleTrain = new UIProfile() { schema = UISchema.Normal, assetName = "p_002.seg/prefab/ui/ui_wnd_assembletrain.prefab", viewClass = typeof(PremiumInteractionStep.P_002.UI_Wnd_AssembleTrainView), uiMaskType = UIMaskType.None, CanAndroidBack = false, IsClosePopView = false };
    /// <summary>
    /// The last profile. No initializer in this class reads another field, so new entries can go
    /// anywhere without depending on the order in which static initializers run.
    /// </summary>
    public static UIProfile WndShowClickEffect = new UIProfile() { schema = UISchema.Normal, assetName = "premiuminteractionstep.seg/prefab/ui_wnd_showclickeffect.prefab", viewClass = typeof(PremiumInteractionStep.UI_Wnd_ShowClickEffectView), uiMaskType = UIMaskType.None, CanAndroidBack = false, IsClosePopView = false };
}
}
