/*
 * Runs a chase round in which each correct answer speeds the character up, after which it drops
 * back, and the final correct answer plays a catch sequence against the enemy. For rounds before
 * the last, OnAnswerRight flies an energy effect from the chosen item to the character and ramps
 * the "RunSpeed" animator parameter up. It then moves the character forward and, after a
 * background speed change, SlowDown eases it back and calls the base answer handler. On the last
 * round GoCatch takes over instead and calls the base handler at its end. These steps use the
 * animator, camera, end point and effect objects cached in InitData and FindGameObject, and the
 * background controller set up in InitGameData.
 */
using System;
using System.Collections;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Babybus.CodingTools;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
/// <summary>
/// 祖冲之-0502
/// 多宝跑步追赶游戏
/// </summary>
public class HsZuChongZhi0502Block : HsGameBaseBlock
{
    // 攻击距离
    private readonly float _catchDistance = 3f;   
    
    // 追赶距离
    private readonly float _chaseDistance = 2f;    
    
    // 追赶时间
    private readonly float _chaseTime = 1.5f;        
    
    // 后退时间
    private readonly float _backTime = 2f;

    public const string NAME = "HsZuChongZhi0502Block";

    // 斗木貘
    private Animator _enemyAnima;        
    /// <summary>
    /// The camera is used to map world positions to item positions through OnSetPos, and GoCatch
    /// moves and rotates it to match _cameraEndPoint.
    /// </summary>
    private Camera _sceneCamera;        
    private Animator _characterAni;       
    private ZhuiZhu_YardWidget _sceneWidget;
    private Transform _cameraEndPoint;

    // 喘气特效
    private GameObject _breatheEffect;   
    
    // 多宝走路特效   
    private GameObject _normalRunEffect;  
    
    // 斗木貘走路特效
    private GameObject _enemyRunEffect;  
    
    // 加速跑步特效
    private GameObject _fastRunEffect;    
    
    // 爆炸特效
    private GameObject _boomEffect;

    // 数据初始化
    protected override void InitData()
    {
        base.InitData();
        // One instance of the common pursue effect is requested, and _itemEffectTrans[0] is later
        // used as the energy effect that flies from the chosen item to the character.
        _itemEffectPath = GetCommonPursueItemEffectPath();
        _itemEffectNum = 1;
        // The character animator is found here because Load replaces its controller, and every
        // later step drives it.
        _characterAni = FindObjectInGame<Animator>("多宝_NOani_0");
    }

    // 游戏数据初始化
    protected override void InitGameData()
    {
        base.InitGameData();
        // 接入背景自动移动控制器
        _sceneWidget = AddWidget<ZhuiZhu_YardWidget>(_sceneObj.transform);
        // InitBackgroundAutoMove must run before backgroundAutoMoveCtrl is used in OnAnswerRight
        // and GoCatch.
        _sceneWidget.InitBackgroundAutoMove();
    }

    // 选项初始化
    protected override void InitItems(System.Collections.Generic.List<string> words)
    {
        // Each item's parent is positioned before base.InitItems runs, which needs Items to hold
        // at least four entries.
        Items[0].transform.parent.localPosition = new Vector3(-200f, 530f, 0);
        Items[1].transform.parent.localPosition = new Vector3(0f, 440f, 0);
        Items[2].transform.parent.localPosition = new Vector3(75f, 245f, 0);
        Items[3].transform.parent.localPosition = new Vector3(0f, 50f, 0);
        base.InitItems(words);
    }

    // 异步加载资源
    protected override async UniTask Load()
    {
        // SuppressCancellationThrow keeps a cancelled base load from throwing here, so the
        // controller load below still starts with Token.
        await base.Load().SuppressCancellationThrow();

        var res = await AppCore.Res.LoadAsync<RuntimeAnimatorController>("historystory.seg/animator/多宝跑步追逐.controller", Token);
        // The controller is only assigned when the asset loaded and the block has not been
        // destroyed in the meantime.
        if (res.IsLoaded && !Destroyed)
        {
            // The loaded controller is wrapped in an override controller with no clip overrides
            // set, so the character plays the loaded controller's states.
            var animatorOverrideController = new AnimatorOverrideController(res.Result);
            _characterAni.runtimeAnimatorController = animatorOverrideController;
        }
    }

    protected override void OnFirstInitItem()
    {
        PlayLoopRunSound(true);
        // The energy effect rests at the screen position of _boomEffect, which sits on the
        // character, and this becomes the end point of the flight in OnAnswerRight.
        _itemEffectTrans[0].position = OnSetPos(_boomEffect.transform.position, _sceneCamera);
    }

