/*
 * Runs a chase scene in which a character gains speed after each correct answer and finally
 * catches a running enemy. The setup overrides run in order: find the character animator, find the
 * enemy, camera and effects, start the scrolling background and fog, then load and attach the
 * character's animator controller. A correct answer plays a flying effect and a speed-up. Before
 * the last round, the character surges forward and eases back. On the last round, the GoCatch
 * coroutine plays the catch sequence. Either way the base answer handling is deferred until the
 * animation finishes.
 */
namespace Hotfix.ChineseCharacter.History
{

using Cysharp.Threading.Tasks;
using DG.Tweening;

public class HsWeiQing0304Block : HsGameBaseBlock
{
    private UnityEngine.Animator _characterAni;

    /// <summary>
    /// In GoCatch the character dashes _catchDistance + 1 = 4.5 units forward to reach the enemy.
    /// </summary>
    private readonly float _catchDistance = 3.5f;

    /// <summary>
    /// Distance of the surge after a non-final correct answer, covered in _chaseTime (1.5s) after a
    /// 0.4s delay and undone by SlowDown in _backTime (2s), so the character ends each round where
    /// it started.
    /// </summary>
    private readonly float _chaseDistance = 1.5f;

    private readonly float _chaseTime = 1.5f;

    private readonly float _backTime = 2f;

    private ZhuiZhu_DesertWidget _sceneWidget;

    public const string NAME = "HsWeiQing0304Block";

    #region Property

    private UnityEngine.Animator _enemyAnima;

    private UnityEngine.Camera _sceneCamera;

    private UnityEngine.Transform _cameraEndPoint;

    private UnityEngine.GameObject _breatheEffect;

    private UnityEngine.GameObject _normalRunEffect;

    private UnityEngine.GameObject _enemyRunEffect;

    private UnityEngine.GameObject _fastRunEffect;

    private UnityEngine.GameObject _boomEffect;

    #endregion

    #region Life

    protected override void InitData()
    {
        base.InitData();
        _itemEffectPath = GetCommonPursueItemEffectPath();
        // A single flying effect is used, so only _itemEffectTrans[0] is ever touched.
        _itemEffectNum = 1;
        _characterAni = this.FindObjectInGame<UnityEngine.Animator>("多宝_NOani_0");
    }

    protected override void FindGameObject()
    {
        base.FindGameObject();
        _enemyAnima = this.FindObjectInGame<UnityEngine.Animator>("汉字@匈奴将军");
        // The enemy's run animation starts as soon as it is found, before any round begins.
        _enemyAnima.SetTrigger("Run");
        _sceneCamera = this.FindObjectInGame<UnityEngine.Camera>("Camera");
        _cameraEndPoint = this.FindObjectInGame<UnityEngine.Transform>("CameraEnd");
        _breatheEffect = FindObjectInGame("汉字@匈奴将军/喘气特效");
        _enemyRunEffect = FindObjectInGame("汉字@匈奴将军/走路特效");
        _normalRunEffect = FindObjectInGame("多宝_NOani_0/YiFuOBJ/走路特效");
        _fastRunEffect = FindObjectInGame("多宝_NOani_0/YiFuOBJ/加速跑");
        _boomEffect = FindObjectInGame("多宝_NOani_0/YiFuOBJ/加速能量反馈特效");
    }

    protected override void InitGameData()
    {
        base.InitGameData();
        _sceneWidget = this.AddWidget<ZhuiZhu_DesertWidget>(_sceneObj.transform);
        _sceneWidget.InitBackgroundAutoMove();
        // RenderSettings is global scene state, so these fog values stay set after this block.
        UnityEngine.RenderSettings.fog = true;
        UnityEngine.RenderSettings.fogColor = UnityEngine.Color.black;
        UnityEngine.RenderSettings.fogStartDistance = 10;
        UnityEngine.RenderSettings.fogEndDistance = 150;
    }

    protected override void InitItems(System.Collections.Generic.List<string> words)
    {
        // Assumes at least four items, and positions their parents before base.InitItems runs.
        Items[0].transform.parent.localPosition = new(-200, 530, 0);
        Items[1].transform.parent.localPosition = new(0, 440, 0);
        Items[2].transform.parent.localPosition = new(75, 245, 0);
        Items[3].transform.parent.localPosition = new(0, 50, 0);
        base.InitItems(words);
    }

