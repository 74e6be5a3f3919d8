/*
 * Pops an egg widget in with an elastic scale-up from zero. It hides the widget by shrinking it to
 * half size over 0.5 seconds and then deactivating it. Init stores a segment string on the widget.
 */
using App.Main;
using DG.Tweening;
using Hotfix.Download;
using Cysharp.Threading.Tasks;
using UnityEngine;

namespace Hotfix.ChineseCharacter.StoryMap
{
    public class SpriteEggWidget : BaseWidget
    {
        private string _segment;
        public const string AB = "_com#storymap/prefab/spriteegg.prefab";

        public void Init(string segment)
        {
            _segment = segment;
        }

        private void DownloadDoneCallback(System.Exception exception)
        {
        }

        public void Show()
        {
            transform.DOKill();
            gameObject.SetActive(true);
            transform.localScale = Vector3.zero;
            transform.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutElastic).SetLink(gameObject);
        }

        public void Hide()
        {
            transform.DOKill();
            // Deactivation waits for OnComplete, so a Show that calls DOKill first cancels the
            // pending switch-off.
            transform.DOScale(0.5f, 0.5f).SetLink(gameObject).OnComplete(() =>
            {
                gameObject.SetActive(false);
            });
        }

        protected SpriteEggWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }
    }
}
