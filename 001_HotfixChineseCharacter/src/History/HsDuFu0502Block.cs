/*
 * Runs a chase round in which each right answer sends an item effect flying from the tapped item
 * back to the runner and then speeds the runner up. On a round that is not the last, the runner
 * surges right while the background speeds up, and SlowDown then brings it back before
 * base.OnAnswerRight is called. On the last round GoCatch plays a scripted finish: the enemy stops
 * and collapses, the camera moves to its end pose, and the runner brakes, closes in and turns
 * before the base handler runs. FindGameObject and Load must fill the cached animators, camera and
 * effects before any answer handler or OnFirstInitItem uses them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using App.Main;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.History
{
/// <summary>杜甫的歌</summary>
public class HsDuFu0502Block : HsGameBaseBlock
{
    /// <summary>
    /// Read only by GoCatch, which adds 1 to it: the final approach moves the runner 2.1 + 1 = 3.1
    /// units right.
    /// </summary>
    private readonly float _catchDistance = 2.1f; //靠近落点的距离
    /// <summary>
    /// Used for the forward surge on a round that is not the last and again by SlowDown, so each
    /// such round ends where it started.
    /// </summary>
    private readonly float _chaseDistance = 2f; //追逐能达到的距离
    /// <summary>
    /// The forward surge lasts 1.5 s. GoCatch reuses it scaled by 0.6, so its final approach takes
    /// 0.9 s.
    /// </summary>
    private readonly float _chaseTime = 1.5f;
    /// <summary>
    /// The duration SlowDown is given to return the runner and ramp RunSpeed back to 0.
    /// </summary>
    private readonly float _backTime = 2f;
    private Animator _characterAni;
    private ZhuiZhu_Snow1Widget _sceneWidget;
    public const string NAME = "HsDuFu0502Block";

    private Animator _enemyAnima;
    private Camera _sceneCamera;
    private Transform _cameraEndPoint;
    private GameObject _breatheEffect;
    private GameObject _normalRunEffect;
    private GameObject _enemyRunEffect;
    private GameObject _fastRunEffect;
    private GameObject _boomEffect;

    protected override void InitData()
    {
        base.InitData();
        _itemEffectPath = GetCommonPursueItemEffectPath();
        _itemEffectNum = 1;
        _characterAni = FindObjectInGame<Animator>("多宝_NOani_0");
    }

    protected override void InitGameData()
    {
        base.InitGameData();
        _sceneWidget = AddWidget<ZhuiZhu_Snow1Widget>(_sceneObj.transform);
        _sceneWidget.InitBackgroundAutoMove();
    }

    protected override void InitItems(List<string> words)
    {
        // The item parents get fixed local positions before base.InitItems runs. Index 3 is set,
        // so Items needs at least four entries.
        Items[0].transform.parent.localPosition = new Vector3(-200, 530,0);
        Items[1].transform.parent.localPosition = new Vector3(0, 440,0);
        Items[2].transform.parent.localPosition = new Vector3(75, 245,0);
        Items[3].transform.parent.localPosition = new Vector3(0, 50,0);
        base.InitItems(words);
    }
    
    protected override async UniTask Load()
    {
        // Cancellation of the base load is swallowed rather than thrown, so the controller load
        // below is still attempted.
        await base.Load().SuppressCancellationThrow();
        var req = await AppCore.Res.LoadAsync<RuntimeAnimatorController>(
            "historystory.seg/animator/多宝跑步追逐.controller", Token);
        // The controller is applied only if it loaded and the block was not destroyed while the
        // load was awaited.
        if (req.IsLoaded && !Destroyed)
        {
            var overrideController = new AnimatorOverrideController(req.Result);
            _characterAni.runtimeAnimatorController = overrideController;
        }
    }

    protected override void OnFirstInitItem()
    {
        PlayLoopRunSound(true, true);
        // The item effect's resting position comes from the burst effect on the runner. The From()
        // tween in OnAnswerRight flies the effect back to this point.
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
        // The count rises before the last-round check in the timeout below, so the RoundCount-th
        // right answer takes the GoCatch branch.
        _currentRoundCount++;
        PlayPursueFlyTrailEffectSound();
        // Hiding then showing the burst effect restarts it even if it is still showing from the
        // previous answer.
        App.Main.EffectManager.HideHolders(_boomEffect.name, _boomEffect);
        App.Main.EffectManager.ShowHolders(_boomEffect.name, _boomEffect);
        var itemEffectTrans = _itemEffectTrans[0];
        var itemEffectTru = itemEffectTrans.gameObject;
        // The effect object is toggled off and on, so it is re-enabled before it flies.
        itemEffectTru.SetActive(false);
        itemEffectTru.SetActive(true);
        // With From(), the effect starts at the item's position and moves over 1 s to the position
        // set in OnFirstInitItem.
        itemEffectTrans.DOMove(item.transform.position, 1).From()
            .OnComplete(() =>
            {
                PlayPursueFlyFeedbackEffectSound();
                AddTimeOut(() =>
                {
                    App.Main.EffectManager.HideHolders(_fastRunEffect.name, _fastRunEffect);
                    App.Main.EffectManager.ShowHolders(_fastRunEffect.name, _fastRunEffect);
                    // RunSpeed ramps from 0 to 1 over 0.5 s and then fires the trigger. SetLink
                    // ties the tween to the runner so it is killed with that object.
                    DOTween.To(() => 0f, x => { _characterAni.SetFloat("RunSpeed", x); }, 1f, 0.5f).SetEase(Ease.InOutQuad)
                        .OnComplete(() => { _characterAni.SetTrigger("伸手"); })
                        .SetLink(_characterAni.gameObject);
                    PlayLoopRunSound(false, true);
                    PlayRunSpeedUpSound();
                    if (_currentRoundCount == RoundCount)
                    {
                        AddCoroutine(GoCatch(item));
                        // The return skips the surge, so on the last round base.OnAnswerRight is
                        // reached only from the end of GoCatch.
                        return;
                    }

                    AddTimeOut(() => { PlayLoopRunSound(true, true); }, 2.228f);
                    // The surge starts 0.4 s later and moves the runner +2 units over 1.5 s.
                    // SlowDown later moves it −2 units over 2 s.
                    _characterAni.transform
                        .DOBlendableLocalMoveBy(Vector3.right * _chaseDistance, _chaseTime)
                        .SetDelay(0.4f)
                        .SetEase(Ease.InOutQuad)
                        .SetLink(_characterAni.gameObject);
                    _sceneWidget.backgroundAutoMoveCtrl.OnSpeed(() =>
                    {
                        // base.OnAnswerRight runs only after the runner has moved back, so the
                        // next round starts from the original spot.
                        SlowDown(_chaseDistance, _backTime, () => base.OnAnswerRight(item));
                    }, 2f, 1f);
                }, 0.5f);
            }).SetLink(itemEffectTru);
    }

    protected override void OnAnswerWrong(HsGameItemBaseWidget item)
    {
        base.OnAnswerWrong(item);
        _characterAni.SetTrigger("答错");
    }

    /// <summary>
    /// 喘气动画.
    /// </summary>
    /// <returns></returns>
    IEnumerator PlayBreatheEffect()
    {
        // After an initial 0.9 s, the effect shows for 0.6 s and hides for 1 s, repeating every
        // 1.6 s for as long as the coroutine runs.
        yield return Coro.Wait(0.9f);
        while (true)
        {
            App.Main.EffectManager.ShowHolders(_breatheEffect.name, _breatheEffect);
            yield return Coro.Wait(0.6f);
            App.Main.EffectManager.HideHolders(_breatheEffect.name, _breatheEffect);
            yield return Coro.Wait(1);
        }
    }
    
    /// <summary>
    /// 减速.
    /// </summary>
    /// <param name="dis"></param>
    /// <param name="time"></param>
    /// <param name="action"></param>
    private void SlowDown(float dis, float time, Action action = null)
    {
        // Moves the runner left by dis over time while ramping RunSpeed from 1 to 0 on the same
        // ease. action runs when the move completes. The fast-run effect is hidden at once.
        App.Main.EffectManager.HideHolders(_fastRunEffect.name, _fastRunEffect);
        DOTween.To(() => 1f, x => { _characterAni.SetFloat("RunSpeed", x); }, 0f, time).SetEase(Ease.InOutQuad)
            .SetLink(_characterAni.gameObject);
        _characterAni.transform
            .DOBlendableLocalMoveBy(Vector3.right * -dis, time)
            .SetEase(Ease.InOutQuad)
            .OnComplete(() => { action?.Invoke(); })
            .SetLink(_characterAni.gameObject);
    }

    /// <summary>
    /// 追上小雪.
    /// </summary>
    /// <returns></returns>
    public IEnumerator GoCatch(HsGameItemBaseWidget item)
    {
        // The background is stopped through the OnSpeed callback, while the enemy drifts one unit
        // right after 0.4 s, and its run effect is switched off.
        _sceneWidget.backgroundAutoMoveCtrl.OnSpeed(() => { _sceneWidget.backgroundAutoMoveCtrl.OnStop(null, 0.2f); }, 1f, 1f);
        _enemyAnima.transform
            .DOBlendableLocalMoveBy(Vector3.right, 1)
            .SetDelay(0.4f)
            .SetEase(Ease.InOutQuad)
            .SetLink(_enemyAnima.gameObject);
        _enemyRunEffect.SetActive(false);
        yield return Coro.Wait(1);
        _enemyAnima.SetTrigger("累趴");
        AddCoroutine(PlayBreatheEffect());
        PlayLoopRunSound(false, true);
        // The camera rotates and moves to CameraEnd over 1 s. The brake trigger fires halfway
        // through that move.
        _sceneCamera.transform.DORotate(_cameraEndPoint.eulerAngles, 1).SetLink(_sceneCamera.gameObject);
        _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1).SetLink(_sceneCamera.gameObject);
        yield return Coro.Wait(0.5f);
        _characterAni.SetTrigger("刹车");
        PlayBrakeSound();
        yield return Coro.Wait(0.5f);
        _characterAni.transform.DOBlendableLocalMoveBy(Vector3.right * (_catchDistance + 1), _chaseTime * 0.6f)
            .SetEase(Ease.Linear).SetLink(_characterAni.gameObject);
        // Waits for the 0.9 s approach plus 0.2 s before hiding the run effects and playing the
        // happy reaction.
        yield return Coro.Wait(_chaseTime * 0.6f + 0.2f);
        App.Main.EffectManager.HideHolders(_fastRunEffect.name, _fastRunEffect);
        App.Main.EffectManager.HideHolders(_normalRunEffect.name, _normalRunEffect);
        _characterAni.SetTrigger("Happy");
        PlayDuoBaoHappySound();
        // The runner turns to face a point 10 units along −Z from itself over 0.3 s.
        _characterAni.transform.DOLookAt(
            _characterAni.transform.position + new Vector3(0, 0, -10),
            0.3f).SetLink(_characterAni.gameObject);
        yield return Coro.Wait(1.5f);
        base.OnAnswerRight(item);
    }

    protected override void FindGameObject()
    {
        base.FindGameObject();

        _enemyAnima = FindObjectInGame<Animator>("小雪_NOani_0");
        // The enemy is put into its run state as soon as it is found, before the round starts.
        _enemyAnima.SetTrigger("Run");
        _sceneCamera = FindObjectInGame<Camera>("Camera");
        _cameraEndPoint = FindObjectInGame<Transform>("CameraEnd");
        _breatheEffect = FindObjectInGame("小雪_NOani_0/喘气特效");
        _enemyRunEffect = FindObjectInGame("小雪_NOani_0/走路特效");
        _normalRunEffect = FindObjectInGame("多宝_NOani_0/YiFuOBJ/走路特效");
        _fastRunEffect = FindObjectInGame("多宝_NOani_0/YiFuOBJ/加速跑");
        _boomEffect = FindObjectInGame("多宝_NOani_0/YiFuOBJ/加速能量反馈特效");
    }
}
}
