/*
 * Fills a lesson title bar. Show writes the lesson number and type label from the lesson table,
 * then LoadIcon fetches the type icon asynchronously and applies it only if the widget is still
 * alive.
 */
using Cysharp.Threading.Tasks;
using Hotfix.ChineseCharacter.Table;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static XPI.Res;

namespace Hotfix.ChineseCharacter
{
    public class LessonInfoTitleWidget: BaseWidget
    {
        private TMP_Text _courseIndexText;

        private TMP_Text _typeText;  

        private Image _typeImage;

        public const string AB = "_com/prefab/lessoninfotitle.prefab";

        /// <summary>
        /// Expects the table to have an entry for checkpoint; the text uses checkpoint, while
        /// LoadIcon chooses the icon by the config's ID.
        /// </summary>
        public void Show(int checkpoint)
        {
            LessonConfig lessonInfo = AppCore.Facade.GetProxy<TableDataProxy>("TableDataProxy").GetLesson(checkpoint);

            _courseIndexText.text = $"第{checkpoint}课";
            _typeText.text = $"{lessonInfo.LessonType}类";

            LoadIcon(lessonInfo);
        }

        /// <summary>
        /// Lesson ID 1 uses the built-in icon path. Any higher ID first loads the extra catalog and
        /// then picks an icon named after LessonType, so lessons of the same type share an icon.
        /// </summary>
        private async void LoadIcon(LessonConfig lessonInfo)
        {
            var spritePath = "_com#storymap/ui/lessoninfo/身体.png";

            if (lessonInfo.ID > 1)
            {
                //资产热更
                //加载截图资源目录
                await AppCore.Facade.GetProxy<AssetUtilityProxy>("AssetUtilityProxy")
                             .LoadSegmentCatalog("storymapuiaddition")
                             .SuppressCancellationThrow();

                // SuppressCancellationThrow keeps a cancelled catalog load from throwing, and this
                // path is used either way.
                spritePath = $"storymapuiaddition.seg/ui/课程类别图标/{lessonInfo.LessonType}.png";
            }

            // The widget may be disposed while this await is pending, so it is checked before
            // _typeImage is touched.
            var sprite = await AppCore.Res.LoadAsync<Sprite>(spritePath, Token);

            //检查是否已经ui被关掉了
            if (IsDisposed)
            {
                return;
            }

            //设置开始图片
            if (sprite == null)
            {
                // A missing sprite hides the image instead of showing an empty one.
                _typeImage.color = Color.clear;
            }
            else
            {
                _typeImage.sprite = sprite.Result;
                // Sizes the image to the sprite's own pixel size.
                _typeImage.SetNativeSize();

                _typeImage.color = Color.white;
            }
        }

        protected LessonInfoTitleWidget(Transform transform) : base(transform)
        { }

        protected override void InitFinder()
        {
            _courseIndexText = BaseView.FindObject("LessonIndex", transform).GetComponent<TMP_Text>();
            _typeText = BaseView.FindObject("LessonType", transform).GetComponent<TMP_Text>();
            _typeImage = BaseView.FindObject("Icon", transform).GetComponent<Image>();
        }
    }
}
