using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using ILRuntime.Redstone;
using PureMVC.Interfaces;
using UnityEngine;
using UnityEngine.AI;
using XPI;
using Object = UnityEngine.Object;

namespace Hotfix.ChineseCharacter.CharacterLearning
{
    /// <summary>
    /// Runs the character using game: it loads the lesson's maze, puts the player on it, lays out
    /// one word card per round under the maze's "字卡" node, hands a picked-up card to the player,
    /// counts a round as won when its think box is filled, and runs the player to the end and
    /// saves the result once every round is won.
    /// </summary>
    public class CharacterUsingManagerBlock : BlockMediator
    {
        public const string NAME = "CharacterUsingManagerBlock";

        private const string MazePath = "characterusingmanager.seg/prefab/maze/";
        private const string DefaultMapId = "map_1";

        private CharacterUsingManagerProxy _proxy;
        private CharacterUsingManagerSceneView _view;
        private CharacterUsingMapManager _mapManager;
        private CharacterUsingPlayerControl _playerControl;
        private GameObject _map;
        private Transform _cardParent;
        private CharacterUsingCharacterCard _currentCard;
        private bool _isOver;

        public CharacterUsingManagerBlock() : base(NAME)
        {
        }

        public override List<IProxy> RegisterProxies()
        {
            return null;
        }

        public override Dictionary<string, Type> RegisterCommandTypes()
        {
            return null;
        }

        public override List<string> ListenNotices()
        {
            return new List<string>
            {
                CharacterUsingManagerCmds.SKIP_CHARACTER_USING,
                CharacterUsingManagerCmds.SET_PLAYER_STATE,
                CharacterUsingManagerCmds.FIRST_CARD_GUIDE,
                CharacterUsingManagerCmds.CARD_FLY_TO_TARGET,
                CharacterUsingManagerCmds.PLAYER_LOOK_AT_CAMERA,
                CharacterUsingManagerCmds.SET_PLAYER_ANSWER,
                CharacterUsingManagerCmds.SHOW_PROP_FEEDBACK_EFFECT,
                CharacterUsingManagerCmds.PLAYER_TO_PLAY_ANIM,
                CharacterUsingManagerCmds.GAME_COMPLETED_TO_SETTLEMENT,
            };
        }

        public override void HandleNotices(string name, object[] args)
        {
            // Nothing answers before the maze and the player exist.
            if (_playerControl == null)
            {
                return;
            }

            switch (name)
            {
                case CharacterUsingManagerCmds.SKIP_CHARACTER_USING:
                    // SkipCharacterUsingCmd saves the result; the game itself stops here.
                    StopGame();
                    _mapManager.SKipEvent();
                    break;
                case CharacterUsingManagerCmds.SET_PLAYER_STATE:
                    // False while a door or bridge takes the card, true once it is open again.
                    if (!_isOver)
                    {
                        _playerControl.agent.enabled = (bool)args[0];
                    }
                    break;
                case CharacterUsingManagerCmds.FIRST_CARD_GUIDE:
                    if ((bool)args[0])
                    {
                        _mapManager.CardGuide();
                        SendNotification(CharacterUsingManagerCmds.START_MAP_ARROW_GUIDE);
                    }
                    else
                    {
                        _mapManager.StopCardGuide();
                        SendNotification(CharacterUsingManagerCmds.STOP_MAP_ARROW_GUIDE);
                    }
                    break;
                case CharacterUsingManagerCmds.CARD_FLY_TO_TARGET:
                    // args: the card the player carries, the door or bridge it reached.
                    SendNotification(CharacterUsingManagerCmds.STOP_MAP_ARROW_GUIDE);
                    _mapManager.CheckFlyTarget((Transform)args[0], (Transform)args[1]);
                    break;
                case CharacterUsingManagerCmds.PLAYER_LOOK_AT_CAMERA:
                    _playerControl.DoRotateLookAtCamera();
                    break;
                case CharacterUsingManagerCmds.SET_PLAYER_ANSWER:
                    _playerControl.isAnswering = (bool)args[0];
                    break;
                case CharacterUsingManagerCmds.SHOW_PROP_FEEDBACK_EFFECT:
                    // Sent once for each filled think box: the round is won.
                    _mapManager.ShowInjectEnergyEffect((Transform)args[0]);
                    _proxy.successTimes++;
                    _mapManager.cardGuideIndex = _proxy.successTimes;
                    _mapManager.thinkBoxGuideIndex = _proxy.successTimes;
                    if (!_proxy.IsCompletedGame())
                    {
                        ShowNextCard();
                    }
                    break;
                case CharacterUsingManagerCmds.PLAYER_TO_PLAY_ANIM:
                    _playerControl.PlayAnimState((string)args[0]);
                    break;
                case CharacterUsingManagerCmds.GAME_COMPLETED_TO_SETTLEMENT:
                    // Every opened door or bridge sends this; only the last one ends the game.
                    if (!_isOver && _proxy.IsCompletedGame())
                    {
                        GoToEnding().Forget();
                    }
                    break;
            }
        }

        protected override void OnRegistered()
        {
            _proxy = AppCore.Facade.GetProxy<CharacterUsingManagerProxy>(CharacterUsingManagerProxy.NAME);
            _view = ViewComponent as CharacterUsingManagerSceneView;
            SendNotification(AudioPlayManagerCmds.PLAY_BGM, _proxy.BgmKey, BgmAudioType.None);
            AppCore.UI.ShowAsync(UIs.WndCharacterUsingProgress).AsVoid();
            LoadGame().Forget();
        }

