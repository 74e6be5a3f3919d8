/*
 * Runs a carving game in which the scene camera flies through one viewpoint per decorative part
 * and each correct answer carves and reveals the next part. Load fetches an effect prefab before
 * the base load runs, and AddItemWidget gives every item widget its own copy of it. FindGameObject
 * fills the camera, animator and both part arrays. InitGameData and OnFirstInitItem read those
 * fields, so they need FindGameObject to have run first. The shared counters _cameraIndex and
 * _currentRoundCount drive the sequence, which is the same in OnFirstInitItem and in each
 * non-final OnAnswerRight: tween the camera to a viewpoint, then advance _cameraIndex.
 */
using System;
using static Hotfix.Audio;
using DG.Tweening;
using Cysharp.Threading.Tasks; // UniTask
using UnityEngine;
using XPI;
using static XPI.Res;
using App.Main;

namespace Hotfix.ChineseCharacter.History
{
    public class HsLuBan0204Block : HsGameBaseBlock
    {
        public const string NAME = "HsLuBan0204Block";
        private Camera _sceneCamera;
        /// <summary>
        /// One camera per child of the parts root, used only as a pose (position, rotation and near
        /// clip plane) for _sceneCamera to tween to.
        /// </summary>
        private Camera[] _cameraPosLists;
        /// <summary>
        /// The parts root's children, indexed by round; OnAnswerRight activates the one for the
        /// round just answered.
        /// </summary>
        private Transform[] _showPartsList;
        private Animator _knifeAanima;
        /// <summary>
        /// Next viewpoint to fly to. With three parts, OnFirstInitItem flies to 0 and sets 1; after
        /// round 0 the round count is 1 and the camera flies to 1, setting 2; after round 2 the
        /// count is 3 and the camera returns home instead.
        /// </summary>
        private int _cameraIndex = 0;
        /// <summary>
        /// Captured in InitGameData, before any tween moves the camera, so the final round can
        /// restore the starting pose.
        /// </summary>
        private Vector3 _oriCameraPos;
        private Vector3 _oriCameraeuler;
        private GameObject _itemPre;

        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }

        protected override async UniTask Load()
        {
            IRes<GameObject> res = await AppCore.Res.LoadAsync<GameObject>("hscharacterluban.seg/prefab/item/刻刀.prefab", Token);
            // The await may finish after the block is torn down, so the result is used and the
            // base load runs only while the block still exists.
            if (Destroyed == false)
            {
                // If the load fails, _itemPre stays null and AddItemWidget then creates widgets
                // without an effect copy.
                if (res != null && res.Result != null) _itemPre = res.Result;
                await base.Load().SuppressCancellationThrow();
            }
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = AddWidget<HsLuBan0204ItemWidget>(tran);
            if (_itemPre!= null)
            {
                // Each widget gets its own instance parented to its transform; SetItem then fixes
                // its local pose.
                var obj1 = GameObject.Instantiate(_itemPre, tran);
                ((HsLuBan0204ItemWidget)Items[index]).SetItem(obj1.transform);
            }
        }
        protected override void InitGameData()
        {
            base.InitGameData();
            _oriCameraPos = _sceneCamera.transform.position;
            _oriCameraeuler = _sceneCamera.transform.eulerAngles;

            // The animator is moved under the UI object with a fixed local pose; its scale of
            // 396.2 is the same factor SetItem gives each effect copy.
            _knifeAanima.transform.SetParent(_uiProfile.uiObj.transform);
            _knifeAanima.transform.localPosition = new Vector3(-12.6f, -14f, 158);
            _knifeAanima.transform.localEulerAngles = new Vector3(-28.701f, -0.388f, -37.682f);
            _knifeAanima.transform.localScale = Vector3.one * 396.2f;
        }

