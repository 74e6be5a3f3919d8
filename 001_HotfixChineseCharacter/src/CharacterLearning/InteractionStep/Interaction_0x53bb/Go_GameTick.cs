/*
 * Runs the fruit-pushing game. After the intro voice, Init starts the conveyor and builds one
 * looping DOTween sequence that starts the music, spawns a fruit for each loaded time point, stops
 * guidance at finalTime and calls GameFinish at 43.636 seconds. The first Guidance call freezes
 * the sequence, fruit and conveyor, and the first Hit resumes them. Each Hit sends its fruit to
 * the next basket slot of fruitRoomCtrl and counts a success. InstanceDumbbell reads timePoint,
 * which GetJson fills asynchronously from Initialize.
 */
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x53bb
{

using System;
using System.Collections.Generic;
using Babybus.Uno;
using UnityEngine;
using static BaseWidget;
using DG.Tweening;

/// <summary>
/// 游戏执行相关
/// </summary>
public class Go_GameTick:BaseWidgetWithSObject
{
    #region 序列化

    /// <summary>
    /// Sequence time, in seconds, at which guidance is stopped; each pass of the sequence calls
    /// GameFinish later, at 43.636.
    /// </summary>
    public float finalTime = 38.5f;

    /// <summary>
    /// Delay in seconds from Init's setup to the first Guidance(true), which pauses the game until
    /// the first push.
    /// </summary>
    public float tempTime = 4.3635f;

    /// <summary>
    /// Stays true until the first Hit, which resumes the sequence, conveyor and fruit paused by
    /// Guidance(true).
    /// </summary>
    private bool _isNeedGuidance = true;

    /// <summary>
    /// Set by FindOutside; the collider of every spawned fruit is added to both bone chains.
    /// </summary>
    public DynamicBone dB_L;
    public DynamicBone dB_R;

    public BoxCollider PressBtnBox {get; private set; }
    
    public Transform FruitsParent {get; private set; }

    public GameObject ConveyerCtrlObj { get; private set; }

    public Transform DB_L { get; private set; }
    public Transform DB_R { get; private set; }
    public GameObject FruitRoomCtrlObj { get; private set; }
    public GameObject HitEffect { get; private set; }

    public GameObject CharacterEffect { get; private set; }
      
    /// <summary>
    /// Spawn times in seconds; each becomes a sequence callback at its value minus 4.1635.
    /// </summary>
    public List<float> timePoint;

    public FruitRoomCtrl fruitRoomCtrl;

    public ConveyerController conveyerCtrl;

    public PressBtnController pressBtnCtrl;
    
    public GameObject[] fruitsPres;
    
    public Dictionary<GameObject, PeopleTypeFruitController> fruitControllerDic;
    #endregion
    #region 字段

    private List<PeopleTypeFruitController> _fruitControllers;

    /// <summary>
    /// Set when finalTime passes with at least five successes; ClickCallBack then stops restarting
    /// the hint.
    /// </summary>
    private bool _isLastGuidance;

    /// <summary>
    /// Index of the previously spawned template, so two spawns in a row differ; -1 lets any index
    /// through the first time.
    /// </summary>
    private int _lastRandom = -1;
    
    private Tween _tween;
    
    /// <summary>
    /// 成功的计数
    /// </summary>
    private int _successNum;

    private Action _finishCallBack;

    /// <summary>
    /// Guards GameFinish so the finish steps run once, even when both Hit and a loop end call it.
    /// </summary>
    private bool _isFinished;
    
    #endregion
    

    private AudioHintManagerWidget _audioHintManager;
    
    /// <summary>
    /// Counts GameFinish calls that did not finish the game; Hit needs 20 successes before the
    /// first one and 5 after it.
    /// </summary>
    private int _loopCount;
    
    protected Go_GameTick(Transform transform) : base(transform)
    {
    }

    protected override void InitFinder()
    {
        base.InitFinder();
        PressBtnBox = BaseView.FindObject("推板", transform).GetComponent<BoxCollider>();
        FruitsParent = BaseView.FindObject("水果人", transform).transform;
        ConveyerCtrlObj = BaseView.FindObject("传送带", transform);
        FruitRoomCtrlObj = BaseView.FindObject("水果箱房子", transform);
        HitEffect = BaseView.FindObject("推板推中", transform);
        CharacterEffect = BaseView.FindObject("字特效", transform.parent);
    }

    public void FindOutside(Transform outParent)
    {
        // Must run before the sequence spawns fruit, because each spawn adds colliders to dB_L and
        // dB_R.
        DB_L = BaseView.FindObject("汉字新字教学@传送带_NOani_0/传送带帘子_1/传送带帘子_2/传送带帘子_24", outParent).transform;
        DB_R = BaseView.FindObject("汉字新字教学@传送带_NOani_0/传送带帘子_1/传送带帘子_2/传送带帘子_17", outParent).transform;
        dB_L = DB_L.GetComponent<DynamicBone>();
        dB_R = DB_R.GetComponent<DynamicBone>();
    }
    
    /// <summary>
    /// 角色特效
    /// </summary>
    public async void LoadCharacterEffect(string character)
    {
        pressBtnCtrl.InitText(character);
        AppCore.Facade.SendNotification("scenecameracmds_enable_prop_camera");
        // CharacterEffect stays active while the prefab loads and is hidden again only after a
        // load that returns a handle.
        CharacterEffect.gameObject.SetActive(true);
        var handle = await AppCore.Res.LoadAsync<GameObject>("_segment#interaction/prefab/charactereffect.prefab",Token);
        if (handle != null)
        {
            var textEffect = UnityEngine.Object.Instantiate(handle.Result, CharacterEffect.transform);
            var characterEffect = AddWidget<CharacterEffectWidget>(textEffect.transform);
            characterEffect.GetCharacterEffect(character, CharacterEffectType.少位移字);
            characterEffect.SetFaceColor(new Color(0.9607f, 0.3921f, 0.3921f, 1));
            characterEffect.SetOutLineColor(ColorType.白色);
            CharacterEffect.SetActive(false);
        }
    }
    
    /// <summary>
    /// 获得时间点Json文件
    /// </summary>
    private async void GetJson()
    {
        // Runs asynchronously, so timePoint is set only once loading completes; with a null handle
        // it keeps its earlier value.
        var textHandle = await AppCore.Res.LoadAsync<TextAsset>("z_0x53bb.seg/prefab/scriptstimepoint.json", Token);
        if (textHandle != null)
        {
            var json = (TimePointJson)BBJson.Deserialize(textHandle.Result.text, null).To(typeof(TimePointJson));
            timePoint = new List<float>();
            timePoint = json.TimePoints;
        }
    }
    
    protected override void Initialize()
    {
        base.Initialize();
        GetJson();
        fruitRoomCtrl = AddWidget<FruitRoomCtrl>(FruitRoomCtrlObj.transform);
        conveyerCtrl = AddWidget<ConveyerController>(ConveyerCtrlObj.transform);
        pressBtnCtrl = AddWidget<PressBtnController>(PressBtnBox.gameObject.transform);
        fruitsPres = new GameObject[FruitsParent.childCount];
        for (var i = 0; i < FruitsParent.childCount; i++)
        {
            fruitsPres[i] = FruitsParent.GetChild(i).gameObject;
        }
        fruitControllerDic = new Dictionary<GameObject, PeopleTypeFruitController>();
        _audioHintManager = AddWidget<AudioHintManagerWidget>(transform);
        pressBtnCtrl.goGameTick = this;
        _loopCount = 0;
    }

    public void Init(Action finishCallBack)
    {
        // The intro voice starts while this argument is evaluated, and setup waits for its full
        // length.
        ChineseCharacterUtility.Invoke(RefSObject,()=>
        {
            _fruitControllers = new List<PeopleTypeFruitController>();
            pressBtnCtrl.Init(ClickCallBack);
            conveyerCtrl.Init();
            conveyerCtrl.BeginMoveConveyerBelt();
            InstanceDumbbell();
            _finishCallBack = finishCallBack;
        }, Audio.Voice.Play("z_0x53bb.seg/audio/voice/vxzqv003.ogg").Length);
    }

    /// <summary>
    /// 推板被点击的回调
    /// </summary>
    private void ClickCallBack()
    {
        // Once the last guidance has passed, clicks do nothing; otherwise each click hides the
        // finger and restarts the hint.
        if (_isLastGuidance)
        {
            return;
        }
        StopGuidance();
        Guidance(false);
    }

    private void GameFinish()
    {
        if (_isFinished)
        {
            return;
        }
        // At a loop end five successes are enough to finish; otherwise the hint restarts and the
        // sequence plays another pass.
        if (_successNum >= 5)
        {
            _isFinished = true;
            pressBtnCtrl.UnBindTvButton();
            PressBtnBox.enabled = false;
            AppCore.Facade.SendNotification("characterlearningcmds_play_default_bgm");
            // Killing the sequence stops further spawns and loop-end calls.
            _tween.Kill();
            
            for (var i = 0; i < _fruitControllers.Count; i++)
            {
                _fruitControllers[i].StopMove();
                _fruitControllers[i].transform.DOScale(0f, 0.3f).SetEase(Ease.Linear)
                    .SetLink(_fruitControllers[i].gameObject);
            }

            // The conveyor stops over the length of the closing voice, and the finish callback
            // waits for the same time.
            var time =  Audio.Voice.Play("z_0x53bb.seg/audio/voice/vxzqv002.ogg").Length;
            conveyerCtrl.StopMoveConveyerBelt(time);
            
            ChineseCharacterUtility.Invoke(RefSObject, time, () =>
            {
                _finishCallBack?.Invoke();
            });
            AppCore.Facade.SendNotification("characterlearningcmds_show_finish_effect");
        }
        else
        {
            Guidance(false);
        }

        // Not reached once the game has finished, so after the first loop end Hit needs only five
        // successes.
        _loopCount ++;
    }

    private void InstanceDumbbell()
    {
        // The first guidance fires tempTime seconds after setup and pauses the sequence started
        // below, so fruit already spawned stops in place until the first Hit.
        ChineseCharacterUtility.Invoke(RefSObject,tempTime, () =>
        {
            Guidance(true);
            pressBtnCtrl.BeginBindTv();
        });
        // SetLink ties the sequence to this widget's GameObject, so it is killed when that object
        // is destroyed.
        var se = DOTween.Sequence().SetLink(gameObject);
        se.InsertCallback(0, () =>
        {
            Audio.Bgm.Play("z_0x53bb.seg/audio/bgm/bgmxz006.ogg",true);
        });
        for (var i = 0; i < timePoint.Count; i++)
        {
            // Each spawn runs 4.1635 seconds ahead of its time point; for example, a point at 10
            // spawns at 5.8365.
            se.InsertCallback(timePoint[i] - 4.1635f, () =>
            {
                var random = ChooseFruitType();
                var fruit = UnityEngine.Object.Instantiate(fruitsPres[random], FruitsParent);
                var controller = AddWidget<PeopleTypeFruitController>(fruit.transform);
                // Every controller joins _fruitControllers, which Guidance, Hit and GameFinish use
                // to pause, resume and shrink all fruit.
                _fruitControllers.Add(controller);
                controller.HitEffect = HitEffect;
                controller.FindOutside(transform.parent);
                controller.Init(random, Hit);
                controller.Move();
                fruitControllerDic.Add(fruit, controller);
                var dbc = controller.col;
                // Both DynamicBone chains get the new fruit's collider so their bones collide with
                // it.
                dB_L.m_Colliders.Add(dbc);
                dB_R.m_Colliders.Add(dbc);
            });
        }

        se.InsertCallback(finalTime, () =>
        {
            if (_successNum >= 5)
            {
                _isLastGuidance = true;
            }
            StopGuidance();
        });
        // InsertCallback returns the sequence itself, so SetLoops(-1) repeats the whole timeline,
        // with GameFinish ending each pass until GameFinish kills it.
        se.InsertCallback(43.636f, () =>
        {
            GameFinish();
        }).SetLoops(-1);
        _tween = se;
    }
    
    /// <summary>
    /// 选择人的类型
    /// </summary>
    private int ChooseFruitType()
    {
        var isLoop = true;
        var random = -1;
        while (isLoop)
        {
            // Range with int bounds excludes the maximum, so the result is a valid index. Draws
            // repeat until they differ from the last: with three templates and a last value of 1,
            // only 0 or 2 is kept.
            random = UnityEngine.Random.Range(0, fruitsPres.Length);
            if (random != _lastRandom)
            {
                isLoop = false;
                _lastRandom = random;
            }
        }

        return random;
    }

    /// <summary>
    /// 引导
    /// </summary>
    /// <param name="isHintOnce">是否在引导前先暂停游戏，播放引导语音，是true否false</param>
    private void Guidance(bool isHintOnce)
    {
        // Plays the guide voice and finger, freezes the music, sequence, fruit and conveyor, and
        // enables the press box for the first push.
        if (isHintOnce)
        {
            Audio.Voice.Play("z_0x53bb.seg/audio/voice/vxzqv001.ogg");
            Finger();
            Audio.Bgm.GetInfo("z_0x53bb.seg/audio/bgm/bgmxz006.ogg")?.Pause();
            _tween.Pause();
            for (var i = 0; i < _fruitControllers.Count; i++)
            {
                _fruitControllers[i].StopMove();
            }
            conveyerCtrl.PauseMoveConveyerBelt();

            PressBtnBox.enabled = true;
        }

        // Both cases start the repeating audio hint, with Finger as its callback.
        _audioHintManager.StartHint("z_0x53bb.seg/audio/voice/vxzqv001.ogg", 0);
        _audioHintManager.SetHintCallback(Finger, false);
    }

    private void Finger()
    {
        AppCore.Facade.SendNotification("guidecmds_show_click_guide", 
            new object[]{ pressBtnCtrl.transform.position + new Vector3(0, 1, 0)});
    }
    
    /// <summary>
    /// 停止引导
    /// </summary>
    private void StopGuidance()
    {
        AppCore.Facade.SendNotification("guidecmds_hide_guide");
        _audioHintManager.StopHint(false);
    }
    
    /// <summary>
    /// 推板推中了水果回调
    /// </summary>
    private void Hit(PeopleTypeFruitController fruitCtrl,int fruitType)
    {
        Audio.Sound.Play("z_0x53bb.seg/audio/sound/sfxcgxzqv13001.ogg");
        Audio.Bgm.GetInfo("z_0x53bb.seg/audio/bgm/bgmxz006.ogg")?.UnPause();
        // The slot index wraps at the slot count: with 12 slots, the success at _successNum 12
        // goes to slot 0. UpdateFruitNum advances its own counter once per hit, in the same order.
        fruitCtrl.MoveToBasket(fruitRoomCtrl.fruitsPos[_successNum % fruitRoomCtrl.fruitsPos.Length].transform,
            () =>
            {
                // The count rises only after the fruit reaches the basket, so several fruit in
                // flight can each pass the finish check; GameFinish acts only on the first.
                _successNum++;
                fruitRoomCtrl.UpdateFruitNum(fruitType);
                // While _loopCount is 0, twenty successes finish early; after the first loop end,
                // five are enough.
                if ((_loopCount > 0 && _successNum >= 5)||(_loopCount == 0 && _successNum >= 20))
                {
                    GameFinish();
                }
            });
        // Only the first hit resumes what Guidance(true) froze.
        if (_isNeedGuidance)
        {
            _tween.PlayForward();
            conveyerCtrl.ContinueMoveConveyerBelt();
            for (var i = 0; i < _fruitControllers.Count; i++)
            {
                _fruitControllers[i].ContinueMove();
            }

            _isNeedGuidance = false;
        }
    }

    protected override void OnDispose()
    {
        base.OnDispose();
        // Kills the sequence so its callbacks stop, restores the default music and calls
        // RemoveAllCor for RefSObject, the object every delayed Invoke in this class is given.
        _tween.Kill();
        _tween = null;
        AppCore.Facade.SendNotification("characterlearningcmds_play_default_bgm");
        ChineseCharacterUtility.RemoveAllCor(RefSObject);
    }
}
}
