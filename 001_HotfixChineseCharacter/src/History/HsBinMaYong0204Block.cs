/*
 * Runs a track-building round game: each right answer sends one piece of the scene's track from
 * the answered item's on-screen spot along a curved path to its resting place. FindGameObject
 * gathers the track pieces in child order, Load fetches the prefab that AddItemWidget clones into
 * every item, and OnAnswerRight converts the item's UI position into scene space before tweening.
 * The round counter picks the piece, and it is advanced only after the flight finishes, just
 * before the base class is told the answer was right.
 */
using Cysharp.Threading.Tasks;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
namespace Hotfix.ChineseCharacter.History
{

    public class HsBinMaYong0204Block : HsGameBaseBlock
    {
        /// <summary>
        /// Added to the scene camera's z to give the z value handed to ScreenToWorldPoint for the
        /// launch point.
        /// </summary>
        private readonly float _relativeDep = 45;
        private readonly float _high = 1;
        /// <summary>
        /// Fraction of the way from start to end where the raised waypoint sits; see GetPath.
        /// </summary>
        private readonly float _scale = .7f;
        /// <summary>
        /// Shared buffer that every GetPath call refills; it is the waypoint array passed to
        /// DOPath.
        /// </summary>
        private Vector3[] _paths = new Vector3[2];
        /// <summary>
        /// One track piece per round, in the root's child order and indexed by _currentRoundCount,
        /// so the root needs at least as many children as there are rounds.
        /// </summary>
        private List<Transform> _parts = new List<Transform>();

        private GameObject _itemPre = null;

        public const string NAME = nameof(HsBinMaYong0204Block);
        Camera _sceneCamera;
        Transform _root;
        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _root = FindObjectInGame<Transform>("新汉字-秦始皇关卡-轨道");
            foreach (Transform item in _root)
            {
                _parts.Add(item);
            }
        }
        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }
        protected override async UniTask Load()
        {
            var tool = await AppCore.Res.LoadAsync<GameObject>("hscharacterbinmayong.seg/prefab/item/枕木.prefab", Token);
            // If the block was destroyed while loading, base.Load is skipped; a failed load leaves
            // _itemPre null, and items then get no prefab copy.
            if (!Destroyed)
            {
                if (tool != null && tool.Result != null)
                {
                    _itemPre = tool.Result;
                }
                await base.Load().SuppressCancellationThrow();
            }
        }
        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = AddWidget<HsBinMaYong0204ItemWidget>(tran);
            if (_itemPre != null)
            {
                // The clone becomes the widget's Effect and shake target through SetItem.
                GameObject go = GameObject.Instantiate(_itemPre, tran);
                (Items[index] as HsBinMaYong0204ItemWidget).SetItem(go.transform);
            }
        }
        protected override void InitGameData()
        {
            base.InitGameData();
            var oldtra = _sceneObj.transform.Find("场景/路面对象");
            if (oldtra != null)
            {
                oldtra.gameObject.SetActive(false);
            }
        }
        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            var item = itemBase as HsBinMaYong0204ItemWidget;
            var worldPos = AppCore.UI.UICamera.WorldToScreenPoint(item.Effect.position);
            worldPos.z = _sceneCamera.transform.position.z + _relativeDep;
            worldPos = _sceneCamera.ScreenToWorldPoint(worldPos);

            item.Effect.gameObject.SetActive(false);
            // The counter advances only in OnComplete, so the same piece is used for the whole
            // flight and the next round takes the following child.
            GetPath(worldPos, _parts[_currentRoundCount]);
            _parts[_currentRoundCount].position = worldPos;
            _parts[_currentRoundCount].gameObject.SetActive(true);
            _parts[_currentRoundCount].DOPath(_paths, 1, PathType.CatmullRom)
                .SetLink(_parts[_currentRoundCount].gameObject)
                .OnComplete(() =>
                {
                    Audio.Sound.PlayAsync("hscharacterbinmayong.seg/audio/sound/bmy0204001.ogg", Token);
                    _currentRoundCount++;
                    base.OnAnswerRight(item);  
                });
        }

        /// <summary>
        /// Builds a two-point Catmull-Rom path: a point raised 2 units, 70% of the way along, then
        /// the target. Example: start (0,0,0) and end (10,0,0) give mid (7,0,0), so the waypoints
        /// are (7,2,0) and (10,0,0).
        /// </summary>
        private Vector3[] GetPath(Vector3 starPos, Transform endPos)
        {
            var midPos = (endPos.position - starPos) * _scale + starPos;
            _paths[0] = midPos + Vector3.up * _high * 2;
            _paths[1] = endPos.position;
            return _paths;
        }
    }
}
