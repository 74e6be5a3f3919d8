/*
 * Loads an item prefab and puts a copy under each item widget. It collects the children of _root
 * as one target object per round. On a right answer the item is hidden, and that round's target
 * flies in from the scene point under the item's screen position. A sound and a placement effect
 * then play, and the round count advances before the base handler runs.
 */
using System.Collections.Generic;
using App.Main;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.History
{

public class HsBiSheng0402Block : HsGameBaseBlock
{
    private readonly List<Transform> _bricks = new();

    /// <summary>
    /// Depth offset from the scene camera, negated to give the z of the screen point so the converted point
    /// sits at a set distance in front of the camera.
    /// </summary>
    private readonly float _dep = -10f;
    private GameObject _itemPre;
    public const string NAME = "HsBiSheng0402Block";

    private Transform _root;
    private Camera _sceneCamera;
    private Transform _effect;

    protected override void InitData()
    {
        base.InitData();
        _proxy.isLoadStayItemEffect = false;
    }

    protected override async UniTask Load()
    {
        IRes<GameObject> res;

        res = await AppCore.Res.LoadAsync<GameObject>("hscharacterbisheng.seg/prefab/item/砖.prefab", Token);

        if (Destroyed) return;
        if (res != null && res.Result != null)
        {
            _itemPre = res.Result;
        }

        await base.Load().SuppressCancellationThrow();
    }

    protected override void AddItemWidget(int index, Transform tran)
    {
        Items[index] = AddWidget<HsBiSheng0402ItemWidget>(tran);
        if (_itemPre != null)
        {
            var go = Object.Instantiate(_itemPre, tran);
            ((HsBiSheng0402ItemWidget)Items[index]).SetItem(go.transform);
        }
    }

    protected override void FindGameObject()
    {
        base.FindGameObject();
        _sceneCamera = this.FindObjectInGame<Camera>("GameObject/Camera");

        _root = this.FindObjectInGame<Transform>("GameObject/物件/新汉字-毕昇互动-垒窑");
        _effect = this.FindObjectInGame<Transform>("GameObject/物件/放置特效01");

        // Direct children are taken in hierarchy order, one per round, so _root needs at least as
        // many children as there are rounds.
        foreach (Transform tran in _root)
        {
            _bricks.Add(tran);
        }
    }


    protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
    {
        itemBase.SpecialHide();
        var item = (HsBiSheng0402ItemWidget)itemBase;
        //拿到item的世界坐标并转换为屏幕坐标
        Vector3 screenPos = AppCore.UI.UICamera.WorldToScreenPoint(item.Effect.position);
        // ScreenToWorldPoint treats z as the distance in front of _sceneCamera, here 10. The
        // item's pixel position under the UI camera therefore maps to the scene point 10 units out
        // along that pixel's ray.
        screenPos.z = -_dep;
        // 屏幕坐标转世界屏幕坐标
        Vector3 worldPos = _sceneCamera.ScreenToWorldPoint(screenPos);

        //设置物品不显示，砖块显示
        item.Effect.gameObject.SetActive(false);
        // From() makes the brick start at worldPos and end at its placed position, so it flies in
        // from where the item was on screen.
        _bricks[_currentRoundCount].gameObject.SetActive(true);
        // 移动砖块从刚转换的点到砖位置
        _bricks[_currentRoundCount]
            .DOMove(worldPos, 1)
            .From()
            .SetLink(_bricks[_currentRoundCount].gameObject)
            .OnComplete(() =>
            {
                Audio.Sound.PlayAsync("hscharacterbisheng.seg/audio/sound/bs0402001.ogg", Token);
                // _currentRoundCount is raised only after the effect is placed, so this index
                // still points to the brick that just landed.
                _effect.position = _bricks[_currentRoundCount].position;
                EffectManager.PlayHolders(_effect.name, _effect.gameObject);
                _currentRoundCount++;
                base.OnAnswerRight(item);
            });
    }
}
}
