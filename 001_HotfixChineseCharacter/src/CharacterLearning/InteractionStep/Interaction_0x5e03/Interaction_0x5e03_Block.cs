/*
 * Hooks interaction 0x5e03 into the shared interaction flow. It names the prefab and book page
 * texture to load, creates Interaction_0x5e03_Widget on the loaded transform, and routes option
 * down, option up and confirm notices to that widget. StartInteraction gives the widget the
 * character and this block's Finish as its completion callback. The common finish path then turns
 * off the prop camera. Page item layout comes from PageItemInfo_0x5e03 and is sent out together
 * with the widget's page items.
 */
using System.Collections.Generic;
using Babybus.Evo.ScriptEngine;
using DG.Tweening;
using static Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x5e03.z_0x5e03_seg;
using UnityEngine;
using UnityEngine.Playables;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5e03
{
public class Interaction_0x5e03_Block : InteractionBaseBlock
{
    // 实例化自己对应的widget 和 data ，初始化监听消息
    public const string NAME = "Interaction_0x5e03_Block";
    
    private Interaction_0x5e03_Widget _widget;

    public Interaction_0x5e03_Block(string mediatorName) : base(mediatorName)
    {
        
    }

    public Interaction_0x5e03_Block(string mediatorName, BaseView view) : base(mediatorName, view)
    {
        
    }

    protected override void SetInteractionInfo()
    {
        _interactionPrefabPath = "z_0x5e03.seg/prefab/interaction_0x5e03.prefab";
        _bookPageTexturePath = "z_0x5e03.seg/texture/bookpage.png";
    }

    public override void HandleNotices(string name, object[] args)
    {
        base.HandleNotices(name, args);
        switch (name)
        {
            case "interactionstepcmds_down_common_option_item":
                // The option index is read from args[1]; a notice whose second argument is missing
                // or is not a boxed int throws here.
                _widget.Down((int)args[1]);
                break;
            case "interactionstepcmds_up_common_option_item":
                _widget.CheckHit((int)args[1]);
                break;
            case "interactionstepcmds_confirm_button_clicked":
                _widget.OnClickConfirm();
                break;
            case "interactionstepcmds_manual_option_back":
                break;
        }
    }

    public override List<string> ListenNotices()
    {
        // The base call runs first and its return value is discarded; these four names are
        // appended to the shared _listenNotices list, which is what gets returned.
        base.ListenNotices();
        _listenNotices.Add("interactionstepcmds_manual_option_back");
        _listenNotices.Add("interactionstepcmds_confirm_button_clicked");
        _listenNotices.Add("interactionstepcmds_down_common_option_item");
        _listenNotices.Add("interactionstepcmds_up_common_option_item");
        return _listenNotices;
    }

    protected override void InitWidget()
    {
        base.InitWidget();
        _interactionWidget = AddWidget<Interaction_0x5e03_Widget>(_interactionTrans);
        // Keeps a typed reference to the same widget so the notice handlers can call its specific
        // methods without casting each time.
        _widget = _interactionWidget as Interaction_0x5e03_Widget;
    }

    protected override void InitPageItem()
    {
        base.InitPageItem();
        // A new PageItemInfo_0x5e03 is built on every call, so its table is rebuilt fresh each
        // time.
        SendNotification("interactionstepcmds_page_items_configuration_complete", new PageItemInfo_0x5e03().pageItemInfoDic, _interactionWidget.PageItems);
    }

    protected override void GetAudioReady()
    {
        _audioType = typeof(audio);
        base.GetAudioReady();
    }

    protected override void InitInteraction()
    {
        base.InitInteraction();
        // Assigned after the base call, so this false is the value left in place when the method
        // returns.
        _isNeedInteractionCharacter = false;
    }
    
    protected override void StartInteraction()
    {
        base.StartInteraction();
        // The character is set before Init, so it is already in place when Init runs with Finish
        // as the callback.
        _widget.SetCharacter(_character);
        _widget.Init(Finish);
    }

    public override void Finish()
    {
        base.Finish();
    }
    
    public override void ForceFinish()
    {
        base.ForceFinish();
    }

    protected override void CommonFinish()
    {
        base.CommonFinish();
        // Sent after the base common finish has run.
        SendNotification("scenecameracmds_disable_prop_camera");
    }
}
}
