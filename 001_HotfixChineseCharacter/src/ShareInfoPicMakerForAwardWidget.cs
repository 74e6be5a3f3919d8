/*
 * Fills an award certificate scene with the current award data so the base class can render it to
 * a PNG. InitInfo reads AwardInfo from AwardEncouragementProxy and picks one of two layouts by
 * info.type. It then sets the child's name, the info text and the signature date, adjusting
 * positions for the chosen layout. InitFinder caches the layout roots and the signature date text
 * that InitInfo writes to.
 */
using System;
using System.Text.RegularExpressions;
using App.Main;
using TMPro;
using UnityEngine;

namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// 奖状分享界面
    /// </summary>
    public class ShareInfoPicMakerForAwardWidget : ShareInfoPicMakerBaseWidget
    {
        /// <summary>
        /// Asset path of the prefab holding this widget.
        /// </summary>
        public const string AB = "shareinformation.seg/prefab/shareinfopicmakerforaward.prefab";

#pragma warning disable CS8618 // 在退出构造函数时，不可为 null 的字段必须包含非 null 值。请考虑添加 "required" 修饰符或声明为可为 null。

        public GameObject Type0 { get; private set; }
        public GameObject Type1 { get; private set; }
        public GameObject Signature { get; private set; }
        public GameObject DateText { get; private set; }
        public TextMeshPro DateText_TextMeshProUGUI { get; private set; }
#pragma warning restore CS8618 // 在退出构造函数时，不可为 null 的字段必须包含非 null 值。请考虑添加 "required" 修饰符或声明为可为 null。



        /// <summary>
        /// 初始化信息
        /// </summary>
        public bool InitInfo()
        {
            // Returns false without touching the scene when the proxy or its AwardInfo is missing,
            // so a caller can skip the capture.
            AwardEncouragementProxy agp = AppCore.Facade.GetProxy<AwardEncouragementProxy>(AwardEncouragementProxy.NAME);
            if (agp == null)
            {
                XPI.Log.Error("找不到奖状proxy");
                return false;
            }
            if (agp.AwardInfo == null)
            {
                return false;
            }
            AwardInfo info = agp.AwardInfo;
            Transform layout;
            // Type 0 uses the Type0 layout and every other value uses the Type1 layout. Only the
            // chosen layout is active, and the name and info children are looked up under it.
            if (0 == info.type) //名字偏右的奖状
            {
                Type0.SetActive(true);
                Type1.SetActive(false);
                layout = Type0.transform;
            }
            else //名字偏左的奖状
            {
                Type1.SetActive(true);
                Type0.SetActive(false);
                layout = Type1.transform;
            }
            if (false == info.babyName.IsNullOrEmpty())
            {
                // The length comes from the real name even when the displayed text is replaced
                // below, so the offset always follows the real name.
                int nameLength = info.babyName.Length;
                GameObject nameText = layout.Find("nameText").gameObject;
                string nowName = info.babyName;
                // When NickNameStatus is set, the fixed placeholder text is shown instead of the
                // name.
                if (AppCore.Facade.GetProxy<StorageBabyInfoProxy>(StorageBabyInfoProxy.NAME).NickNameStatus)
                    nowName = "宝宝";
                nameText.GetComponent<TextMeshPro>().text = nowName;
                RectTransform rt = layout.Find("nameTextInfo").GetComponent<RectTransform>();
                Vector2 pos = rt.anchoredPosition;
                // Names of up to four characters shift left by 0.3 per missing character: a
                // two-character name on type 0 gives -0.228 - 2 * 0.3 = -0.828. Longer names use
                // one fixed position per layout.
                if (nameLength <= 4)
                {
                    if (0 == info.type)
                    {
                        pos.x = -0.228f - (4 - nameLength) * 0.3f; ;
                    }
                    else
                    {
                        pos.x = 0.02f - (4 - nameLength) * 0.3f;
                    }
                }
                else if (nameLength > 4)
                {
                    if (0 == info.type)
                    {
                        pos.x = 0.07200001f;
                    }
                    else
                    {
                        pos.x = 0.32000002f;
                    }
                }
                rt.anchoredPosition = pos;
                nameText.SetActive(true);
                rt.gameObject.SetActive(true);
            }
            if (!info.info.IsNullOrEmpty())
            {
                // Any size tag with an integer value, such as <size=40>, is rewritten to
                // <size=2.5>, so every sized run in the info text uses the same fixed size.
                string pattern = @"<size=\d+>";
                string replace = "<size=2.5>";
                layout.Find("InfoText").GetComponent<TextMeshPro>().text = Regex.Replace(info.info, pattern, replace);
            }

            // An empty date hides the whole signature block. Otherwise the date is written and the
            // block is moved to the layout's height.
            if (info.date.IsNullOrEmpty())
                Signature.SetActive(false);
            else
            {
                DateText_TextMeshProUGUI.text = info.date;
                Transform tr = Signature.transform;
                Vector3 pos = tr.localPosition;
                if (0 == info.type)
                {
                    pos.y = -1.57f;
                }
                else
                {
                    pos.y = -1.37f;
                }
                tr.localPosition = pos;
            }
            return true;
        }
        protected ShareInfoPicMakerForAwardWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Type0 = BaseView.FindObject("Type0", transform);
            Type1 = BaseView.FindObject("Type1", transform);
            Signature = BaseView.FindObject("Signature", transform);
            // DateText is found as a child of Signature, so hiding Signature also hides the date.
            DateText = BaseView.FindObject("Signature/DateText", transform);
            DateText_TextMeshProUGUI = DateText.GetComponent<TextMeshPro>();
        }
    }
}
