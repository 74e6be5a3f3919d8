/*
 * Runs a folding round on a UI frame in which each correct cloth flies into a chest.
 * FindGameObject gathers the chest's Animator, a show point, a template cloth and the chest's slot
 * children. OnAnswerRight clones the template, tweens it in from the answered item and plays its
 * "Fold" trigger and a sound. After 0.8 s, it arcs the clone along a path from GetPath into the
 * slot for the current round. Once the last round ends, the chest moves to its show point and
 * closes before the base OnAnswerRight runs. The chest opens when the items are first initialized.
 */
using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Hotfix.ChineseCharacter.Misc;
using UnityEngine;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.History
{

public class HsXiShi0104Block : HsGameBaseBlock
{
    public const string NAME = "HsXiShi0104Block";

    private GameObject _itemPre;
    
    /// <summary>
    /// The fraction of the way from start to end at which GetPath puts its raised middle point.
    /// </summary>
    private readonly float _rate = 0.8f;
    
    /// <summary>
    /// How high above that point the middle of the path is lifted.
    /// </summary>
    private readonly float _offestY = 150f;

    private Animator _caseAnim;
    
    private Transform _caseShowPoint;

    private Animator _clothAnim;

    private List<Transform> _foldClothList = new List<Transform>();
    
    private Vector3 _clothOrigPos;

    private Transform _flyingCloth;

    private Transform _flyingClothClone;
    
    private Transform _foldClothPatren;

    protected override void InitData()
    {
        base.InitData();
        _proxy.isLoadStayItemEffect = false;
        // Sets this block's UI frame, the frame in which FindObjectInUI looks up objects.
        _uiProfile = UIs.FrmXiShi0104;
    }
    
    protected override void FindGameObject()
    {
        base.FindGameObject();
        _caseAnim = this.FindObjectInUI<Animator>("宝箱");
        _caseShowPoint = this.FindObjectInUI<Transform>("箱子展示点");
        _flyingCloth = this.FindObjectInUI<Transform>("衣服");
        _clothAnim = _flyingCloth.GetComponent<Animator>();
        _foldClothPatren = this.FindObjectInUI<Transform>("宝箱/衣服");
        // The slots are collected here, before any clone is parented under the same object, so the
        // list holds only the original children.
        for (int i = 0; i < _foldClothPatren.childCount; i++)
        {
            _foldClothList.Add(_foldClothPatren.GetChild(i));
        }
    }

    protected override async UniTask Load()
    {
        IRes<GameObject> res = await AppCore.Res.LoadAsync<GameObject>("hscharacterxishi.seg/prefab/item/叠衣服.prefab", Token);
        if (Destroyed)
            return;
        if (res != null && res.Result != null)
        {
            _itemPre = res.Result;
        }
        await base.Load().SuppressCancellationThrow();
    }

    protected override void AddItemWidget(int index, Transform tran)
    {
        Items[index] = AddWidget<HsXiShi0104ItemWidget>(tran);
        if (_itemPre != null)
        {
            GameObject go = UnityEngine.Object.Instantiate(_itemPre, tran);
            Transform item = go.transform.Find($"衣服{index}");
            if (item != null)
            {
                item.gameObject.SetActive(true);
            }
            ((HsXiShi0104ItemWidget)Items[index]).SetItem(go.transform);
            ((HsXiShi0104ItemWidget)Items[index]).ID = index;
        }
    }

    protected override void InitGameData()
    {
        base.InitGameData();
        _clothOrigPos = _flyingCloth.position;
    }

    protected override void OnFirstInitItem()
    {
        base.OnFirstInitItem();
        // The chest plays its open trigger once, when the items are first set up.
        _caseAnim.SetTrigger("Open");
    }

    protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
    {
        HsXiShi0104ItemWidget item = (HsXiShi0104ItemWidget)itemBase;
        // A new clone each round keeps the clothes from earlier rounds in the chest, and
        // _clothAnim is switched to the clone's own Animator.
        _flyingClothClone = UnityEngine.Object.Instantiate(_flyingCloth, _flyingCloth.parent);
        _clothAnim = _flyingClothClone.GetComponent<Animator>();
        _flyingClothClone.Find("衣服" + item.ID).gameObject.SetActive(true);
        _flyingClothClone.gameObject.SetActive(true);
        // These From tweens start the clone at scale 230, at the item's rotation and 50 units
        // above the item, and animate it to the template's own pose.
        _flyingClothClone.DOScale(230,0.5f).From().SetLink(_flyingClothClone.gameObject);
        item.Cloth.gameObject.SetActive(false);
        _flyingClothClone.DORotate(item.Cloth.eulerAngles,0.5f).From().SetLink(_flyingClothClone.gameObject);
        _flyingClothClone.DOMove(item.Cloth.position + Vector3.up * 50 ,0.5f).From().SetLink(_flyingClothClone.gameObject).OnComplete(() =>
        {
            Audio.Sound.PlayAsync("hscharacterxishi.seg/audio/sound/xs0104001.ogg", Token);
           _clothAnim.SetTrigger("Fold");
            AddTimeOut(() =>
            {
                // The current round picks the slot before the count is increased below.
                Transform targetPoint = _foldClothList[_currentRoundCount];
                // Parenting the clone to the slot container means it travels with the chest when
                // the chest moves later.
                _flyingClothClone.SetParent(_foldClothPatren);
                _flyingClothClone.DOPath(GetPath(_flyingClothClone.position, targetPoint.position), 1f, PathType.Linear, PathMode.Full3D, 10)
                    .SetLink(_flyingClothClone.gameObject);
                _flyingClothClone.DOScale(targetPoint.localScale, 1f).SetLink(_flyingClothClone.gameObject);
                _flyingClothClone.DORotate(targetPoint.eulerAngles, 1f).SetLink(_flyingClothClone.gameObject).OnComplete(() =>
                {
                    // As the last sibling, the newest cloth is drawn above the clothes already in
                    // the chest.
                    _flyingClothClone.SetAsLastSibling();
                    _currentRoundCount++;
                    // Only the final round moves the chest, waits 0.5 s and closes it before the
                    // base continues, while earlier rounds pass control to the base at once.
                    if (_currentRoundCount >= RoundCount)
                    {
                        _caseAnim.transform.DOMove(_caseShowPoint.position, 1f).SetLink(_caseAnim.gameObject).OnComplete(() =>
                        {
                            AddTimeOut(() =>
                            {
                                _caseAnim.SetTrigger("Close");
                                base.OnAnswerRight(item);
                            }, 0.5f);
                        });
                    }
                    else
                    {
                        base.OnAnswerRight(item);
                    }
                        
                });
            },0.8f);
        });
    }
    

    /// <summary>
    /// Builds a three-point path with a raised middle point. For start (0,0,0) and end (100,0,0),
    /// the middle is at (80,0,0) lifted to (80,150,0).
    /// </summary>
    private Vector3[] GetPath(Vector3 starPos, Vector3 endPos)
    {
        Vector3[] path = new Vector3[3];
        Vector3 center = (endPos - starPos) * _rate + starPos ;
        path[0] = starPos;
        path[1] = center + (Vector3.up * _offestY);
        path[2] = endPos;
        return path;
    }
}

public class HsXiShi0104ItemWidget : HsGameItemBaseWidget
{
    public Transform Cloth { get; private set; }
    
    public int ID { get; set; }
    
    protected HsXiShi0104ItemWidget(Transform transform) : base(transform)
    {

    }
        
    public void SetItem(Transform item)
    {
        Cloth = item;
        // Uses the same fixed local pose and 322 scale as the 0103 widget.
        item.localPosition = new Vector3(0f, 36.7f, -20.56f);
        item.localEulerAngles = new Vector3(-270f, 180f, 0f);
        item.localScale = Vector3.one * 322;
        _shakeTran = item;
    }

    public override void ShowItem()
    {
        // Shows the cloth again, since OnAnswerRight hides it, before the base class displays the
        // item.
        Cloth.gameObject.SetActive(true);
        base.ShowItem();
    }
}
}
