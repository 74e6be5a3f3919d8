/*
 * Sets up the word-table scene view on init and turns off automatic readiness. The scene becomes
 * ready only when something casts READY. The handler is added in OnAwake and removed in OnDispose,
 * so a READY cast after disposal no longer reaches this scene.
 */
using Cysharp.Threading.Tasks;
using Hotfix.ChineseCharacter.Main;
using static XPI.Scene;
using UnityEngine;
using XPI;

namespace Hotfix.ChineseCharacter.WordTable
{
    public sealed class WordTableScene : HotfixScene
    {
        public const string READY = nameof(WordTableScene) + "." + nameof(Ready);

        protected override string SceneName() => "WordTable";

        protected override void OnInit()
        {
            new WordTableSceneView(this);
        }

        protected override void OnAwake()
        {
            _autoReady = false;

            AppCore.Caster.Add(READY, Ready);
        }

        public override Scene.Tag SceneTag => Scene.Tag.WordTable;

        protected override void OnDispose()
        {
            AppCore.Caster.Remove(READY, Ready);
        }
    }
}
