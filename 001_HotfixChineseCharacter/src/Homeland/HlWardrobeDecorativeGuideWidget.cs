/*
 * Shows a repeating drag hint from an item in the current label's area to the sprite's UI
 * position. StartGuide waits 0.3 s on a first guide or 10 s otherwise, picks the target item from
 * the label's decoration type and shows the hint. It then repeats the hint after each voice clip
 * plus 5 s until the widget is disposed or RemoveSelfFromOut sets _isKill. SetCurrentLabWidget has
 * to be called before the wait ends, or the guide stops.
 */
using Cysharp.Threading.Tasks;
using UnityEngine;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlWardrobeDecorativeGuideWidget : BaseWidget
    {
        /// <summary>
        /// 当前标签
        /// </summary>
        private HlWardrobeDecorativeLabelWidget _currentLabelWidget;
        
        /// <summary>
        /// 是否已经退出
        /// </summary>
        private bool _isKill;
        
        protected HlWardrobeDecorativeGuideWidget(Transform transform) : base(transform)
        {
        }

        public void SetCurrentLabWidget(HlWardrobeDecorativeLabelWidget currentLabelWidget)
        {
            _currentLabelWidget = currentLabelWidget;
        }

        /// <summary>
        /// Runs as async void, so callers start it without awaiting it; every exit path is checked
        /// after the first wait.
        /// </summary>
        public async void StartGuide(bool isFirstGuide)
        {
            // SuppressCancellationThrow makes a cancelled delay return normally, so the state
            // checks below still decide whether to continue.
            await UniTask.WaitForSeconds(isFirstGuide ? 0.3f : 10f).SuppressCancellationThrow();
            if (IsDisposed || _isKill) return;
            HlWardrobeProxy proxy = AppCore.Facade.GetProxy<HlWardrobeProxy>(HlWardrobeProxy.NAME);

            Vector3 targetPos = proxy.GetSpriteUIPosition();
            // A zero position counts as no sprite position, and the guide ends.
            if (targetPos.Equals(Vector3.zero)) return;
            if (_currentLabelWidget == null) return;

            if (proxy.spriteWardrobeData == null) return;

            string decorateStr = string.Empty;
            // Hat: the first tool of the head part, or null when there are no parts or the head
            // entry has no tools. Headdress: the stored headdress. Sticker: stays empty, or the
            // guide ends if decals are unsupported. Other types: empty.
            switch (_currentLabelWidget.spriteDecorateType)
            {
                case SpriteDecorateType.帽子:
                    if (proxy.spriteWardrobeData.partWardrobeTool == null
                        || proxy.spriteWardrobeData.partWardrobeTool.Count == 0)
                    {
                        decorateStr = null;
                    }
                    else if (proxy.spriteWardrobeData.partWardrobeTool
                                 .Find(info => info.decoratePartType == DecoratePartType.头).wardrobeTools.Count == 0)
                    {
                        decorateStr = null;
                    }
                    else
                    {
                        decorateStr = proxy.spriteWardrobeData.partWardrobeTool
                            .Find(info => info.decoratePartType == DecoratePartType.头).wardrobeTools[0];
                    }

                    break;
                case SpriteDecorateType.头饰:
                    decorateStr = proxy.spriteWardrobeData.headdress;
                    break;
                case SpriteDecorateType.贴贴纸:
                    if (HlWardrobeProxy.IsSupportDecal() == false)
                    {
                        return;
                    }

                    break;
            }

            // 当前区域的子物体
            HlDecorativeItemWidget target = _currentLabelWidget.GetGuideItem(decorateStr);
            if (target != null)
            {
                AppCore.Facade.SendNotification("appcmd_show_drag_guide", target.transform.position, targetPos);
            }

            // 语音播放完后隔五秒再次提示
            while (!IsDisposed && !_isKill)
            {
                if (target != null)
                {
                    AppCore.Facade.SendNotification("appcmd_show_drag_guide", target.transform.position, targetPos, true);
                }

                await UniTask.WaitForSeconds(Audio.Voice
                    .Play("homelandaudio.seg/homelandspritehouse/audio/voice/vjld01253.ogg", false).Length + 5f)
                    .SuppressCancellationThrow();
            }
        }

        public void RemoveSelfFromOut()
        {
            // Set before RemoveSelf so that a running StartGuide loop stops at its next check.
            _isKill = true;
            AppCore.Facade.SendNotification("appcmd_hide_guide");
            RemoveSelf();
        }
    }
}
