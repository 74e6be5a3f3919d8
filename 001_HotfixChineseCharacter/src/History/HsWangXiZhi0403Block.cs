/*
 * Plays a chopping game: each correct answer flies a 3D axe from where its UI copy shows on screen
 * to the front bamboo. It then plays the bamboo's chop animation and sound, slides the top half of
 * that bamboo away and drops the bamboo from a front-first queue. FindGameObject fills that queue
 * from the children of "竹子" and looks up the camera. InitGameData must run after it, because it
 * reads _targetCamera. AddItemWidget pairs each item widget with a copy of the loaded prefab and a
 * 3D axe under the camera. The camera moves to a second spot at the halfway round and back for the
 * last round, and base OnAnswerRight runs only after those moves.
 */
using System.Collections.Generic;
using App.Main;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.History
{
    public class HsWangXiZhi0403Block : HsGameBaseBlock
    {
        private GameObject _itemPre;
        private float _distance;
        private Vector3 _pos;
        private Vector3 _oriCameraPos;

        public const string NAME = "HsWangXiZhi0403Block";

        private Camera _targetCamera;
        private Transform _cameraSecondPos;

        protected override void InitData()
        {
            base.InitData();

             _proxy.isLoadStayItemEffect = false;
        }
        

        protected override async UniTask Load()
        {
            var itemRes = await AppCore.Res.LoadAsync<GameObject>(R.Misc.History.hscharacterwangxizhi_seg.prefab.item._fu_tou_prefab, Token);
            // The block may have been destroyed during the await, so the method stops before
            // touching fields or loading the base content.
            if (Destroyed) return;
            if (itemRes != null && itemRes.Result != null)
                _itemPre = itemRes.Result;

            // Cancellation of the base load ends quietly here instead of throwing out of Load.
            await base.Load().SuppressCancellationThrow();
        }

        protected override void InitGameData()
        {
            base.InitGameData();

            // Recorded so the final round can move the camera back from _cameraSecondPos.
            _oriCameraPos = _targetCamera.transform.position;
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = AddWidget<HsWangXiZhi0403ItemWidget>(tran);
            if (_itemPre != null)
            {
                var item = Object.Instantiate(_itemPre, tran);
                // Child names are 1-based, so index 0 pairs with "斧头1". The 3D axe is found even
                // though the UI copy lives under the item.
                var axe3d = FindObjectInGame<Transform>($"Camera/斧头{index + 1}").gameObject;
                ((HsWangXiZhi0403ItemWidget)Items[index]).SetItem(item.transform, axe3d.transform);
            }
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            _currentRoundCount++;
            var item = (HsWangXiZhi0403ItemWidget)itemBase;
            // Depth of the 3D axe along the camera's forward axis, minus the near plane. For
            // example, an axe 5 units ahead with a near plane of 0.3 gives 4.7. Since the ray from
            // ScreenPointToRay starts near the camera's near plane, GetPoint(4.7) keeps the axe at
            // about its old depth under the UI axe's screen point.
            _distance = Vector3.Dot(item.Axe3dTran.position - _targetCamera.transform.position,
                _targetCamera.transform.forward) - _targetCamera.nearClipPlane;
            _pos = AppCore.UI.UICamera.WorldToScreenPoint(item.AxeUITran.position);
            item.Axe3dTran.position = _targetCamera.ScreenPointToRay(_pos).GetPoint(_distance);
            item.SpecialHide();
            item.Axe3dTran.gameObject.SetActive(true);
            item.AxeUITran.gameObject.SetActive(false);
            // Rotation, scale and move all last 1 second, so the axe reaches the bamboo's axe slot
            // in that slot's pose. Only the move's completion drives what follows.
            item.Axe3dTran.DORotate(_bambooList[0].axePosTran.eulerAngles, 1f).SetLink(item.Axe3dTran.gameObject);
            item.Axe3dTran.DOScale(_bambooList[0].axePosTran.lossyScale, 1f).SetLink(item.Axe3dTran.gameObject);
            item.Axe3dTran.DOMove(_bambooList[0].axePosTran.position, 1f).SetLink(item.Axe3dTran.gameObject).OnComplete(() =>
            {
                item.Axe3dTran.gameObject.SetActive(false);
                _bambooList[0].axeObj.SetActive(true);
                _bambooList[0].bambooAnim.SetFloat("Speed", 1f);
                Audio.Sound.PlayAsync("hscharacterwangxizhi.seg/audio/sound/wxz0403001.ogg", Token);
                AddTimeOut(() =>
                {
                    _bambooList[0].axeObj.SetActive(false);
                    _bambooList[0].bambooAnim.SetFloat("Speed", 0f);
                    // Reparenting takes the top half out of the animated bamboo's hierarchy before
                    // it slides to world x = -10.
                    _bambooList[0].topHalfBambooTran.SetParent(_view.GamePrefab.transform.parent);
                    _bambooList[0].topHalfBambooTran.DOMoveX(-10, 0.5f).SetLink(_bambooList[0].topHalfBambooTran.gameObject).OnComplete(() =>
                    {
                        // The next correct answer then targets the next bamboo, in child order.
                        _bambooList.RemoveAt(0);
                        // Integer division: with 6 rounds the camera moves after round 3, and with
                        // 5 rounds after round 2. With 1 round this never matches, so only the
                        // return move runs.
                        if (_currentRoundCount == RoundCount / 2)
                        {
                            _targetCamera.transform.DOMove(_cameraSecondPos.position, 1.2f)
                                .SetLink(_targetCamera.gameObject).OnComplete(() => { base.OnAnswerRight(item); });
                        }
                        else if (_currentRoundCount == RoundCount)
                        {
                           
                            _targetCamera.transform.DOMove(_oriCameraPos, 1.2f).SetLink(_targetCamera.gameObject).OnComplete(() =>
                            {
                                base.OnAnswerRight(item);
                            });
                        }
                        else
                        {
                            base.OnAnswerRight(item);
                        }
                    });
                }, 2.5f);
            });
        }

        /// <summary>
        /// A front-first queue of bamboos. Each correct answer consumes element 0.
        /// </summary>
        private List<Bamboo> _bambooList = new List<Bamboo>();
        
        protected override void FindGameObject()
        {
            base.FindGameObject();

            _targetCamera = FindObjectInGame<Camera>("Camera");
            _cameraSecondPos = FindObjectInGame<Transform>("CameraSecondPos");
            
            var bambooTran = FindObjectInGame<Transform>("竹子");
            for (int i = 0; i < bambooTran.childCount; i++)
            {
                var bamboo = new Bamboo();
                bamboo.bambooAnim = bambooTran.GetChild(i).GetComponent<Animator>();
                // Fixed child paths inside each bamboo prefab. A missing path leaves that
                // reference null.
                bamboo.axePosTran = bamboo.bambooAnim.transform.Find("caifu_00/caifu_01/caifu_02");
                bamboo.axeObj = bamboo.bambooAnim.transform.Find("新汉字-孟母关卡5-斧头").gameObject;
                bamboo.topHalfBambooTran = bamboo.bambooAnim.transform.Find("zuzi_00/zuzi_01/zuzi_02/zuzi_03/上半截");
                _bambooList.Add(bamboo);
            }
        }

        private class Bamboo
        {
            public Animator bambooAnim;
            public Transform axePosTran;
            public GameObject axeObj;
            public Transform topHalfBambooTran;
        }
    }

    public class HsWangXiZhi0403ItemWidget : HsGameItemBaseWidget
    {
        public Transform Axe3dTran { get; private set; }
        public Transform AxeUITran { get; private set; }
        private Vector3 _oriLoAxe3dPos;
        private Vector3 _oriLoAxe3dEuler;
        private Vector3 _oriLoAxe3dScale;

        protected HsWangXiZhi0403ItemWidget(Transform transform) : base(transform)
        {
        }

        public void SetItem(Transform itemUI, Transform item3d)
        {
            AxeUITran = itemUI;
            // A fixed local pose that fits the prefab copy inside the item's slot.
            itemUI.localPosition = new Vector3(25.1f, -55.5f, 0);
            itemUI.localEulerAngles = new Vector3(0, 180, -35);
            itemUI.localScale = 252 * Vector3.one;
            Axe3dTran = item3d;
            _oriLoAxe3dPos = Axe3dTran.localPosition;
            _oriLoAxe3dEuler = Axe3dTran.localEulerAngles;
            _oriLoAxe3dScale = Axe3dTran.localScale;
            // Points the base widget's _shakeTran at the UI copy rather than the item's own
            // transform.
            _shakeTran = itemUI;
        }

        public override void ShowItem()
        {
            // Undoes a correct-answer flight: the UI copy is shown again and the 3D axe gets back
            // the local pose captured in SetItem.
            AxeUITran.gameObject.SetActive(true);
            Axe3dTran.localPosition = _oriLoAxe3dPos;
            Axe3dTran.localEulerAngles = _oriLoAxe3dEuler;
            Axe3dTran.localScale = _oriLoAxe3dScale;
            base.ShowItem();
        }
    }
}
