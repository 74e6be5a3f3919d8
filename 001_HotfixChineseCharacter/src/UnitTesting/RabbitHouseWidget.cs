/*
 * Builds and tracks the rabbits of one find-rabbit round. Init stores the two callbacks, then
 * creates a rabbit widget for each of the first targetCount children of RabbitParent. It also
 * creates hide-point widgets of a scene-specific class from the first child of the hide-point
 * root, open positions from its second child, and spawn positions from SpawnPointParent. The three
 * point lists pass through OutOfOrder before the rabbits are split into open and hidden ones.
 * During play, CheckEnterRabbitState lets one rabbit engage at a time until SetExitRabbitState,
 * and RabbitCatchEdCallback drops a caught rabbit before raising the question callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using App.Main;

namespace Hotfix.ChineseCharacter.UnitTesting
{
    public class RabbitHouseWidget : BaseWidget
    {
        /// <summary>
        /// Set to the rabbit most recently reported caught.
        /// </summary>
        public RabbitWidget CurrentRabbitWidget { get; set; }
        private List<RabbitWidget> _rabbitWidgets;
        private Vector3[] _unHideSpawnPoints;
        private HidePointBaseWidget[] _hideSpawnPointWidgets;
        private Vector3[] _spawnPoints;
        private GameObject _breakEffect;
        private bool _isRabbitEnter;
        private Action _playerEnterRabbitState;
        private Action _showQuestionCallback;

        private Transform _hidePointParent;

        /// <summary>
        /// RabbitParent and the spawn-point root need at least targetCount children, and InitFinder
        /// must already have filled both properties.
        /// </summary>
        public void Init(int targetCount, SceneType type, GameObject hidePoint, Action playerEnterRabbitState, Action showQuestionCallback)
        {
            _hidePointParent = hidePoint.transform;
            _showQuestionCallback = showQuestionCallback;
            _playerEnterRabbitState = playerEnterRabbitState;
            AddWidget(targetCount, type);
        }

        private void AddWidget(int targetCount, SceneType type)
        {
            var rabbitParent = RabbitParent.transform;

            _rabbitWidgets = new List<RabbitWidget>();
            for (var i = 0; i < targetCount; i++)
            {
                _rabbitWidgets.Add(AddWidget<RabbitWidget>(rabbitParent.GetChild(i)));
            }

            var hidePoint = _hidePointParent.transform.GetChild(0);
            var count = hidePoint.childCount;
            _hideSpawnPointWidgets = new HidePointBaseWidget[count];
            // For any other SceneType the array keeps its length, but every entry stays null.
            switch (type)
            {
                case SceneType.FindRabbit_dessert:
                    for (var i = 0; i < count; i++)
                    {
                        _hideSpawnPointWidgets[i] = AddWidget<DessertWorldHidePointWidget>(hidePoint.GetChild(i));
                    }

                    break;
                case SceneType.FindRabbit_toy:
                    for (var i = 0; i < count; i++)
                    {
                        _hideSpawnPointWidgets[i] = AddWidget<ToyCityHidePointWidget>(hidePoint.GetChild(i));
                    }

                    break;
                case SceneType.FindRabbit_park:
                    for (var i = 0; i < count; i++)
                    {
                        _hideSpawnPointWidgets[i] = AddWidget<MagicParkHidePointWidget>(hidePoint.GetChild(i));
                    }

                    break;
            }

            hidePoint = _hidePointParent.transform.GetChild(1);
            count = hidePoint.childCount;
            _unHideSpawnPoints = new Vector3[count];
            for (var i = 0; i < count; i++)
            {
                _unHideSpawnPoints[i] = hidePoint.GetChild(i).position;
            }

            var spawnPoints = SpawnPointParent.transform;
            count = spawnPoints.childCount;
            _spawnPoints = new Vector3[count];
            for (var i = 0; i < count; i++)
            {
                _spawnPoints[i] = spawnPoints.GetChild(i).position;
            }

            _hideSpawnPointWidgets.OutOfOrder();
            _unHideSpawnPoints.OutOfOrder();
            _spawnPoints.OutOfOrder();

            int openCount;
            // Up to six rabbits, half are open, rounding down: 5 gives 2 open and 3 hidden. Above
            // six, the hidden ones take every hide point: 8 rabbits with 5 hide points give 3 open
            // and 5 hidden.
            if (targetCount <= 6)
            {
                openCount = targetCount / 2;
            }
            else
            {
                openCount = targetCount - _hideSpawnPointWidgets.Length;
            }

            // Open rabbits use open point i and hidden rabbits use prop i - openCount, so both point
            // lists must be long enough for their share or indexing runs past the end.
            for (var i = 0; i < targetCount; i++)
            {
                if (i < openCount)
                {
                    // Open rabbits get a fixed position, while hidden rabbits get a hide-point
                    // widget.
                    _rabbitWidgets[i].Init(RabbitHideType.不隐藏, _unHideSpawnPoints[i], _spawnPoints[i],
                        RabbitCatchEdCallback, CheckEnterRabbitState);
                }
                else
                {
                    _rabbitWidgets[i].Init(RabbitHideType.全隐藏, _hideSpawnPointWidgets[i - openCount], _spawnPoints[i],
                        RabbitCatchEdCallback, CheckEnterRabbitState);
                }
            }
        }

        /// <summary>
        /// Puts every remaining rabbit into its starting state at its hide position.
        /// </summary>
        public void ForceStartGame()
        {
            for (var i = 0; i < _rabbitWidgets.Count; i++)
            {
                _rabbitWidgets[i].ForceBornState();
            }
        }

        /// <summary>
        /// The first rabbit to report wins. Later reports are ignored until SetExitRabbitState
        /// clears the flag.
        /// </summary>
        private void CheckEnterRabbitState(RabbitWidget rabbitControl)
        {
            if (_isRabbitEnter)
            {
                return;
            }

            _isRabbitEnter = true;
            _playerEnterRabbitState?.Invoke();
            rabbitControl.OnGetPlayerCallback();
        }

        public void SetExitRabbitState()
        {
            _isRabbitEnter = false;
        }
        
        public void RabbitCatchEdCallback(RabbitWidget rabbitControl)
        {
            CurrentRabbitWidget = rabbitControl;
            // Removal keeps the caught rabbit out of later ForceStartGame and GetNearestRabbit
            // scans.
            _rabbitWidgets.Remove(CurrentRabbitWidget);
            _showQuestionCallback?.Invoke();
        }

        public GameObject RabbitParent { get; private set; }
        public GameObject SpawnPointParent { get; private set; }

        protected RabbitHouseWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            // Both roots are looked up by name under this widget's transform.
            RabbitParent = BaseView.FindObject("[兔子集合]", transform);
            SpawnPointParent = BaseView.FindObject("[出生点]", transform);
        }

        /// <summary>
        /// Linear scan over the remaining rabbits, comparing squared distances, which order the
        /// same as real distances without a square root. Rabbits already got are skipped, ties keep
        /// the earlier one, and null comes back when none qualifies.
        /// </summary>
        public RabbitWidget GetNearestRabbit(Vector3 playerPos)
        {
            RabbitWidget rabbit = null;
            int count = _rabbitWidgets.Count;
            float length = 0;

            for (var i = 0; i < count; i++)
            {
                RabbitWidget rabbitWidget = _rabbitWidgets[i];
                if (rabbitWidget.IsGet())
                {
                    continue;
                }

                if (rabbit == null)
                {
                    rabbit = rabbitWidget;
                    length = (playerPos - rabbitWidget.transform.position).sqrMagnitude;
                }
                else
                {
                    var temp = (playerPos - _rabbitWidgets[i].transform.position).sqrMagnitude;
                    if (temp < length)
                    {
                        rabbit = rabbitWidget;
                        length = temp;
                    }
                }
            }

            return rabbit;
        }
    }

}
