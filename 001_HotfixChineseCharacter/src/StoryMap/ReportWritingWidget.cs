/*
 * Shows a child's saved handwriting images for a lesson's words in a report panel, or a
 * placeholder part when there are none. Init looks in persistent storage for one PNG per word,
 * named from the selected baby's ID (or "guest") and the word, and fills image slots, cloning the
 * first slot's parent when more are needed. SetContent then chooses which parts and whether the
 * whole panel are visible, so Init must run first for _hasWord to be current. The parent button
 * sends a verification notification that carries a lesson-report command name.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.StoryMap {
    public class ReportWritingWidget : BaseWidget {
        public GameObject WritingPart { get; private set; }
        public GameObject NoWritingPart { get; private set; }
        public GameObject NoneWordPart { get; private set; }
        public GameObject NoOpenPart { get; private set; }

        /// <summary>
        /// Starts with the single slot in the prefab; Init adds slots and reuses them on later
        /// calls.
        /// </summary>
        private List<RawImage> _wordImages;
        private bool _hasWord;

        private string _dictionaryName;
        private string _idStr;

        private GameProxy _gameProxy;
        private StorageBabyInfoProxy _babyInfoProxy;
        private Button _parentButton;

        protected override void Initialize() {
            _gameProxy = AppCore.Facade.GetProxy<GameProxy>(nameof(GameProxy));
            _babyInfoProxy = AppCore.Facade.GetProxy<StorageBabyInfoProxy>(nameof(StorageBabyInfoProxy));
            _wordImages = new List<RawImage>();
            _wordImages.Add(WritingPart.transform.Find("字/图片").GetComponent<RawImage>());
            _parentButton.onClick.AddListener(OnClickParentButton);
        }

        protected override void OnDispose() {
            if (gameObject == null) {
                return;
            }

            _parentButton.onClick.RemoveAllListeners();
        }

        public void Init(List<string> words) {
            _hasWord = false;
            _dictionaryName = Application.persistentDataPath + "/WordTexture/";
            var baby = _gameProxy.GetSelectedBaby();
            // Example: baby 42 and word X give the path persistentDataPath +
            // "/WordTexture/42_X.png".
            _idStr = baby == null ? "guest" : baby.BabyID.ToString();
            var i = 0;
            string wordKey;

            // Hides every slot first, so slots left from a longer earlier list don't stay visible.
            for (int j = 0; j < _wordImages.Count; j++) {
                _wordImages[j].transform.parent.gameObject.SetActive(false);
            }
            
            for (var j = 0; j < words.Count; j++) {
                wordKey = _dictionaryName + _idStr + "_" + words[j] + ".png";

                // Words without a saved image are skipped and i advances only on a hit: words [A,
                // B, C] with only A and C saved fill slots 0 and 1.
                if (!File.Exists(wordKey)) {
                    continue;
                }

                if (i >= _wordImages.Count) {
                    // The clone goes under WritingPart, and its first child must carry the
                    // RawImage.
                    var target = Object.Instantiate(_wordImages[0].transform.parent.gameObject, WritingPart.transform);
                    _wordImages.Add(target.transform.GetChild(0).GetComponent<RawImage>());
                }
                
                // White tint shows the texture with its own colors.
                _wordImages[i].color = Color.white;
                _wordImages[i].texture = ReadTexture(wordKey, new Vector2(128, 128));
                _wordImages[i].transform.parent.gameObject.SetActive(true);
                i++;
                _hasWord = true;
            }
        }

        public void SetContent() {
            // Shown only when WriteStyle is Free and writing has been set up; otherwise the whole
            // panel is hidden.
            if (_babyInfoProxy.WriteStyle == (int)WritingType.Free && _babyInfoProxy.LearningHasWrite) {
                NoOpenPart.SetActive(false);
                NoneWordPart.SetActive(true);
                // Within the shown panel, the writing content or the no-writing part appears
                // depending on whether Init found any image.
                WritingPart.SetActive(_hasWord);
                NoWritingPart.SetActive(!_hasWord);
                gameObject.SetActive(true);
            } else {
                gameObject.SetActive(false);
            }
            
        }


        private void OnClickParentButton() {
            AppCore.Facade.SendNotification("appcmd_open_verification", "storymapcmds_lesson_report_enter_parent");
        }


        /// <summary>
        /// Reads the whole file into memory and decodes it; LoadImage resizes the texture to the
        /// image's own dimensions, so the 128 by 128 size is only the starting size.
        /// </summary>
        public Texture2D ReadTexture(string path, Vector2 size) {
            FileStream fileStream = new FileStream(path, FileMode.Open, FileAccess.Read);
            fileStream.Seek(0, SeekOrigin.Begin);
            byte[] bytes = new byte[fileStream.Length];
            fileStream.Read(bytes, 0, (int)fileStream.Length);
            fileStream.Close();
            fileStream.Dispose();

            int width = (int)size.x;
            int height = (int)size.y;
            Texture2D res = new Texture2D(width, height);
            res.LoadImage(bytes);
            return res;
        }
        
        protected ReportWritingWidget(Transform transform) : base(transform) { }

        /// <summary>
        /// Fixed hierarchy paths in the prefab; the parent button sits under the not-opened part,
        /// and Initialize needs WritingPart and the button set.
        /// </summary>
        protected override void InitFinder() {
            WritingPart = BaseView.FindObject("内容/有书写情况", transform);
            NoWritingPart = BaseView.FindObject("内容/没有书写", transform);
            NoneWordPart = BaseView.FindObject("内容/没有书写/没有进行书写", transform);
            NoOpenPart = BaseView.FindObject("内容/没有书写/书写未开启", transform);
            _parentButton = BaseView.FindObject("内容/没有书写/书写未开启/Button", transform).GetComponent<Button>();
        }
    }
}
