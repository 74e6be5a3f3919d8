/*
 * Wires the game and story selection buttons. RegisterButtons attaches press handlers that play a
 * click sound and send a change_to_target_panel notification carrying the chosen panel type.
 * ChangeButtonActive shows the first child of the button for the given panel index and hides the
 * other button's.
 */
using Babybus.Evo.Gestures;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix
{

public class PanelSeletcButtonsWidget : BaseWidget
{
    #region Template Data

    public GameObject GameButton { get; private set; }
    public Image GameButton_Image { get; private set; }
    public GameObject StoryButton { get; private set; }
    public Image StoryButton_Image { get; private set; }


        
    protected PanelSeletcButtonsWidget(Transform transform) : base(transform)
    {
    }

    protected override void InitFinder()
    {
        base.InitFinder ();

        GameButton = BaseView.FindObject(@"_GameButton", transform);
        GameButton_Image = GameButton.GetComponent<Image>();
        StoryButton = BaseView.FindObject(@"_StoryButton", transform);
        StoryButton_Image = StoryButton.GetComponent<Image>();
    }

    #endregion
    
    public const string AB = "main/prefab/_panelseletcbuttons.prefab";
    public void RegisterButtons()
    {
        // Handlers fire on press down through OnDown, not on release.
        GameButton_Image.gameObject.OnDown(() =>
        {
            this.OnClickButton(GameDataProxy.PanelType.Game);
        });
        StoryButton_Image.gameObject.OnDown(() =>
        {
            this.OnClickButton(GameDataProxy.PanelType.Story);
        });
    }

    private void OnClickButton(GameDataProxy.PanelType panelType)
    {
        Audio.GetSoundChannel().Play("main/audio/sound/sfxbbbs00001.ogg");
        AppCore.Facade.SendNotification("change_to_target_panel", panelType);  
    }

    public void ChangeButtonActive(int panelIndex)
    {
        // Index 0 highlights the game button and 1 the story button, while any other index leaves
        // both as they are; each button image needs at least one child.
        if (panelIndex == 0)
        {
            StoryButton_Image.transform.GetChild(0).gameObject.SetActive(false);
            GameButton_Image.transform.GetChild(0).gameObject.SetActive(true);
        }
        else if(panelIndex == 1)
        {
            StoryButton_Image.transform.GetChild(0).gameObject.SetActive(true);
            GameButton_Image.transform.GetChild(0).gameObject.SetActive(false);
        }
    }
}
}
