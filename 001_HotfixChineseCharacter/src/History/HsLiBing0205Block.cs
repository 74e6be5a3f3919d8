/*
 * Runs a round-based game in which a right answer swaps the item's UI stone for its matching 3D
 * stone and throws it along a curved path onto the current round's scene stone. Load fetches the
 * stone prefab, and AddItemWidget pairs each item's copy with the 3D stone child at the same
 * index. FindGameObject collects the camera, its end point and the per-round target stones. After
 * the flight, the target stone appears and the round count rises. On the last round, the camera
 * moves to its end point before the base handler runs.
 */
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using XPI;

namespace Hotfix.ChineseCharacter.History
{
    public class HsLiBing0205Block : HsGameBaseBlock
    {
        public const string NAME = "HsLiBing0205Block";

        private Camera _targetCamera;
        private Transform _cameraEndPoint;
        private GameObject _itemPre;
        private Transform[] _stoneLists;
        /// <summary>
        /// View depth of the 3D stone minus the near plane, reused as the distance along the cast
        /// ray.
        /// </summary>
        private float _distance;
        private Vector3 _pos;
        /// <summary>
        /// Four control points for the Catmull-Rom flight, overwritten on every answer.
        /// </summary>
        private Vector3[] _path = new Vector3[4];

        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }

        protected override async UniTask Load()
        {
            {
                var res = await AppCore.Res.LoadAsync<GameObject>("hscharacterlibing.seg/prefab/item/石头.prefab", Token);
                if (Destroyed) return;
                if (res != null && res.Result != null)
                {
                    _itemPre = res.Result;
                }
            }

            await base.Load().SuppressCancellationThrow();
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = AddWidget<HsLiBing0205ItemWidget>(tran);
            if (_itemPre != null)
            {
                var pre = UnityEngine.Object.Instantiate(_itemPre, tran);
                // Item n takes child n of that group, so the group needs at least as many children
                // as there are items.
                var stonePos = FindObjectInGame<Transform>("假石头").GetChild(index);
                ((HsLiBing0205ItemWidget)Items[index]).SetStone(stonePos, pre.transform);
            }
        }
        protected override void FindGameObject()
        {
            base.FindGameObject();
            _targetCamera = FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("CameraEndPoint");
            var bamboo = FindObjectInGame<Transform>("石头");
            _stoneLists = new Transform[bamboo.childCount];
            for (var i = 0; i < bamboo.childCount; i++)
            {
                _stoneLists[i] = bamboo.GetChild(i);
            }
        }

        #region 修改

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            HsLiBing0205ItemWidget item = (HsLiBing0205ItemWidget)itemBase;
            var stone = item.Stone3dTran;
            // Projects the camera-to-stone vector onto the camera's forward axis; example: a stone
            // 10 units ahead with near plane 0.3 gives 9.7.
            _distance = Vector3.Dot(item.Stone3dTran.position - _targetCamera.transform.position,
                _targetCamera.transform.forward) - _targetCamera.nearClipPlane;
            _pos = AppCore.UI.UICamera.WorldToScreenPoint(item.StoneUITran.position);
            // The UI stone's screen point is cast from _targetCamera and the 3D stone is placed
            // _distance along that ray, so it starts where the UI stone appeared on screen, at
            // about its own depth.
            stone.position = _targetCamera.ScreenPointToRay(_pos).GetPoint(_distance);
            stone.gameObject.SetActive(true);
            item.StoneUITran.gameObject.SetActive(false);
            _path[0] = stone.position;
            _path[3] = _stoneLists[_currentRoundCount].position;
            // Point 1 is the midpoint raised to height 2.5 and point 2 sits above the target at
            // height 2, forming an arc that drops onto the target.
            _path[1] = (_path[0] + _path[3]) * 0.5f;
            _path[1].y = 2.5f;
            _path[2] = _stoneLists[_currentRoundCount].position;
            _path[2].y = 2;
            Audio.Sound.PlayAsync("hscharacterlibing.seg/audio/sound/lb0205001.ogg", Token);
            // Rotation and scale reach the target's values in 0.5 seconds, half of the one-second
            // path.
            stone.DORotate(_stoneLists[_currentRoundCount].eulerAngles, 0.5f).SetLink(stone.gameObject);
            stone.DOScale(_stoneLists[_currentRoundCount].lossyScale, 0.5f).SetLink(stone.gameObject);
            stone.DOPath(_path, 1, PathType.CatmullRom, PathMode.Full3D, 10).SetLink(stone.gameObject).OnComplete(() =>
            {
                stone.gameObject.SetActive(false);
                // The target is revealed before the count advances, so _currentRoundCount still
                // indexes this round.
                _stoneLists[_currentRoundCount].gameObject.SetActive(true);
                _currentRoundCount++;
                if (_currentRoundCount == RoundCount)
                {
                    // On the last round only, the camera moves position-only for 1.2 seconds and
                    // the base handler waits for it.
                    _targetCamera.transform.DOMove(_cameraEndPoint.position, 1.2f).SetLink(_targetCamera.gameObject)
                        .OnComplete(() => { base.OnAnswerRight(item); });
                    return;
                }

                base.OnAnswerRight(item);
            });
        }

        #endregion
    }
}
