/*
 * Loads the magic park's widgets after the base mediator: the hide point prefab instantiated under
 * the rabbit house, one MagicParkInteractiveWidget per child of the view's InteractiveParent, a
 * footmark height, and the park's sound clips. The view constructs this mediator with itself and
 * the scene, and the as cast leaves _view null for any other view type.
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
    public class UnitTestingFindRabbitMagicParkSceneMediator : UnitTestingFindRabbitBaseMediator
    {
        /// <summary>
        /// Hides the base NAME so PureMVC registers this mediator under its own name.
        /// </summary>
        public new const string NAME = "UnitTestingFindRabbitMagicParkSceneMediator";
        private readonly UnitTestingFindRabbitMagicParkSceneView _view;
        private readonly SScene _sscene;

        public UnitTestingFindRabbitMagicParkSceneMediator(object viewComponent, SScene scene) 
            : base(NAME, viewComponent)
        {
            _view = viewComponent as UnitTestingFindRabbitMagicParkSceneView;
            _sscene = scene;
        }

        protected override async UniTask LoadWidgets()
        {
            await base.LoadWidgets();

            // This check is repeated after each await, so a mediator destroyed during either load
            // returns before touching scene objects.
            if (Destroyed)
            {
                return;
            }
            var result = await AppCore.Res
                .LoadAsync<GameObject>(R.Main.UnitTesting.unittestingfindrabbitmagicpark_seg.prefab.magicparkhidepoint_prefab, Token, ReleasePolicy.HotfixRef).AsUniTask();

            if (Destroyed)
            {
                return;
            }

            if (result.IsLoaded)
            {
                // The prefab copy is parented to the rabbit house, which is initialised with the
                // target count, the park scene type, and the player's rabbit-enter and unit-test
                // callbacks.
                if (_rabbitHouseWidget != null)
                    _rabbitHouseWidget.Init(_targetCount, SceneType.FindRabbit_park,
                        Object.Instantiate(result.Result, _rabbitHouseWidget.transform), _playerWidget.SetRabbitEnter, ShowUnitTest);
            }

            var interactiveParent = _view.InteractiveParent.transform;
            // Slot i holds the widget built for child i. Each widget receives the player widget
            // through Init.
            _interactiveBaseWidgets = new InteractiveBaseWidget[interactiveParent.childCount];
            for (int i = 0; i < interactiveParent.childCount; i++)
            {
                var widget = AddWidget<MagicParkInteractiveWidget>(interactiveParent.GetChild(i));
                widget.Init(_playerWidget);
                _interactiveBaseWidgets[i] = widget;
            }

            if (_footmarkWidget != null)
            {
                // Sets the footmark height to -0.6 for this scene, only when a footmark widget
                // exists.
                _footmarkWidget.SetPosY(-0.6f);
            }
            
            LoadAllAudioClip(GetAllAudioAddress());
        }

        /// <summary>
        /// Copies every sound address of the magic park segment into a new list for
        /// LoadAllAudioClip.
        /// </summary>
        private List<string> GetAllAudioAddress()
        {
            var audioAddressList = new List<string>();
            audioAddressList.AddRange(R.Main.UnitTesting.unittestingfindrabbitmagicpark_seg.audio.sound.all);
            return audioAddressList;
        }
    }
}
