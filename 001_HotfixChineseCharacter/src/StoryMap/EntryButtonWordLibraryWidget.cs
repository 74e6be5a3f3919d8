/*
 * Plays a voice for the word-library entry button, marks it to fade across the scene change, then
 * enters the word-table scene through WordTableCommonProxy.
 */
using static XPI.Aud;

namespace Hotfix.ChineseCharacter.StoryMap
{
    public class EntryButtonWordLibraryWidget: EntryButtonBaseWidget
    {
        
        public const string AB = "_com#storymap/prefab/ui/entrybutton/entrybuttonwordlibrary.prefab";
        
        protected EntryButtonWordLibraryWidget(UnityEngine.Transform transform) : base(transform) { }
        

        protected override async void EnterScene()
        {
            var playbackInfo = await Audio.Voice.PlayAsync(
                 "_com#storymap/audio/voice/vdt00005.ogg", Token);
            
            // The widget can be disposed while the voice call is awaited; if so, the audio is not
            // marked and the scene is not entered.
            if (IsDisposed) return;
            playbackInfo.MarkAsCrossSceneAudio();//切换场景音频淡出操作
            AppCore.Facade.GetProxy<WordTableCommonProxy>(nameof(WordTableCommonProxy)).EnterWordTableScene();
            
        }
    }
}
