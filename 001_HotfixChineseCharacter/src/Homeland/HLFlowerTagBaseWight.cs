/*
 * Shows a price bubble (flowerBar with its flowerCost text) over a homeland object and counts the
 * price down in steps while playing DOTween scale and shake effects on the bubble. InitFlowerBar
 * must come first: it stores the bar, text and price and records the bar's starting rotation and
 * scale, which the animations later return to. ResetReducePerFlower sets the step size from the
 * price, and each ReduceFlowerNum call then takes one step off the displayed number. The Show and
 * Hide methods switch the widget or just the bar, and each resets the text to the full price.
 * SetMainCamArea chooses which proxy supplies MainCamera.
 */
using System;
using App.Main;
using static Hotfix.AppCore;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Core.PathCore;
using DG.Tweening.Plugins.Options;
using DG.Tweening.Plugins;
using TMPro;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Video;
using Log = XPI.Log;
using Random = UnityEngine.Random;


namespace Hotfix.ChineseCharacter.Homeland
{

public class HLFlowerTagBaseWight : BaseWidget
{
    /// <summary>
    /// Full cost; the Show methods write it back into flowerCost, undoing any countdown.
    /// </summary>
    public string targetName;
    public Transform flowerBar;
    public TMP_Text flowerCost;
    public int price;
    /// <summary>
    /// Raised only through ReduceFlowerCallBack; ReduceFlowerNum itself never invokes it.
    /// </summary>
    public Action reduceCallBack;

    private float _oriScale = 1;
    /// <summary>
    /// Amount removed per ReduceFlowerNum call; stays 1 until ResetReducePerFlower computes a
    /// larger step.
    /// </summary>
    private int _perReduceNum = 1;

    private Vector3 _oriFlowerBarLocalEulerAngles;

    private string _camArea = "精灵之家";

    public Camera MainCamera
    {
        get
        {
            // Only the supermarket area string selects HlSuperMarketProxy; every other value,
            // including the default, falls through to the HlHouseProxy camera.
            if (_camArea == "")
            {
                return Facade.GetProxy<HlHouseProxy>("HlHouseProxy").mainCamera;
            }else if (_camArea == "超市")
            {
                return Facade.GetProxy<HlSuperMarketProxy>("HlSuperMarketProxy").mainCamera;
            }
            return Facade.GetProxy<HlHouseProxy>("HlHouseProxy").mainCamera;
        }
    }

    public void SetMainCamArea(string camArea)
    {
        _camArea =camArea;
    }

    /// <summary>
    /// 初始化气泡信息（记录信息与初始位置）
    /// </summary>
    /// <param name="bar"></param>
    /// <param name="tmpText"></param>
    /// <param name="cost"></param>
    public void InitFlowerBar(Transform bar, TMP_Text tmpText, int cost)
    {
        flowerBar = bar;
        flowerCost = tmpText;
        price =  cost;
        flowerCost.text = price.ToString();
        SetFlowerBarOriTrans(flowerBar.localEulerAngles, flowerBar.localScale.x);
    }

    public void SetFlowerBarOriTrans(Vector3 angle, float scale)
    {
        _oriFlowerBarLocalEulerAngles = angle;
        _oriScale = scale;
    }

    /// <summary>
    /// 重新设置花费减免数值
    /// </summary>
    /// <param name="flyNum"></param>
    public void ResetReducePerFlower(int flyNum)
    {
        // A missing price is only logged; the step calculation below still runs.
        if (price <= 0)
        {
            Log.Info("====ResetReducePerFlower:==先去设置价格信息====", Color.magenta);
        }

        // When flyNum >= price the step is left unchanged, so a price of 3 over 5 flights keeps
        // removing 1 per flight.
        if (flyNum < price)
        {
            int _perCount = price / flyNum;
            // Rounds the division up so the flights use up the whole price: price 10 over flyNum 3
            // gives 10/3 = 3, remainder 1, so 4 per flight.
            _perReduceNum = price % flyNum > 0 ? _perCount + 1 : _perCount;
        }
    }

    /// <summary>
    /// 减少花费
    /// </summary>
    /// <param name="time"></param>
    public void ReduceFlowerNum(float time)
    {
        ReduceFlowerBarScale(time);
        if (price<= 0)
        {
            Log.Info("==ReduceFlowerNum:====先去设置价格信息====", Color.magenta);
        }
       
        // Counts down from the displayed text, not from price, so successive calls carry on: with
        // text 10 and step 4 the text becomes 6, 2, then 0.
        int restPrice = price;
        try
        {
            // If the text cannot be parsed, restPrice keeps the full price and the step is taken
            // from that.
            restPrice = int.Parse(flowerCost.text);
        }
        catch (FormatException)
        {
            Log.Error("=======bar:无法将字符串转换为整数=========");
        }

        // Once the text reaches 0, further calls change nothing.
        if (restPrice> 0)
        {
            restPrice -= _perReduceNum;
            if (restPrice < 0)
            {
                restPrice = 0;
            }
            flowerCost.text = restPrice.ToString();
        }
    }

