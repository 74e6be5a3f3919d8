/*
 * Scene mediator that adds the toy-city parts after the shared base widgets load. It loads the
 * hide-point prefab and places it in the rabbit house, and wraps each child of InteractiveParent
 * in a ToyCityInteractiveWidget tied to the player. It then passes every sound in the scene's
 * audio folder to LoadAllAudioClip.
 */
namespace Hotfix.ChineseCharacter.UnitTesting
{
    using System.Collections.Generic;
    using Cysharp.Threading.Tasks;
    using ILRuntime.Redstone;
    using UnityEngine;
    using static XPI.Res;
    public class UnitTestingFindRabbitToyCitySceneMediator : UnitTestingFindRabbitBaseMediator
    {
        public const string NAME = "UnitTestingFindRabbitToyCitySceneMediator";
        readonly UnitTestingFindRabbitToyCitySceneView _view;
        readonly SScene _sscene;

        public UnitTestingFindRabbitToyCitySceneMediator(object viewComponent, SScene scene) : base(NAME, viewComponent)
        {
            _view = viewComponent as UnitTestingFindRabbitToyCitySceneView;
            _sscene = scene;
        }
        protected override async UniTask LoadWidgets()
        {
            // A cancellation of the base load is swallowed rather than thrown, and the Destroyed
            // checks after each await stop work on a torn-down mediator.
            await base.LoadWidgets().SuppressCancellationThrow();
            if (Destroyed) return;
            var image = await AppCore.Res.LoadAsync<GameObject>("unittestingfindrabbittoycity.seg/prefab/toycityhidepoint.prefab", Token);
            if (Destroyed) return;
            if (image.IsLoaded)
            {
                // A missing rabbit house ends the whole method, skipping the interactive widgets
                // and the audio. A failed prefab load only skips this block.
                if (_rabbitHouseWidget == null) return;
                _rabbitHouseWidget.Init(_targetCount, SceneType.FindRabbit_toy, Object.Instantiate(image.Result, _rabbitHouseWidget.transform), _playerWidget.SetRabbitEnter, ShowUnitTest);
            }

            //根据子物体数量初始化小人树
            var interactivityRoot = _view.InteractiveParent.transform;
            // Array slots follow child order, with one widget per child.
            _interactiveBaseWidgets = new InteractiveBaseWidget[interactivityRoot.childCount];
            for (int i = 0; i < interactivityRoot.childCount; i++)
            {
                ToyCityInteractiveWidget interactiveBaseWidget = AddWidget<ToyCityInteractiveWidget>(interactivityRoot.GetChild(i));
                interactiveBaseWidget.Init(_playerWidget);
                _interactiveBaseWidgets[i] = interactiveBaseWidget;
            }

            LoadAllAudioClip(GetAllAudioAddress());
        }
        private List<string> GetAllAudioAddress()
        {
            var list = new List<string>();
            list.AddRange(R.Main.UnitTesting.unittestingfindrabbittoycity_seg.audio.sound.all);

            return list;
        }
    }
}