        private async UniTaskVoid LoadGame()
        {
            // The mazes are map_1, map_2 ...: a bare number from the table names map_<number>.
            var mapId = _proxy.GetCurrentLessonMapId();
            if (string.IsNullOrEmpty(mapId))
            {
                mapId = DefaultMapId;
            }
            else if (!mapId.StartsWith("map_"))
            {
                mapId = "map_" + mapId;
            }

            var res = await AppCore.Res.LoadAsync<GameObject>(MazePath + mapId + ".prefab", Token);
            if (Destroyed)
            {
                return;
            }

            if (res == null || !res.IsLoaded)
            {
                Log.Error($"Load character using map fail: {MazePath}{mapId}.prefab");
                return;
            }

            _map = Object.Instantiate(res.Result);
            _mapManager = AddWidget<CharacterUsingMapManager>(_map.transform);
            _mapManager.InitMap();
            _mapManager.ShowMapProp();
            _cardParent = _map.transform.Find("字卡");

            // The player starts at the maze's start point and walks its NavMesh; the scene camera
            // follows it and turns its touches into moves.
            var startPoint = _map.transform.Find("起点");
            var startPos = startPoint != null ? startPoint.position : _view.Duo_bao.transform.position;
            var camera = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy").SceneCamera;
            _playerControl = AddWidget<CharacterUsingPlayerControl>(_view.Duo_bao.transform);
            _playerControl.Init(_map.GetComponentInChildren<NavMeshSurface>(), startPos, camera);
            _playerControl.StartUpdate();
            SendNotification(SceneCameraCmds.SET_FOLLOW_SOMETHING, _playerControl.agent.transform);

            SendNotification(CharacterUsingManagerCmds.SET_GUIDE_BLOKC_MSG, _playerControl, _mapManager);
            SendNotification(CharacterUsingManagerCmds.SHOW_OR_HIDE_PROGRESS, true);
            ShowNextCard();

            if (!_proxy.IsFirstGuideEd)
            {
                SendNotification(CharacterUsingManagerCmds.GAME_FIRST_GUIDE);
            }
            else
            {
                SendNotification(CharacterUsingManagerCmds.WITH_NO_OPREATE_GUIDE, true);
            }
        }

        /// <summary>
        /// Puts this round's card (the card point of index successTimes under "字卡") on the maze.
        /// Walking into it hands it to the player.
        /// </summary>
        private async void ShowNextCard()
        {
            var index = _proxy.successTimes;
            if (_cardParent == null || index >= _cardParent.childCount)
            {
                return;
            }

            var prefab = await _proxy.LoadCharacterCardPrefab();
            if (Destroyed || _isOver || prefab == null)
            {
                return;
            }

            var point = _cardParent.GetChild(index);
            var obj = Object.Instantiate(prefab, point);
            obj.transform.localPosition = Vector3.zero;
            _currentCard = AddWidget<CharacterUsingCharacterCard>(obj.transform);
            _currentCard.Init(_proxy.GetCardWord(), _proxy.GetCardData());
            _currentCard.ShowCard();
            _mapManager.AddCard(_currentCard);
            obj.HandleOnTriggerEnterEvent(OnCardTriggerEnter);
        }

        private void OnCardTriggerEnter(object obj)
        {
            var other = obj as Collider;
            if (other == null || _currentCard == null || _isOver || !other.transform.name.Contains("多宝"))
            {
                return;
            }

            // The card on the maze goes and the player carries a copy of it to the door or bridge.
            var card = _currentCard;
            _currentCard = null;
            card.isFinish = true;
            card.gameObject.UnHandleOnTriggerEnterEvent(OnCardTriggerEnter);
            RemoveWidget(card, true);
            _playerControl.LoadCharacterCard();
            SendNotification(CharacterUsingManagerCmds.STOP_MAP_ARROW_GUIDE);
        }

        /// <summary>
        /// The last round is won: the player runs to the maze's end point, then the result is
        /// saved, which starts the settlement.
        /// </summary>
        private async UniTaskVoid GoToEnding()
        {
            StopGame();
            SendNotification(CharacterUsingManagerCmds.SHOW_COMPLETED_EFFECT, true);
            var endPoint = _map.transform.Find("终点");
            if (endPoint != null)
            {
                var arrived = new UniTaskCompletionSource<bool>();
                _playerControl.GotoEnding(endPoint.position, arrived);
                await arrived.Task;
                if (Destroyed)
                {
                    return;
                }
            }

            SendNotification(CharacterUsingManagerCmds.SHOW_COMPLETED_EFFECT, false);
            _proxy.FinishDataSave();
        }

        private void StopGame()
        {
            _isOver = true;
            SendNotification(CharacterUsingManagerCmds.STOP_GUIDE_BLOCK_RUN);
            SendNotification(CharacterUsingManagerCmds.STOP_MAP_ARROW_GUIDE);
            SendNotification(CharacterUsingManagerCmds.SHOW_OR_HIDE_PROGRESS, false);
            SendNotification(SceneCameraCmds.CANCEL_FOLLOW_SOMETHING);
        }

        protected override void OnRemoved()
        {
            if (_map != null)
            {
                Object.Destroy(_map);
            }
        }
    }
}
