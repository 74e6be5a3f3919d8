/*
 * Runs an archery round: each correct answer flies a 3D arrow from the answered item's screen
 * position into the bow, then a timed shot removes the next sun. Steps are scheduled with
 * AddTimeOut relative to the call, and _shootIndex, shared across answers, picks which child of
 * the sun parent is hit and how far that parent turns. The base answer handling runs only at the
 * end of Shoot.
 */
using System.Collections.Generic;
using App.Main;
using static Hotfix.AppCore;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{

public class HsHouYi0304Block : HsGameBaseBlock
{
    public const string NAME = "HsHouYi0304Block";

    private readonly float _delay = 0.5f;

    private GameObject _itemPre;
    private GameObject _sunEffect;
    private Camera _sceneCamera;
    private Transform _bow;
    private Vector3 _bowOriRot;
    private Animator _bowAnim;
    private Transform _movingArrow;
    private Transform _shootArrow;
    private Transform _sunParent;
    private GameObject _shootEffect;
    private int _shootIndex;
    private List<Transform> _shootTargetList;
    protected override void InitData()
    {
        base.InitData();
        _proxy.isLoadStayItemEffect = false;
    }

    protected override async UniTask Load()
    {
        // If the load fails or has no result, _itemPre stays null and AddItemWidget creates
        // widgets without an arrow; if the block is already destroyed, base.Load is skipped.
        var itemRes = await AppCore.Res.LoadAsync<GameObject>("hscharacterhouyi.seg/prefab/item/箭.prefab",Token);
        if (!Destroyed)
        {
            if (itemRes != null && itemRes.Result != null)
            {
                _itemPre = itemRes.Result;
            }
            await base.Load().SuppressCancellationThrow();
        }
    }

    protected override void InitGameData()
    {
        base.InitGameData();
        // Recorded so Shoot can turn the bow back when isBack is set.
        _bowOriRot = _bow.eulerAngles;
    }
    
    protected override void AddItemWidget(int index, Transform tran)
    {
        Items[index] = AddWidget<HsHouYi0304ItemWidget>(tran);
        if (_itemPre != null)
        {
            var arrow = Object.Instantiate(_itemPre, tran);
            ((HsHouYi0304ItemWidget)Items[index]).SetItem(arrow.transform);
        }
    }

    protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
    {
        HsHouYi0304ItemWidget item = (HsHouYi0304ItemWidget)itemBase;
        item.SpecialHide();
        // The arrow's UI position is mapped to screen space, then back into the scene camera's
        // world, using the camera's z plus 10 as the depth.
        Vector3 pos = AppCore.UI.UICamera.WorldToScreenPoint(item.Arrow.position);
        pos.z = _sceneCamera.transform.position.z + 10;

        Vector3 vector3 = _sceneCamera.ScreenToWorldPoint(pos);

        item.Arrow.gameObject.SetActive(false);
        _movingArrow.gameObject.SetActive(true);
        // From() makes all three tweens start at the UI arrow's pose and 7.5 times scale, and end
        // at the moving arrow's own placed pose over 1 s.
        _movingArrow.DOScale(1 * 7.5f, 1).From().SetLink(_movingArrow.gameObject);
        _movingArrow.DOMove(vector3, 1).From().SetLink(_movingArrow.gameObject);
        _movingArrow.DORotateQuaternion(item.Arrow.rotation, 1).From().SetLink(_movingArrow.gameObject).OnComplete(
            () =>
            {
                _movingArrow.gameObject.SetActive(false);
                _shootArrow.gameObject.SetActive(true);
                AddTimeOut(() => { Shoot(item,false); }, 0.2f);
            }
        );
    }

    private void Shoot(HsHouYi0304ItemWidget item,bool isBack)
    {
        Audio.Sound.PlayAsync("hscharacterhouyi.seg/audio/sound/hy0304001.ogg",Token);
        _bowAnim.SetTrigger("Ready");
        // Relative to the start of Shoot: the shot effect starts at 0.5 s, and at 0.8 s it stops
        // and the shot arrow is hidden; the sun hit also begins at 0.5 s.
        AddTimeOut( () =>
        {
            EffectManager.PlayHolders(_shootEffect.name, _shootEffect);
        }, _delay);
        AddTimeOut( () =>
        {
            _shootArrow.gameObject.SetActive(false);
            EffectManager.HideHolders(_shootEffect.name, _shootEffect);
        }, _delay + 0.3f);
        AddTimeOut( () =>
        {
            var sun = _sunEffect.transform;
            // The vanish effect is reparented onto the current target's first child, so each
            // target needs at least one child.
            sun.parent = _shootTargetList[_shootIndex].GetChild(0);
            sun.localPosition = Vector3.zero;
            sun.localRotation = Quaternion.identity;
            EffectManager.PlayHolders(_sunEffect.name,_sunEffect);
            _shootTargetList[_shootIndex].DOScale(0, 0.6f).SetDelay(0.5f).SetLink(_shootTargetList[_shootIndex].gameObject).OnComplete(() =>
            {
                // Starts after the 0.5 s delay plus the 0.6 s shrink; the angle is -51.4 degrees
                // about z times _shootIndex as read when the rotation starts, e.g. 2 gives -102.8.
                _sunParent.DOLocalRotate(Vector3.forward * -51.4f * _shootIndex, 0.6f)
                    .SetDelay(0.2f)
                    .SetLink(_sunParent.gameObject);
            });
        }, 0.5f);
        AddTimeOut(() =>
        {
            float delay = 0;
            if (isBack)
            {
                _bow.DORotate(_bowOriRot, 0.3f).SetLink(_bow.gameObject);
                delay = 0.3f;
            }
            AddTimeOut(() =>
            {
                _bowAnim.SetTrigger("Shoot");
                // Advanced at about 1.5 s, so the next Shoot targets the next child of the sun
                // parent, in child order.
                _shootIndex++;
                base.OnAnswerRight(item);
            },delay);
        }, 1.5f);
    }

    protected override void FindGameObject()
    {
        base.FindGameObject();
        _sceneCamera = FindObjectInGame<Camera>("Camera");
        _sunEffect = FindObjectInGame("太阳消失");
        _bow = FindObjectInGame<Transform>("弓");
        _bowAnim = FindObjectInGame<Animator>("弓/弓箭");
        _movingArrow = FindObjectInGame<Transform>("移动箭");
        _shootArrow = FindObjectInGame<Transform>("弓/弓箭/新汉字-箭");
        _sunParent = FindObjectInGame<Transform>("太阳");
        _shootEffect = FindObjectInGame("弓/弓箭/射箭特效");
        _shootTargetList = new List<Transform>();
        int childCount = _sunParent.childCount;
        for (int i = 0; i < childCount; i++)
        {
            _shootTargetList.Add(_sunParent.GetChild(i));
        }
    }
}
}
