/*
 * A proxy that holds a fixed list of fifteen interference terms, hands out that list minus any
 * excluded words, and loads each term's sprite from the interferenceaddition bundle. A
 * cancellation token source is created lazily on the first Token access. OnRemoved cancels and
 * disposes it, which stops pending sprite loads when the proxy is removed.
 */
using System.Collections.Generic;
using System.Threading;
using Cysharp.Threading.Tasks;
using UnityEngine;
using static XPI.Res;
namespace Hotfix.ChineseCharacter.CharacterLearning
{
    /// <summary>
    /// 干扰感知词条项管理者代理
    /// </summary>
    public class InterferenceProxy : BaseProxy
    {
        public const string NAME = "InterferenceProxy";

        /// <summary>
        /// 会令牌资源
        /// </summary>
        private CancellationTokenSource _tokenSource;

        /// <summary>
        /// AB包名
        /// </summary>
        private string _catalogName;

        /// <summary>
        /// Token
        /// </summary>
        protected CancellationToken Token {
            // Creates the source on first use while the proxy is not Destroyed; if it is destroyed
            // and no source was ever made, it throws instead of returning a token.
            get
            {
                if (!Destroyed && _tokenSource == null) {
                    _tokenSource = AppCore.CreateTokenSource();
                }

                if (_tokenSource == null) {
                    throw new System.Exception("Mediator已经被销毁，TokenSource为null");
                }

                return _tokenSource.Token;
            }
        }
        public InterferenceProxy() : base(NAME)
        {
        }

        /// <summary>
        /// 干扰感知词条
        /// </summary>
        private readonly string[] _interferenceTerm = new[]
        {
            "乌龟", "外星人", "头发", "小狗", "小雨",
            "小鹿", "床", "牙刷", "玩偶", "皮球",
            "窗户", "耳环", "足球", "雨衣", "鱼儿"
        };

        protected override void OnRegistered()
        {
            
        }

        protected override void OnRemoved()
        {
            // Cancels before disposing, so loads awaiting the token see the cancellation.
            if (_tokenSource != null && !_tokenSource.IsCancellationRequested)
            {
                _tokenSource.Cancel();
            }
            _tokenSource?.Dispose();
        }

        public async UniTask< Sprite> LoadInterferenceSprite(string name)
        {
            // The term name becomes the file name, for example 小狗 maps to
            // interferenceaddition.seg/ui/小狗.png.
            var bgSprite = await AppCore.Res.LoadAsync<Sprite>($"interferenceaddition.seg/ui/{name}.png",Token);
            // Returns null when the load did not complete or the proxy was destroyed during the
            // await, so callers must handle null.
            if (bgSprite.IsLoaded&&!Destroyed)
            {
                return bgSprite.Result;
            }

            return null;
        }

        /// <summary>
        /// 获取干扰词条（排除干扰词条）
        /// </summary>
        public string[] GetInterferenceTerm(string[] exclude = null)
        {
            if (exclude == null)
            {
                // With no exclusions, the internal array itself is returned, so a caller that
                // writes to it changes the list for every later call.
                return _interferenceTerm;
            }

            // Filters a copy of the list; excluded words not in it are ignored, so excluding 床 and
            // 猫 yields 14 terms.
            var temp = new List<string>(_interferenceTerm);
            for (int i = 0; i < exclude.Length; i++)
            {
                var word = exclude[i];
                if (temp.Contains(word))
                {
                    temp.Remove(word);
                }
            }

            return temp.ToArray();
        }
    }
}
