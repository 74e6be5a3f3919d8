/*
 * Drives one applique step. It finds the draw area and camera, attaches a DrawPasterController to
 * the draw area, and forwards select, hit and confirm input to that controller. InitFinder must
 * run before Init, because Init builds the controller on DrawPart and shows Cam. StartInteraction
 * awaits the controller's own setup before registering each option with the TV remote. The
 * controller's finish callback unregisters those options and then invokes the callback given to
 * Init. Dispose also unregisters, so the remote buttons are removed on either path.
 */
using Babybus.Evo.ScriptEngine;
using System;
using UnityEngine;
using UnityEngine.Playables;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5e03
{
public class AppliqueStep : BaseWidgetWithSObject
{
    public Transform DrawPart { get; private set; }
    public GameObject Cam { get; private set; }
    private Action _appliqueFinish;
    public DrawPasterController drawPasterController;
    GameObject _characterEffect;
    bool _isTv = false;

    private void BindTvButton()
    {
        //遥控
        for (var i = 0; i < drawPasterController.options.Length; ++i)
        {
            // Each option's parent object is registered as the remote button, not the option
            // itself.
            AppCore.Facade.SendNotification("tvremotecontrollercmds_add_button",TVRemoteProxy.DefaultManifestName, drawPasterController.options[i].transform.parent.gameObject);
        }
        // Option 0's parent becomes the item the remote starts on.
        AppCore.Facade.SendNotification("tvremotecontrollercmds_set_default_item",TVRemoteProxy.DefaultManifestName, drawPasterController.options[0].transform.parent.gameObject);
    }


    private void UnBindTvButton()
    {
        // Walks the options from last to first and skips any whose transform or parent is null; a
        // null controller, a null array or an empty array sends nothing.
        if (drawPasterController != null && drawPasterController.options != null && drawPasterController.options.Length > 0)
            for (int i = drawPasterController.options.Length - 1; i >= 0; i--)
            {
                if (drawPasterController.options[i].transform != null && null != drawPasterController.options[i].transform.parent)
                    AppCore.Facade?.SendNotification("tvremotecontrollercmds_remove_button", TVRemoteProxy.DefaultManifestName, drawPasterController.options[i].transform.parent.gameObject);
            }
     
    }
    
    public void Init(GameObject characterEffect, Action appliqueFinish)
    {
      
        drawPasterController = AddWidget<DrawPasterController>(DrawPart);
        Cam.SetActive(true);
        _appliqueFinish = appliqueFinish;
        _characterEffect = characterEffect;
    }

    public void OnClickConfirm()
    {
        drawPasterController.OnClickConfirm();
    }


    public async void StartInteraction()
    {
        // BindTvButton is only handed on after the controller's Init has completed, so the options
        // it reads are those set up by that call.
        await drawPasterController.Init(_characterEffect, OnAppliqueFinish);
      
       
        ChineseCharacterUtility.Invoke(RefSObject,BindTvButton, 1);
    }

    public void DownAction(int index)
    {
        drawPasterController.OnSelect(index);
    }

    public void CheckHit(int index)
    {
        drawPasterController.OnHit(index);
    }
    
    /// <summary>
    /// Unregisters before invoking the outer callback, so the remote buttons are already removed
    /// when the caller continues.
    /// </summary>
    private void OnAppliqueFinish()
    {
        UnBindTvButton();
        _appliqueFinish?.Invoke();
    }

    protected override void OnDispose()
    {
        base.OnDispose();
        UnBindTvButton();
    }

    protected AppliqueStep(Transform transform) : base(transform)
    {
    }

    protected override void InitFinder()
    {
        base.InitFinder();
        DrawPart = FindObject("DrawPaster", transform).transform;
        Cam = FindObject("贴花镜头/Camera", transform);
    }

    public void FindOutside(Transform outParent)
    {

    }
}
}
