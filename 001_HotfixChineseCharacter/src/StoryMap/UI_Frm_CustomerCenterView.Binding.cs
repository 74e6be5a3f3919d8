/*
 * Binds the customer-center view. The constructor looks up each control by a fixed path under the
 * root GameObject and keeps it in a public field, and two child panels are bound through their own
 * Bind methods. Transform.Find returns null for a missing path, so renaming or moving a node in
 * the prefab makes construction throw at the matching GetComponent call. SelfHelpWidget uses
 * ScrollView_ScrollRect and ASContent_RectTransform to size and toggle its item strip.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Hotfix.ChineseCharacter.StoryMap
{
    public partial class UI_Frm_CustomerCenterView
    {
        /// <summary>
        /// Root object, its transform and its RectTransform, each set once in the constructor.
        /// </summary>
        public GameObject GObject { get; private set; }
        public Transform Transform { get; private set; }
        public RectTransform RectTransform { get; private set; }
            public Button BackButton_Button;
            public Image BK_HeaderPanel_Image;
            public TextMeshProUGUI TooltilLabel_TextMeshProUGUI;
            public Button RefreshButton_Button;
            public Text BabybusID_Text;
            /// <summary>
            /// Outline, Outline_1 and Outline_2 sit on the BabybusID, PhoneNumber and Logout nodes,
            /// in that order.
            /// </summary>
            public Outline Outline;
            public Text PhoneNumber_Text;
            public Outline Outline_1;
            public Image BK_UID_Image;
            public Image BK_Number_Image;
            public Image BK_Clear_Image;
            public Button Copy_Button;
            public Button Logout_Button;
            public Outline Outline_2;
            public ScrollRect ScrollView_ScrollRect;
            public RectTransform Viewport_RectTransform;
            public RectTransform ASContent_RectTransform;
            public Button Button_Button;
            public Image Image_Image;
            public TextMeshProUGUI TextMeshPro_Text_TextMeshProUGUI;
            public Text NetworkMessage_Text;
            public UI_WndSubscribeView WndSubscribeItem;
            public UI_WndQAView WndQaItem;
            public Button BackCanvas_Button;
        public UI_Frm_CustomerCenterView(GameObject gameObject)
        {
                GObject = gameObject;
                Transform = gameObject.transform;
                RectTransform = gameObject.GetComponent<RectTransform>();
                // The first two lookups go through BK_Header at the root and the next two through
                // BK_HeaderPanel/BK_Header, so both paths must exist in the prefab.
                BackButton_Button = gameObject.transform.Find("BK_Header/BackButton").GetComponent<Button>();
                BK_HeaderPanel_Image = gameObject.transform.Find("BK_Header/BK_HeaderPanel").GetComponent<Image>();
                TooltilLabel_TextMeshProUGUI = gameObject.transform.Find("BK_HeaderPanel/BK_Header/TooltilLabel").GetComponent<TextMeshProUGUI>();
                RefreshButton_Button = gameObject.transform.Find("BK_HeaderPanel/BK_Header/RefreshButton").GetComponent<Button>();
                BabybusID_Text = gameObject.transform.Find("BK_Content/BabybusID").GetComponent<Text>();
                Outline = gameObject.transform.Find("BK_Content/BabybusID").GetComponent<Outline>();
                PhoneNumber_Text = gameObject.transform.Find("BK_Content/PhoneNumber").GetComponent<Text>();
                Outline_1 = gameObject.transform.Find("BK_Content/PhoneNumber").GetComponent<Outline>();
                BK_UID_Image = gameObject.transform.Find("BK_Content/BK_UID").GetComponent<Image>();
                BK_Number_Image = gameObject.transform.Find("BK_Content/BK_Number").GetComponent<Image>();
                BK_Clear_Image = gameObject.transform.Find("BK_Content/BK_Clear").GetComponent<Image>();
                Copy_Button = gameObject.transform.Find("BK_Content/BK_Clear/Copy").GetComponent<Button>();
                Logout_Button = gameObject.transform.Find("BK_Content/BK_Clear/Logout").GetComponent<Button>();
                Outline_2 = gameObject.transform.Find("BK_Content/BK_Clear/Logout").GetComponent<Outline>();
                ScrollView_ScrollRect = gameObject.transform.Find("BK_Content/ScrollView").GetComponent<ScrollRect>();
                Viewport_RectTransform = gameObject.transform.Find("BK_Content/ScrollView/Viewport").GetComponent<RectTransform>();
                // Content whose sizeDelta SelfHelpWidget sets to 300 per visible item when
                // horizontal scrolling is on, and to zero otherwise.
                ASContent_RectTransform = gameObject.transform.Find("BK_Content/ScrollView/Viewport/ASContent").GetComponent<RectTransform>();
                Button_Button = gameObject.transform.Find("BK_Content/Contact/Button").GetComponent<Button>();
                Image_Image = gameObject.transform.Find("BK_Content/Contact/Image").GetComponent<Image>();
                // The node name contains a space, "TextMeshPro Text", and must match exactly.
                TextMeshPro_Text_TextMeshProUGUI = gameObject.transform.Find("BK_Content/Contact/EditConnect/TextMeshPro Text").GetComponent<TextMeshProUGUI>();
                NetworkMessage_Text = gameObject.transform.Find("NetworkMessage").GetComponent<Text>();
                // Nested panels are bound from their own root objects; the WndQaItem field is
                // bound from the node named WndQAItem.
                WndSubscribeItem = UI_WndSubscribeView.Bind(gameObject.transform.Find("WndSubscribeItem").gameObject);
                WndQaItem = UI_WndQAView.Bind(gameObject.transform.Find("WndQAItem").gameObject);
                BackCanvas_Button = gameObject.transform.Find("BackCanvas").GetComponent<Button>();
        }
        /// <summary>
        /// The finalizer calls Dispose, so any override of it also runs when the object is
        /// collected.
        /// </summary>
        ~UI_Frm_CustomerCenterView()
        {
            Dispose();
        }

        /// <summary>
        /// 销毁
        /// </summary>
        public virtual void Dispose()
        {
        }
    }
}
