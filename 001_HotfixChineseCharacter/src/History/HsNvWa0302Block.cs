/*
 * Runs the digging round: each correct answer flies that item's tool to the hole on screen, plays
 * its dig animation, sound and dust effect, and lowers blend shape 0 of the hole mesh by one step.
 * Load fetches the tool and effect prefabs, AddItemWidget attaches copies to every item, and
 * FindGameObject caches the camera and hole renderer that OnAnswerRight relies on. _oldScale and
 * _currentScale carry the hole weight from round to round, and base.OnAnswerRight runs only after
 * the tool has left.
 */
using System;
using App.Main;
using static Hotfix.AppCore;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{

/// <summary>
/// 女娲造人-造人
/// </summary>
public class HsNvWa0302Block : HsGameBaseBlock
{
    public const string NAME = "HsNvWa0302Block";

    private Camera _sceneCamera;

    private SkinnedMeshRenderer _holeMeshRender;

    /// <summary>
    /// Blend shape weights of the hole; each round tweens from _oldScale to _currentScale, starting
    /// at 100.
    /// </summary>
    private float _oldScale = 100;
    private float _currentScale = 100;

    private GameObject _itemPre;

    private GameObject _itemEffect;

    private float _delta;

    protected override void InitData()
    {
        base.InitData();
        _proxy.isLoadStayItemEffect = false;
    }

    protected override async UniTask Load()
    {
        // Both prefabs are awaited before base.Load; a failed load, or one that ends after the
        // block is destroyed, leaves the field null.
        var res = await AppCore.Res.LoadAsync<GameObject>(
            ResPath.HotfixAssetBundle("historystory.seg/prefab/item/铲子.prefab"), Token);
        if (!Destroyed && res != null && res.Result != null)
        {
            _itemPre = res.Result;
        }
        
        var res1 = await AppCore.Res.LoadAsync<GameObject>(
            ResPath.HotfixAssetBundle("historystory.seg/effect/铲土特效/铲土特效.prefab"), Token);
        if (!Destroyed && res1 != null && res1.Result != null)
        {
            _itemEffect = res1.Result;
        }

        await base.Load();
    }

    protected override void InitGameData()
    {
        base.InitGameData();
        AddWidget<ManGu_Space2Widget>(_sceneObj.transform).HideHole();
        // The first round keeps 100, so the step spreads over RoundCount - 1 rounds: with
        // RoundCount 5, _delta is 25 and the weights after rounds 1 to 5 are 100, 75, 50, 25, 0.
        _delta = 100f / (RoundCount - 1);
    }

    protected override void AddItemWidget(int index, Transform tran)
    {
        Items[index] = AddWidget<HsNvWa0302ItemWidget>(tran);

        // Without the tool prefab the widget gets no tool or effect, and its ToolAnim and Effect
        // stay null.
        if (_itemPre != null)
        {
            var tool = GameObject.Instantiate(_itemPre, tran);
            var item = GameObject.Instantiate(_itemEffect, tool.transform);
        
            ((HsNvWa0302ItemWidget)Items[index]).SetItem(tool.transform, item);
        }
        
    }

    protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
    {
        var item = (HsNvWa0302ItemWidget)itemBase;
        item.SpecialHide();
        _currentRoundCount++;
        if (_currentRoundCount > 1)
        {
            _oldScale = _currentScale;
            _currentScale -= _delta;
        }

        item.ToolAnim.transform.DOMove(OnSetPos(_holeMeshRender.transform.position, _sceneCamera), 0.5f).SetLink(item.ToolAnim.gameObject).OnComplete(() =>
        {
            // The 0.32 s wait matches the delay on the blend shape tween, so the dust shows as the
            // hole starts to change.
            AddTimeOut(() =>
            {
                item.Effect.SetActive(true);
            }, 0.32f);
            
            Audio.Sound.PlayAsync("historystory.seg/audio/sound/hdty08001.ogg",Token);
            
            item.ToolAnim.SetTrigger("挖土");
            
            DOTween.To(() => _oldScale, x => { _holeMeshRender.SetBlendShapeWeight(0, x); }, _currentScale, 0.45f)
                .SetLink(_view.GamePrefab).SetDelay(0.32f)
                .OnComplete(() =>
                {
                    item.Effect.SetActive(false);
                    // After digging, the tool slides 1000 units along x out of view before the
                    // round is handed back.
                    item.ToolAnim.transform.DOMove(
                            item.ToolAnim.transform.position + new Vector3(1000, 0, 0), 1.0f)
                        .SetLink(item.ToolAnim.gameObject).OnComplete(() => { base.OnAnswerRight(item); });
                });
        });
    }

    protected override void FindGameObject()
    {
        base.FindGameObject();
        _sceneCamera = FindObjectInGame<Camera>("Camera");
        _holeMeshRender = FindObjectInGame<SkinnedMeshRenderer>("汉字@土坑_互动_挖土_NOani_0/土坑");
    }
}
}