    protected override void PlayRightSound()
    {
        base.PlayRightSound();
        PlayItemEffectRightSound();
    }

    // 答对操作
    protected override void OnAnswerRight(HsGameItemBaseWidget item)
    {        
        // The round counter is raised before any delay, so the later comparison with RoundCount
        // sees this answer.
        item.SpecialHide();
        _currentRoundCount++;

        // 右侧选项处发射
        PlayPursueFlyTrailEffectSound();
        // Hiding and then showing the holders restarts the feedback effect on each correct answer.
        App.Main.EffectManager.HideHolders(_boomEffect.name, _boomEffect);
        App.Main.EffectManager.ShowHolders(_boomEffect.name, _boomEffect);

        var effTran = _itemEffectTrans[0];
        var eff = effTran.gameObject;
        // Toggling the object off and on restarts the energy effect before its flight.
        eff.SetActive(false);
        eff.SetActive(true);

        // From() makes the tween start at the item's position and end at the effect's current
        // position on the character, so the effect flies from the item to the character in one
        // second.
        var effTween = effTran.DOMove(item.transform.position, 1f)
                              .From()
                              .SetLink(eff);

        // 加速能量反馈特效飞行到多宝身上
        effTween.OnComplete(FeedBackEffect);
        void FeedBackEffect()
        {
            PlayPursueFlyFeedbackEffectSound();
            // 播放加速特效
            AddTimeOut(ShowFastRunEffect, 0.5f);
            void ShowFastRunEffect()
            {
                App.Main.EffectManager.HideHolders(_fastRunEffect.name, _fastRunEffect);
                App.Main.EffectManager.ShowHolders(_fastRunEffect.name, _fastRunEffect);
                // The getter always returns 0, so RunSpeed ramps from 0 to 1 over 0.5s each time,
                // and the "伸手" trigger fires when the ramp ends.
                DOTween.To(() =>
                        {
                            return 0f;
                        },
                        x =>
                        {
                            _characterAni.SetFloat("RunSpeed", x);
                        },
                        1f,
                        0.5f)
                        .SetEase(Ease.InOutQuad)
                        .OnComplete(() =>
                        {
                            _characterAni.SetTrigger("伸手");
                        })
                        .SetLink(_characterAni.gameObject);

                PlayLoopRunSound(false);
                PlayRunSpeedUpSound();

                //（累计正确）游戏触发（此处零）确认攻击斗木貘
                if (_currentRoundCount == RoundCount)
                {
                    AddCoroutine(GoCatch(item));
                    return;
                }

                // 追赶
                AddTimeOut(() =>
                {
                    PlayLoopRunSound(true);
                }, 2.228f);

                // The relative move goes 2 units right over 1.5s after a 0.4s delay. SlowDown
                // later moves the character back by the same _chaseDistance, so each round nets
                // zero displacement.
                _characterAni.transform.DOBlendableLocalMoveBy(Vector3.right * _chaseDistance, _chaseTime)
                             .SetDelay(0.4f)
                             .SetEase(Ease.InOutQuad)
                             .SetLink(_characterAni.gameObject);

                // 此处开始减速后退
                _sceneWidget.backgroundAutoMoveCtrl.OnSpeed(() => { SlowDown(_chaseDistance, _backTime, () => base.OnAnswerRight(item)); }, 2f, 1f);
            }
        }
    }

    // 开始减速后退方法
    private void SlowDown(float dis, float time, Action action)
    {
        // 隐藏加速特效
        App.Main.EffectManager.HideHolders(_fastRunEffect.name, _fastRunEffect);

        // The getter always returns 1, so RunSpeed ramps from 1 down to 0 over the given time.
        DOTween.To(() =>
                {
                    return 1f;
                },
                x =>
                {
                    _characterAni.SetFloat("RunSpeed", x);
                },
                0f,
                time)
                .SetEase(Ease.InOutQuad)
                .SetLink(_characterAni.gameObject);

        // The move back covers -dis over the same duration as the speed ramp, and the callback
        // runs when it ends; a null action is skipped.
        _characterAni.transform.DOBlendableLocalMoveBy(Vector3.right * -dis, time)
                     .SetEase(Ease.InOutQuad)
                     .OnComplete(() =>
                     {
                         action?.Invoke();
                     })
                     .SetLink(_characterAni.gameObject);
    }

