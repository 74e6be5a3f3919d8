/*
 * Controls the evil character. Init caches the path points, MoveToOri flies the character along
 * them and then opens the blood bar, and Move starts or resumes an endless left-right patrol that
 * is built once as a DOTween sequence. Each Hit increments a counter, removes one heart from the
 * blood bar and runs a coroutine that pauses the patrol, plays hit feedback and resumes the patrol
 * 1.667 seconds later. DownToGround ends the game: it stops the move sound, hides the blood bar,
 * rises, drops to y 1.2 and shows a destroy effect before calling back.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using ILRuntime.Redstone;
using App.Main;
using XPI;
using static XPI.Aud;
using Hotfix.ChineseCharacter;


namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5c71
{
  public class Moutain_EvilController : BaseWidgetWithSObject
  {
    public GameObject DestroyEffect { get; private set; }
    public Animator Anim { get; private set; }
    public Transform UiFollowTrans { get; private set; }

    [Header("----飞行路径")]
    public Transform[] transPaths;

    [Header("----掉落曲线")]
    public Ease easeDown;

    [Header("----上升曲线")]
    public Ease easeUp;

    [Header("----到达指定地点时间")]
    public float firstMoveTime = 4.5f;

    [Header("----上升高度")]
    public float tempHeight = 0.57f;
    /// <summary>
    /// Duration of the long minX-to-maxX leg. The legs from 0 to minX and from maxX back to 0 each
    /// take half of it, so one loop takes 2 × moveTime plus 0.3 seconds of pauses, which is 10.3
    /// seconds with the default 5.
    /// </summary>
    public float moveTime = 5;

    /// <summary>
    /// minX and maxX are the world x limits of the patrol.
    /// </summary>
    public float minX = -2;

    public float maxX = 2;

    List<Vector3> _paths;
    
    Transform _transform;

    /// <summary>
    /// Built on the first Move and reused by later calls; PauseMove either pauses it or kills it.
    /// </summary>
    Sequence _sequence;

    private int _hitNum = 0;

    bool _isGuidance = true;

    /// <summary>
    /// Set by DownToGround; once it is true, Move no longer starts the looping sound. PauseMove's
    /// parameter of the same name is a separate value from this field.
    /// </summary>
    public bool isFinish = false;

    /// <summary>
    /// Number of hearts the blood bar is created with.
    /// </summary>
    public int targetNum = 0;

    
    /// <summary>
    /// Must run before MoveToOri and Move, which use _transform and _paths; the path points are
    /// captured as world positions at this moment.
    /// </summary>
    public void Init(int num)
    {
        _transform = transform;
        targetNum = num;
        _paths = new List<Vector3>();
        for (int i = 0; i < transPaths.Length; i++)
        {
            _paths.Add(transPaths[i].position);
        }
    }
    public void Move()
    {
        if(!isFinish)
        {
            if(Audio.Sound.Play("z_0x5c71.seg/audio/sound/sfxcgxzshan07501.ogg",true) == null)
            {
                Audio.Sound.Play("z_0x5c71.seg/audio/sound/sfxcgxzshan07501.ogg",true);
            }
        }
        if(_sequence != null)
        {
            // A sequence exists only after an earlier Move, and PlayForward resumes it after a
            // Pause.
            _sequence.PlayForward();
        }
        else
        {
            // SetLink ties each tween to the GameObject so it dies with it, and SetLoops(-1)
            // repeats the whole patrol without end.
            _sequence = DOTween.Sequence().SetLink(gameObject);
            _sequence.Append(_transform.DOMoveX(minX, moveTime / 2).SetEase(Ease.Linear).SetLink(gameObject)).
            AppendInterval(0.15f).
            Append(_transform.DOMoveX(maxX, moveTime).SetEase(Ease.Linear).SetLink(gameObject)).
            AppendInterval(0.15f).
            Append(_transform.DOMoveX(0, moveTime / 2).SetEase(Ease.Linear).SetLink(gameObject)).
            SetLoops(-1);
        }
    }

    public void Hit()
    {
        _hitNum++;
        ChineseCharacterUtility.StartCor(RefSObject,HitCoroutine());
        // Sends false, which the blood mediator handles by removing one heart.
        AppCore.Facade.SendNotification("interaction_0x5c71cmds_update_blood_bar",new object[]{false});
    }

    private IEnumerator HitCoroutine()
    {
        // Pauses rather than kills the patrol, so Move can later resume the same sequence.
        PauseMove(false);
        // On the seventh hit the coroutine ends right after pausing, with no feedback and no
        // resumed patrol.
        if(_hitNum == 7)
        {
            yield break;
        }
        PlayHit();
        Audio.Sound.Play("z_0x5c71.seg/audio/sound/sfxcgxzshan07502.ogg",false); 
        Audio.Sound.Play("z_0x5c71.seg/audio/sound/sfxcgxzshan07504.ogg",false); 
        EffectManager.HideHolders("通用受击02",gameObject);
        EffectManager.ShowHolders("通用受击02",gameObject);
        // The patrol resumes only after this 1.667 second wait.
        yield return Coro.Wait(1.667f);
        if(_isGuidance)
        {
            _isGuidance = false;
            Move(); 
        }
        else
        {
            Move();
        }
    }

    /// <summary>
    /// Stops the looping move sound, then kills the sequence when isFinish is true and pauses it
    /// otherwise.
    /// </summary>
    public void PauseMove(bool isFinish = false)
    {
        if(Audio.Sound.GetInfo("z_0x5c71.seg/audio/sound/sfxcgxzshan07501.ogg") != null)
        {
            Audio.Sound.GetInfo("z_0x5c71.seg/audio/sound/sfxcgxzshan07501.ogg").Stop(false, true);
        }
        if(isFinish)
        {
            _sequence.Kill();
        }
        else
        {
            _sequence.Pause();
        }
    }

    public void DownToGround(Action callBack)
    {
        isFinish = true;
        if(Audio.Sound.GetInfo("z_0x5c71.seg/audio/sound/sfxcgxzshan07501.ogg") != null)
        {
            Audio.Sound.GetInfo("z_0x5c71.seg/audio/sound/sfxcgxzshan07501.ogg").Stop(false, true);
        }
        AppCore.Facade.SendNotification("interaction_0x5c71cmds_hide_blood_bar");

        PlayOver();
        // Rises by tempHeight over 0.4 seconds. After that the character moves to layer 12 and
        // drops to world y 1.2 in 0.3 seconds; on completion the effect moves to layer 15 and is
        // shown, the first child is hidden, the layer returns to 0, and the callback runs.
        _transform.DOMoveY(_transform.position.y + tempHeight,0.4f).SetEase(easeUp).SetLink(gameObject);
        ChineseCharacterUtility.Invoke(RefSObject, ()=>
        {
            ChineseCharacterUtility.ChangeLayer(transform,12);
            _transform.DOMoveY(1.2f,0.3f).SetEase(easeDown).SetLink(gameObject).OnComplete(()=> 
            {
                ChineseCharacterUtility.ChangeLayer(DestroyEffect.transform,15);
                EffectManager.ShowHolders("通用变身效果01_场景层", DestroyEffect);
                Audio.Sound.PlayAsync("globalassets.seg/audio/sound/sfxcgxzty026.ogg",Token,false);
                _transform.GetChild(0).gameObject.SetActive(false);
                ChineseCharacterUtility.ChangeLayer(transform,0);
                callBack?.Invoke();
            });
        },0.4f);
       
        
    }

    public void PlayHit()
    {
        Anim.SetTrigger("Hit");
    }

    public void PlayOver()
    {
        Anim.SetTrigger("Over");
    }

    public void MoveToOri()
    {
        // Scales to 0.8 after a 1 second delay while following the path for firstMoveTime. Once
        // the path and a 0.3 second turn to 180 degrees on y finish, the blood window opens and is
        // set up with targetNum hearts of width 32 that follow UiFollowTrans.
        _transform.DOScale(0.8f,0.4f).SetDelay(1).SetLink(gameObject);
        _transform.DOPath(_paths.ToArray(),firstMoveTime).SetEase(Ease.Linear).SetLink(gameObject).OnComplete(()=> 
        {
            _transform.DOLocalRotate(new Vector3(0, 180, 0), 0.3f).SetLink(gameObject).OnComplete(()=> 
            {
                AppCore.UI.Show(UIs.WndBlood);
                 AppCore.Facade.SendNotification("interaction_0x5c71cmds_init_blood_bar",new object[]{targetNum, 32f,UiFollowTrans});
            });
        });
    }

    protected override void OnDispose()
    {
        base.OnDispose();
        // The blood window is closed together with this controller.
        AppCore.UI.Close(UIs.WndBlood);
    }

    protected override void InitFinder()
    {
        base.InitFinder();
        //移动路径
        var pathsTrans = (BaseView.FindObject("小恶魔路径点",transform.parent) as GameObject).transform;
        // The path array has three slots, filled from the children of the path object.
        transPaths = new Transform[3];
        for (int i = 0; i < pathsTrans.childCount; i++)
        {
            transPaths[i] = pathsTrans.GetChild(i);
        }

        //爱心UI跟随
        UiFollowTrans = (BaseView.FindObject("汉字新字教学@小恶魔_NOani_0/小恶魔_1/小恶魔_2/小恶魔_69/Point002/小恶魔_51",transform) as GameObject).transform;

        DestroyEffect = BaseView.FindObject("通用变身效果01_场景层",transform) as GameObject;
        Anim = (BaseView.FindObject("汉字新字教学@小恶魔_NOani_0",transform) as GameObject).GetComponent<Animator>();

    }

    public void FindOutside(Transform outParent)
    {
    }
    protected Moutain_EvilController(Transform transform) : base(transform)
    {

    }
  }
}
