/*
 * Creates and removes the app's five audio channels. Each channel is named from the code name plus
 * a fixed suffix, and all of them share one loader over the given resource manager. Init must run
 * before the properties are used, and Cleanup removes exactly the channels Init created.
 */
using XPI.Impl.Aud.Default;
using static XPI.Aud;

namespace Hotfix
{
    public static class Audio
    {
        public static XPI.Aud.IAudioChannel Sound { get; private set; } // 音效
        public static XPI.Aud.IAudioChannel Voice { get; private set; } // 课程语音
        public static XPI.Aud.IAudioChannel CharacterVoice { get; private set; } // 人物语音
        public static XPI.Aud.IAudioChannel Bgm { get; private set; } // 背景音乐
        public static XPI.Aud.IAudioChannel LearningVoice { get; private set; } // 课程语音

        public static void Init(string codeName, XPI.Res.IResourceManager resMan)
        {
            var audioLoader = new DefaultAudioLoader(resMan);

            // 初始化音效音乐语音相关的部分
            Sound = XPI.Aud.GetChannel($"{codeName}.sound", true, audioLoader, PlayPolicy.AlwaysNew);
            Voice = XPI.Aud.GetChannel($"{codeName}.voice", true, audioLoader, PlayPolicy.Single);
            CharacterVoice = XPI.Aud.GetChannel($"{codeName}.charactervoice", true, audioLoader, PlayPolicy.Single);
            LearningVoice = XPI.Aud.GetChannel($"{codeName}.learningvoice", true, audioLoader, PlayPolicy.Single);
            Bgm = XPI.Aud.GetChannel($"{codeName}.bgm", true, audioLoader, PlayPolicy.NewSingleKeepTime);
        }

        public static void Cleanup()
        {
            XPI.Aud.RemoveChannel(Sound);
            XPI.Aud.RemoveChannel(Voice);
            XPI.Aud.RemoveChannel(CharacterVoice);
            XPI.Aud.RemoveChannel(Bgm);
            XPI.Aud.RemoveChannel(LearningVoice);
        }
    }
}