    protected override async Cysharp.Threading.Tasks.UniTask Load()
    {
        // Cancellation of the base load is swallowed here, so the controller load below is still
        // attempted and checked separately.
        await base.Load().SuppressCancellationThrow();

        var data = await AppCore.Res.LoadAsync<UnityEngine.RuntimeAnimatorController>("historystory.seg/animator/多宝跑步追逐.controller", Token);

        // If loading failed or the block was torn down meanwhile, the character keeps its existing
        // controller.
        if (data.IsLoaded && !Destroyed)
        {
            var aniCtrl = new UnityEngine.AnimatorOverrideController(data.Result);
            _characterAni.runtimeAnimatorController = aniCtrl;
        }
    }

    protected override void OnFirstInitItem()
    {
        PlayLoopRunSound(true);
        // The flying effect is parked at a position that OnSetPos derives from the boom effect and
        // the scene camera; OnAnswerRight tweens it from the answered item to this spot.
        _itemEffectTrans[0].position = OnSetPos(_boomEffect.transform.position, _sceneCamera);
    }

    protected override void PlayRightSound()
    {
        base.PlayRightSound();
        PlayItemEffectRightSound();
    }

    protected override void OnAnswerRight(HsGameItemBaseWidget item)
    {
        item.SpecialHide();
        // The count rises before the check below, so the answer that brings it up to RoundCount
        // triggers the catch.
        _currentRoundCount++;
        //播放蓄力音效
        PlayPursueFlyTrailEffectSound();

        //喷到身上的气泡
        App.Main.EffectManager.HideHolders(_boomEffect.name, _boomEffect);
        // Hiding before showing replays the effect even if the previous answer's instance is still
        // visible.
        App.Main.EffectManager.ShowHolders(_boomEffect.name, _boomEffect);
        var itemEffectTran = _itemEffectTrans[0];
        //飞行特效
        var itemEffect = itemEffectTran.gameObject;
        // Turning the object off and on forces it to re-enable and restart its effects.
        itemEffect.SetActive(false);
        itemEffect.SetActive(true);

        // With From(), the effect starts at the answered item and flies to its parked position
        // over 1s; everything after that hangs off OnComplete.
        itemEffectTran.DOMove(item.transform.position, 1).From().OnComplete(() =>
        {
            //气泡入袋的特效
            PlayPursueFlyFeedbackEffectSound();

            AddTimeOut(() =>
            {
                App.Main.EffectManager.HideHolders(_fastRunEffect.name, _fastRunEffect);
                App.Main.EffectManager.ShowHolders(_fastRunEffect.name, _fastRunEffect);

                // RunSpeed ramps from 0 to 1 over 0.5s, and the 伸手 trigger fires only once the
                // ramp completes.
                DOTween.To(() => 0f, x => _characterAni.SetFloat("RunSpeed", x), 1f, 0.5f).SetEase(Ease.InOutQuad).OnComplete(() =>
                {
                    _characterAni.SetTrigger("伸手");
                }).SetLink(_characterAni.gameObject);
                PlayLoopRunSound(false);
                PlayRunSpeedUpSound();
                if (_currentRoundCount == RoundCount)
                {
                    //执行追击行为
                    AddCoroutine(GoCatch(item));
                }
                else
                {
                    // The looping run sound stopped above resumes 2.228s later.
                    AddTimeOut(() => { PlayLoopRunSound(true); }, 2.228f);
                    //稍微慢下来
                    _characterAni.transform.DOBlendableLocalMoveBy(UnityEngine.Vector3.right * _chaseDistance, _chaseTime).SetDelay(0.4f).SetEase(Ease.InOutQuad).SetLink(_characterAni.gameObject);
                    //慢下来
                    _sceneWidget.backgroundAutoMoveCtrl.OnSpeed(() =>
                        {
                            // The scroll-speed change's callback starts the slowdown, and
                            // base.OnAnswerRight runs only after the backward move ends.
                            SlowDown(_chaseDistance, _backTime, () =>
                            {
                                base.OnAnswerRight(item);
                            });
                        }, 2, 1
                    );
                }
            }, 0.5f);
        }).SetLink(itemEffect);
    }

    protected override void OnAnswerWrong(HsGameItemBaseWidget item)
    {
        base.OnAnswerWrong(item);
        _characterAni.SetTrigger("答错");
    }

