/*
 * Runs the magic circle round: each correct answer sends two effects from the item to the next two
 * circle points, lights those points and, on the last round, plays the finish effect, moves the
 * camera closer and scales the car. Load adds the circle prefab after base.Load, and _index keeps
 * track of how many points are used.
 */
using System.Collections;
using App.Main;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{

/// <summary>
/// 女娲造人-第0402
/// </summary>
public class HsNvWa0402Block:HsGameBaseBlock
{
    public const string NAME = "HsNvWa0402Block";
    
    private MagicCircleWidget _magicCircle;
    private Transform _car;
    private Transform _cameraEndPoint;

    private Camera _sceneCamera;
    
    private MagicCircleType _magicType;
    /// <summary>
    /// Next circle point to light; it grows by _itemEffectNum each round, so the circle needs at
    /// least 2 × RoundCount points.
    /// </summary>
    private int _index;

    protected override void InitData()
    {
        base.InitData();
        _itemEffectPath = GetMagicCircleItemEffectPath(_magicType);
        _itemEffectNum = 2;
    }
    
    protected override async UniTask Load()
    {
        await base.Load();

        // If this load fails or the block is destroyed first, _magicCircle stays null.
        var res = await AppCore.Res.LoadAsync<GameObject>(GetMagicCirclePath(_magicType), Token);
        if (!Destroyed && res!=null && res.Result != null)
        {
            GameObject go = GameObject.Instantiate(res.Result, _view.GamePrefab.transform);
            go.transform.localScale = 1.35f * Vector3.one;
            go.transform.localPosition = Vector3.zero;
            go.transform.localEulerAngles = Vector3.zero;
            _magicCircle = AddWidget<MagicCircleWidget>(go.transform);
        }
    }

    protected override void PlayRightSound()
    {
        base.PlayRightSound();
        PlayItemEffectRightSound();
    }

    protected override void OnAnswerRight(HsGameItemBaseWidget item)
    {
        item.SpecialHide();
        AddCoroutine(LightMagicCircle(item));
    }

    private IEnumerator LightMagicCircle(HsGameItemBaseWidget item)
    {
        for (int i = 0; i < _itemEffectNum; i++)
        {
            PlayMagicCircleItemEffectSound(_magicType);
            
            _itemEffectTrans[i].position = item.transform.position;
            // Turning the effect off and on again restarts it for this round.
            _itemEffectTrans[i].gameObject.SetActive(false);
            _itemEffectTrans[i].gameObject.SetActive(true);
            var pos =  OnSetPos(_magicCircle.Points[_index].transform.position, _sceneCamera);
            _itemEffectTrans[i].DOMove(pos, 1f).SetLink(_itemEffectTrans[i].gameObject);
            _index++;
        }
        
        // Waits out the 1 s flight, then lights the two points just targeted: round 0 lights 0 and
        // 1, and round 1 lights 2 and 3.
        yield return Coro.Wait(1f);
        _magicCircle.PlayPoint(_index - 2);
        _magicCircle.PlayPoint(_index - 1);
        _currentRoundCount++;
        
        // On the last round the effects stay visible and the hand-back waits for the 2 s car
        // scale. Other rounds hide the effects after 0.5 s instead.
        if (_currentRoundCount == RoundCount)
        {
            yield return Coro.Wait(0.55f);
            _magicCircle.PlayFinishEffect();
            _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1.2f).SetLink(_sceneCamera.gameObject);
            
            _car.DOScale(0.8f, 2f).OnComplete(() =>
            {
                base.OnAnswerRight(item);
            });
        }
        else
        {
            yield return Coro.Wait(0.5f);
            for (int i = 0; i < _itemEffectNum; i++)
            {
                _itemEffectTrans[i].gameObject.SetActive(false);
            }

            base.OnAnswerRight(item);
        }
    }
    

    protected override void FindGameObject()
    {
        base.FindGameObject();
        _car = FindObjectInGame<Transform>("雷车");
        _sceneCamera = FindObjectInGame<Camera>("Camera");
        _cameraEndPoint = FindObjectInGame<Transform>("相机拉近点");
    }
}
}
