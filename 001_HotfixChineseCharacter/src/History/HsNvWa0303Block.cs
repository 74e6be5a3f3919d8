/*
 * Runs the stone-placing round: each correct answer flies that item's stone along a path through a
 * mid point to the next hidden stone slot, matching the slot's rotation and scale. When the flight
 * ends the moving stone is hidden, the slot stone is shown, and the shared placement effect is
 * moved onto it and replayed. FindGameObject collects the slots and the mid point, and the round
 * counter chooses which slot is used.
 */
using System.Collections.Generic;
using App.Main;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{

/// <summary>
/// 女娲造人-第0303
/// </summary>
public class HsNvWa0303Block:HsGameBaseBlock
{
    public const string NAME = "HsNvWa0303Block";

    private Transform _midPoint;

    private Transform _putEffect;

    private readonly Vector3[] _path = new Vector3[3];

    /// <summary>
    /// Inactive children of the 五彩石 root, in child order; entry n is the target of round n, so
    /// there must be at least as many entries as rounds.
    /// </summary>
    private List<Transform> _stoneLists = new List<Transform>();

    protected override void InitData()
    {
        base.InitData();
        _proxy.isLoadStayItemEffect = false;
    }

    protected override void AddItemWidget(int index, Transform tran)
    {
        Items[index] = AddWidget<HsNvWa0303ItemWidget>(tran);
        ((HsNvWa0303ItemWidget)Items[index]).SetItem(FindObjectInGame<Transform>("Camera").GetChild(index));
    }

    protected override void InitGameData()
    {
        base.InitGameData();
        AddWidget<ManGu_Space2Widget>(_sceneObj.transform).HideHole();
    }

    protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
    {
        var item = (HsNvWa0303ItemWidget)itemBase;
        
        item.SpecialHide();
        
        Audio.Sound.PlayAsync("hscharacternvwa.seg/audio/sound/nwhd0303001.ogg",Token);

        // Rotation waits 0.5 s, so the stone turns in the second half of its 1 s flight, while its
        // scale changes in the first half.
        item.Stone.DORotate(_stoneLists[_currentRoundCount].eulerAngles, 0.5f).SetDelay(0.5f).SetLink(item.Stone.gameObject);
        item.Stone.DOScale(_stoneLists[_currentRoundCount].localScale, 0.5f).SetLink(item.Stone.gameObject);
        SetPath(item.Stone.position, _stoneLists[_currentRoundCount].position);
        item.Stone.DOPath(_path, 1f, PathType.Linear, PathMode.Full3D, 10).SetLink(item.Stone.gameObject).OnComplete(
            () =>
            {
                PlayChangeSmokeSound();
                item.Stone.localScale = Vector3.zero;
                
                EffectManager.HideHolders(_putEffect.name , _putEffect.gameObject);
                _putEffect.SetParent(_stoneLists[_currentRoundCount]);
                _putEffect.localPosition = Vector3.zero;
                EffectManager.PlayHolders(_putEffect.name , _putEffect.gameObject);
                _stoneLists[_currentRoundCount].gameObject.SetActive(true);
                
                // The counter advances only here, after the flight, so every tween above and this
                // callback use the same slot.
                _currentRoundCount++;
                base.OnAnswerRight(item);
            });
    }

    private void SetPath(Vector3 startPos, Vector3 endPos)
    {
        _path[0] = startPos;
        _path[1] = _midPoint.position;
        _path[2] = endPos;
    }

    protected override void FindGameObject()
    {
        base.FindGameObject();
        _midPoint = FindObjectInGame<Transform>("新汉字-女娲关卡-五彩石 (13)");
        _putEffect = FindObjectInGame<Transform>("五彩石/新汉字-女娲关卡-五彩石 (11)/放置特效01");
        
        Transform root = FindObjectInGame<Transform>("五彩石");
        for (int i = 0; i < root.childCount; ++i)
        {
            if (!root.GetChild(i).gameObject.activeSelf)
            {
                _stoneLists.Add(root.GetChild(i));
            }
        }
    }
}
}
