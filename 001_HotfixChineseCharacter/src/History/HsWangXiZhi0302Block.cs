/*
 * Runs the stone-stacking round: each correct answer flies a 3D stone from where its UI stone
 * appears on screen into the next free slot of a pile. Load fetches the stone prefab before the
 * base load runs. AddItemWidget then puts one copy of that prefab under each item and pairs it
 * with the matching 3D stone. FindGameObject gathers the camera, the landing effect and the
 * ordered slot list. OnAnswerRight consumes one slot per right answer. On the last round it moves
 * the camera to its end point before passing control to the base handler.
 */
using System.Collections.Generic;
using static Hotfix.AppCore;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.History
{
    public class HsWangXiZhi0302Block : HsGameBaseBlock
    {
        private Vector3[] _path = new Vector3[4];

        private GameObject _itemPre;


        private Camera _targetCamera;
        private Transform _cameraEndPoint;
        private float _distance;

        private GameObject _putEffect;
        private Vector3 _pos;

        public const string NAME = "HsWangXiZhi0302Block";

        private List<Transform> _stoneLists = new List<Transform>();
            
        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }

        protected override async UniTask Load()
        {
            var res = await AppCore.Res.LoadAsync<GameObject>("hscharacterwangxizhi.seg/prefab/item/石头.prefab", Token);
            // Stops here if the block was destroyed while loading, so the base load never runs on
            // a dead block.
            if (Destroyed) return;
            if (res != null && res.Result != null)
            {
                _itemPre = res.Result;
            }
            // Cancellation of the base load is swallowed rather than thrown out of this override.
            await base.Load().SuppressCancellationThrow();
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = AddWidget<HsWangXiZhi0302ItemWidget>(tran);
            if (_itemPre != null)
            {
                var preGo = Object.Instantiate(_itemPre, tran);
                // Child index matches item index, so item 2 is paired with the third child; that
                // child is the 3D stone that will fly.
                var targetPoint = FindObjectInGame<Transform>("假石头").GetChild(index);
                (Items[index] as HsWangXiZhi0302ItemWidget).SetStone(targetPoint, preGo.transform);
            }
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            itemBase.SpecialHide();
            // The count is raised before the tween starts, so the OnComplete checks below already
            // include this answer.
            _currentRoundCount++;
            var item = itemBase as HsWangXiZhi0302ItemWidget;
            var tran = item.Stone3dTran;
            // Depth of the 3D stone along the camera's forward axis, less the near clip distance,
            // since the screen ray starts on the near plane. For example, 10 units ahead with near
            // 0.3 gives 9.7.
            _distance = Vector3.Dot(tran.position - _targetCamera.transform.position, _targetCamera.transform.forward) - _targetCamera.nearClipPlane;
            _pos = AppCore.UI.UICamera.WorldToScreenPoint(item.StoneUITran.position);
            // Places the 3D stone on the game camera's ray through the UI stone's screen point, at
            // roughly its old depth, so it appears to replace the UI stone.
            tran.position = _targetCamera.ScreenPointToRay(_pos).GetPoint(_distance);
            tran.gameObject.SetActive(true);
            item.StoneUITran.gameObject.SetActive(false);
            _path[0] = tran.position;
            // The first slot in the list is always the target; the list must hold at least
            // RoundCount slots.
            _path[3] = _stoneLists[0].position;
            // The second control point lies 70% of the way from start to slot, lifted to world
            // height 1. The third point sits 0.3 above the slot, so the Catmull-Rom curve arcs
            // over and drops in.
            _path[1] = (_path[3] - _path[0]) * 0.7f + _path[0];
            _path[1].y = 1;
            _path[2] = _stoneLists[0].position;
            _path[2].y = _path[3].y + 0.3f;
            tran.DORotate(_stoneLists[0].eulerAngles, 1f).SetLink(tran.gameObject);
            tran.DOScale(_stoneLists[0].lossyScale, 1f).SetLink(tran.gameObject);
            tran.DOPath(_path, 1f, PathType.CatmullRom, PathMode.Full3D).SetLink(tran.gameObject).OnComplete(() =>
            {
                // The landing effect plays on every round except rounds 6 and 12.
                if (_currentRoundCount != 6 && _currentRoundCount != 12)
                {
                    _putEffect.transform.position = _stoneLists[0].position;
                    App.Main.EffectManager.PlayHolders(_putEffect.name, _putEffect);
                }
                
                Audio.Sound.PlayAsync("hscharacterwangxizhi.seg/audio/sound/wxz0302001.ogg", Token, false);
                
                item.Stone3dTran.gameObject.SetActive(false);
                _stoneLists[0].gameObject.SetActive(true);
                // Removing the filled slot makes the next answer target the following one, in
                // child order of the first pile, then the second.
                _stoneLists.RemoveAt(0);
                if (_currentRoundCount == RoundCount)
                {
                    // On the final round the base handler waits until the camera has reached its
                    // end point.
                    _targetCamera.transform.DOMove(_cameraEndPoint.position, 1.2f).SetLink(_targetCamera.gameObject).OnComplete(() =>
                    { base.OnAnswerRight(item); });
                    return;
                }

                base.OnAnswerRight(item);
            });
        }
        protected override void FindGameObject()
        {
            base.FindGameObject();
            _targetCamera = FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("CameraEndPoint");
            _putEffect = FindObjectInGame("石头落地特效");
            var parent = FindObjectInGame<Transform>("石头堆");
            // Slots from the first pile come before those from the second, which sets the fill
            // order.
            for (int i = 0; i < parent.childCount; i++)
            {
                _stoneLists.Add(parent.GetChild(i));
            }
            parent = FindObjectInGame<Transform>("石头堆 (1)");
            for (int i = 0; i < parent.childCount; i++)
            {
                _stoneLists.Add(parent.GetChild(i));
            }
        }
    }
}
