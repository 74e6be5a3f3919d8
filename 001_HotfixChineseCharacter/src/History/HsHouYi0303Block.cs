/*
 * Walks a character along a path, one waypoint per correct answer. Each answer flies the single
 * item effect towards a point derived from the current waypoint, shows a target marker, then
 * tweens the path object to that waypoint while the marker swaps to its disappear effect.
 * _currentRoundCount is shared across answers and indexes both the waypoint list and the
 * final-round check. The references from FindGameObject and InitGameData are used directly by the
 * coroutine.
 */
using System.Collections;
using App.Main;
using static Hotfix.AppCore;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{

public class HsHouYi0303Block:HsGameBaseBlock
{
    public const string NAME = "HsHouYi0303Block";
    
    private Animator _characterAnim;
    private Transform _itemEffectTran;
    private Vector3 _pos;
    private Camera _sceneCamera;
    private Transform _cameraEndPoint;
    private DOTweenPath _wayPointsPath;
    private GameObject _targetEffect;
    private GameObject _targetDisapearEffect;
    protected override void InitData()
    {
        base.InitData();
        _itemEffectPath = GetCommonItemEffectPath();
        // Only one item effect is requested, so InitGameData takes index 0 as the sole effect
        // transform.
        _itemEffectNum = 1;
        _characterAnim = FindObjectInGame<Animator>("路径/多宝");

    }
    protected override async UniTask Load()
    {
        await base.Load().SuppressCancellationThrow();
        await LoadDuobaoCommonAnimator(_characterAnim).SuppressCancellationThrow();

    }
    protected override void InitGameData()
    {
        base.InitGameData();
        _itemEffectTran = _itemEffectTrans[0];
    }
    protected override void PlayRightSound()
    {
        base.PlayRightSound();
        _itemEffectTran.gameObject.SetActive(false);
        PlayItemEffectRightSound();
    }
    protected override void OnAnswerRight(HsGameItemBaseWidget item)
    {
        item.SpecialHide();
        // The base answer handling is deferred to the end of ItemEffectFly, so the round only
        // advances after the walk animation has played.
        AddCoroutine(ItemEffectFly(item));
    }

    IEnumerator ItemEffectFly(HsGameItemBaseWidget item)
    {
        PlayItemEffectFlySound();
        _pos = OnSetPos(_wayPointsPath.wps[_currentRoundCount], _sceneCamera);
        _itemEffectTran.transform.position = item.transform.position;
        _itemEffectTran.gameObject.SetActive(true);
        _itemEffectTran.DOMove(_pos, 1f).SetLink(_itemEffectTran.gameObject);
        yield return Coro.Wait(1f);
        _targetEffect.transform.position = _wayPointsPath.wps[_currentRoundCount];
        _targetEffect.SetActive(true);
        _targetDisapearEffect.transform.position = _wayPointsPath.wps[_currentRoundCount];
        _targetDisapearEffect.SetActive(false);
        PlayDuoBaoWalkEffectSound(true);
        yield return Coro.Wait(0.5f);
        _characterAnim.SetTrigger("Walk");
        PlayDuoBaoWalkSound(true);
        _characterAnim.transform.DOLookAt(_wayPointsPath.wps[_currentRoundCount], 0.2f).SetLink(_characterAnim.gameObject);
        // The path object is tweened for 1.5 s; the 1.1 s and 0.4 s waits below add up to the same
        // 1.5 s, so the marker swap happens just before arrival and the counter advances once the
        // move ends.
        _wayPointsPath.transform.DOMove(_wayPointsPath.wps[_currentRoundCount], 1.5f).SetLink(_wayPointsPath.gameObject);
        yield return Coro.Wait(1.1f);
        _targetEffect.SetActive(false);
        _targetDisapearEffect.SetActive(true);
        PlayDuoBaoWalkEffectSound(false);
        yield return Coro.Wait(0.4f);
        // Incremented before the comparison, so with RoundCount 3 the third correct answer takes
        // the ending branch.
        _currentRoundCount++;
        PlayDuoBaoWalkSound(false);
        if (_currentRoundCount == RoundCount)
        {
            _characterAnim.SetTrigger("Happy");
            PlayDuoBaoHappySound();
            _characterAnim.transform.DOLookAt(_sceneCamera.transform.position, 0.3f,AxisConstraint.Y).SetLink(_characterAnim.gameObject);
            // The camera's parent moves to the end point for 1 s after a 0.5 s delay, and
            // base.OnAnswerRight runs only in OnComplete, about 1.5 s after this branch starts.
            _sceneCamera.transform.parent.DOMove(_cameraEndPoint.position, 1f).SetDelay(0.5f).SetLink(_sceneCamera.transform.parent.gameObject).OnComplete((() =>
            {
                base.OnAnswerRight(item);
            }));
        }
        else
        {
            _characterAnim.SetTrigger("Idle");
            base.OnAnswerRight(item);
        }
    }

    protected override void FindGameObject()
    {
        base.FindGameObject();
        _sceneCamera = FindObjectInGame<Camera>("路径/Camera/Camera");
        _cameraEndPoint = FindObjectInGame<Transform>("路径/CameraEndPoint");
        _wayPointsPath = FindObjectInGame<DOTweenPath>("路径");
        _targetEffect = FindObjectInGame("目标点标识");
        _targetDisapearEffect = FindObjectInGame("目标点标识消失");
    }
}
}
