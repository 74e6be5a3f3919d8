/*
 * One drum item in the drum-playing round. Init gives it an id and a click callback, and the UI
 * mediator's SetWord later supplies its word node, text and image. A click reaches the callback,
 * as the item's id, only while clicking is enabled. The item can colour itself right, wrong or
 * normal, and builds a hit path from its "path" children.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.SpriteTrain
{
    public class TPlayDrumItemWidget : BaseWidget
    {
        public Transform itemWordTran;
        public TMP_Text wordText;
        private Button _button;
        private Image _image;
        private int _id;
        public int Id => _id;
        private string _wordString;
        private bool _canClick;
        private Action<int> _clickCallBack;
        public GameObject drumEffect;
        private Transform[] _hitPath;
        public void Init(int id, Action<int> callBack)
        {
            _id = id;
            _clickCallBack = callBack;
        }

        /// <summary>
        /// The word is always stored, but the text shows it only once SetWord has supplied
        /// wordText.
        /// </summary>
        public void UpdateData(string word)
        {
            _wordString = word;
            if (wordText != null)
            {
                wordText.text = _wordString;
            }
        }

        /// <summary>
        /// Wires the button found on the image to OnPointerClick and leaves clicking off until
        /// SetCanClick(true).
        /// </summary>
        public void SetWord(Transform wordTran, TMP_Text text, Image image)
        {
            itemWordTran = wordTran;
            wordText = text;
            _image = image;
            _button = image.GetComponent<Button>();
            _button.onClick.AddListener(OnPointerClick);
            _canClick = false;
        }

        public void SetCanClick(bool or)
        {
            _canClick = or;
        }
        
        /// <summary>
        /// Clicks arriving while _canClick is false are ignored.
        /// </summary>
        private void OnPointerClick()
        {
            if (_canClick)
            {
                _clickCallBack?.Invoke(Id);
            }
        }

        public string GetCurrentWord()
        {
            return _wordString;
        }

        /// <summary>
        /// The first point is beginPos, followed by the world positions of the path children; with
        /// three children it returns four points.
        /// </summary>
        public Vector3[] GetHitPath(Vector3 beginPos)
        {
            Vector3[] viaPath = new Vector3[_hitPath.Length+1];
            viaPath[0] = beginPos;
            for (int i = 0; i < _hitPath.Length; i++)
            {
                viaPath[i+1] = _hitPath[i].position;
            }

            return viaPath;
        }

        /// <summary>
        /// Green background with white text; SetWrong uses red, and SetNormal restores a white
        /// background with grey text.
        /// </summary>
        public void SetRight()
        {
            _image.color = new Color32(132, 210, 93, 255);
            wordText.color = Color.white;
        }

        public void SetWrong()
        {
            _image.color = new Color32(252, 134, 134, 255);
            wordText.color = Color.white;
        }

        public void SetNormal()
        {
            _image.color = Color.white;
            wordText.color = new Color32(84, 100, 107, 255);
        }
        protected TPlayDrumItemWidget(Transform transform) : base(transform)
        {
        }

        /// <summary>
        /// The children of "path" are read in hierarchy order, and that order is the order of the
        /// hit path.
        /// </summary>
        protected override void InitFinder()
        {
            Transform ptran = BaseView.FindObject("path",transform).transform;
            _hitPath = new Transform[ptran.childCount];
            for (int i = 0; i < _hitPath.Length; i++)
            {
                _hitPath[i] = ptran.GetChild(i);
            }
            drumEffect = BaseView.FindObject("敲鼓特效", transform);
        }
    }
}
