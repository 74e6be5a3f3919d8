/*
 * A word label that gets its text and is drawn above other UI, then, after a delay, flies along a
 * curve to a target while shrinking and hides itself on arrival. Init must run before Move so the
 * text and the sorting canvas are in place. Move also plays a sound as the flight starts.
 */
using Babybus.CodingTools;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using TMPro;
using UnityEngine;

namespace Hotfix.ChineseCharacter.ArCard
{
    public class EffectWordWidget : BaseWidget
    {
        public const string AB = "arcard.seg/prefab/effectword.prefab";
        public GameObject Word { get; private set; }
        public TextMeshProUGUI Word_TextMeshProUGUI { get; private set; }
        public GameObject Fly_Holder { get; private set; }
        protected EffectWordWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Word = BaseView.FindObject("Word", transform);
            Word_TextMeshProUGUI = Word.GetComponent<TextMeshProUGUI>();
            Fly_Holder = BaseView.FindObject("Word/字卡飞行拖尾_Holder", transform);
        }

        public void Init(string word)
        {
            Word_TextMeshProUGUI.text = word;
            // Shifts the text by -1 on local z, relative to the rest of the widget.
            Word.transform.localPosition += new Vector3(0,0,-1);
            // Giving the widget its own Canvas with overrideSorting lets it sort on the Window
            // Layer at order 1, whatever its parent canvas uses.
            var canvas = gameObject.AddComponent<Canvas>();
            canvas.overrideSorting = true;
            canvas.sortingLayerName = "Window Layer";
            canvas.sortingOrder =1;
        }

        public async void Move(Vector3 target, float delay, float duration)
        {
            await UniTask.DelaySeconds(delay);
            // The delay may outlast the widget, so the method stops if the widget was disposed in
            // the meantime.
            if(IsDisposed)
                return;
            Babybus.CodingTools.CurveMover.Move(gameObject,
                target,
                Vector3.up, duration , MoveEnd);
            // Scales down to half over 0.5 s regardless of duration; SetLink kills the tween if
            // the object is destroyed.
            transform.DOScale(0.5f, 0.5f).SetLink(gameObject);
            await Audio.Sound.PlayAsync("arcard.seg/audio/sound/sfxcgfx01099.ogg",Token);
        }


        private void MoveEnd()
        {
            if(IsDisposed)
                return;
            // Hides the object rather than destroying it.
            gameObject.SetActive(false);
        }
    }
}
