/*
 * Builds a crossbow-cart formation, one cart per correct answer. A prefab is loaded before the
 * base load, and each item widget gets a prefab instance plus a matching scene cart. On a correct
 * answer, that scene cart appears where the item's UI cart was on screen. It then flies into the
 * slot for the current round, lands with an effect, and shows that round's slot cart. Slot carts
 * and marker effects are indexed by _currentRoundCount in child order, and the next marker is lit
 * as the round advances.
 */
namespace Hotfix.ChineseCharacter.History
{

using Cysharp.Threading.Tasks;
using DG.Tweening;

public class HsWeiQing0402Block : HsGameBaseBlock
{
    /// <summary>
    /// Carts first fly to 1 unit above their slot, then drop onto it in 0.2s.
    /// </summary>
    private UnityEngine.Vector3 _posOffset = new(0, 1, 0);

    public const string NAME = "HsWeiQing0402Block";

    private UnityEngine.Camera _targetCamera;

    private UnityEngine.GameObject _carEffect;

    private UnityEngine.Transform[] _cars;

    private UnityEngine.GameObject[] _carPosEffects;

    private UnityEngine.GameObject _itemPre;

    private float _distance;

    private UnityEngine.Vector3 _pos;

    protected override void InitData()
    {
        base.InitData();
        // Keeps the base from loading its persistent item effect.
        _proxy.isLoadStayItemEffect = false;
    }

    protected override async Cysharp.Threading.Tasks.UniTask Load()
    {
        var temp = await AppCore.Res.LoadAsync<UnityEngine.GameObject>("hscharacterweiqing.seg/prefab/item/弩车.prefab", Token);
        if (Destroyed)
        {
            return;
        }
        if (temp != null && temp.Result != null)
            _itemPre = temp.Result;

        // Runs after the prefab load, so AddItemWidget only instantiates a UI cart when _itemPre
        // was set.
        await base.Load().SuppressCancellationThrow();
    }

    protected override void AddItemWidget(int index, UnityEngine.Transform tran)
    {
        Items[index] = this.AddWidget<HsWeiQing0402ItemWidget>(tran);

        if (_itemPre != null)
        {
            var gameObject = UnityEngine.GameObject.Instantiate(_itemPre, tran);
            // Scene carts are named 1-based: index 0 finds 弩车1. The scene cart becomes Car3dTran
            // and the prefab instance becomes CarUITran.
            var showItemTran = this.FindObjectInGame<UnityEngine.Transform>($"弩车{index + 1}");
            (Items[index] as HsWeiQing0402ItemWidget).SetItem(showItemTran, gameObject.transform);
        }
    }

    protected override void FindGameObject()
    {
        base.FindGameObject();
        _targetCamera = this.FindObjectInGame<UnityEngine.Camera>("Camera");
        _carEffect = FindObjectInGame("石头落地特效");

        var tempTran = this.FindObjectInGame<UnityEngine.Transform>("车阵");
        // Child order defines the slot order; index i is filled in round i.
        _cars = new UnityEngine.Transform[tempTran.childCount];
        for (var i = 0; i < tempTran.childCount; i++)
        {
            _cars[i] = tempTran.GetChild(i);
        }

        tempTran = this.FindObjectInGame<UnityEngine.Transform>("光圈");
        _carPosEffects = new UnityEngine.GameObject[tempTran.childCount];
        for (var i = 0; i < tempTran.childCount; i++)
        {
            _carPosEffects[i] = tempTran.GetChild(i).gameObject;
        }
    }

    protected override void InitGameData()
    {
        base.InitGameData();
        // Only the first slot's marker is lit at start.
        _carPosEffects[0].SetActive(true);
    }

    protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
    {
        itemBase.SpecialHide();
        var item = itemBase as HsWeiQing0402ItemWidget;
        // Depth of the 3D cart in front of the target camera, measured along its forward axis and
        // beyond the near clip plane.
        _distance = UnityEngine.Vector3.Dot(item.Car3dTran.position - _targetCamera.transform.position, _targetCamera.transform.forward) - _targetCamera.nearClipPlane;
        _pos = AppCore.UI.UICamera.WorldToScreenPoint(item.CarUITran.position);
        item.CarUITran.gameObject.SetActive(false);
        // Puts the 3D cart under the UI cart's screen point, on the target camera's ray at that
        // depth, so it seems to step out of the UI.
        item.Car3dTran.position = _targetCamera.ScreenPointToRay(_pos).GetPoint(_distance);
        item.Car3dTran.gameObject.SetActive(true);
        Audio.Sound.PlayAsync("hscharacterweiqing.seg/audio/sound/wq0402001.ogg", Token);
        item.Car3dTran.DOMove(_cars[_currentRoundCount].position + _posOffset, 1).SetLink(item.Car3dTran.gameObject);
        item.Car3dTran.DORotate(_cars[_currentRoundCount].eulerAngles, 1).SetLink(item.Car3dTran.gameObject);
        // DOScale sets localScale toward the slot's world scale over the same 1s as the move and
        // rotation.
        item.Car3dTran.DOScale(_cars[_currentRoundCount].lossyScale, 1).OnComplete(() =>
        {
            _carEffect.transform.position = _cars[_currentRoundCount].position;
            // The 0.2s drop reads _currentRoundCount before the 1s timeout below increments it, so
            // it still targets this round's slot.
            item.Car3dTran.DOMove(_cars[_currentRoundCount].position, 0.2f).OnComplete(() =>
            {
                App.Main.EffectManager.PlayHolders(_carEffect.name, _carEffect);
                _cars[_currentRoundCount].gameObject.SetActive(true);
                _carPosEffects[_currentRoundCount].SetActive(false);
                item.Car3dTran.gameObject.SetActive(false);
            }).SetLink(item.Car3dTran.gameObject);
            //开始行动
            AddTimeOut(() =>
            {
                // Skips the next marker on the last round. With RoundCount 3, round index 2 gives
                // 2 + 1 == 3, so none is lit.
                if (_currentRoundCount + 1 != RoundCount)
                {
                    _carPosEffects[_currentRoundCount + 1].SetActive(true);
                }
                _currentRoundCount++;
                base.OnAnswerRight(item);
            }, 1);
        }).SetLink(item.Car3dTran.gameObject);
    }
}
}
