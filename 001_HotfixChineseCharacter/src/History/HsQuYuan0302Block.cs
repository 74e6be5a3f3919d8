/*
 * Loads an ingot prefab before the shared block loading and gives each item widget its own
 * instance of it. On a right answer the model flies into the bag's Pos marker, then sinks and
 * shrinks while the bag effect plays and the open bag is hidden. Rounds are counted when the
 * flight ends. The last round hands over to the base at once, and any other round first sends the
 * bag off screen and back.
 */
using System;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{

public class HsQuYuan0302Block : HsGameBaseBlock
{
    private Vector3 _oriPos;
    private GameObject _itemPre;

    public const string NAME = "HsQuYuan0302Block";

    private Transform _bag;

    private Transform _bagPos;
    private GameObject _openBag;
    private GameObject _effect;

    private readonly float _scale = 420f;

    protected override void InitData()
    {
        base.InitData();
        _proxy.isLoadStayItemEffect = false; //不亮起，物体放大就会亮起来
    }

    protected override async UniTask Load()
    {
        var res = await AppCore.Res.LoadAsync<GameObject>("hscharacterquyuan.seg/prefab/item/元宝.prefab", Token);
        // If the block was destroyed during the await, stop here so the base loading never runs.
        if (Destroyed) {
            return;
        }

        // On a failed load _itemPre stays null, and AddItemWidget then creates widgets without a
        // model.
        if (res != null && res.Result != null)
        {
            _itemPre = res.Result;
        }

        await base.Load().SuppressCancellationThrow();
    }

    protected override void AddItemWidget(int index, Transform tran)
    {
        Items[index] = AddWidget<HsQuYuan0302ItemWidget>(tran);
        if (_itemPre != null)
        {
            var item = UnityEngine.Object.Instantiate(_itemPre, tran);
            ((HsQuYuan0302ItemWidget)Items[index]).SetItem(item.transform);
        }
    }

    protected override void InitGameData()
    {
        base.InitGameData();
        RenderSettings.fog = false;
        _bag.SetParent(_uiProfile.uiObj.transform);
        _bag.localPosition = new Vector3(21, 0, 0);
        // Keep the world position of its spot under the UI; the bag returns here after each swap.
        _oriPos = _bag.position;
        // Multiplies by the UI root's x scale, so a root scale of 0.01 turns a bag scale of 1 into
        // 0.01.
        _bag.localScale = _bag.localScale * AppCore.UI.UIRoot.transform.localScale.x;
    }

    protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
    {
        var item = (HsQuYuan0302ItemWidget)itemBase;
        itemBase.SpecialHide();

        Audio.Sound.PlayAsync("hscharacterquyuan.seg/audio/sound/qy0302001.ogg", Token, false);
        // The widget starts the model at scale 700, so this tween shrinks it to 420 as it travels.
        item.EffectObj.DOScale(Vector3.one * _scale, 1).SetLink(item.EffectObj.gameObject);
        item.EffectObj.DOMove(_bagPos.position, 1).SetLink(item.EffectObj.gameObject).OnComplete(() =>
        {
            item.EffectObj.DOMoveY(-80, 0.5f).SetRelative(true).SetLink(item.EffectObj.gameObject);
            item.EffectObj.DOScale(Vector3.one * 100, 0.5f).SetLink(item.EffectObj.gameObject).OnComplete(() =>
            {
                App.Main.EffectManager.PlayHolders(_effect.name, _effect);
                _openBag.SetActive(false);
                item.EffectObj.localScale = Vector3.zero;
            });

            // The count rises when the flight ends, while the sink-and-shrink tweens above are
            // still running.
            _currentRoundCount++;
            if (_currentRoundCount == RoundCount)
            {
                base.OnAnswerRight(item);
                return;
            }

            // For any round but the last, after 1.5 seconds the bag slides right by Screen.width
            // units. It then jumps to 2000 units left of its spot with the open bag shown again,
            // and slides back before the base continues.
            _bag.DOMoveX(Screen.width, 0.5f).SetRelative(true).SetDelay(1.5f).SetLink(_bag.gameObject).OnComplete(() =>
            {
                _openBag.SetActive(true);
                _bag.position = _oriPos - Vector3.right * 2000;
                _bag.DOMove(_oriPos, 0.5f).SetLink(_bag.gameObject).OnComplete(() =>
                {
                    base.OnAnswerRight(item);
                });
            });
        }).SetLink(item.EffectObj.gameObject);
    }

    protected override void FindGameObject()
    {
        base.FindGameObject();

        _bag = FindObjectInGame<Transform>("袋子");
        _bagPos = FindObjectInGame<Transform>("袋子/Pos");
        _openBag = FindObjectInGame("袋子/新汉字-屈原关卡-袋子开");
        _effect = FindObjectInGame("袋子/元宝进入特效");
    }
}
}