        protected override void OnFirstInitItem()
        {
            RemoveCameraScreenAdapter(_sceneCamera);
            // Near clip plane, rotation and position are each tweened over one second to viewpoint
            // _cameraIndex; SetLink kills the tweens if the camera object is destroyed.
            DOTween.To(() =>
            {
                return _sceneCamera.nearClipPlane;
            }, (x) =>
            {
                _sceneCamera.nearClipPlane = x;
            }, _cameraPosLists[_cameraIndex].nearClipPlane, 1).SetLink(_sceneCamera.gameObject);
            _sceneCamera.transform.DORotate(_cameraPosLists[_cameraIndex].transform.eulerAngles, 1).SetLink(_sceneCamera.gameObject);
            _sceneCamera.transform.DOMove(_cameraPosLists[_cameraIndex].transform.position, 1).SetLink(_sceneCamera.gameObject);
            _cameraIndex++;
            base.OnFirstInitItem();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            HsLuBan0204ItemWidget item = (HsLuBan0204ItemWidget)itemBase;
            // The effect copy tweens to the animator's pose over one second; only the move tween's
            // completion continues the sequence.
            item.Effect.DOScale(_knifeAanima.transform.localScale, 1f).SetLink(item.Effect.gameObject);
            item.Effect.DORotate(_knifeAanima.transform.eulerAngles, 1f).SetLink(item.Effect.gameObject);
            item.Effect.DOMove(_knifeAanima.transform.position, 1f).SetLink(item.Effect.gameObject).OnComplete(()=>
            {
                // The copy is hidden by zeroing its scale rather than deactivating it; the
                // widget's ShowItem restores the saved scale.
                item.Effect.localScale = Vector3.zero;
                _knifeAanima.gameObject.SetActive(true);
                _knifeAanima.SetTrigger("Carve");
                Sound.PlayAsync("hscharacterluban.seg/audio/sound/gsp0204001.ogg",Token);
                // After 2.2 seconds the part for the current round is shown, before
                // _currentRoundCount is increased.
                AddTimeOut(() =>
                {
                    Sound.PlayAsync("hscharacterluban.seg/audio/sound/gsp0204002.ogg",Token);
                    _showPartsList[_currentRoundCount].gameObject.SetActive(true);
                    _knifeAanima.SetTrigger("End");
                    // The local position is saved so the animator can be reset after the DOMoveX
                    // tween slides it to x = Screen.width + 350.
                    var oriPos = _knifeAanima.transform.localPosition;
                    _knifeAanima.transform.DOMoveX(Screen.width + 350, 1).SetLink(_knifeAanima.gameObject).OnComplete(() =>
                    {
                        _knifeAanima.gameObject.SetActive(false);
                        _knifeAanima.transform.localPosition = oriPos;
                        _currentRoundCount++;
                        // On the last round the camera returns to its captured pose, and the base
                        // handler runs only when the rotation finishes.
                        if (_currentRoundCount == RoundCount)
                        {
                            _sceneCamera.transform.DOMove(_oriCameraPos, 1).SetLink(_sceneCamera.gameObject);
                            _sceneCamera.transform.DORotate(_oriCameraeuler, 1).SetLink(_sceneCamera.gameObject).OnComplete(() =>
                            {
                                base.OnAnswerRight(item);
                            });
                            return;
                        }
                        // For other rounds the camera flies to the next viewpoint, and
                        // _cameraIndex advances and the base handler runs only once the move
                        // completes.
                        DOTween.To(() =>
                        {
                            return _sceneCamera.nearClipPlane;
                        }, (x) =>
                        {
                            _sceneCamera.nearClipPlane = x;
                        }, _cameraPosLists[_cameraIndex].nearClipPlane, 1).SetLink(_sceneCamera.gameObject);
                        _sceneCamera.transform.DORotate(_cameraPosLists[_cameraIndex].transform.eulerAngles, 1).SetLink(_sceneCamera.gameObject);
                        _sceneCamera.transform.DOMove(_cameraPosLists[_cameraIndex].transform.position, 1).SetLink(_sceneCamera.gameObject).OnComplete(() =>
                        {
                            _cameraIndex++;
                            base.OnAnswerRight(item);
                        });
                    });
                },2.2f);
            });
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _knifeAanima = FindObjectInGame<Animator>("刻刀");
            var cameraRoot = FindObjectInGame<Transform>("房子/雕花部件");
            // Both arrays are sized from the same child count, so parts and viewpoints match one
            // to one; each child's first child must carry a Camera.
            _cameraPosLists = new Camera[cameraRoot.childCount];
            _showPartsList = new Transform[cameraRoot.childCount];
            for (int i = 0; i < cameraRoot.childCount; i++)
            {
                _showPartsList[i] = cameraRoot.GetChild(i);
                _cameraPosLists[i] = _showPartsList[i].GetChild(0).GetComponent<Camera>();
            }
        }
    }
}