    public void ReduceFlowerCallBack()
    {
        reduceCallBack?.Invoke();
    }

    /// <summary>
    /// 气泡缩放动画
    /// </summary>
    /// <param name="time"></param>
    public void ReduceFlowerBarScale(float time = 0.15f)
    {
        // The sequence is built once and kept (SetAutoKill(false)); time and _oriScale are read
        // only at that first build, so later calls replay the first timing and size.
        if (_scaleBarT == null)
        {
            _scaleBarT = DOTween.Sequence().Append(flowerBar.DOScale(1.2f*_oriScale, time))
                        .Append(flowerBar.DOScale(_oriScale, time)).SetLink(flowerBar.gameObject).SetAutoKill(false);
                
        }
        // Rewinds to the start and plays again, so rapid calls restart the pulse.
        _scaleBarT.Pause().Goto(0, true);
    }


    private Tween _scaleBarT;


    public void StopFlowerBarScale()
    {
        if (_scaleBarT != null)
        {
            // Rewinds without playing, so the bar is left at the sequence's starting scale.
            _scaleBarT.Pause().Goto(0, false);
        }
    }

    //花猫魔术不需要骨骼气泡动画
    public void ShowFlowerBarWithoutScale()
    {
        gameObject.SetActive(true);
        flowerCost.text = price.ToString();
    }
    public void HideFlowerBar()
    {
        gameObject.SetActive(false);
    }

    public void ShowFlowerBar(float scale=1.55f)
    {
        if (flowerBar == null)
        {
            return;
        }
        gameObject.SetActive(true);
        flowerCost.text = price.ToString();
        // Kills running tweens on the bar without completing them, so a half-finished hide or
        // pulse does not fight the new scale-up.
        flowerBar.DOKill(false);
        flowerBar.DOScale(scale,0.2f).SetLink(flowerBar.gameObject);
        // Becomes the base size for the pulse only if ReduceFlowerBarScale has not built its
        // sequence yet.
        _oriScale = scale;
    }

    public void HideFlowerBarWithScale( float hideTime = 0)
    {
        if (flowerBar == null)
        {
            return;
        }
        flowerBar.DOKill(false);
        // The widget's GameObject stays active; only the bar shrinks, by default to zero
        // instantly.
        flowerBar.DOScale(0, hideTime).SetLink(flowerBar.gameObject);
    }


    /// <summary>
    /// Switches only the bar's GameObject, not the widget; enabling also resets the text to the
    /// full price.
    /// </summary>
    public void IsEnableFlowerBar(bool isEnable)
    {
        if (flowerBar == null)
        {
            return;
        }
        if (isEnable)
        {
            flowerCost.text = price.ToString();
        }
        flowerBar.gameObject.SetActive(isEnable);
    }

    public void ShakeFlowerBar()
    {
        if (flowerBar!=null)
        {
            // Completing earlier tweens and restoring the recorded rotation keeps repeated shakes
            // from adding up their tilt.
            flowerBar.DOKill(true);
            flowerBar.localEulerAngles = _oriFlowerBarLocalEulerAngles;
            // Rotates +15, -30, +30, -15 degrees about the bar's forward axis over 0.24 s in
            // total; the offsets sum to zero, so the bar ends where it started.
            DOTween.Sequence()
                .Append(flowerBar.DOBlendableLocalRotateBy(flowerBar.forward * 15, 0.04f).SetLink(flowerBar.gameObject).SetEase(Ease.Linear))
                .Append(flowerBar.DOBlendableLocalRotateBy(flowerBar.forward * -30, 0.08f).SetLink(flowerBar.gameObject).SetEase(Ease.Linear))
                .Append(flowerBar.DOBlendableLocalRotateBy(flowerBar.forward * 30, 0.08f).SetLink(flowerBar.gameObject).SetEase(Ease.Linear))
                .Append(flowerBar.DOBlendableLocalRotateBy(flowerBar.forward * -15, 0.04f).SetLink(flowerBar.gameObject).SetEase(Ease.Linear))
                .SetLink(flowerBar.gameObject)
                .SetTarget(flowerBar);
        }
    }

    public void SetGreyColor()
    {
        // A fresh property block replaces any earlier per-renderer overrides, so these two methods
        // switch the tint back and forth; a MeshRenderer on this transform is required.
        MaterialPropertyBlock materialPropertyBlock = new MaterialPropertyBlock();
        materialPropertyBlock.SetColor("_Color", new Color(0.6f, 0.6f, 0.6f, 1));
        transform.GetComponent<MeshRenderer>().SetPropertyBlock(materialPropertyBlock);
    }

    public void SetNormalColor()
    {
        MaterialPropertyBlock materialPropertyBlock = new MaterialPropertyBlock();
        materialPropertyBlock.SetColor("_Color", Color.white);
        transform.GetComponent<MeshRenderer>().SetPropertyBlock(materialPropertyBlock);
    }
    
    protected HLFlowerTagBaseWight(Transform transform)
        : base(transform)
    {
    }

    protected override void InitFinder()
    {
        base.InitFinder();
    }
}
}
