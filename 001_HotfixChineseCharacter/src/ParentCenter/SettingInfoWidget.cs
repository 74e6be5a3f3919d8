/*
 * Shows a tooltip that explains one settings item. Show fills in the text for the given
 * SetItemType, activates the widget and places the tip beside the item; a click on the mask hides
 * it and clears the text. The tip's world position, captured once in Initialize, fixes its x and
 * z, and each call takes only the item's y.
 */
using System;
using System.Runtime.CompilerServices;
using ArabicSupport;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using DateTime = System.DateTime;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

namespace Hotfix.ChineseCharacter.ParentCenter
{

public class SettingInfoWidget : BaseWidget
{
    /// <summary>
    /// World position of the tip at initialisation; only its x and z are reused by Show.
    /// </summary>
    private Vector3 _origin;

    #region Override

    protected override void Initialize()
    {
        base.Initialize();
        _origin = Tip_Transform.position;
        Mask_Button.onClick.AddListener(OnClickMask);
    }

    protected override void OnDispose()
    {
        base.OnDispose();
        // Removes the mask listener added in Initialize.
        Mask_Button.onClick.RemoveAllListeners();
    }

    protected override void InitFinder()
    {
        base.InitFinder();
        MaskObj             = BaseView.FindObject("Mask",                transform);
        Mask_Button         = MaskObj.GetComponent<Button>();
        Tip_Obj             = BaseView.FindObject("tips",                transform);
        Tip_Transform       = Tip_Obj.GetComponent<Transform>();
        Info_Obj            = BaseView.FindObject("tips/info",           transform);
        Info_Text           = Info_Obj.GetComponent<TextMeshProUGUI>();
    }

    #endregion

    #region Finder

    public GameObject MaskObj { get; private set; }
    public Button Mask_Button { get; private set; }
    public GameObject Tip_Obj { get; private set; }
    public Transform Tip_Transform { get; private set; }
    public GameObject Info_Obj { get; private set; }
    public TextMeshProUGUI Info_Text { get; private set; }

    protected SettingInfoWidget(Transform trans) : base(trans)
    {
    }

    #endregion

    #region Method

    private void OnClickMask()
    {
        // Hides the whole widget, mask included, and clears the text so a stale tip never
        // reappears.
        gameObject.SetActive(false);
        Info_Text.text = "";
    }

    public void Show(SetItemType type, Vector3 pos)
    {
        // Text is set before activation so the tip never shows earlier content.
        SetText(type);
        gameObject.SetActive(true);
        // The height comes from the item and the horizontal and depth positions from the origin,
        // then the tip shifts by (-150, 85) in local space. For example, an item at y = 400 puts
        // the tip at the origin's x and y = 400, then 150 units left and 85 up.
        Tip_Transform.position = new Vector3(_origin.x, pos.y, _origin.z);
        Tip_Transform.localPosition += new Vector3(-150, 85, 0);
    }

    #endregion

    #region Private Method

    /// <summary>
    /// A type with no matching case leaves content empty, so the tip shows blank.
    /// </summary>
    private void SetText(SetItemType type)
    {
        var content = "";
        switch (type)
        {
            case SetItemType.跳字设置:
                content = "可点击孩子已经认识的字，快速跳过，定位到不会的字开始学习。";
                break;
            case SetItemType.学习速度:
                content = "可选择每天学习的课程数，达到设置上限后当日不能再学习新课程。";
                break;
            case SetItemType.使用时长:
                content = "为保护孩子的眼睛，达到设置的使用时长会暂停学习";
                break;
            case SetItemType.学习跳过:
                content = "若选择不能跳过，则学习流程不会出现跳过按钮，无法跳过。";
                break;
            case SetItemType.学习环节:
                content = "若关闭某个学习环节，则学习流程中不会再出现该环节。";
                break;
            case SetItemType.跟读评测:
                content = "设置跟读环节，小朋友发音测评的严格程度。";
                break;
            case SetItemType.背景音乐:
                content = "控制APP内音乐的关闭和开启，可单独关闭某些环节。";
                break;
            case SetItemType.流量保护:
                content = "可设置使用流量时是否需要家长验证，若开启需要，家长验证成功后才能下载资源。";
                break;
            case SetItemType.汉字动画:
                content = "可选择开启或关闭汉字动画，关闭后入口图标会隐藏。";
                break;
            case SetItemType.夜间休息:
                content = "设置夜间休息时间后，孩子在该时间范围内无法进行学习，请给孩子设置合理的休息时间。";
                break;
            case SetItemType.课外拓展:
                content = "您可以选择开启或者关闭课外拓展模块。";
                break;
            case SetItemType.写字设置:
                content = "1.箭头跟写：跟随箭头，规范书写，适合3-4岁小朋友;\n2.自由写：让宝宝自己书写临摹，适合5-6岁小朋友。";
                break;
            case SetItemType.家长验证:
                content = "设置家长验证方式。";
                break;
            case SetItemType.精灵岛:
                content = "您设定的使用时长，将导致精灵岛在所设置时间后暂时无法使用。";
                break;
            case SetItemType.护眼模式:
                content = "降低设备屏幕蓝光辐射，有助于减轻视疲劳。";
                break;
        }

        Info_Text.text = content;
    }

    #endregion
}
}
