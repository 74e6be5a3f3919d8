/*
 * Runs a smelting round in which each correct answer sends a fire effect to the furnace, shrinks
 * the iron block and fills the mould with molten metal. InitGameData sets the block to its start
 * scale and the liquid to its start height. OnFirstInitItem then splits those ranges into
 * per-round steps. OnAnswerRight updates the target values at once, and the FlyEffect coroutine
 * plays the effects, calling base.OnAnswerRight at the end.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using ILRuntime.Redstone;
using System.Collections;


namespace Hotfix.ChineseCharacter.History
{

  /// <summary>
  /// 盘古0302 铁
  /// </summary>
  public class HsPanGu0302Block : HsGameBaseBlock
  {

    /// <summary>
    /// 资源名称
    /// </summary>
    public const string NAME = "HsPanGu0302Block";

    /// <summary>
    /// 游戏物体只查找一次
    /// 主相机
    /// </summary>
    Camera _sceneCamera;

    /// <summary>
    /// 铁点
    /// </summary>
    Transform _iron;
    /// <summary>
    /// 熔化的铁点
    /// </summary>
    Transform _ironWater;
    /// <summary>
    /// 水
    /// </summary>
    Transform _water;

    GameObject _fireNormalEffect;
    GameObject _fireFullEffect;
    GameObject _waterEfftct;




    float _currentIronScale = 1;
    float _currentIeonWaterScale;
    float _deltaWater;

    /// <summary>
    /// 铁块的范围
    /// </summary>
    Vector2 _irenScaleRange = new Vector2(1.3f, .4f);
    /// <summary>
    /// 倒水第一次的时候
    /// </summary>
    bool _isPourFitstTime = true;

    /// <summary>
    /// 水的起点和终点
    /// </summary>
    Vector2 _waterStartToEnd = new Vector2(-0.0255f, 0.0045f);

    /// <summary>
    /// 初始化所有数据
    /// </summary>
    protected override void InitData()
    {
      base.InitData();
      _itemEffectPath = GetMagicCircleItemEffectPath(MagicCircleType.火魔法阵);
      _itemEffectNum = 1;
    }

    /// <summary>
    /// 初始化玩法数据
    /// </summary>
    protected override void InitGameData()
    {
      base.InitGameData();

      _currentIronScale = _irenScaleRange.x;
      // The block starts at 1.3, the upper end of the range.
      _iron.localScale = Vector3.one * _currentIronScale;

      _water.localPosition = new Vector3(_water.localPosition.x, _waterStartToEnd.x, _water.localPosition.z);

      // The fire target is computed once from the block's position, and every fly effect heads
      // there.
      _firePos = OnSetPos(_iron.position, _sceneCamera);
    }

    /// <summary>
    /// 第一次初始化进入3d卡片预设体的时候
    /// </summary>
    protected override void OnFirstInitItem()
    {
      base.OnFirstInitItem();
      _changeDelta = 1.0f / (RoundCount * 1.0f);

      // The block shrinks over RoundCount - 1 equal steps. With RoundCount 4 that is (1.3 - 0.4) /
      // 3 = 0.3, giving 1.3 → 1.0 → 0.7 → 0.4, and then 0 on the last round.
      _ironChangeDelta = (_irenScaleRange.x - _irenScaleRange.y) / (RoundCount - 1) * 1.0f;

      // The first pour only grows the liquid in place, so RoundCount - 1 raises cover the range.
      // With RoundCount 4 each raise is 0.03 / 3 = 0.01, going from -0.0255 to 0.0045.
      _deltaWater = (_waterStartToEnd.y - _waterStartToEnd.x) / (RoundCount - 1) * 1f;
    }

    /// <summary>
    /// 放火
    /// </summary>
    float _changeDelta;
    float _ironChangeDelta;
    Vector3 _firePos;

    /// <summary>
    /// 正确的时候触发
    /// </summary>
    protected override void OnAnswerRight(HsGameItemBaseWidget item)
    {
      item.SpecialHide();
      //添加特效
      PlayMagicCircleItemEffectSound(MagicCircleType.火魔法阵);
      //数值改变
      _currentRoundCount++;

      if (RoundCount == _currentRoundCount)
      {
        // On the last round the scale is forced to 0 instead of the 0.4 floor, so the block
        // disappears.
        _currentIronScale = 0;
      }
      else
      {
        _currentIronScale -= _ironChangeDelta;
      }
      _currentIeonWaterScale += _changeDelta;

      // The outflow effect from the previous pour is hidden before this round plays it again.
      App.Main.EffectManager.HideHolders(_waterEfftct.name,_waterEfftct);

      AddCoroutine(FlyEffect(item));
    }

    /// <summary>
    /// 放火协程
    /// </summary>
    private IEnumerator FlyEffect(HsGameItemBaseWidget item)
    {
      // Only effect 0 is used, matching _itemEffectNum = 1. Turning it off and on restarts it at
      // the item's position.
      _itemEffectTrans[0].position = item.transform.position;
      _itemEffectTrans[0].gameObject.SetActive(false);
      _itemEffectTrans[0].gameObject.SetActive(true);
      // The 1 s move matches the 1 s wait that follows.
      _itemEffectTrans[0].DOMove(_firePos, 1).SetLink(_itemEffectTrans[0].gameObject);

      yield return Coro.Wait(1);

      //播放点燃声音
      Audio.Sound.PlayAsync("historystory.seg/audio/sound/hdty07002.ogg", Token);
      //添加烧火特效
      App.Main.EffectManager.PlayHolders(_fireFullEffect.name, _fireFullEffect);
      //缩小铁块和铁水
      _iron.DOScale(_currentIronScale, 1.5f).SetLink(_iron.gameObject);
      // The molten piece grows to full size as the block shrinks, then shrinks to 0 over 2 s while
      // the metal flows out.
      _ironWater.DOScale(1, 1.5f).SetLink(_ironWater.gameObject);
      //等待特效播放完毕
      yield return Coro.Wait(1.5f);
      //关闭火焰
      App.Main.EffectManager.StopHolders(_fireFullEffect.name, _fireFullEffect);
      //播放铁水流出声音
      Audio.Sound.PlayAsync("historystory.seg/audio/sound/hdty07003.ogg", Token);
      //铁水流出特效
      App.Main.EffectManager.PlayHolders(_waterEfftct.name, _waterEfftct);
      //修改铁块大小
      _ironWater.DOScale(0, 2).SetLink(_ironWater.gameObject);

      yield return Coro.Wait(.1f);
      // On the first pour the liquid is revealed by scaling up from zero, and on later pours it is
      // raised by _deltaWater.
      if (_isPourFitstTime)
      {
        _water.gameObject.SetActive(true);
        _water.DOScale(0, 1).From().SetLink(_water.gameObject);
        _isPourFitstTime = false;
      }
      else
      {
        _water.DOBlendableLocalMoveBy(Vector3.up * _deltaWater, 1f).SetLink(_water.gameObject);
      }
      yield return Coro.Wait(2);
      // The base handling runs after 1 + 1.5 + 0.1 + 2 = 4.6 s of waits.
      base.OnAnswerRight(item);

    }

    /// <summary>
    /// 查找游戏物体
    /// </summary>
    protected override void FindGameObject()
    {
      base.FindGameObject();
      _sceneCamera = FindObjectInGame<Camera>("Camera");
      _iron = FindObjectInGame<Transform>("新汉字-熔炉/铁块");
      _ironWater = FindObjectInGame<Transform>("新汉字-熔炉/新汉字-铁块融化");
      _water = FindObjectInGame<Transform>("新汉字-模具/金属溶液");
      _fireNormalEffect = FindObjectInGame("新汉字-熔炉/八卦炉待机火焰");
      _fireFullEffect = FindObjectInGame("新汉字-熔炉/八卦炉火焰");
      _waterEfftct = FindObjectInGame("新汉字-熔炉/铁水流出");
    }
  }
}
