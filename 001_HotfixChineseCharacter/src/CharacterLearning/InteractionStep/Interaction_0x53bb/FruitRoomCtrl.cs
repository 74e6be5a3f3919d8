/*
 * Fills a basket with fruit. InitFinder finds an effect object and a template parent next to this
 * object, and InitDate then collects those templates and this object's children as slots. Each
 * UpdateFruitNum call copies the chosen template into the next slot, grows that slot from zero and
 * moves the effect onto it.
 */
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x53bb
{

using System;
using UnityEngine;
using static BaseWidget;
using DG.Tweening;

public class FruitRoomCtrl:BaseWidgetWithSObject
{
    public GameObject Effect{get; private set; }
    public Transform FruitsParent {get; private set; }
    
    public GameObject[] fruits;
    public Transform[] fruitsPos;
    public int randomNum = 3;
    
    private int _fruitNum;
    
    protected FruitRoomCtrl(Transform transform) : base(transform)
    {
    }

    protected override void InitFinder()
    {
        base.InitFinder();
        Effect = BaseView.FindObject("出现", transform.parent);
        FruitsParent = BaseView.FindObject("水果", transform.parent).transform;
        InitDate();
    }

    public void FindOutside(Transform outParent)
    {
        
    }
    
    public void InitDate()
    {
        fruits = new GameObject[FruitsParent.childCount];
        for (var i = 0; i < FruitsParent.childCount; i++)
        {
            fruits[i] = FruitsParent.GetChild(i).gameObject;
        }

        fruitsPos = new Transform[transform.childCount];

        for (var i = 0; i < transform.childCount; i++)
        {
            fruitsPos[i] = transform.GetChild(i);
        }
    }
    
    public void UpdateFruitNum(int fruitType)
    {
        Audio.Sound.Play("z_0x53bb.seg/audio/sound/sfxcgxzqv13002.ogg");
        // The counter wraps at 12, so the thirteenth call (counter 12) reuses slot 0. fruitsPos
        // needs at least 12 entries for every index to exist.
        _fruitNum = _fruitNum % 12;
        UnityEngine.Object.Instantiate(fruits[fruitType], fruitsPos[_fruitNum]);
        fruitsPos[_fruitNum].localScale = Vector3.zero;
        fruitsPos[_fruitNum].DOScale(1f, 0.3f).SetEase(Ease.Linear)
            .SetLink(fruitsPos[_fruitNum].gameObject);
        // The effect is switched off before it moves, so the activation that follows is a fresh
        // one at the new slot.
        Effect.SetActive(false);
        Effect.transform.position = fruitsPos[_fruitNum].position;
        Effect.SetActive(true);
        _fruitNum++;
    }
}
}
