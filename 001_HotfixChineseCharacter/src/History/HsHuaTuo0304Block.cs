/*
 * Runs a round where each correct word sends an effect to a randomly picked flower on the tree,
 * and the flower then travels along a curve into an animated bag. The flowers are collected once
 * from the tree's children. Each landed flower is removed from that list, so it can't be picked
 * again. The bag's Animator gets a controller loaded asynchronously and is driven by the Open, Put
 * and Shake triggers. OnAnswerRight chains its tweens through completion callbacks and calls the
 * base handler only after the flower lands, or, on the last round, after the bag reaches its
 * display spot.
 */
using System.Collections.Generic;
using App.Main;
using DG.Tweening;
using UnityEngine;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.History {

public class HsHuaTuo0304Block : HsGameBaseBlock
{
    /// <summary>
    /// _scale, _offestY and _offestZ shape the curve built in GetPath: how far toward the drop
    /// point the middle point sits, and how far it is lifted along the drop point's up and forward
    /// axes.
    /// </summary>
    private readonly float _scale = 0.75f;
    private readonly float _offestY = 2;
    private readonly float _offestZ = 1;
    
    private Vector3 _moveEnd;
    /// <summary>
    /// Reused for every answer: GetPath overwrites all three points before each DOPath call.
    /// </summary>
    private Vector3[] _paths = new Vector3[3];

    private int _index;

    public const string NAME = "HsHuaTuo0304Block";
    private Camera _targetCamera;
    private Transform _downTran;
    private List<Transform> _flowerTranList = new List<Transform>();
    private Transform _itemEffect;
    private Transform _bagShowTran;
    private Animator _bagAnima;
    
    protected override void InitData()
    {
        base.InitData();
        _itemEffectPath = GetCommonItemEffectPath();
        _itemEffectNum = 1;
    }

    protected override void FindGameObject()
    {
        base.FindGameObject();
        _targetCamera = FindObjectInGame<Camera>("Camera");
        _downTran = FindObjectInGame<Transform>("汉字@背包_剧情_NOani_0/落点位置");
        _bagShowTran = FindObjectInGame<Transform>("背包展示位置");
        _bagAnima = FindObjectInGame<Animator>("汉字@背包_剧情_NOani_0");
        Transform flowerParTran = FindObjectInGame<Transform>("新汉字-华佗关卡-曼陀罗树/曼陀罗花");
        for (int i = 0; i < flowerParTran.childCount; i++)
        {
            _flowerTranList.Add(flowerParTran.GetChild(i));
        }
    }

    protected override void InitGameData()
    {
        base.InitGameData();
        _itemEffect = _itemEffectTrans[0];
        LoadBag();
    }

    private async void LoadBag()
    {
        // If the controller fails to load, the bag keeps the controller it already had; the
        // Destroyed check stops a torn-down block from touching the Animator.
        IRes<RuntimeAnimatorController> res = await AppCore.Res.LoadAsync<RuntimeAnimatorController>("historystory.seg/animator/背包.controller", Token);
        if (Destroyed) return;
        if (res != null)
        {
            AnimatorOverrideController bagOverride = new AnimatorOverrideController(res.Result);
            _bagAnima.runtimeAnimatorController = bagOverride;
        }
    }

    protected override void InitItems(List<string> words)
    {
        // Lays the four answer slots out along x at -510, -225, 55 and 340 before the base class
        // fills in the words, so at least four Items are needed.
        Items[0].transform.parent.localPosition = new Vector3(-510, 0, 0);
        Items[1].transform.parent.localPosition = new Vector3(-225, 0, 0);
        Items[2].transform.parent.localPosition = new Vector3(55, 0, 0);
        Items[3].transform.parent.localPosition = new Vector3(340, 0, 0);
        base.InitItems(words);
    }

    protected override void PlayRightSound()
    {
        base.PlayRightSound();
        PlayItemEffectRightSound();
        _bagAnima.SetTrigger("Open");
        _itemEffect.gameObject.SetActive(false);
        PlayOpenBagSound();
    }

    protected override void OnAnswerRight(HsGameItemBaseWidget item)
    {
        item.SpecialHide();
        _currentRoundCount++;
        PlayItemEffectFlySound();
        // Kept in a field because the flower's path callback removes this entry from the list once
        // the flower lands.
        _index = Random.Range(0, _flowerTranList.Count);
        Transform flower = _flowerTranList[_index];

        _moveEnd = OnSetPos(flower.position, _targetCamera);
        _moveEnd.y += 20;
        _itemEffect.position = item.transform.position;
        _itemEffect.gameObject.SetActive(true);
        _itemEffect.DOMove(_moveEnd, 1f).SetLink(_itemEffect.gameObject).OnComplete(() =>
        {
            AddTimeOut(() =>
            {
                _bagAnima.SetTrigger("Put");
                PlayPutBagSound();
            }, 1.3f);
            //计算贝塞尔曲线
            GetPath(flower.position, _downTran.position);
            // Timing from the moment the effect arrives: the path runs from 0.5 s to 1.7 s, the
            // shrink to the drop point's scale runs from 1 s to 1.7 s, and Put fires at 1.3 s,
            // while the flower is still falling.
            flower.DOScale(_downTran.lossyScale, 0.7f).SetDelay(1f).SetLink(flower.gameObject);
            //花朵开始沿贝塞尔曲线运动
            flower.DOPath(_paths, 1.2f, PathType.CatmullRom, PathMode.Full3D, 10).SetDelay(0.5f).SetLink(flower.gameObject).OnStart(()=>
            {
                flower.gameObject.SetLayer(0);
            }).OnComplete(() =>
            {
                // Zero scale hides the flower, and parenting it to the bag makes it follow the
                // bag's later move to the display spot.
                flower.localScale = Vector3.zero;
                flower.SetParent(_bagAnima.transform);
                _flowerTranList.RemoveAt(_index);

                // Only the last round waits 1.6 s and then moves, rotates and scales the bag to
                // the display spot over 1 s before shaking it; earlier rounds call the base
                // handler at once.
                if (_currentRoundCount==RoundCount)
                {
                    AddTimeOut(() =>
                    {
                        _bagAnima.transform.DOScale(_bagShowTran.lossyScale, 1f).SetLink(_bagAnima.gameObject);
                        _bagAnima.transform.DORotate(_bagShowTran.eulerAngles, 1f).SetLink(_bagAnima.gameObject);
                        _bagAnima.transform.DOMove(_bagShowTran.position, 1f).SetLink(_bagAnima.gameObject).OnComplete(() =>
                        {
                            _bagAnima.SetTrigger("Shake");
                            base.OnAnswerRight(item);
                        });
                    }, 1.6f);
                }
                else
                {
                    base.OnAnswerRight(item);
                }
            });
        });
    }

    /// <summary>
    /// Example: start (0,0,0) and end (4,0,0) put the middle point at (3,0,0) before it is raised 2
    /// along _downTran.up and pushed 1 along _downTran.forward; DOPath then runs a Catmull-Rom
    /// curve through all three points.
    /// </summary>
    private Vector3[] GetPath(Vector3 starPos,Vector3 endPos)
    {
        Vector3 bezierPoint = (endPos - starPos) * _scale + starPos;
        _paths[0] = starPos;
        _paths[1] = bezierPoint + _downTran.up * _offestY+_downTran.forward*_offestZ;
        _paths[2] = endPos;
        return _paths;
    }
}
}
