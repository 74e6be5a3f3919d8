/*
 * Handles a cloth round in the Xi Shi history game, animating each correct cloth from its UI item
 * to a slot in the 3D scene. Load fetches a shared cloth prefab, and AddItemWidget gives every
 * item widget its own copy with one cloth child enabled. On a right answer, OnAnswerRight clones a
 * scene cloth object and places it where the item appears on screen. It then flies the clone to a
 * show point, plays the "Shake" trigger and a sound, and moves it to the slot for the current
 * round. _currentRoundCount from the base class picks the slot, and _index picks the next camera
 * point, used after every fourth round. The base OnAnswerRight runs only at the end of this tween
 * chain.
 */
using System;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Hotfix.ChineseCharacter.Misc;
using UnityEngine;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.History
{

public class HsXiShi0103Block : HsGameBaseBlock
{
    public const string NAME = "HsXiShi0103Block";

    private GameObject _itemPre;

    private Transform _clothClone;

    private Animator _clothAnim;

    private int _index;

    /// <summary>
    /// Distance from the scene camera, in world units, used by GetWorldPosition to place the clone
    /// in front of the camera.
    /// </summary>
    private readonly float _deapth = 5;

    private GameObject _clothOriginal;

    private Transform _showPoint;

    private Camera _sceneCamera;

    private Transform[] _clothPointList;

    private Transform[] _cameraPointList;

    protected override void InitData()
    {
        base.InitData();
        // Turns off the base class's isLoadStayItemEffect option for this block.
        _proxy.isLoadStayItemEffect = false;
    }

    protected override async UniTask Load()
    {
        IRes<GameObject> res = await AppCore.Res.LoadAsync<GameObject>("hscharacterxishi.seg/prefab/item/叠衣服.prefab", Token);
        // If the block was destroyed during the await, it returns before storing the prefab or
        // running the base load.
        if (Destroyed)
            return;
        // A failed load leaves _itemPre null, so AddItemWidget still creates widgets but gives
        // them no cloth.
        if (res != null && res.Result != null)
        {
            _itemPre = res.Result;
        }
        // SuppressCancellationThrow makes a cancelled base load finish quietly instead of
        // throwing.
        await base.Load().SuppressCancellationThrow();
    }

    protected override void AddItemWidget(int index, Transform tran)
    {
        Items[index] = AddWidget<HsXiShi0103ItemWidget>(tran);
        if (_itemPre != null)
        {
            GameObject go = UnityEngine.Object.Instantiate(_itemPre, tran);
            // Only the child whose name ends in this index is switched on: index 2 enables the
            // child with suffix 2, and the other children keep the prefab's state.
            Transform item = go.transform.Find($"衣服{index}");
            if (item != null)
            {
                item.gameObject.SetActive(true);
            }
            ((HsXiShi0103ItemWidget)Items[index]).SetItem(go.transform);
            ((HsXiShi0103ItemWidget)Items[index]).ID = index;
        }
    }

    protected override void FindGameObject()
    {
        base.FindGameObject();
        _clothOriginal = FindObjectInGame("汉字@衣服_互动_抖衣服");
        _showPoint = FindObjectInGame<Transform>("Camera/sp");
        _sceneCamera = FindObjectInGame<Camera>("Camera");
        Transform pointList = FindObjectInGame<Transform>("衣服列表");
        // Slots follow the child order of the list object, and slot i receives the cloth answered
        // in round i.
        _clothPointList = new Transform[pointList.childCount];
        for (int i = 0; i < pointList.childCount; i++)
        {
            _clothPointList[i] = pointList.GetChild(i);
        }
        // The scene camera has exactly three stops, and _index advances through them.
        _cameraPointList = new Transform[3];
        _cameraPointList[0] = FindObjectInGame<Transform>("相机点/0 (1)");
        _cameraPointList[1] = FindObjectInGame<Transform>("相机点/0 (2)");
        _cameraPointList[2] = FindObjectInGame<Transform>("相机点/0 (3)");
    }

    protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
    {
        HsXiShi0103ItemWidget item = (HsXiShi0103ItemWidget)itemBase;
        item.SpecialHide();
        // The slot is read before _currentRoundCount is incremented at the end of the tween chain.
        Transform targetPoint = _clothPointList[_currentRoundCount];
        _clothClone = UnityEngine.Object.Instantiate(_clothOriginal, targetPoint).transform;
        _clothAnim = _clothClone.GetComponent<Animator>();
        // The clone starts at the scene point matching the item's screen position, so it looks as
        // if it leaves the UI.
        _clothClone.position = GetWorldPosition(item.Cloth.position);
        item.Cloth.gameObject.SetActive(false);
        // The clone's cloth children are offset by two from the item ID, so ID 0 enables child 2.
        _clothClone.GetChild(item.ID + 2).gameObject.SetActive(true);
        // With From, the clone grows from a scale of 0.5 up to its own scale.
        _clothClone.DOScale(0.5f, 0.5f).From().SetLink(_clothClone.gameObject);
        _clothClone.DORotate(_showPoint.eulerAngles, 0.5f).SetLink(_clothClone.gameObject);
        _clothClone.DOMove(_showPoint.position, 0.5f).SetLink(_clothClone.gameObject).OnComplete(() =>
        {
            _clothAnim.SetTrigger("Shake");
            Audio.Sound.PlayAsync("hscharacterxishi.seg/audio/sound/xs0103001.ogg", Token);
            // Waits one second after the shake before moving the clone to its slot.
            AddTimeOut(() =>
            {
                _clothClone.DORotate(targetPoint.eulerAngles, 1).SetLink(_clothClone.gameObject);
                _clothClone.DOMove(targetPoint.position, 0.5f).SetLink(_clothClone.gameObject).OnComplete(() =>
                {
                    _currentRoundCount++;
                    // After every fourth completed round (counts 4 and 8), the camera moves to the
                    // next stop after a 0.5 s delay before the game continues.
                    if (_currentRoundCount % 4 == 0)
                    {
                        _sceneCamera.transform.DOMove(_cameraPointList[_index].position, 1).SetLink(_sceneCamera.gameObject).SetDelay(0.5f).OnComplete(() =>
                        {
                            _index++;
                            // Passing control to the base only after the camera move means the
                            // next round cannot start while the camera is travelling.
                            base.OnAnswerRight(item);
                        });
                    }
                    else
                    {
                        base.OnAnswerRight(item);
                    }
                });
            }, 1);
        });
    }
    
    /// <summary>
    /// Converts a UI world position to a 3D scene position through the screen. ScreenToWorldPoint
    /// reads z as the distance from the camera, so with a forward vector of (0,0,1) the z becomes 5
    /// and the point lands 5 units in front of the camera.
    /// </summary>
    private Vector3 GetWorldPosition(Vector3 uiPos)
    {
        Vector3 point = AppCore.UI.UICamera.WorldToScreenPoint(uiPos);
        point.z = 0;
        point += _sceneCamera.transform.forward * _deapth;
        return _sceneCamera.ScreenToWorldPoint(point);
    }
}

public class HsXiShi0103ItemWidget : HsGameItemBaseWidget
{
    public Transform Cloth { get; private set; }
    
    public int ID { get; set; }
    
    protected HsXiShi0103ItemWidget(Transform transform) : base(transform)
    {

    }
        
    public void SetItem(Transform item)
    {
        Cloth = item;
        // This fixed local pose and the 322 scale fit the prefab inside the item's UI transform.
        item.localPosition = new Vector3(0f, 36.7f, -20.56f);
        item.localEulerAngles = new Vector3(-270f, 180f, 0f);
        item.localScale = Vector3.one * 322;
        // Gives the cloth to the base class's _shakeTran field.
        _shakeTran = item;
    }

    public override void ShowItem()
    {
        // Re-enables the cloth that OnAnswerRight hid before the base class shows the item.
        Cloth.gameObject.SetActive(true);
        base.ShowItem();
    }
}
}
