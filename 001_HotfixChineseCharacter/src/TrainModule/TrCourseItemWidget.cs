/*
 * Sets up a course entry in the training list and routes its clicks. Init picks the item state
 * from the proxy's VIP flag and the download checks, then has the base class show the matching
 * indicators, the title and an icon keyed by course index and game type. Only three game types
 * react to a normal click, with a shrink tween that then enters training. A title lookup maps
 * fixed course names to voice clip paths.
 */
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Hotfix.ChineseCharacter.R.Main.TrainModule;
using UnityEngine;

namespace Hotfix.ChineseCharacter.TrainModule
{
    public class TrCourseItemWidget : TrItemBaseWidget
    {
        private int _courseIndex;
        private StoryCheckpointProgressType _gameType;
        private string _title;

        protected TrCourseItemWidget(Transform transform) : base(transform)
        {
        }

        /// <summary>
        /// The base click handler reads the state chosen here. A non-VIP user always gets
        /// ItemState.未解锁. A VIP user gets Normal only when this item's data reports downloaded and
        /// the proxy's shared base-asset flag is set; otherwise the item gets ItemState.待下载.
        /// </summary>
        public void Init(int courseIndex, StoryCheckpointProgressType type, string name)
        {
            _courseIndex = courseIndex;
            _gameType = type;
            _title = name;

            if (_moduleProxy.isVip)
            {
                if (_downloadData.IsDownload() && _moduleProxy.IsDownloadBaseAsset)
                {
                    _state = ItemState.Normal;
                }
                else
                {
                    _state = ItemState.待下载;
                    DownloadPartInit();
                }
            }
            else
            {
                _state = ItemState.未解锁;
            }

            SetState();
            SetName(_title);
            // The icon key is the index followed by the enum name. For example, index 2 with 听音辨字
            // gives "2听音辨字", and LoadIconPic loads the first item icon path that contains it.
            LoadIconPic(string.Format("{0}{1}", courseIndex, type));
        }

        protected override void ClickItemOnNormal()
        {
            // For any other game type, a Normal click does nothing at all: no tween plays and no
            // training is entered.
            if (_gameType != StoryCheckpointProgressType.听音辨字 &&
                _gameType != StoryCheckpointProgressType.看字辨音 &&
                _gameType != StoryCheckpointProgressType.听音组词)
                return;
            base.ClickItemOnNormal();
            // SetLink ties the tween to this GameObject, so the tween is killed if the object is
            // destroyed. EnterTraining then never fires.
            transform.DOScale(0.9f, 0.2f).SetEase(_clickCurve).SetLink(gameObject).OnComplete(EnterTraining);
        }

        protected override void EnterTraining()
        {
            // This stops a second tap from entering again while an entry is already under way,
            // because the base sets isEnter before anything else.
            if (_moduleProxy.isEnter)
                return;
            base.EnterTraining();
        }

        /// <summary>
        /// A title outside the eight listed cases returns null. PlayTitle treats a null path as
        /// having no voice and invokes its callback at once.
        /// </summary>
        public string GeCourseTitleVociePath(string title)
        {
            switch (title)
            {
                case "找精灵":
                    return "trainmodule.seg/audio/voice/vfx01026.ogg";
                case "装扮小马":
                    return "trainmodule.seg/audio/voice/vfx01029.ogg";
                case "打恶龙":
                    return "trainmodule.seg/audio/voice/vfx01024.ogg";
                case "救小鸟":
                    return "trainmodule.seg/audio/voice/vfx01025.ogg";
                case "锁蛟龙":
                    return "trainmodule.seg/audio/voice/vfx01027.ogg";
                case "搭房子":
                    return "trainmodule.seg/audio/voice/vfx01028.ogg";
                case "赛马":
                    return "trainmodule.seg/audio/voice/vfx01030.ogg";
                case "开宝箱":
                    return "trainmodule.seg/audio/voice/vfx01031.ogg";
                default:
                    return null;
            }
        }
    }
}
