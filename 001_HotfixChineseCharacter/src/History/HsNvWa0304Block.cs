/*
 * Runs the melting round: each correct answer flies one fire effect from the chosen item to a
 * point above the stone group, then plays the fire, shrinks the stones and lowers the melted stone
 * by one step. OnFirstInitItem works out the per-round steps from the starting values, and
 * OnAnswerRight applies one step each time. base.OnAnswerRight runs only after the water move
 * ends.
 */
using App.Main;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{

/// <summary>
/// 女娲造人-第0304
/// </summary>
public class HsNvWa0304Block:HsGameBaseBlock
{
    public const string NAME = "HsNvWa0304Block";
    
    private Transform _water;
    
    private Transform _stoneAll;

    private Camera _sceneCamera;

    private float _currentWaterY;

    private float _deltaWtater;

    private GameObject _fireEffect;

    private Vector3 _currentStoneScale;

    private Vector3 _deltaStone;

    private Vector3 _pos;
    

    protected override void InitData()
    {
        base.InitData();
        _itemEffectPath = GetCommonItemFireEffectPath();
        _itemEffectNum = 1;
        _proxy.isLoadStayItemEffect = false;
    }

    protected override void InitGameData()
    {
        base.InitGameData();
        var root = _sceneObj.transform.Find("场景/土坑对象/土坑");
        if (root != null)
        {
            root.gameObject.SetActive(false);
        }
        // Target of the fire effect, taken from OnSetPos for the stone group and raised by 100 on
        // y; it needs FindGameObject to have set _stoneAll and _sceneCamera first.
        _pos = OnSetPos(_stoneAll.position, _sceneCamera);
        _pos.y += 100;
    }

    protected override void OnFirstInitItem()
    {
        base.OnFirstInitItem();
        _currentWaterY = _water.position.y;
        // Water step that brings y to -0.35 after the last round: starting at 0.05 with RoundCount
        // 4 gives -0.1 per round. The stones lose 0.5 / RoundCount on each axis, so a scale of 1
        // ends at 0.5.
        _deltaWtater = (-0.35f - _currentWaterY) / (RoundCount * 1.0f);
        _currentStoneScale = _stoneAll.localScale;
        _deltaStone = Vector3.one * (0.5f / (RoundCount * 1f));
    }

    protected override void PlayRightSound()
    {
        base.PlayRightSound();
        Audio.Sound.PlayAsync("hscharacternvwa.seg/audio/sound/nwhd0304001.ogg",Token);
        _itemEffectTrans[0].gameObject.SetActive(true);
        _itemEffectTrans[0].position = _selectItem.transform.position;
    }

    protected override void OnAnswerRight(HsGameItemBaseWidget item)
    {
        _itemEffectTrans[0].DOMove(_pos, 0.5f).SetLink(_itemEffectTrans[0].gameObject).OnComplete(() =>
        {
            _itemEffectTrans[0].gameObject.SetActive(false);
            
            EffectManager.PlayHolders(_fireEffect.name, _fireEffect);
            _currentStoneScale -= _deltaStone;
            _currentWaterY += _deltaWtater;
            _stoneAll.DOScale(_currentStoneScale, 1.5f).SetLink(_stoneAll.gameObject);
            // The 1.7 s water move outlasts the 1.5 s shrink, so stopping the fire here comes
            // after both have finished.
            _water.DOMoveY(_currentWaterY, 1.7f).SetLink(_water.gameObject).OnComplete((() =>
            {
                EffectManager.StopHolders(_fireEffect.name, _fireEffect);
                base.OnAnswerRight(item);
            }));
        });
    }

    protected override void FindGameObject()
    {
        base.FindGameObject();
        _water = FindObjectInGame<Transform>("融化五彩石");
        _stoneAll = FindObjectInGame<Transform>("五彩石");
        _sceneCamera = FindObjectInGame<Camera>("Camera");
        _fireEffect = FindObjectInGame("汉字@土坑_互动_挖土_NOani_0/燃烧特效");
    }
}
}
