/*
 * Gives each answer item a flag copied from a prefab loaded before the base load. On a correct
 * answer, the scene flag for the current round is moved to the world point under the answered
 * item's flag on screen, and the item's own flag is hidden. The scene flag then flies back to its
 * original position along a curved path while it rotates and grows into its resting pose. The
 * round counter advances and the base handler runs only when that flight ends.
 */
using UnityEngine;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using System;
using System.Collections.Generic;
using Object = UnityEngine.Object;
using App.Main;

namespace Hotfix.ChineseCharacter.History
{
    // ReSharper disable once IdentifierTypo
    public class HsQiJiGuang0304Block : HsGameBaseBlock
    {
        private GameObject _itemPre;
        private Transform _currentFlag;
        /// <summary>
        /// The depth in front of the scene camera at which the flight starts.
        /// </summary>
        private readonly float _relativeDep = 52f;
        /// <summary>
        /// Together with _scale, this shapes the single waypoint of the flight path; see GetPath.
        /// </summary>
        private readonly float _high = 1f;
        private readonly float _scale = 0.8f;
        /// <summary>
        /// One array is reused for every path, so each call to GetPath overwrites the previous
        /// path.
        /// </summary>
        private Vector3[] _paths = new Vector3[2];
        private AnimationCurve _moveCurve;

        public const string NAME = "HsQiJiGuang0304Block";

        private Transform _root;
        private Camera _sceneCamera;
        private Transform _flagRotPoint;
        private List<Transform> _flags = new List<Transform>();

        protected override void FindGameObject()
        {
            base.FindGameObject();

            _root = FindObjectInGame<Transform>("旗子");
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _flagRotPoint = FindObjectInGame<Transform>("新汉字-戚继光关卡-旗子 (13)");
            // Flags are kept in hierarchy order, and the round count indexes into this list, so
            // the root needs at least one child per round.
            foreach (Transform item in _root)
                _flags.Add(item);
        }

        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }

        protected override async UniTask Load()
        {
            var request = await AppCore.Res.LoadAsync<GameObject>("hscharacterqijiguang.seg/prefab/item/旗子.prefab", Token);
            // Stops here if the block was destroyed during the await, so the base load never runs
            // on a dead block.
            if (Destroyed)
                return;
            if (request?.Result != null)
                _itemPre = request.Result;
            await base.Load().SuppressCancellationThrow();
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = AddWidget<HsQiJiGuang0304ItemWidget>(tran);
            // If the prefab failed to load, the widget gets no flag, and its Flag stays unset.
            if (_itemPre != null)
            {
                var obj = Object.Instantiate(_itemPre, tran);
                ((HsQiJiGuang0304ItemWidget)Items[index]).SetItem(obj.transform);
            }
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            if (AppCore.ComplexData != null)
                _moveCurve = AppCore.ComplexData.GetCurve("拼东西运动");
            else
                _moveCurve = AnimationCurve.Constant(0f, 1f, 0f);
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            var item = (HsQiJiGuang0304ItemWidget)itemBase;
            Audio.Sound.PlayAsync("hscharacterqijiguang.seg/audio/sound/qjg0304001.ogg", Token, false);
            _currentFlag = _flags[_currentRoundCount];
            var endPoint = AppCore.UI.UICamera.WorldToScreenPoint(item.Flag.position);
            // ScreenToWorldPoint reads z as the distance from the camera, so the depth used is the
            // camera z plus 52; a camera at z = -10 puts the point 42 units in front of it.
            endPoint.z = _sceneCamera.transform.position.z + _relativeDep;
            endPoint = _sceneCamera.ScreenToWorldPoint(endPoint);
            GetPath(endPoint, _currentFlag.position);
            item.Flag.gameObject.SetActive(false);
            // The flag has to be at the start point before DOPath is created, because the path
            // tween starts from the flag's current position.
            _currentFlag.position = endPoint;
            // From() plays the rotation from the marker's angles to the flag's own rotation, and
            // the next line plays the scale from half size up to full size.
            _currentFlag.DORotate(_flagRotPoint.eulerAngles, 1f).From().SetLink(_currentFlag.gameObject);
            _currentFlag.DOScale(_currentFlag.localScale * 0.5f, 1f).From().SetLink(_currentFlag.gameObject);
            _currentFlag.gameObject.SetActive(true);
            _currentFlag.DOPath(_paths, 1.2f, PathType.CatmullRom, PathMode.Full3D)
                .SetEase(_moveCurve)
                .SetLink(_currentFlag.gameObject)
                .OnComplete(() =>
                {
                    // The round is advanced only after the flight, so a later answer cannot pick
                    // this flag again.
                    _currentRoundCount++;
                    base.OnAnswerRight(item);
                });
        }

        private Vector3[] GetPath(Vector3 starPos, Vector3 endPos)
        {
            // The waypoint sits 80% of the way from start to end, lifted by _high; for start
            // (0,0,0) and end (10,0,0) it is (8,1,0).
            var center = (endPos - starPos) * _scale + starPos;
            _paths[0] = center + Vector3.up*_high;
            _paths[1] = endPos;

            return _paths;
        }
    }
}
