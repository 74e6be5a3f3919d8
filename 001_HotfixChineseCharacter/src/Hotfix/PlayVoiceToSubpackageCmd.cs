/*
 * Plays the voice key in args[1] for the item in args[0], sends WillToSubpackage at once, and
 * sends ToSubpackage with the ID when playback completes.
 */
using UnityEngine;
using XPI;

namespace Hotfix
{
	public class PlayVoiceToSubpackageCmd : BaseCommand
	{
		public override void OnExecute(string name, params object[] args)
		{
			var panelItemID = args[0] as string;
			var audioKey = args[1] as string;

			Log.Info("播放语音进入子包：" + panelItemID + "," + audioKey);

			var playbackInfo = Audio.GetVoiceChannel().Play(audioKey);

			// Sent before playback ends, so tile clicks are blocked while the voice plays.
			AppCore.Facade.SendNotification(NoticeName.WillToSubpackage);
			playbackInfo.PlaybackComplete.AddListener(info =>
			{
				AppCore.Facade.SendNotification(NoticeName.ToSubpackage, panelItemID);
			});
		}
	}
}
