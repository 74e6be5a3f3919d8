/*
 * Shows a reward name one character per child text object and then plays a per-character highlight
 * and squash animation, timed so that the whole name spans a given reading time. Init must run
 * first, because it fills the children, records the base scale and stores the name that
 * PlayPropVoice divides its time by. Each character's animation waits on the widget's cancellation
 * token and stops early once the widget is disposed.
 */
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Hotfix.ChineseCharacter.Homeland;
using TMPro;
using UnityEngine;

namespace Hotfix.ChineseCharacter
{
    public class HlHolidayRewardBroadcastWidget : BaseWidget
    {
        private string _propName;
        
        private Vector3 _oriScale;
        
        private float _readTime;

        #region prefab

        private GameObject _name;
        private TMP_Text _nameText;
        
        #endregion
        
        public void Init(string propName)
        {
            _propName = propName;
            // The name needs at least as many children under _name as it has characters. Children
            // past its length are left as they are.
            var lenth = propName.Length;
            for (var i = 0; i < lenth; i++)
            {
                Transform child = _name.transform.GetChild(i);
                child.GetComponent<TextMeshProUGUI>().text = propName[i].ToString();
                child.gameObject.SetActive(true);
                // This is overwritten on each pass, so the last character's scale becomes the base
                // for all the tweens below.
                _oriScale = child.transform.localScale;
            }
        }

        public void ShowBroadcast(bool isShow = true, float scaleTime = 0.5f)
        {
            if (isShow)
            {
                gameObject.SetActive(true);
                // SetLink ties the tween to the GameObject, so DOTween kills it when the object is
                // destroyed. Hiding scales to zero but leaves the object active.
                gameObject.transform.DOScale(_oriScale, scaleTime).SetLink(gameObject);
            }
            else
            {
                gameObject.transform.DOScale(Vector3.zero, scaleTime).SetLink(gameObject);
            }
        }

        public async UniTaskVoid PlayPropVoice(float readtime)
        {
            // Splits the total time per character: 3 seconds over a three-character name gives 1
            // second each.
            _readTime = readtime / _propName.Length;
            // Loops over every child under _name, not just the ones Init filled, and awaits each
            // in turn.
            for (var i = 0; i < _name.transform.childCount; i++)
            {
                await PlayJelly(_name.transform.GetChild(i), _readTime);
                if(IsDisposed) return;
            }
        }

        private async UniTask PlayJelly(Transform text, float readtime)
        {
            var textValue = text.GetComponent<TextMeshProUGUI>();

            var oriStr = textValue.text;
            textValue.text = "<color=#F13418>" + oriStr + "</color>";
            // Squash, stretch and settle take 0.428, 0.285 and 0.285 of the time, about 0.998 in
            // total, so with 1 second the tweens finish just before the delay below ends.
            text.DOScale(new Vector3(_oriScale.x * 1.15f, _oriScale.y * 0.85f, _oriScale.z),
                readtime * 0.428f).SetLink(text.gameObject).OnComplete(delegate
            {
                text.DOScale(new Vector3(_oriScale.x * 0.85f, _oriScale.y * 1.15f, _oriScale.z),
                        readtime * 0.285f).SetLink(text.gameObject)
                    .OnComplete(() => { text.DOScale(_oriScale, readtime * 0.285f).SetLink(text.gameObject); });
            });
            // SuppressCancellationThrow makes cancellation return instead of throw. The IsDisposed
            // check then keeps it from writing to a disposed text.
            await UniTask.DelaySeconds(readtime, false, PlayerLoopTiming.Update, Token).SuppressCancellationThrow();
            if(IsDisposed) return;
            textValue.text = oriStr;
        }

        private async UniTask AnimateText(char characterToEnlarge)
        {
            // Every occurrence of the character in the name is enlarged to 125% and coloured. It
            // waits _readTime, which PlayPropVoice sets.
            var modifiedText = $"<size={125}%><color=#F13418>{characterToEnlarge}</color></size>";
            string replacedString = _propName.Replace(characterToEnlarge.ToString(), modifiedText);
            _nameText.text = replacedString;
            await UniTask.DelaySeconds(_readTime, false, PlayerLoopTiming.Update, Token).SuppressCancellationThrow();
            if(IsDisposed) return;
            _nameText.text = _propName;
        }

        protected override void OnDispose()
        {
            base.OnDispose();
        }

        protected HlHolidayRewardBroadcastWidget(Transform transform) : base(transform)
        {
            
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            
            _name = BaseView.FindObject("_name",transform);
            
            // The single-text component is taken from the same _name object whose children hold
            // the per-character texts.
            _nameText = _name.GetComponent<TextMeshProUGUI>();
        }
    }
}
