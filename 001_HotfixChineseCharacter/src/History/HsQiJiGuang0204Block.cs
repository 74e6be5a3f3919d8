/*
 * Runs a round game in which each right answer sends a bomb from the answered item into the
 * current round's pit. Load fetches the bomb prefab before base loading. AddItemWidget places a
 * copy of it under each item and hands it to the widget as Bomb. OnAnswerRight hides that bomb and
 * flies one shared scene bomb from the same screen spot along _paths. One second in, the bury
 * effect plays, the pit swaps its first child for its second, and _currentRoundCount advances. The
 * base right-answer handling runs only when the 1.2-second path ends.
 */
using Cysharp.Threading.Tasks;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsQiJiGuang0204Block : HsGameBaseBlock
    {
        public const string NAME = nameof(HsQiJiGuang0204Block);
        private readonly float _relativeDep = 20f;
        private readonly float _high = 1f;
        private readonly float _scale = 0.8f;
        private readonly float _upOffset = 0.5f;
        private readonly float _forwardOffset;
        private Transform _root;
        private Camera _sceneCamera;
        private Transform _bomb;
        private Transform _buryEffect;
        private Vector3[] _paths = new Vector3[3];
        private GameObject _itemPre;
        private AnimationCurve _moveCurve;
        private List<Transform> _pits = new List<Transform>();

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _root = FindObjectInGame<Transform>("坑");
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _bomb = FindObjectInGame<Transform>("新汉字-戚继光-瓷蒺藜 (1)");
            _buryEffect = FindObjectInGame<Transform>("帐篷消失特效");
            // Pits are kept in child order, and _currentRoundCount indexes them, so child order is
            // round order. Each pit needs a child 0 (shown before) and a child 1 (shown after).
            foreach (Transform pit in _root)
                _pits.Add(pit);
        }
        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }
        protected override async UniTask Load()
        {
            var itemPrefab = await AppCore.Res.LoadAsync<GameObject>("hscharacterqijiguang.seg/prefab/item/瓷蒺藜.prefab", Token);
            // The block may be torn down during the await, so nothing is stored afterwards.
            if (Destroyed)
                return;
            // If the load gives no result, _itemPre stays null and AddItemWidget adds no bomb.
            if (itemPrefab is { Result: not null })
                _itemPre = itemPrefab.Result;
            // Runs after the bomb prefab is stored, so _itemPre is set before base loading goes
            // on.
            await base.Load().SuppressCancellationThrow();
        }
        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = AddWidget<HsQiJiGuang0204ItemWidget>(tran);
            if (_itemPre != null)
            {
                var pit = Object.Instantiate(_itemPre, tran);
                ((HsQiJiGuang0204ItemWidget)Items[index]).SetItem(pit.transform);
            }
        }
        protected override void InitGameData()
        {
            base.InitGameData();
            // Falls back to a straight 0-to-1 curve when ComplexData is absent.
            if (AppCore.ComplexData != null)
                _moveCurve = AppCore.ComplexData.GetCurve("拼东西运动");
            else
                _moveCurve = AnimationCurve.Linear(0, 0, 1, 1);
        }
        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            itemBase.SpecialHide();
            var item = (HsQiJiGuang0204ItemWidget)itemBase;
            Audio.Sound.PlayAsync("hscharacterqijiguang.seg/audio/sound/qjg0204001.ogg", Token);
            App.Main.EffectManager.HideHolders(_buryEffect.name, _buryEffect.gameObject);
            _buryEffect.position = _pits[_currentRoundCount].GetChild(0).position;
            // Projects the UI bomb to screen space, then back into the scene at the depth set on
            // the next line. For example, a camera at z = -10 gives depth 10.
            Vector3 worldPos = AppCore.UI.UICamera.WorldToScreenPoint(item.Bomb.position);
            worldPos.z = _sceneCamera.transform.position.z + _relativeDep;
            worldPos = _sceneCamera.ScreenToWorldPoint(worldPos);
            GetPath(worldPos, _pits[_currentRoundCount].GetChild(0).position + Vector3.up * _upOffset + Vector3.forward * _forwardOffset);
            item.Bomb.gameObject.SetActive(false);
            _bomb.position = worldPos;
            // From() snaps the bomb to 0.7 of its scale and grows it back over 1 second.
            _bomb.DOScale(_bomb.localScale * 0.7f, 1).From().SetLink(_bomb.gameObject);
            _bomb.gameObject.SetActive(true);
            // Fires at 1 second, before the 1.2-second path ends, so the bomb is hidden during the
            // final drop. The pit used here is read before the counter moves on.
            AddTimeOut(() =>
            {
                App.Main.EffectManager.PlayHolders(_buryEffect.name, _buryEffect.gameObject);
                _bomb.gameObject.SetActive(false);
                _pits[_currentRoundCount].GetChild(0).gameObject.SetActive(false);
                _pits[_currentRoundCount].GetChild(1).gameObject.SetActive(true);
                _currentRoundCount++;
            }, 1);
            // Catmull-Rom runs from the bomb's current position through the three points from
            // GetPath.
            _bomb.DOPath(_paths, 1.2f, PathType.CatmullRom, PathMode.Full3D, 10).SetEase(_moveCurve).SetLink(_bomb.gameObject).OnComplete(() =>
            {
                base.OnAnswerRight(item);
            });
        }
        /// <summary>
        /// Fills the shared _paths in place, and the caller ignores the return value. For example,
        /// start (0,0,0) and end (10,0,0) with _scale 0.8 give (8,1,0), then (10,0,0), then 2.5
        /// units down the bomb's up axis.
        /// </summary>
        private Vector3[] GetPath(Vector3 starPos, Vector3 endPos)
        {
            var middlePos = (endPos - starPos) * _scale + starPos;
            _paths[0] = middlePos + Vector3.up * _high;
            _paths[1] = endPos;
            _paths[2] = endPos + _bomb.up * -2.5f;
            return _paths;
        }
    }
    public class HsQiJiGuang0204ItemWidget : HsGameItemBaseWidget
    {
        public Transform Bomb { get; private set; }

        protected HsQiJiGuang0204ItemWidget(Transform transform) : base(transform)
        {
        }
        public void SetItem(Transform item)
        {
            Bomb = item;
            // Fixed local placement, turn and scale of the bomb under its item.
            item.localPosition = new Vector3(0, -74, 0);
            item.localEulerAngles = new Vector3(0, 180, 0);
            item.localScale = Vector3.one * 420;
            _shakeTran = item;
        }
        public override void ShowItem()
        {
            // OnAnswerRight deactivates the bomb, so showing the item turns it back on.
            Bomb.gameObject.SetActive(true);
            base.ShowItem();
        }
    }
}