    /// <summary>
    /// Waits 0.9s, then shows the breath effect for 0.6s and hides it for 1s, repeating every 1.6s
    /// with no exit of its own.
    /// </summary>
    System.Collections.IEnumerator PlayBreatheEffect()
    {
        yield return ILRuntime.Redstone.Coro.Wait(0.9f);
        while (true)
        {
            App.Main.EffectManager.ShowHolders(_breatheEffect.name, _breatheEffect);
            yield return ILRuntime.Redstone.Coro.Wait(0.6f);
            App.Main.EffectManager.HideHolders(_breatheEffect.name, _breatheEffect);
            yield return ILRuntime.Redstone.Coro.Wait(1);
        }
    }

    //减速
    void SlowDown(float dis, float time, System.Action action)
    {
        // Ramps RunSpeed from 1 to 0 and moves the character back by dis over the same time,
        // matching the surge so positions cancel; action may be null.
        App.Main.EffectManager.HideHolders(_fastRunEffect.name, _fastRunEffect);

        DOTween.To(() => 1f, x => _characterAni.SetFloat("RunSpeed", x), 0f, time).SetEase(Ease.InOutQuad).SetLink(_characterAni.gameObject);
        _characterAni.transform.DOBlendableLocalMoveBy(UnityEngine.Vector3.right * -dis, time).SetEase(Ease.InOutQuad).OnComplete(() =>
        {
            action?.Invoke();
        }).SetLink(_characterAni.gameObject);
    }

    /// <summary>
    /// Timeline: 1s for the enemy to move and tire, 0.5s of camera move, 0.5s of braking, 1.1s of
    /// dash, then 1.5s of celebration, about 4.6s before base.OnAnswerRight.
    /// </summary>
    public System.Collections.IEnumerator GoCatch(HsGameItemBaseWidget item)
    {
        //加速向前
        _sceneWidget.backgroundAutoMoveCtrl.OnSpeed(
            () =>
            {
                _sceneWidget.backgroundAutoMoveCtrl.OnStop(null, 0.2f);
            }, 1, 1
        );

        // Blendable moves add onto any other running move tween instead of overriding it.
        _enemyAnima.transform.DOBlendableLocalMoveBy(UnityEngine.Vector3.right * 3, 1).SetDelay(0.4f)
            .SetEase(Ease.InOutQuad).SetLink(_enemyAnima.gameObject);

        _enemyRunEffect.SetActive(false);
        yield return ILRuntime.Redstone.Coro.Wait(1);
        _enemyAnima.SetTrigger("累趴");
        AddCoroutine(PlayBreatheEffect());
        PlayLoopRunSound(false);
        _sceneCamera.transform.DORotate(_cameraEndPoint.eulerAngles, 1).SetLink(_sceneCamera.gameObject);
        _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1).SetLink(_sceneCamera.gameObject);
        yield return ILRuntime.Redstone.Coro.Wait(0.5f);
        _characterAni.SetTrigger("刹车");
        PlayBrakeSound();
        yield return ILRuntime.Redstone.Coro.Wait(0.5f);
        // Dashes 4.5 units in 1.5 × 0.6 = 0.9s at a constant speed.
        _characterAni.transform.DOBlendableLocalMoveBy(UnityEngine.Vector3.right * (_catchDistance + 1), _chaseTime * 0.6f)
            .SetEase(Ease.Linear).SetLink(_characterAni.gameObject);
        // Waits the 0.9s dash plus 0.2s so the move is done before the effects are hidden.
        yield return ILRuntime.Redstone.Coro.Wait(_chaseTime * 0.6f + 0.2f);
        App.Main.EffectManager.HideHolders(_fastRunEffect.name, _fastRunEffect);
        App.Main.EffectManager.HideHolders(_normalRunEffect.name, _normalRunEffect);
        _characterAni.SetTrigger("Happy");
        PlayDuoBaoHappySound();
        // Turns the character to face 10 units toward -z over 0.3s.
        _characterAni.transform.DOLookAt(_characterAni.transform.position + new UnityEngine.Vector3(0, 0, -10), 0.3f).SetLink(_characterAni.gameObject);

        // Waits 24.1 − 22.6 = 1.5s.
        yield return ILRuntime.Redstone.Coro.Wait(24.1f - 22.6f);
        base.OnAnswerRight(item);
    }

    #endregion
}
}
