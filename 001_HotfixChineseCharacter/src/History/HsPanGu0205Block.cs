/*
 * Runs a rotating-box round in which each correct answer flies the chosen item's card into the
 * next slot of a box. Load builds the box and keeps a card prefab, and AddItemWidget attaches a
 * copy of that prefab to each item widget. OnAnswerRight places the card and advances
 * _currentRoundCount only after the box has fixed it. After the last round the box opens and shows
 * the glowing block effect before the base handling runs.
 */
using UnityEngine;
using DG.Tweening;
using Cysharp.Threading.Tasks;

namespace Hotfix.ChineseCharacter.History
{
  public class HsPanGu0205Block : HsGameBaseBlock
  {
    /// <summary>
    /// 资源名称
    /// </summary>
    public const string NAME = "HsPanGu0205Block";

    /// <summary>
    /// 游戏物体只查找一次
    /// 主相机
    /// </summary>
    Camera _sceneCamera;

    /// <summary>
    /// 通用特效模型参数
    /// </summary>
    private readonly float _targetScale = 0.325f;
    /// <summary>
    /// 通关特效模型参数
    /// </summary>
    private readonly float _targetY = 0.596f;



    /// <summary>
    /// 旋转的盒子
    /// </summary>
    CircleBoxWidget _circleBox;
    /// <summary>
    /// 盒子的图标
    /// </summary>
    GameObject _itemCard;
    /// <summary>
    /// 通用物品
    /// </summary>
    GameObject _normalEffect;

    /// <summary>
    /// 初始化所有数据
    /// </summary>
    protected override void InitData()
    {
      base.InitData();
      _proxy.isLoadStayItemEffect = false;
    }

    /// <summary>
    /// 初始化玩法数据
    /// </summary>
    protected override void InitGameData()
    {
      base.InitGameData();
      var rect = _proxy.currentTipbutton.GetComponent<RectTransform>();
      // The button is moved up to its grandparent before the anchors are set, so the centred
      // anchors and the 158 offset are measured against that new parent.
      _proxy.currentTipbutton.SetParent(_proxy.currentTipbutton.parent.parent);
      rect.anchorMin = Vector2.one * 0.5f;
      rect.anchorMax = Vector2.one * 0.5f;
      rect.anchoredPosition3D = new Vector3(0f, 158, 0);
    }

    /// <summary>
    /// 加载资源
    /// </summary>
    protected override async UniTask Load()
    {
      var req1 = await AppCore.Res.LoadAsync<GameObject>(GetCircleBoxPath(), Token);
      // The await may finish after the block is destroyed, so the method stops here and never
      // instantiates under a dead view.
      if (Destroyed)
        return;
      if (req1 != null && req1.Result != null)
      {
        var obj = GameObject.Instantiate(req1.Result, _view.GamePrefab.transform);
        obj.transform.localScale = Vector3.one * 2f;
        obj.transform.localPosition = new Vector3(0f, 0.03f, 0.5395481f);
        obj.transform.localEulerAngles = Vector3.zero;
        _circleBox = AddWidget<CircleBoxWidget>(obj.transform);
        _circleBox.ShowSixCards();
      }

      // A failed load leaves _itemCard null, and AddItemWidget then adds widgets without a card.
      var req2 = await AppCore.Res.LoadAsync<GameObject>(GetCircleBoxItemPath(), Token);
      if (Destroyed)
        return;
      if (req2 != null && req2.Result != null)
      {
        _itemCard = req2.Result;
      }

      // SuppressCancellationThrow makes a cancelled base load end quietly instead of throwing out
      // of Load.
      await base.Load().SuppressCancellationThrow();
    }

    /// <summary>
    /// 添加卡片盒子
    /// </summary>
    protected override void AddItemWidget(int index, Transform tran)
    {
      // The slot is always filled, and a card is attached only when the prefab loaded.
      Items[index] = AddWidget<CircleBoxItemWidget>(tran);
      if (_itemCard != null)
      {
        var card = GameObject.Instantiate(_itemCard, tran);
        (Items[index] as CircleBoxItemWidget).SetCard(card.transform);
      }
    }

    /// <summary>
    /// 当回答正确时 重写 添加额外卡片和通用特效
    /// </summary>
    protected override void OnAnswerRight(HsGameItemBaseWidget item)
    {
      item.SpecialHide();
      // _currentRoundCount is still the pre-increment value here, so the first answer uses slot 0.
      Transform tran = _circleBox.cardSlots[_currentRoundCount];
      var pos = OnSetPos(tran.position + Vector3.up * .5f, _sceneCamera);
      var card = item as CircleBoxItemWidget;
      _circleBox.PlayCardFlySound();
      card.CardTran.DOMove(pos, 0.5f).SetLink(card.CardTran.gameObject);
      // The card grows to 300 times its size over the same 0.5 s as the move, and SetLink ends
      // both tweens if the card object is destroyed.
      card.CardTran.DOScale(Vector3.one * 300f, .5f).SetLink(card.CardTran.gameObject).OnComplete(() =>
      {
        card.CardTran.gameObject.SetActive(false);
        _circleBox.SetFixEffectPos(_currentRoundCount);

        _circleBox.FixCard(_currentRoundCount, card.UIText.text, () =>
        {
          // The count rises only after FixCard reports back. With RoundCount 3, the third answer
          // fixes slot 2, the count reaches 3, and the box opens.
          _currentRoundCount++;
          if (_currentRoundCount == RoundCount)
          {
            _circleBox.OpenBox();
            // On the last round the box is given 2.5 seconds to open before the effect shows.
            // base.OnAnswerRight is called once, when ShowThing finishes.
            AddTimeOut(() =>
            {
              App.Main.EffectManager.PlayHolders(_normalEffect.name, _normalEffect);
              _circleBox.ShowThing(_normalEffect.transform, 0.65f, 1.2f, () => base.OnAnswerRight(item));
            }, 2.5f);
            return;
          }
          base.OnAnswerRight(item);
        });
      });



    }

    /// <summary>
    /// 查找游戏物体
    /// </summary>
    protected override void FindGameObject()
    {
      base.FindGameObject();
      // OnAnswerRight uses both lookups, so this must run before the first answer.
      _sceneCamera = FindObjectInGame<Camera>("Camera");
      _normalEffect = FindObjectInGame("铁块发光完整");
    }

  }
}
