/*
 * Drives a box that the child drags, or on TV selects with the remote, onto a glass so that
 * candies pour out and the lesson step finishes. Init caches the candy templates and spawn points,
 * and Show moves the box in and spawns the candies. A trigger hit, or the TV click, then runs a
 * fixed chain: pour pose, character effect, shake, physics drop into the glass, exit pose and the
 * finish callback. The _isStay flag is shared between the trigger handlers and the drag release,
 * and it decides whether a dropped box snaps back.
 */
using static Hotfix.Audio;
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x51fa
{

using System;
using System.Collections;
using System.Collections.Generic;
using ChineseCharacter;
using Babybus.Evo.InformationSave;
using UnityEngine;
using Babybus.Evo.Gestures;
using Babybus.Evo.RemoteControl;
using DG.Tweening;
using ILRuntime.Redstone;

/// <summary>
/// Expects child 0 to be skipped, children 1 to 5 to be candy templates and the last child to hold
/// the spawn points.
/// </summary>
public class Chu_CandyBox : BaseWidgetWithSObject
{
    private GameObject[] _candys;
    private Transform[] _creatPoints;
    private List<Chu_Trigger> _creatCandys;
    private GameObject _characterEffect;
    /// <summary>
    /// True while the box overlaps its target, so releasing the drag there does not send it back to
    /// the entry pose.
    /// </summary>
    private bool _isStay;
    private Action _finishCallBack;
    private Action<LinkType> _startTipsCallBack;
    private Action<LinkType> _stopTipsCallBack;
    public Collider Candy { get; private set; }
    public Collider Cap { get; private set; }
    public GameObject ShowCandy { get; private set; }
    public GameObject FinishEffect { get; private set; }
    
    /// <summary>
    /// Physics events are wired only off TV, because on TV the pour is started by the remote click
    /// in OnTVEnter.
    /// </summary>
    protected override void Initialize()
    {
        base.Initialize();
        if (!ChineseCharacterUtility.IsTV())
        {
            gameObject.HandleOnTriggerEnterEvent(OnTriggerEnter);
            gameObject.HandleOnCollisionExitEvent(OnTriggerExit);
        }
    }

    protected override void OnDispose()
    {
        base.OnDispose();

        // Skips unbinding when the GameObject is already gone.
        if (null == gameObject)
        {
            return;
        }
        
        UnbindTVButton();
        if (!ChineseCharacterUtility.IsTV())
        {
            gameObject.UnHandleOnTriggerEnterEvent(OnTriggerEnter);
            gameObject.UnHandleOnCollisionExitEvent(OnTriggerExit);
        }
    }


    /// <summary>
    /// Must run before Show, because CreatCandys and AddRigiBody read the lists filled here.
    /// </summary>
    public void Init(GameObject characterEffect,Action finishCallBack, Action<LinkType> startTipsCallBack,Action<LinkType> stopTipsCallBack)
    {
        _creatCandys = new List<Chu_Trigger>();
        _startTipsCallBack = startTipsCallBack;
        _stopTipsCallBack = stopTipsCallBack;
        _finishCallBack = finishCallBack;
        _characterEffect = characterEffect;
        _candys = new GameObject[5]; 
        for (int i = 0; i < 5;i++)
        {
            _candys[i] = transform.GetChild(i+1).gameObject;
        }
        Transform creatNode = transform.GetChild(transform.childCount-1);
        int count = creatNode.childCount;
        _creatPoints = new Transform[count];
        for (int i =0; i < count; i++)
        {
            _creatPoints[i] = creatNode.GetChild(i);
        }
       
    }

    void Click()
    {
        // Uses the exit pose stored under this key. ShakeBox has already moved here in 0.2s, so
        // these tweens mostly settle the box before the finish callback, sound, effect and
        // notification fire.
        LocalPositionEulerAngles.Information inf = transform.GetLocalPositionEulerAnglesInformation("离开");
        transform.DOLocalRotate(inf.localEulerAngles, 0.2f).SetLink(gameObject).OnComplete(delegate ()
            {
                transform.DOLocalMove(inf.localPosition, 0.8f).SetLink(gameObject).OnComplete(delegate ()
                {
                    _finishCallBack?.Invoke();
                    Sound.Play("z_0x51fa.seg/audio/sound/sfxcgxzchu10407.ogg");
                    App.Main.EffectManager.ShowHolders(FinishEffect.name, FinishEffect);
                    AppCore.Facade.SendNotification("characterlearningcmds_show_finish_effect");
                });
            });
    }


    /// <summary>
    /// The entry move and rotation run in parallel for 0.5s. Candies and the input hooks are set up
    /// only when the rotation completes, so the box can't be used mid-flight.
    /// </summary>
    public void Show(Camera camera)
    {
        LocalPositionEulerAngles.Information inf = transform.GetLocalPositionEulerAnglesInformation("进入");
        transform.DOLocalMove(inf.localPosition, 0.5f).SetLink(gameObject);
        Sound.Play("globalassets.seg/audio/sound/sfxcgxzty025.ogg");
        transform.DOLocalRotate(inf.localEulerAngles, 0.5f).SetLink(gameObject).OnComplete(delegate ()
            {
                CreatCandys();
                _startTipsCallBack?.Invoke(LinkType.倒糖果);

                if (ChineseCharacterUtility.IsTV())
                {
                    gameObject.OnClick(OnTVEnter);
                    BindTVButton();
                    return;
                }
                var dragEventWidget3D = this.AddWidget<DragEvent3DWidget>(transform);
                dragEventWidget3D.SetDrag(camera, OnDown, null, OnEndDrag);
            });
    }

    /// <summary>
    /// Restores the resting scale of 0.4 after the 0.5 used while held. A drop outside the target
    /// tweens the box back to the entry pose and restarts the hint.
    /// </summary>
    void OnEndDrag(DragEvent3D eventData)
    {
        transform.localScale = Vector3.one * 0.4f;
        if (!_isStay)
        {
            LocalPositionEulerAngles.Information inf = transform.GetLocalPositionEulerAnglesInformation("进入");
            transform.DOLocalMove(inf.localPosition, 0.2f).SetLink(gameObject);
            transform.DOLocalRotate(inf.localEulerAngles, 0.2f).SetLink(gameObject);
            _startTipsCallBack?.Invoke(LinkType.倒糖果);
        }
    }

    void OnDown(DragEvent3D eventData)
    {
        transform.localScale = Vector3.one * 0.5f;
         _stopTipsCallBack?.Invoke(LinkType.倒糖果);
    }

    /// <summary>
    /// Each template gets one copy at every spawn point, so 5 templates and 4 points give 20
    /// Chu_Trigger widgets, grouped template by template.
    /// </summary>
    void CreatCandys()
    {
        ChineseCharacterUtility.OutOfOrder(_candys);
        for (int i = 0; i < _candys.Length;i++)
        {
           for(int j = 0; j < _creatPoints.Length; j++)
            {
                var candy =GameObject.Instantiate(_candys[i], _creatPoints[j]);
                var script = this.AddWidget<Chu_Trigger>(candy.transform);
                _creatCandys.Add(script);
            }
        }
      
    }

    /// <summary>
    /// Turns on the glass colliders so the falling candies have something to land in.
    /// </summary>
    void ShakeBox()
    {
        Candy.enabled = true;
        Cap.enabled = true;
        float temp = transform.localPosition.y;
        ChineseCharacterUtility.StartCor(RefSObject, AddRigiBody());
        Sound.Play("z_0x51fa.seg/audio/sound/sfxcgxzchu10406.ogg");
        // The shake lasts 0.1+0.2+0.2+0.1 = 0.6s and is followed by a 0.5s pause. By then all four
        // rigidbody batches, at 0.2, 0.35, 0.5 and 0.65s, have dropped.
        DOTween.Sequence().SetLink(gameObject)
           .Append(transform.DOLocalMoveY(temp + 0.2f, 0.1f).SetLink(gameObject))
           .Append(transform.DOLocalMoveY(temp - 0.2f, 0.2f).SetLink(gameObject))
           .Append(transform.DOLocalMoveY(temp + 0.2f, 0.2f).SetLink(gameObject))
           .Append(transform.DOLocalMoveY(temp, 0.1f).SetLink(gameObject))
           .AppendInterval(0.5f).AppendCallback(delegate ()
           {
               ShowCandy.SetActive(true);
               LocalPositionEulerAngles.Information inf = transform.GetLocalPositionEulerAnglesInformation("离开");
               transform.DOLocalMove(inf.localPosition, 0.2f).SetLink(gameObject);
               transform.DOLocalRotate(inf.localEulerAngles, 0.2f).SetLink(gameObject).OnComplete(delegate ()
               {
                   Click();  
               });
          });
     
        
    }
    /// <summary>
    /// Releases candies in four batches of five, indices 0 to 19, so _creatCandys needs at least 20
    /// entries. Adding a Rigidbody lets each batch fall, and reparenting to Cap keeps it with the
    /// glass.
    /// </summary>
    IEnumerator AddRigiBody()
    {
        yield return Coro.Wait(0.2f);
        for (int i = 0; i < 5; i++)
        {
            _creatCandys[i].gameObject.AddComponent<Rigidbody>();
            _creatCandys[i].transform.SetParent(Cap.transform);
        }
        yield return Coro.Wait(0.15f);
        for (int i = 5; i < 10; i++)
        {
            _creatCandys[i].gameObject.AddComponent<Rigidbody>();
            _creatCandys[i].transform.SetParent(Cap.transform);
        }
        yield return Coro.Wait(0.15f);
        for (int i = 10; i < 15; i++)
        {
            _creatCandys[i].gameObject.AddComponent<Rigidbody>();
            _creatCandys[i].transform.SetParent(Cap.transform);
        }
        yield return Coro.Wait(0.15f);
        for (int i = 15; i < 20; i++)
        {
            _creatCandys[i].gameObject.AddComponent<Rigidbody>();
            _creatCandys[i].transform.SetParent(Cap.transform);
        }
    }

    /// <summary>
    /// Turns off drag and the box collider so the pour can't be started again or interrupted. The
    /// argument is not used, which lets OnTVEnter pass null.
    /// </summary>
    void OnTriggerEnter(object other)
    {
        transform.localScale = Vector3.one * 0.4f;
        _isStay = true;
        DragEvent3D drag = gameObject.GetComponent<DragEvent3D>();
        if(drag !=null)
        {
            drag.enabled = false;
        }
        gameObject.GetComponent<BoxCollider>().enabled = false;
        LocalPositionEulerAngles.Information inf = transform.GetLocalPositionEulerAnglesInformation("倾倒");

        transform.DOLocalMove(inf.localPosition, 0.2f).SetLink(gameObject);
        transform.DOLocalRotate(inf.localEulerAngles, 0.2f).SetLink(gameObject).OnComplete(delegate ()
        {
            ShowCharacterEffect();
            ShakeBox();  
        });
    }

    void OnTriggerExit(object other)
    {
        _isStay = false;
    }

    /// <summary>
    /// Resets the effect to a fixed local position. Turning it off and then on re-triggers its
    /// enable, so it replays even if it was already active.
    /// </summary>
    void ShowCharacterEffect()
    {
        _characterEffect.transform.localPosition = new Vector3(-0.84f, 0.52f, -0.174f);
        _characterEffect.SetActive(false);
        _characterEffect.SetActive(true);
    }

    /// <summary>
    /// Unbinds first so a second remote press can't start the pour twice.
    /// </summary>
    void OnTVEnter()
    {
        UnbindTVButton();
        _stopTipsCallBack?.Invoke(LinkType.倒糖果);
        OnTriggerEnter(null);
    }

    /// <summary>
    /// Registers the box as a remote-selectable button, makes it the default focus and shows the
    /// cursor. UnbindTVButton undoes the registration and hides the cursor.
    /// </summary>
    private void BindTVButton()
    {
        if (!ChineseCharacterUtility.IsTV()) return;
        string name = TVRemoteProxy.DefaultManifestName;
        AppCore.Facade.SendNotification("tvremotecontrollercmds_add_button", name, gameObject);
        AppCore.Facade.SendNotification("tvremotecontrollercmds_set_default_item", name, gameObject);
        RemoteControlManager.IsShowCursor = true;
    }

    private void UnbindTVButton()
    {
        if (!ChineseCharacterUtility.IsTV()) return;

        RemoteControlManager.IsShowCursor = false;
        AppCore.Facade.SendNotification("tvremotecontrollercmds_remove_button", TVRemoteProxy.DefaultManifestName, gameObject);
    }

    protected Chu_CandyBox(Transform transform) : base(transform) { }

    /// <summary>
    /// The scene objects looked up by path sit under the grandparent of this transform.
    /// </summary>
    protected override void InitFinder()
    {
        base.InitFinder();

        FindOutside(transform.parent.parent);
    }

    public void FindOutside(Transform outParent)
    {
        Candy = BaseView.FindObject("PageItems/新汉字-新字教学-第29课道具-玻璃杯/新汉字-新字教学-第29课道具-冰激凌球-奶油酱",outParent).GetComponent<Collider>();
        Cap = BaseView.FindObject("PageItems/新汉字-新字教学-第29课道具-玻璃杯", outParent).GetComponent<Collider>();
        ShowCandy = BaseView.FindObject("PageItems/新汉字-新字教学-第29课道具-玻璃杯/糖", outParent);
        FinishEffect = BaseView.FindObject("PageItems/通用完成效果", outParent);
    }
}
}
