using TMPro;
using UnityEngine;
using UnityEngine.UI;
using XPI;

namespace Hotfix.ChineseCharacter.SpriteTrain
{
    /// <summary>
    /// Window for the word-table report. InitMediator attaches the report mediator to it, and
    /// InitFinder resolves every child control by path under this window's transform.
    /// </summary>
    public class UI_Wnd_WordTableReportView : WindowView
    {
        // 界面资源文件
        public const string AB = "spritetraincommon.seg/prefab/ui_wnd_wordtablereport.prefab";

        // 关闭按钮
        public Button Close_Button { get; private set; }

        public TMP_Text Accuracy_Text { get; private set; }

        public TMP_Text Advice_Text { get; private set; }

        public GameObject NoWrongObj { get; private set; }

        public GameObject WrongObj { get; private set; }

        public ScrollRect Scroll { get; private set; }

        public RectTransform Content { get; private set; }

        public GameObject WordObj { get; private set; }

        protected override void InitMediator()
        {
            // The mediator reads these properties in its own OnInitData and OnShowed, so
            // InitFinder must have filled them by then.
            var mediator = new UI_Wnd_WordTableReportMediator(this);
            PureMVCUtil.InitViewMediator(this, mediator);
        }

        protected override void InitFinder()
        {
            var tf = FindObject("关闭键", transform);
            Close_Button = tf.GetComponent<Button>();

            tf = FindObject("圆/Text", transform);
            Accuracy_Text = tf.GetComponent<TMP_Text>();

            tf = FindObject("练习建议/Content", transform);
            Advice_Text = tf.GetComponent<TMP_Text>();

            NoWrongObj = FindObject("错误汉字/没有错别字", transform);

            WrongObj = FindObject("错误汉字/有错别字", transform);

            tf = FindObject("错误汉字/有错别字/Scroll", transform);
            Scroll = tf.GetComponent<ScrollRect>();

            tf = FindObject("错误汉字/有错别字/Scroll/Content", transform);
            Content = tf.GetComponent<RectTransform>();

            // Template slot for one wrong word. The mediator uses it as the first slot and clones
            // it under Content when more are needed.
            WordObj = FindObject("错误汉字/有错别字/Scroll/Content/字", transform);
        }
    }
}