    // 答错操作
    protected override void OnAnswerWrong(HsGameItemBaseWidget item)
    {
        base.OnAnswerWrong(item);
        // The "答错" trigger is set after the base wrong-answer handling.
        _characterAni.SetTrigger("答错");
    }

    // 总结果
    public IEnumerator GoCatch(HsGameItemBaseWidget item)
    {
        // 背景自动移动
        _sceneWidget.backgroundAutoMoveCtrl.OnSpeed(() =>
        {
            // The background is stopped once the speed change called here reports back.
            _sceneWidget.backgroundAutoMoveCtrl.OnStop(null, 0.2f);
        }, 1f, 1f);

        // 斗木貘追赶上
        _enemyAnima.transform.DOBlendableLocalMoveBy(Vector3.right * 2f, 1f)
                             .SetDelay(0.4f)
                             .SetEase(Ease.InOutQuad)
                             .SetLink(_enemyAnima.gameObject);
        // 隐藏斗木貘走路特效
        _enemyRunEffect.SetActive(false);

        // Waiting 1s lets the enemy's one-second move finish, ignoring its 0.4s delay, before "累趴"
        // fires.
        yield return Coro.Wait(1f);
        _enemyAnima.SetTrigger("累趴");

        // 喘气特效
        AddCoroutine(PlayBreatheEffect());
        PlayLoopRunSound(false);

        // 镜头抢大
        _sceneCamera.transform.DORotate(_cameraEndPoint.eulerAngles, 1).SetLink(_sceneCamera.gameObject);
        _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1).SetLink(_sceneCamera.gameObject);

        yield return Coro.Wait(0.5f);
        // 多宝刹车
        _characterAni.SetTrigger("刹车");
        PlayBrakeSound();

        yield return Coro.Wait(0.5f);
        // 最终距离
        _characterAni.transform.DOBlendableLocalMoveBy(Vector3.right * (_catchDistance + 1f), _chaseTime * 0.6f)
                             .SetEase(Ease.Linear)
                             .SetLink(_characterAni.gameObject);
        yield return Coro.Wait(_chaseTime * 0.6f + 0.2f);

        // 停止特效
        App.Main.EffectManager.HideHolders(_fastRunEffect.name, _fastRunEffect);
        // 停止走路特效
        App.Main.EffectManager.HideHolders(_normalRunEffect.name, _normalRunEffect);

        // 胜利动作
        _characterAni.SetTrigger("Happy");
        PlayDuoBaoHappySound();

        // Looking at a point 10 units along -z turns the character to face that direction in 0.3s.
        _characterAni.transform.DOLookAt(_characterAni.transform.position + new Vector3(0, 0, -10), 0.3f)
                     .SetLink(_characterAni.gameObject);
        yield return Coro.Wait(1.5f);

        // This runs about 4.6s after GoCatch starts (1 + 0.5 + 0.5 + 1.1 + 1.5), and it is the
        // only base answer call on the last round.
        base.OnAnswerRight(item);
    }

    protected override void FindGameObject()
    {
        base.FindGameObject();
        _enemyAnima = FindObjectInGame<Animator>("斗木獬_NOani_0");
        // The enemy's "Run" trigger is set as soon as the animator is found.
        _enemyAnima.SetTrigger("Run");

        _sceneCamera = FindObjectInGame<Camera>("Camera");
        _cameraEndPoint = FindObjectInGame<Transform>("CameraEnd");
        // The effect objects are looked up as children of the two characters, by the paths as
        // written.
        _breatheEffect = FindObjectInGame("斗木獬_NOani_0/喘气特效");
        _enemyRunEffect = FindObjectInGame("斗木獬_NOani_0/走路特效");
        _normalRunEffect = FindObjectInGame("多宝_NOani_0/YiFuOBJ/走路特效");
        _fastRunEffect = FindObjectInGame("多宝_NOani_0/YiFuOBJ/加速跑");
        _boomEffect = FindObjectInGame("多宝_NOani_0/YiFuOBJ/加速能量反馈特效");
    }

    // 喘气特效
    private IEnumerator PlayBreatheEffect()
    {
        // After a 0.9s delay, each cycle shows the breathing effect for 0.6s and hides it for 1s,
        // giving a 1.6s period.
        yield return Coro.Wait(0.9f);
        while (true)
        {
            App.Main.EffectManager.ShowHolders(_breatheEffect.name, _breatheEffect);
            yield return Coro.Wait(0.6f);

            App.Main.EffectManager.HideHolders(_breatheEffect.name, _breatheEffect);
            yield return Coro.Wait(1f);
        }
    }
}
}
