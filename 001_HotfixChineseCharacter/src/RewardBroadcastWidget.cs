/*
 * Shows a prop name one character per TextMeshPro child under _name, then reads it along by
 * tinting each character in turn and giving it a squash-and-stretch scale tween. Init must run
 * first: it fills the children, records the base scale and stores the name whose length splits the
 * read time. Waits use the widget's Token and stop once it is disposed.
 */
using Cysharp.Threading.Tasks;
using DG.Tweening;
using TMPro;
using UnityEngine;

namespace Hotfix.ChineseCharacter
{
    public class RewardBroadcastWidget : BaseWidget
    {
        public GameObject Name { get; private set; }
        public TextMeshProUGUI Name_TextMeshProUGUI { get; private set; }
        
        private string _propName;
        private Vector3 _oriScale;
        private float _readTime;
        public const string AB = "settlement.seg/prefab/rewardbroadcast.prefab";

        public RewardBroadcastWidget(Transform transform) : base(transform)
        {
        }

        protected RewardBroadcastWidget(Transform transform, object parent) : base(transform, parent)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Name = BaseView.FindObject("_name", this.transform);
            Name_TextMeshProUGUI = Name.GetComponent<TextMeshProUGUI>();
        }

        /// <summary>
        /// Needs at least propName.Length children under Name. _oriScale ends as the last filled
        /// child's scale and is the base for every character's tween.
        /// </summary>
        public void Init(string propName)
        {
            _propName = propName;
            for (int i = 0, len = propName.Length; i < len; i++)
            {
                Transform child = Name.transform.GetChild(i);
                child.GetComponent<TextMeshProUGUI>().text = propName[i].ToString();
                child.gameObject.SetActive(true);
                _oriScale = child.transform.localScale;
            }
        }

        /// <summary>
        /// Hiding only tweens the scale to zero over scaleTime and leaves the object active.
        /// </summary>
        public void ShowBroadcast(bool isShow = true, float scaleTime = 0.5f)
        {
            if (isShow)
            {
                gameObject.SetActive(isShow);
            }
            else
            {
                gameObject.transform.DOScale(Vector3.zero, scaleTime).SetLink(gameObject);
            }
        }

        public async UniTaskVoid PlayPropVoice(float readtime)
        {
            // For example, 2 seconds over a 4-character name gives 0.5 seconds per character. The
            // characters play one after another because each PlayJelly is awaited.
            _readTime = readtime / _propName.Length;
            for (int i = 0; i < Name.transform.childCount; i++)
            {
                await PlayJelly(Name.transform.GetChild(i), _readTime);
                if (IsDisposed) break;
            }
        }

        private async UniTask PlayJelly(Transform text, float readtime)
        {
            TextMeshProUGUI tmp = text.GetComponent<TextMeshProUGUI>();
            string str = tmp.text;
            tmp.text = $"<color=#F13418>{str}</color>";
            // Stretch, squash and return take 0.428, 0.285 and 0.285 of readtime; at 0.5 s that is
            // about 0.214, 0.143 and 0.143 s.
            text.DOScale(new Vector3(_oriScale.x * 1.15f, _oriScale.y * 0.85f, _oriScale.z), readtime * 0.428f).SetLink(text.gameObject).OnComplete(() =>
            {
                text.DOScale(new Vector3(_oriScale.x * 0.85f, _oriScale.y * 1.15f, _oriScale.z),
                    readtime * 0.285f).SetLink(text.gameObject).OnComplete(() => { text.DOScale(_oriScale, readtime * 0.285f).SetLink(text.gameObject); });
            });
            // Cancellation ends the wait without throwing. The disposed check then keeps the
            // untagged text from being written to a torn-down widget.
            await UniTask.DelaySeconds(readtime, cancellationToken: Token).SuppressCancellationThrow();
            if (IsDisposed) return;
            tmp.text = str;
        }

        private async UniTask AnimateText(char characterToEnlarge)
        {
            string newString = _propName.Replace(characterToEnlarge.ToString(), $"<size={125}%><color=#F13418>{characterToEnlarge}</color></size>");
            Name_TextMeshProUGUI.text = newString;
            await UniTask.DelaySeconds(_readTime, cancellationToken: Token).SuppressCancellationThrow();
            if (IsDisposed) return;
            Name_TextMeshProUGUI.text = _propName;
        }

        protected override void OnDispose()
        {
            base.OnDispose();
        }
    }
}
