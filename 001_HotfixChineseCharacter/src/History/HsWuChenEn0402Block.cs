/*
 * Runs an archery round in which each correct answer turns a UI arrow into a 3D arrow that flies
 * into the bow, after which the bow fires and shows the next target. Load fetches the arrow prefab
 * before the base load runs. AddItemWidget pairs each item with a copy of that prefab and with the
 * child of "选项箭" at the same index. FindGameObject builds one target list in the order middle,
 * right, left, and each shot takes targets from the front of that list. OnAnswerRight shares
 * _currentRoundCount with the base class and uses it to decide when the bow turns and when the
 * camera moves.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;
using static Hotfix.AppCore;
using static Hotfix.Audio;
using static XPI.Res;
using Cysharp.Threading.Tasks;

namespace Hotfix.ChineseCharacter.History
{
    public class HsWuChenEn0402Block : HsGameBaseBlock
    {
        /// <summary>
        /// 预制体
        /// </summary>
        private GameObject _itemPre = null;
        /// <summary>
        /// 摄像机物体与交互物体距离
        /// </summary>
        private float _distance;
        /// <summary>
        /// 所选物体在屏幕中的坐标
        /// </summary>
        private Vector3 _pos;
        /// <summary>
        /// 当前关卡数据脚本名称
        /// </summary>
        public const string NAME = "HsWuChenEn0402Block";
        /// <summary>
        /// 相机
        /// </summary>
        private Camera _targetCamera;
        /// <summary>
        /// 弓箭
        /// </summary>
        private Transform _bowTran;
        /// <summary>
        /// 箭的位置
        /// </summary>
        private Transform _arrowInBowPos;
        /// <summary>
        /// 弓中的箭
        /// </summary>
        private GameObject _arrowInBowObj;
        /// <summary>
        /// 弓向右倾斜角度
        /// </summary>
        private Transform _bowRightEuler;
        /// <summary>
        /// 弓向左倾斜角度
        /// </summary>
        private Transform _bowLeftEuler;
        /// <summary>
        /// 相机终点
        /// </summary>
        private Transform _cameraEndPoint;
        /// <summary>
        /// 射箭特效
        /// </summary>
        private GameObject _shootEffectObj;
        /// <summary>
        /// 靶子
        /// </summary>
        private List<GameObject> _arrowLists = new List<GameObject>();
        /// <summary>
        /// 弓箭动画
        /// </summary>
        private Animator _bowAnima;

        protected override void InitData()
        {
            base.InitData();
            // The base setup runs first, and then this block sets the proxy's isLoadStayItemEffect
            // flag to false.
            _proxy.isLoadStayItemEffect = false;
        }

        protected override async UniTask Load()
        {
            // The arrow prefab is loaded before base.Load. If loading fails, _itemPre stays null,
            // AddItemWidget creates no arrow and never calls SetItem, and Arrow3dTran and
            // ArrowUITran stay unset.
            var result = await AppCore.Res.LoadAsync<GameObject>("hscharacterwuchenen.seg/prefab/item/箭.prefab", Token);
            // If the block was destroyed during the await, this returns before base.Load runs.
            if (Destroyed) return;
            if (result != null && result.Result != null)
            {
                _itemPre = result.Result;
            }

            // SuppressCancellationThrow turns a cancelled base load into a result instead of an
            // exception.
            await base.Load().SuppressCancellationThrow();
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = AddWidget<HsWuChenEn0402ItemWidget>(tran);
            if (_itemPre != null)
            {
                // The new UI arrow becomes a child of the item's transform. The 3D arrow is the
                // child of "选项箭" at the same index, so that container needs at least as many
                // children as there are items, or GetChild throws.
                var item = GameObject.Instantiate(_itemPre, tran);
                (Items[index] as HsWuChenEn0402ItemWidget).SetItem(item.transform, FindObjectInGame<Transform>("选项箭").GetChild(index));
            }
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            itemBase.SpecialHide();
            var item = itemBase as HsWuChenEn0402ItemWidget;
            //计算距离
            _distance = Vector3.Dot(item.Arrow3dTran.position - _targetCamera.transform.position, _targetCamera.transform.forward) - _targetCamera.nearClipPlane;
            //计算屏幕位置
            _pos = AppCore.UI.UICamera.WorldToScreenPoint(item.ArrowUITran.position);
            //改变屏幕位置
            item.Arrow3dTran.position = _targetCamera.ScreenPointToRay(_pos).GetPoint(_distance);
            // The count goes up before the tweens start, so every check inside the callbacks
            // already includes this answer.
            _currentRoundCount++;
            item.Arrow3dTran.gameObject.SetActive(true);
            item.ArrowUITran.gameObject.SetActive(false);
            // Rotation, scale and position all tween over the same 1 second toward the arrow slot
            // in the bow. SetLink ties each tween to the arrow's GameObject.
            item.Arrow3dTran.DORotate(_arrowInBowPos.eulerAngles, 1f).SetLink(item.Arrow3dTran.gameObject);
            item.Arrow3dTran.DOScale(_arrowInBowPos.lossyScale, 1f).SetLink(item.Arrow3dTran.gameObject);
            item.Arrow3dTran.DOMove(_arrowInBowPos.position, 1f).SetLink(item.Arrow3dTran.gameObject).OnComplete(() =>
            {
                // When the flight ends, the flying arrow is swapped for the arrow that sits in the
                // bow.
                _arrowInBowObj.SetActive(true);
                item.Arrow3dTran.gameObject.SetActive(false);
                // On the 5th answer the bow turns to the right angle and on the 9th to the left
                // angle before it fires. Every other answer fires at the current angle.
                if (_currentRoundCount == 5 || _currentRoundCount == 9)
                {
                    _bowTran.DORotate(_currentRoundCount == 5 ? _bowRightEuler.eulerAngles : _bowLeftEuler.eulerAngles, 0.5f).SetLink(_bowTran.gameObject).OnComplete(() =>
                    {
                        _bowAnima.SetTrigger("Ready");
                        Sound.PlayAsync("hscharacterwuchenen.seg/audio/sound/wce0402001.ogg", Token);
                        // Timing after the turn: at 0.4 s the bow arrow hides and the shot effect
                        // plays, at 0.6 s the next target appears, and at 0.8 s the list advances
                        // and the shot trigger fires.
                        AddTimeOut(() => { _arrowLists[0].gameObject.SetActive(true); }, 0.6f);
                        // The effect is hidden first so that the PlayHolders call at 0.4 s plays
                        // it again.
                        App.Main.EffectManager.HideHolders(_shootEffectObj.name, _shootEffectObj);
                        AddTimeOut(() =>
                        {
                            _arrowInBowObj.SetActive(false);
                            App.Main.EffectManager.PlayHolders(_shootEffectObj.name, _shootEffectObj);
                        }, 0.4f);
                        AddTimeOut(() =>
                        {
                            Sound.PlayAsync("hscharacterwuchenen.seg/audio/sound/wce0402002.ogg", Token);
                            // The removal at 0.8 s comes after the 0.6 s callback has already read
                            // _arrowLists[0]. If the removal came earlier, the wrong target would
                            // be shown.
                            _arrowLists.RemoveAt(0);
                            _bowAnima.SetTrigger("Shoot");
                            // The base handling of the answer waits until the shot has fired.
                            base.OnAnswerRight(item);
                        }, 0.8f);
                    });
                }
                else
                {
                    _bowAnima.SetTrigger("Ready");
                    Sound.PlayAsync("hscharacterwuchenen.seg/audio/sound/wce0402001.ogg", Token);
                    AddTimeOut(() => { _arrowLists[0].gameObject.SetActive(true); }, 0.6f);
                    App.Main.EffectManager.HideHolders(_shootEffectObj.name, _shootEffectObj);
                    AddTimeOut(() =>
                    {
                        _arrowInBowObj.SetActive(false);
                        App.Main.EffectManager.PlayHolders(_shootEffectObj.name, _shootEffectObj);
                    }, 0.4f);
                    AddTimeOut(() =>
                    {
                        Sound.PlayAsync("hscharacterwuchenen.seg/audio/sound/wce0402002.ogg", Token);
                        _arrowLists.RemoveAt(0);
                        _bowAnima.SetTrigger("Shoot");
                        // The camera moves to its end point on the last round only in this branch.
                        // The turning branch above has no camera move.
                        if (_currentRoundCount == RoundCount)
                        {
                            _targetCamera.transform.DOMove(_cameraEndPoint.position, 1.2f).SetLink(_targetCamera.gameObject);
                        }
                        base.OnAnswerRight(item);
                    }, 0.9f);
                }
            });
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _targetCamera = FindObjectInGame<Camera>("Camera");
            _bowTran = FindObjectInGame<Transform>("汉字@弓箭_互动_射箭");
            _arrowInBowPos = FindObjectInGame<Transform>("汉字@弓箭_互动_射箭/jian_00/jian_01/箭的位置");
            _arrowInBowObj = FindObjectInGame("汉字@弓箭_互动_射箭/新汉字-箭");
            _bowRightEuler = FindObjectInGame<Transform>("弓箭角度右");
            _bowLeftEuler = FindObjectInGame<Transform>("弓箭角度左");
            _cameraEndPoint = FindObjectInGame<Transform>("CameraEndPoint");
            _shootEffectObj = FindObjectInGame("汉字@弓箭_互动_射箭/射箭特效_修长城");
            // The Animator on the bow root receives the "Ready" and "Shoot" triggers.
            _bowAnima = _bowTran.GetComponent<Animator>();
            // Middle targets are added first, then right, then left. Shots take from the front of
            // the list, so the targets appear in that same order.
            var mid = FindObjectInGame<Transform>("箭靶中");
            for (var i = 0; i < mid.childCount; i++)
            {
                _arrowLists.Add(mid.GetChild(i).gameObject);
            }
            var right = FindObjectInGame<Transform>("箭靶右");
            for (var i = 0; i < right.childCount; i++)
            {
                _arrowLists.Add(right.GetChild(i).gameObject);
            }
            var left = FindObjectInGame<Transform>("箭靶左");
            for (var i = 0; i < left.childCount; i++)
            {
                _arrowLists.Add(left.GetChild(i).gameObject);
            }
        }
    }

    public class HsWuChenEn0402ItemWidget : HsGameItemBaseWidget
    {
        /// <summary>
        /// The 3D arrow's local pose is saved in SetItem so that ShowItem can undo the flight to
        /// the bow.
        /// </summary>
        private Vector3 _oriLoArrow3dPos;
        private Vector3 _oriLoArrow3dEuler;
        private Vector3 _oriLoArrow3dScale;

        public Transform Arrow3dTran { get; private set; }
        public Transform ArrowUITran { get; private set; }

        protected HsWuChenEn0402ItemWidget(Transform transform) : base(transform)
        {
        }

        /// <summary>
        /// 设置弓箭物体
        /// </summary>
        /// <param name="itemUI">交互的ui</param>
        /// <param name="item3d">交互的3d物体</param>
        public void SetItem(Transform itemUI, Transform item3d)
        {
            Arrow3dTran = item3d;
            ArrowUITran = itemUI;
            // The UI arrow gets a fixed local pose and a scale of 490.
            itemUI.localPosition = new Vector3(-9, 10, 0);
            itemUI.localEulerAngles = new Vector3(0, 0, 40);
            itemUI.localScale = Vector3.one * 490;
            _oriLoArrow3dPos = Arrow3dTran.localPosition;
            _oriLoArrow3dEuler = Arrow3dTran.localEulerAngles;
            _oriLoArrow3dScale = Arrow3dTran.localScale;
            // The base class's _shakeTran points at the UI arrow, so shaking acts on the visible
            // UI arrow.
            _shakeTran = itemUI;
        }

        public override void ShowItem()
        {
            // The 3D arrow is restored to its saved pose, because OnAnswerRight moved, rotated and
            // rescaled it on the way to the bow.
            ArrowUITran.gameObject.SetActive(true);
            Arrow3dTran.localPosition = _oriLoArrow3dPos;
            Arrow3dTran.localEulerAngles = _oriLoArrow3dEuler;
            Arrow3dTran.localScale = _oriLoArrow3dScale;
            base.ShowItem();
        }
    }
}
