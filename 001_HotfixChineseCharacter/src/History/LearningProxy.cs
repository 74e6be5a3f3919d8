/*
 * Loads learning material for a character (hint texture, plus word, term, sentence and description
 * audio) by passing each request to ResourceUtilityProxy. It also builds file system paths for a
 * character's stroke animation video. The resource proxy is looked up when this proxy is
 * registered, so every loader here needs registration first.
 */
using System.Threading.Tasks;
using App.Main;
using Cysharp.Threading.Tasks;
using UnityEngine;
using XPI;

namespace Hotfix.ChineseCharacter.History
{

    public class LearningProxy : BaseProxy
    {

        public const string NAME = "LearningProxy";
        private ResourceUtilityProxy _resourceUtilityProxy;

        public LearningProxy() : base(NAME) { }

        #region 生命周期

        protected override void OnRegistered()
        {
            _resourceUtilityProxy = AppCore.Facade.GetProxy<ResourceUtilityProxy>("ResourceUtilityProxy");
        }

        protected override void OnRemoved()
        {

        }

        #endregion

        #region 汉字

        /// <summary>
        /// 加载汉字纹理
        /// </summary>
        /// <param name="character"></param>
        /// <returns></returns>
        public async Task<Texture2D> LoadCharacterTex(string character)
        {
            return await _resourceUtilityProxy.LoadWordHintTexture(character);
        }

        #endregion

        #region 词语

        /// <summary>
        /// 加载词语数词音频
        /// </summary>
        public async Task<AudioClip> LoadTermClip(string character, string term)
        {
            // The third argument is passed as null.
            return await _resourceUtilityProxy.LoadWordTermAudio(character, term, null);
        }

        /// <summary>
        /// 加载词语词音频
        /// </summary>
        public async Task<AudioClip> LoadWordClip(string character)
        {
            return await _resourceUtilityProxy.LoadWordAudio(character);
        }

        /// <summary>
        /// 加载词语例句
        /// </summary>
        public async Task<AudioClip> LoadSentenceClip(string character, string sentence)
        {
            return await _resourceUtilityProxy.LoadWordSentenceAudio(character, sentence);
        }

        /// <summary>
        /// 加载词语描述音频
        /// </summary>
        public async Task<AudioClip> LoadWordDescriptionAudio(string character)
        {
            return await _resourceUtilityProxy.LoadWordDescriptionAudio(character);
        }

        /// <summary>
        /// 获取地址
        /// </summary>
        public string GetWordVideoPath(int lesson, string character)
        {
            // The lesson number is zero-padded to three digits: lesson 7 and character X give
            // lesson007.seg/video/X_字形动画.mp4. That key is then turned into an absolute path.
            return GetAbsolutePath(string.Format("lesson{0:D3}.seg/video/{1}_字形动画.mp4", lesson, character));
        }

        /// <summary>
        /// 获取物理路径
        /// </summary>
        public string GetAbsolutePath(string resKey)
        {
            string projectPath = Application.dataPath;
            // Application.dataPath ends in the Assets folder. Removing that name leaves the
            // project root (/proj/Assets becomes /proj/), and the static asset path is then
            // appended to it.
            if (projectPath.EndsWith("Assets"))
            {
                projectPath = projectPath.Replace("Assets", "");
            }
            var result = Babybus.Uno.PathUtil.Build(projectPath, AppCore.Res.GetStaticAssetPath(resKey));
            // Logs the key and the resolved path on every call.
            Log.Info("bblog 获取资源的绝对路径：" + resKey + " - " + result);
            return result;
        }

        #endregion

    }

}
