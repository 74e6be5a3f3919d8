/*
 * Drives the two tab buttons that switch between the game panel and the story panel. A press on
 * either button plays a sound and broadcasts change_to_target_panel with the chosen panel type,
 * which the subpackage panel mediator handles by moving its scroll. The mediator calls
 * ChangeButtonActive as the scroll moves, so the highlight follows the panel in view.
 */
using Babybus.Evo.Gestures;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix
{
    public class PanelSeletcButtonsView : BaseWidget
    {
        public const string AB = "main/prefab/_panelseletcbuttons.prefab";

        #region Finder
        public RectTransform rtSelf { get; private set; }
        public Image imgGameButton { get; private set; }
        public Image imgStoryButton { get; private set; }
        protected PanelSeletcButtonsView(Transform transform) : base(transform) { }

        protected override void InitFinder()
        {
            base.InitFinder();
            rtSelf = transform.GetComponent<RectTransform>();
            imgGameButton = BaseView.FindWidget<Image>(transform, "_GameButton");
            imgStoryButton = BaseView.FindWidget<Image>(transform, "_StoryButton");
        }
        #endregion

        /// <summary>
        /// Must run after InitFinder has filled both image properties; the handlers fire on press
        /// down, not on release.
        /// </summary>
        public void RegisterButtons()
        {
            imgGameButton.gameObject.OnDown(() =>
            {
                OnClickButton(GameDataProxy.PanelType.Game);
            });
            imgStoryButton.gameObject.OnDown(() =>
            {
                OnClickButton(GameDataProxy.PanelType.Story);
            });
        }

        void OnClickButton(GameDataProxy.PanelType panelType)
        {
            Tools.Audio.GetSoundChannel().Play("main/audio/sound/sfxbbbs00001.ogg", false);
            AppCore.Facade.SendNotification("change_to_target_panel", panelType);
        }

        /// <summary>
        /// The first child of each button is its active marker. Index 0 shows the game marker and 1
        /// shows the story marker; any other index leaves both markers as they are.
        /// </summary>
        public void ChangeButtonActive(int panelIndex)
        {
            if (panelIndex == 0)
            {
                imgStoryButton.transform.GetChild(0).gameObject.SetActive(false);
                imgGameButton.transform.GetChild(0).gameObject.SetActive(true);
            }
            else if (panelIndex == 1)
            {
                imgStoryButton.transform.GetChild(0).gameObject.SetActive(true);
                imgGameButton.transform.GetChild(0).gameObject.SetActive(false);
            }
        }
    }
}
