/*
 * String constants for audio-manager commands. They play, fade in, set the volume of, pause,
 * unpause and stop background music, and cover mute, pause and unpause for all sound or for audio
 * played through the manager, plus a debug check. Each value is audioplaymanagercmds_ plus the
 * snake-case name, so PAUSE_BGM and UNPAUSE_BGM stay distinct from the same-named ArCardCmds
 * strings.
 */
namespace Hotfix
{
	public static class AudioPlayManagerCmds
	{
		//播放背景音乐
		public const string PLAY_BGM = "audioplaymanagercmds_play_bgm";
		//播放淡入背景音乐
		public const string PLAY_FADE_IN_BGM = "audioplaymanagercmds_play_fade_in_bgm";
		//设置背景音乐音量
		public const string SET_BGM_VOLUME = "audioplaymanagercmds_set_bgm_volume";
		//暂停所有声音不会暂停视频（待定）
		public const string MUTE_ALL = "audioplaymanagercmds_mute_all";
		//取消暂停所有声音（待定）
		public const string UNMUTE_ALL = "audioplaymanagercmds_unmute_all";
		//暂停背景音乐
		public const string PAUSE_BGM = "audioplaymanagercmds_pause_bgm";
		//取消暂停背景音乐
		public const string UNPAUSE_BGM = "audioplaymanagercmds_unpause_bgm";
		//暂停所有声音（待定）
		public const string PAUSE_SOUND = "audioplaymanagercmds_pause_sound";
		//取消暂停所有声音（待定）
		public const string UNPAUSE_SOUND = "audioplaymanagercmds_unpause_sound";
		//暂停通过audiomanager播放的声音、音效(不包括alarm、bgm、romoteaudio)
		public const string PAUSE_AUDIO = "audioplaymanagercmds_pause_audio";
		//取消暂停通过audiomanager播放的声音、音效(不包括alarm、bgm、romoteaudio)
		public const string UNPAUSE_AUDIO = "audioplaymanagercmds_unpause_audio";
		//停止背景音乐
		public const string STOP_BGM = "audioplaymanagercmds_stop_bgm";
		//调试用
		public const string CHECK_AUDIO = "audioplaymanagercmds_check_audio";
	}
}
