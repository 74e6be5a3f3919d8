/*
 * Runs a whittling round in which each correct answer flies the chosen knife item to a point in
 * the scene and plays a share of a wood-cutting animation. _currentStep carries across rounds and
 * drives the animator parameter up toward _maxNum, with a wood-chip effect after each cut. After
 * the final round the knife is hidden, a flow effect starts and the camera moves to its end point,
 * and only then does the base answer handling run.
 */
using DG.Tweening;
using UnityEngine;
using ILRuntime.Redstone;
using System.Collections;

namespace Hotfix.ChineseCharacter.History
{
  /// <summary>
  /// 盘古0303 木
  /// </summary>
  public class HsPanGu0303Block : HsGameBaseBlock
  {
    /// <summary>
    /// 资源名称
    /// </summary>
    public const string NAME = "HsPanGu0303Block";

    /// <summary>
    /// 游戏物体只查找一次
    /// 主相机
    /// </summary>
    Camera _sceneCamera;

    Transform _cameraEndPoint;

    /// <summary>
    /// 削木头动画总次数
    /// </summary>
    private readonly int _maxNum = 12;

    /// <summary>
    /// 当前步骤
    /// </summary>
    int _currentStep = 0;
    Animator _knifeAnima;
    GameObject _effect;
    Transform _effectParent;
    GameObject _knifeObj;
    Vector3 _knifePos;
    Vector3 _targetPos;
    Transform _knifeModel;
    FlowEffectControllerWidget _fluteFlow;



    /// <summary>
    /// 初始化所有数据
    /// </summary>
    protected override void InitData()
    {
      base.InitData();
      _itemEffectPath = GetCommonItemEffectPath();
      _itemEffectNum = 1;
    }

    /// <summary>
    /// 初始化玩法数据
    /// </summary>
    protected override void InitGameData()
    {
      base.InitGameData();
      _knifeObj.SetActive(false);

      // The flow widget sits on the animated knife object and is started only after the final
      // round.
      _fluteFlow = AddWidget<FlowEffectControllerWidget>(_knifeObj.transform);
      _fluteFlow.NewSequence(false, false);
      _fluteFlow.rotationAmountX = 2;
      _fluteFlow.rotationAmountY = 2;
      _fluteFlow.rotationAmountZ = 2;

      // The knife's start position is saved so CutWood can put the model back after sliding it
      // away.
      _knifePos = _knifeModel.position;
      _targetPos = OnSetPos(_knifeModel.position, _sceneCamera);

      // Not awaited. _effect stays null until the load finishes, and CutWood skips it while
      // null.
      LoadEffect();
    }

    /// <summary>
    /// 加载资源
    /// </summary>
    private async void LoadEffect()
    {
      var req1 = await AppCore.Res.LoadAsync<GameObject>("historystory.seg/effect/木头碎屑/木头碎屑.prefab", Token);
      if (!Destroyed)
      {
        // The effect is kept only when the load reports IsLoaded. It starts inactive so CutWood
        // can flash it per cut.
        if (req1 != null && req1.IsLoaded)
        {
          _effect = GameObject.Instantiate(req1.Result, _effectParent);
          _effect.SetActive(false);
        }
      }
    }



    /// <summary>
    /// 添加小刀
    /// </summary>
    protected override void AddItemWidget(int index, Transform tran)
    {
      // _knifeModel is assigned only here, yet InitGameData and CutWood both read it.
      _knifeModel = FindObjectInGame<Transform>("GameObject/削木头/新汉字-小刀 (3D点)");
      var widget = AddWidget<HsPanGu0303ItemWidget>(tran);
      Items[index] = widget;
      // Each item gets its own clone of the scene knife, and SetItem shows it and gives it the
      // widget's layer.
      var obj = Object.Instantiate(_knifeModel, widget.transform).transform;
      widget.SetItem(obj);
    }

    /// <summary>
    /// 当回答正确时 重写
    /// </summary>
    protected override void OnAnswerRight(HsGameItemBaseWidget item)
    {
      var currentItem = item as HsPanGu0303ItemWidget;
      currentItem.SpecialHide();
      var sword = currentItem.Sword;
      // The scale, rotation and move all run for 1 s, and CutWood starts when the move completes.
      sword.DOScale(Vector3.one * 870f, 1).SetLink(sword.gameObject);
      sword.DOLocalRotate(new Vector3(33.75f, -5.3f, 166f), 1).SetLink(sword.gameObject);
      sword.DOMove(_targetPos, 1).OnComplete(() =>
      {
        AddCoroutine(CutWood(currentItem));
      }).SetLink(sword.gameObject);
    }

    /// <summary>
    /// 削木头
    /// </summary>
    private IEnumerator CutWood(HsPanGu0303ItemWidget item)
    {
      item.Sword.gameObject.SetActive(false);
      _knifeObj.SetActive(true);

      //执行削木头动画和木头碎屑特效
      var stepsPerRound = _maxNum / RoundCount;

      // Each round plays _maxNum / RoundCount cuts with integer division. With RoundCount 3 that
      // is 4 cuts, so the step reaches 12, and with RoundCount 5 it is 2 cuts, ending at step 10.
      for (int i = 0; i < stepsPerRound; i++)
      {
        // The step is incremented before it is sent, so the animator first receives 1.
        _currentStep++;
        _knifeAnima.SetInteger("削木头", _currentStep);

        Audio.Sound.PlayAsync("historystory.seg/audio/sound/hdty04001.ogg", Token);

        yield return Coro.Wait(0.2f);
        // Each cut lasts 1.2 s, and the chips show 0.2 s in for 1 s. The null check covers an
        // effect that has not finished loading.
        if (_effect != null) _effect.SetActive(true);

        yield return Coro.Wait(1);
        if (_effect != null) _effect.SetActive(false);
      }
      _knifeObj.SetActive(false);
      var obj = _knifeModel.gameObject;
      obj.SetActive(true);
      // The model slides 5 units right over 3 s, then is hidden and returned to _knifePos for the
      // next round.
      _knifeModel.DOBlendableMoveBy(Vector3.right * 5, 3).OnComplete(() =>
      {
        obj.SetActive(false);
        _knifeModel.position = _knifePos;
      }).SetLink(obj);

      _currentRoundCount++;

      yield return Coro.Wait(.5f);

      // Using >= rather than == keeps the ending running if the count passes RoundCount.
      if (_currentRoundCount >= RoundCount)
      {
        _knifeObj.SetActive(false);
        _fluteFlow.StartFlow();
        // The camera move takes 1 s, and the 1.5 s wait lets it settle before the base handling.
        _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1).SetLink(_sceneCamera.gameObject);
        yield return Coro.Wait(1.5f);

      }
      base.OnAnswerRight(item);

    }



    /// <summary>
    /// 查找游戏物体
    /// </summary>
    protected override void FindGameObject()
    {
      base.FindGameObject();
      _sceneCamera = FindObjectInGame<Camera>("GameObject/Camera");
      _cameraEndPoint = FindObjectInGame<Transform>("GameObject/CameraEndPoint");
      _knifeAnima = FindObjectInGame<Animator>("GameObject/削木头/汉字@小刀_互动_削木头_01");
      _effectParent = FindObjectInGame("GameObject/削木头/汉字@小刀_互动_削木头_01/新汉字-盘古斧柄").transform;
      _knifeObj = FindObjectInGame("GameObject/削木头/汉字@小刀_互动_削木头_01/小刀");
    }
  }
}
