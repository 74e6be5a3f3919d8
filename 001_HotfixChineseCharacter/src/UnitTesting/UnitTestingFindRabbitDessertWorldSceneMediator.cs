/*
 * Loads the dessert world's widgets after the base mediator's own. These are the hide point prefab
 * placed under the rabbit house, one DessertWorldInteractiveWidget per child of the view's
 * InteractiveParent, and the segment's sound clips. The view constructs this mediator, passing
 * itself and the scene.
 */
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using UnityEngine;
using UnityEngine.SceneManagement;
using ILRuntime.Redstone;
using App.Main;
using Audio = Hotfix.Audio;
using System.Threading.Tasks;using System.Linq;
using XPI;using static XPI.Res;using static XPI.Log;using static XPI.Aud;using static XPI.Scene;using PureMVC.Interfaces;using PureMVC.Patterns.Observer;using PureMVC.Patterns.Mediator;
using DG.Tweening;using Cinemachine;
using Babybus.CodingTools;

namespace Hotfix.ChineseCharacter.UnitTesting
{
    public class UnitTestingFindRabbitDessertWorldSceneMediator : UnitTestingFindRabbitBaseMediator
    {
        /// <summary>
        /// Hides the base NAME and is passed to the base constructor, so PureMVC registers this
        /// mediator under its own name.
        /// </summary>
        public new const string NAME = "UnitTestingFindRabbitDessertWorldSceneMediator";
        private readonly UnitTestingFindRabbitDessertWorldSceneView _view;
        private readonly SScene _sscene;

        public UnitTestingFindRabbitDessertWorldSceneMediator(object viewComponent, SScene scene)
            : base(NAME, viewComponent)
        {
            // viewComponent must be a UnitTestingFindRabbitDessertWorldSceneView. The as cast
            // yields null otherwise, and LoadWidgets reads _view.InteractiveParent.
            _view = viewComponent as UnitTestingFindRabbitDessertWorldSceneView;
            _sscene = scene;
        }

        protected override async UniTask LoadWidgets()
        {
            await base.LoadWidgets();
            var result = await AppCore.Res
                .LoadAsync<GameObject>(R.Main.UnitTesting.unittestingfindrabbitdessertworld_seg.prefab.dessertworldhidepoint_prefab, Token, ReleasePolicy.HotfixRef).AsUniTask();

            // Returns if the mediator was destroyed while the prefab loaded, so nothing is
            // instantiated into a torn-down scene.
            if (Destroyed)
            {
                return;
            }

            // If the load failed the rabbit house is not initialised, but the interactive widgets
            // and the audio still load.
            if (result.IsLoaded)
            {
                if (_rabbitHouseWidget != null)
                    _rabbitHouseWidget.Init(_targetCount, SceneType.FindRabbit_dessert,
                        Object.Instantiate(result.Result, _rabbitHouseWidget.transform), _playerWidget.SetRabbitEnter, ShowUnitTest);
            }


            var interactiveParent = _view.InteractiveParent.transform;
            // Slot i holds the widget built for child i of InteractiveParent. Each widget receives
            // the player widget through Init.
            _interactiveBaseWidgets = new InteractiveBaseWidget[interactiveParent.childCount];
            for (int i = 0; i < interactiveParent.childCount; i++)
            {
                var widget = AddWidget<DessertWorldInteractiveWidget>(interactiveParent.GetChild(i));
                widget.Init(_playerWidget);
                _interactiveBaseWidgets[i] = widget;
            }

            LoadAllAudioClip(GetAllAudioAddress());
        }

        /// <summary>
        /// Copies every sound address of the dessert world segment into a new list for
        /// LoadAllAudioClip.
        /// </summary>
        private List<string> GetAllAudioAddress()
        {
            var audioAddressList = new List<string>();
            audioAddressList.AddRange(R.Main.UnitTesting.unittestingfindrabbitdessertworld_seg.audio.sound.all);
            return audioAddressList;
        }
    }
}
