/*
 * Runs a combat round: the combat prefab is instantiated under GamePrefab, and each item is placed
 * on the screen point of one of the combat end points. A right answer hides the item and runs
 * CharacterMove, which plays the attack, waits for the combat widget's sequence and then hands off
 * to base.OnAnswerRight. On the last round it first moves the camera to CameraEndPoint. A wrong
 * answer plays the same attack effect through the combat widget's wrong-answer path, which hides
 * the effect in its callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using App.Main;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.History
{

/// <summary>
/// 杜甫的孤独
/// </summary>
public class HsDuFu0503Block : HsGameBaseBlock
{
    public const string NAME = "HsDuFu0503Block";
    private CombatWidget _combat;
    private Camera _targetCamera;
    private Transform _dog;
    private Animator _dogAnima;
    private Transform _cameraEndPoint;
    private GameObject _animaEffect;

    protected override void InitData()
    {
        base.InitData();
        // Switched off in InitData, before any loading this block does.
        _proxy.isLoadStayItemEffect = false;
    }

    protected override async UniTask Load()
    {
        // The combat prefab is loaded before base.Load here. If the block is destroyed during the
        // await, both the instantiation and the base load are skipped.
        var prefabRequest = await AppCore.Res.LoadAsync<GameObject>(
            "historystory.seg/prefab/combat.prefab", Token);
        if (Destroyed)
        {
            return;
        }

        // When the prefab fails to load, _combat stays null; InitGameData then places nothing,
        // but the answer handlers would dereference it.
        if (prefabRequest != null && prefabRequest.Result != null)
        {
            var obj = UnityEngine.Object.Instantiate(prefabRequest.Result, _view.GamePrefab.transform);
            _combat = AddWidget<CombatWidget>(obj.transform);
            _combat.transform.localPosition = new Vector3(0.44f, -0.41f, -1.48f);
            _combat.transform.localEulerAngles = new Vector3(0, 180f, 0);
            _combat.transform.localScale = Vector3.one * 1.5f;
            _combat.SetAttackEffects(null);
        }

        await base.Load().SuppressCancellationThrow();
    }

    protected override void AddItemWidget(int index, Transform tran)
    {
        // Items are created as CombatItemWidget, so the casts in InitGameData and OnAnswerRight
        // hold.
        Items[index] = AddWidget<CombatItemWidget>(tran);
    }

    protected override void InitGameData()
    {
        base.InitGameData();
        // Item i uses EndPoints[i], so EndPoints needs at least Items.Length entries. Each item
        // also keeps its end point for the attack target.
        for (int i = 0; _combat != null && i < Items.Length; i++)
        {
            Items[i].transform.position = OnSetPos(_combat.EndPoints[i], _targetCamera);
            ((CombatItemWidget)Items[i]).SetEndPoint(_combat.EndPoints[i]);
        }
    }

    protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
    {
        itemBase.SpecialHide();
        _currentRoundCount++;
        // base.OnAnswerRight is deferred to CharacterMove, so the round advances only after the
        // attack sequence has finished.
        AddCoroutine(CharacterMove((CombatItemWidget)itemBase));
    }
    
    protected override void OnAnswerWrong(HsGameItemBaseWidget item)
    {
        base.OnAnswerWrong(item);
        _dogAnima.SetTrigger("Attack");
        App.Main.EffectManager.PlayHolders(_animaEffect.name, _animaEffect);
        _combat.OnAnswerWrong(() => { App.Main.EffectManager.HideHolders(_animaEffect.name, _animaEffect); },
            "historystory.seg/audio/sound/hdty03001.ogg", 0.5f);
    }

    /// <summary>
    /// 攻击的表现
    /// </summary>
    /// <param name="item"></param>
    /// <returns></returns>
    IEnumerator CharacterMove(CombatItemWidget item)
    {
        _dogAnima.SetTrigger("Attack");
        App.Main.EffectManager.PlayHolders(_animaEffect.name, _animaEffect);
        // The coroutine waits for the combat widget's right-answer sequence aimed at this item's
        // end point before the effect is hidden.
        yield return _combat.OnAnswerRight(item.EndPoint, _targetCamera.transform,
            "historystory.seg/audio/sound/hdty03001.ogg", 0.5f);
        App.Main.EffectManager.HideHolders(_animaEffect.name, _animaEffect);
        // The count was raised in OnAnswerRight, so this is true on the RoundCount-th right
        // answer. On that round base.OnAnswerRight is called only when the 1 s camera move
        // completes.
        if (_currentRoundCount == RoundCount)
        {
            _dogAnima.SetTrigger("对战台累趴");
            _combat.PlayCharacterHappy();
            //camera
            _targetCamera.transform.DOMove(_cameraEndPoint.position, 1).SetLink(_targetCamera.gameObject)
                .OnComplete(() =>
                {
                    base.OnAnswerRight(item);
                });
            yield break;
        }

        _combat.PlayCharacterEscapeHappy();
        base.OnAnswerRight(item);
    }

    protected override void FindGameObject()
    {
        base.FindGameObject();
        _targetCamera = FindObjectInGame<Camera>("Camera");
        _dog = FindObjectInGame<Transform>("小雪");
        _dogAnima = FindObjectInGame<Animator>("小雪/小雪_NOani_0");
        _cameraEndPoint = FindObjectInGame<Transform>("CameraEndPoint");
        _animaEffect = FindObjectInGame("小雪/精灵施法特效");
    }
}
}
