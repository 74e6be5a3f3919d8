/*
 * Binds one word cell of the course table prefab at the AB path. InitFinder runs through the base
 * widget, takes the root Button and the TextMeshProUGUI on the child named Text, and exposes them
 * as read-only properties for the owning tile to fill and wire.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.ConnectingCourses
{
    public class CWordItemWidget : BaseWidget
    {
        public const string AB = "connectingcourses.seg/prefab/table/cworditem.prefab";

        public Button Self_Button { get; private set; }

        public GameObject Text { get; private set; }

        public TextMeshProUGUI Text_TextMeshProUGUI { get; private set; }

        public CWordItemWidget( Transform transform ) : base( transform )
        {
        }

        protected CWordItemWidget( Transform transform , object parent ) : base( transform , parent )
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Self_Button = transform.GetComponent<Button>();
            Text = BaseView.FindObject("Text", transform);
            Text_TextMeshProUGUI = Text.GetComponent<TextMeshProUGUI>();
        }
    }
}
