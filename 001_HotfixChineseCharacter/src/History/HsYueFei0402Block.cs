/*
 * Loads one prefab, puts a copy inside each answer item, and on a right answer flies a single
 * scene object from that item's place on screen into the scene slot for the current round, where
 * it is swapped for the slot's own object. FindGameObject fills the camera, flying object and slot
 * fields, which InitGameData then reads to record the flyer's starting pose and depth.
 * _currentRoundCount picks the slot, so the slot group needs at least RoundCount children. The
 * last round also triggers a happy animation and a camera move, and each round hands off to the
 * base answer handling two seconds after the flight ends.
 */
using System;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using XPI;
using static XPI.Aud;
using static XPI.Res;
using Random = UnityEngine.Random;

namespace Hotfix.ChineseCharacter.History
{
    public class HsYueFei0402Block : HsGameBaseBlock
    {
        public const string NAME = "HsYueFei0402Block";

        private Camera _targetCamera;
        
        private Transform _cameraEndPoint;

        private Transform _cannonTran;

        private GameObject _itemPre;

        private Vector3 _oriLoEuler;

        private Vector3 _oriLoScale;

        /// <summary>
        /// Depth along the camera's forward axis from the near clip plane to the flying object,
        /// used to put the flyer back into the scene at about that depth.
        /// </summary>
        private float _distance;

        

        private Animator _taiyiAnimator;
        
        private Transform[] _cannon;

        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }

        protected override async UniTask Load()
        {
            var handle = await AppCore.Res.LoadAsync<GameObject>("hscharacteryuefei.seg/prefab/item/盾牌.prefab",Token);
            // If the block was destroyed while loading, base loading is skipped entirely.
            if (Destroyed) return;
            if (handle != null && handle.Result != null)
                _itemPre = handle.Result;

            await base.Load().SuppressCancellationThrow();
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = AddWidget<HsYueFei0402ItemWidget>(tran);

            if (_itemPre != null)
            {
                var item = UnityEngine.Object.Instantiate(_itemPre, tran);
                ((HsYueFei0402ItemWidget)Items[index]).SetItem(item.transform);
            }
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            _oriLoEuler = _cannonTran.localEulerAngles;
            _oriLoScale = _cannonTran.localScale;
            // ScreenPointToRay starts its ray on the near plane, so the near clip distance is
            // taken off; an object 10 units ahead with a 0.3 near plane gives 9.7.
            _distance = Vector3.Dot(_cannonTran.position - _targetCamera.transform.position, _targetCamera.transform.forward) - _targetCamera.nearClipPlane;
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            itemBase.SpecialHide();
            var item = (HsYueFei0402ItemWidget)itemBase;
            // Maps the item from the UI camera to a screen point, then back into the scene
            // camera's view, so the flyer starts where the item appears on screen.
            _cannonTran.position = AppCore.UI.UICamera.WorldToScreenPoint(item.Effect.position);
            _cannonTran.position = _targetCamera.ScreenPointToRay(_cannonTran.position).GetPoint(_distance);
            _cannonTran.localEulerAngles = _oriLoEuler;
            _cannonTran.localScale = _oriLoScale;
            item.Effect.gameObject.SetActive(false);
            Audio.Sound.PlayAsync("hscharacteryuefei.seg/audio/sound/yf0402001.ogg",Token);
            
            _cannonTran.gameObject.SetActive(true);
            _cannonTran.DOScale(_cannon[_currentRoundCount].lossyScale, 1).SetLink(_cannonTran.gameObject);
            _cannonTran.DORotate(_cannon[_currentRoundCount].eulerAngles, 1).SetLink(_cannonTran.gameObject);
            _cannonTran.DOMove(_cannon[_currentRoundCount].position, 1).SetLink(_cannonTran.gameObject).OnComplete(() =>
            {
                _cannonTran.gameObject.SetActive(false);
                // The slot index is read before the increment, so round 0 reveals child 0.
                _cannon[_currentRoundCount].gameObject.SetActive(true);
                _currentRoundCount++;
                if (_currentRoundCount == RoundCount)
                {
                    _taiyiAnimator.SetTrigger("Happy");
                    _targetCamera.transform.DOMove(_cameraEndPoint.position, 1.2f).SetLink(_targetCamera.gameObject);
                }
                else
                    _taiyiAnimator.SetTrigger("GetWell");
                AddTimeOut(() =>
                {
                    base.OnAnswerRight(item);
                },2);
            });
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _targetCamera = FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("cep");
            _cannonTran = FindObjectInGame<Transform>("盾牌");
            _taiyiAnimator = FindObjectInGame<Animator>("太一");

            var cannonTran = FindObjectInGame<Transform>("盾牌组");
            _cannon = new Transform[cannonTran.childCount];
            for (int i = 0; i < cannonTran.childCount; i++)
            {
                _cannon[i] = cannonTran.GetChild(i);
            }
        }
    }
}
