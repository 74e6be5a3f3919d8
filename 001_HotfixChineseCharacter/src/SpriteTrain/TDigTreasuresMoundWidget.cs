/*
 * Widget for one clickable mound in the dig-treasures game. It holds a word label, its image and
 * its button. InitFinder looks up the mound, its hit effect, and three begin and three end
 * treasure points under the widget's transform. SetWord has to be called before UpdateData,
 * ShowOrHide, the colour setters or any click. It supplies the word transform, text, image and
 * button, and attaches the click listener. A click reports the widget's id to the stored callback
 * only while SetCanClick has turned clicks on.
 */
using System;
using DG.Tweening;
using Hotfix.ChineseCharacter;
using Hotfix.ChineseCharacter.Main;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.SpriteTrain
{
    public class TDigTreasuresMoundWidget : BaseWidget
    {
        public Transform wordTran;
        
        private TMP_Text _wordText;

        private Image _image;

        private Button _button;
        /// <summary>
        /// Set by UpdateData and passed to the click callback as the mound's identity.
        /// </summary>
        private int _id;
        private string _wordString;
        private bool _canClick;
        private Action<int> _clickCallBack;

        public GameObject mound;
        public GameObject moundEffect;

        /// <summary>
        /// Three entries, filled by InitFinder from fixed child paths, as is thingEndPos.
        /// </summary>
        public Transform[] thingBeginPos;

        public Transform[] thingEndPos;

        public int Id => _id;

        protected override void OnDispose()
        {
            // If the Unity object is already destroyed, the listener removal is skipped.
            if (gameObject == null)
            {
                return;
            }
            _button?.onClick.RemoveAllListeners();
        }

        public void SetClickCallback(Action<int> callBack)
        {
            _clickCallBack = callBack;
        }
        
        public void UpdateData(int id, string word)
        {
            _id = id;
            _wordString = word;

            _wordText.text = _wordString;
            
            // Each update shows the mound again and replays the grow-in animation of the word.
            mound?.SetActive(true);
            ShowOrHide(true);
        }
        
        public void SetWord(Transform wordTran,Button button,TMP_Text text,Image image)
        {
            this.wordTran = wordTran;
            
            _button = button;
            // Each call adds one more listener, and OnDispose removes all of them.
            _button.onClick.AddListener(OnPointerClick);
            
            _wordText = text;
            _image = image;
            
        }

        public void ShowOrHide(bool isShow)
        {
            if (isShow)
            {
                // When shown, the scale snaps to zero first so the label always grows from nothing
                // over 0.5 s. When hidden, it shrinks from whatever scale it has now. SetLink ties
                // both tweens to the word object's lifetime.
                wordTran.localScale = Vector3.zero;
                wordTran.DOScale(Vector3.one, 0.5f).SetLink(wordTran.gameObject);
            }
            else
            {
                wordTran.DOScale(Vector3.zero, 0.5f).SetLink(wordTran.gameObject);
            }
        }

        public void DoShakeItem(Action callback)
        {
            Audio.Sound.PlayAsync("_com/audio/sound/sfxcgty01010.ogg", Token, false);
            // Shakes for 0.3 s with strength 30 on x and y, vibrato 30 and randomness 90. The
            // callback runs only when the shake completes.
            wordTran.DOShakePosition(0.3f, new Vector3(30, 30, 0), 30, 90)
                .SetLink(wordTran.gameObject).OnComplete(() =>
                {
                    callback?.Invoke();
                });
        }
        
        public void HideWordTran()
        {
            // Hides at once with no tween, unlike ShowOrHide(false).
            wordTran.localScale = Vector3.zero;
        }
        public void SetCanClick(bool canClick)
        {
            _canClick = canClick;
        }

        public void OnPointerClick()
        {
            // Clicks are dropped while _canClick is false, which is its default until
            // SetCanClick(true) is called.
            if (_canClick)
            {
                _clickCallBack?.Invoke(Id);
            }
        }

        public void SetRight()
        {
            // SetRight and SetWrong both turn the text white and differ only in the image tint.
            // SetNormal sets the image back to white with dark text.
            this._image.color = new Color32(132, 210, 93, 255);
            this._wordText.color = new Color(1, 1, 1, 1);
        }
        
        public void SetWrong()
        {
            this._image.color = new Color32(252, 134, 134, 255);
            this._wordText.color = new Color(1, 1, 1, 1);
        }

        public void SetNormal()
        {
            this._image.color = new Color(1, 1, 1, 1);
            this._wordText.color = new Color32(84, 100, 107, 255); //可以点击的情况
        }

        /// <summary>
        /// Protected, so only subclasses can call this constructor.
        /// </summary>
        protected TDigTreasuresMoundWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            // All lookups use paths relative to this widget's own transform.
            mound = BaseView.FindObject("土堆", transform);
            moundEffect = BaseView.FindObject("土包受击特效",transform);
            thingBeginPos = new Transform[3];
            thingBeginPos[0] = BaseView.FindObject("宝藏位置/弓起点",transform).transform;
            thingBeginPos[1] = BaseView.FindObject("宝藏位置/斧头起点",transform).transform;
            thingBeginPos[2] = BaseView.FindObject("宝藏位置/剑起点",transform).transform;
            
            thingEndPos = new Transform[3];
            thingEndPos[0] = BaseView.FindObject("宝藏位置/弓终点",transform).transform;
            thingEndPos[1] = BaseView.FindObject("宝藏位置/斧头终点",transform).transform;
            thingEndPos[2] = BaseView.FindObject("宝藏位置/剑终点",transform).transform;
        }
    }
}
