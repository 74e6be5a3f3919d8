/*
 * Runs a fill-in round using three fruit models. Load fetches the three prefabs one after another,
 * leaving early if the block is destroyed, before the base loading. AddItemWidget gives each item
 * widget its own copies of the fruit, but only when all three loaded. A right answer hides the
 * widget's current fruit and places the scene part indexed by the round count at that screen spot.
 * It then flies the part along a short arc back to its resting position. After every fourth
 * completed round that is not the last, every widget switches to its next fruit.
 */
using System;
using System.Collections.Generic;
using static Hotfix.Audio;
using UnityEngine;
using static XPI.Res;
using static Hotfix.AppCore;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;

namespace Hotfix.ChineseCharacter.History
{
    /// <summary>
    /// A猜词填空
    /// </summary>
    public class HsBinMaYong0304Block : HsGameBaseBlock
    {
        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }

        protected override async UniTask Load()
        {
            IRes<GameObject> result = await AppCore.Res.LoadAsync<GameObject>("hscharacterbinmayong.seg/prefab/item/桃子.prefab", Token);
            if (Destroyed)
                return;
            if (result != null && result.Result != null)
            {
                _taozi = result.Result;
            }
            result = await AppCore.Res.LoadAsync<GameObject>("hscharacterbinmayong.seg/prefab/item/橘子.prefab", Token);
            if (Destroyed)
                return;
            if (result != null && result.Result != null)
            {
                _juzi = result.Result;
            }
            result = await AppCore.Res.LoadAsync<GameObject>("hscharacterbinmayong.seg/prefab/item/苹果.prefab", Token);
            if (Destroyed)
                return;
            if (result != null && result.Result != null)
            {
                _pinguo = result.Result;
            }
            await base.Load().SuppressCancellationThrow();
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = AddWidget<HsBinMaYong0304ItemWidget>(tran);
            // If any prefab failed to load, the widget gets no fruit and its Tool and CurrentTool
            // stay unset.
            if (_taozi != null && _juzi != null && _pinguo != null)
            {
                GameObject myTaozi = GameObject.Instantiate(_taozi, tran);
                GameObject myJuzi = GameObject.Instantiate(_juzi, tran);
                GameObject myPingguo = GameObject.Instantiate(_pinguo, tran);
                (Items[index] as HsBinMaYong0304ItemWidget).SetItem(myTaozi.transform, myJuzi.transform, myPingguo.transform);
            }
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            HsBinMaYong0304ItemWidget item = itemBase as HsBinMaYong0304ItemWidget;
            // The fruit is drawn by the UI camera, so its screen point is taken there and then
            // re-projected through the scene camera.
            Vector3 screenSpace = AppCore.UI.UICamera.WorldToScreenPoint(item.CurrentTool.position);
            // Replacing z with 10 makes ScreenToWorldPoint return the point 10 units in front of
            // the scene camera at that screen position.
            screenSpace.z = _relativeDep;
            var worldRot = _sceneCamera.ScreenToWorldPoint(screenSpace);
            item.CurrentTool.gameObject.SetActive(false);
            // Parts are taken in hierarchy order, one per round, so the 水果 object needs at least
            // RoundCount children.
            var cTrans = _parts[_currentRoundCount];
            // GetPath must read the part's resting position before the next line moves the part to
            // the start point.
            GetPath(worldRot, cTrans);
            cTrans.position = worldRot;
            cTrans.gameObject.SetActive(true);
            // DOPath starts from the part's current position, so the tween runs start, arc peak,
            // resting position.
            cTrans.DOPath(_paths, 1f, PathType.CatmullRom, PathMode.Full3D, 10)
                .SetLink(cTrans.gameObject)
                .OnComplete(() => {
                    Sound.PlayAsync("hscharacterbinmayong.seg/audio/sound/bmy0304001.ogg", Token);
                    _currentRoundCount += 1;
                    // With RoundCount 12, widgets switch fruit after rounds 4 and 8 but not after
                    // 12, since that round ends the game.
                    if (_currentRoundCount % 4 == 0 && _currentRoundCount != RoundCount)
                    {
                        for (int i = 0; i < Items.Length; i++)
                        {
                            (Items[i] as HsBinMaYong0304ItemWidget).SetCurrentTool();
                        }
                    }
                    
                    base.OnAnswerRight(item);
            });
        }

        private Vector3[] GetPath(Vector3 starPos, Transform endPos)
        {
            // The peak sits 70% of the way from start to end, raised by 0.6; start (0,0,0) and end
            // (10,0,0) give (7,0.6,0).
            var center = (endPos.position - starPos) * _scale + starPos;
            _paths[0] = center + Vector3.up * _high;
            _paths[1] = endPos.position;
            // The result goes into the shared _paths array, which OnAnswerRight reads directly.
            return _paths;
        }

        private readonly float _relativeDep = 10f;
        private readonly float _high = 0.6f;
        private readonly float _scale = 0.7f;
        private Vector3[] _paths = new Vector3[2];
        /// <summary>
        /// Filled in FindGameObject with the direct children of the 水果 object, in hierarchy order.
        /// </summary>
        private List<Transform> _parts = new List<Transform>();

        private GameObject _taozi;
        private GameObject _juzi;
        private GameObject _pinguo;

        public const string NAME = "HsBinMaYong0304Block";

        /// <summary>
        /// 场景的摄像机
        /// </summary>
        private Camera _sceneCamera;

        /// <summary>
        /// 组件
        /// </summary>
        private Transform _root;

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = FindObjectInGame<Camera>("GameObject/Camera");
            _root = FindObjectInGame<Transform>("GameObject/水果");
            // Enumerating a Transform yields its direct children only.
            foreach (Transform tran in _root)
            {
                _parts.Add(tran);
            }
        }
    }
    
    /// <summary>
    /// Holds three fruit instances per item and exposes the one for the current stage as
    /// CurrentTool.
    /// </summary>
    public class HsBinMaYong0304ItemWidget : HsGameItemBaseWidget
    {
        public Transform[] Tool { get; private set; }
        public Transform CurrentTool { get; private set; }
        private int _currentIndex = 0;

        protected HsBinMaYong0304ItemWidget(Transform transform) : base(transform)
        {
        }

        public void SetItem(Transform taozi, Transform juzi, Transform pingguo)
        {
            // Index 0, 1 and 2 are peach, orange and apple copies; each gets its own fixed pose
            // and starts hidden.
            Tool = new Transform[3];
            Tool[0] = taozi;
            taozi.localPosition = new Vector3(12, 0, 50);
            taozi.localEulerAngles = new Vector3(0, 180, 0);
            taozi.localScale = Vector3.one * 1050;
            taozi.gameObject.SetActive(false);
            Tool[1] = juzi;
            juzi.localPosition = new Vector3(0, 5, 50);
            juzi.localEulerAngles = new Vector3(-28.363f, 0, 0);
            juzi.localScale = Vector3.one * 1120;
            juzi.gameObject.SetActive(false);
            Tool[2] = pingguo;
            pingguo.localPosition = new Vector3(0, 19, 50);
            pingguo.localEulerAngles = new Vector3(0, -180, 0);
            pingguo.localScale = Vector3.one * 1050;
            pingguo.gameObject.SetActive(false);
            CurrentTool = Tool[_currentIndex];
            // The base class's _shakeTran field is pointed at the shown fruit, so it follows each
            // switch.
            _shakeTran = CurrentTool;
        }

        public void SetCurrentTool()
        {
            // Each call hides the fruit being shown and selects the next one; the new fruit
            // becomes visible only when ShowItem runs.
            _currentIndex += 1;
            CurrentTool.gameObject.SetActive(false);
            CurrentTool = Tool[_currentIndex];
            _shakeTran = CurrentTool;
        }

        public override void ShowItem()
        {
            // The current fruit is activated before the base ShowItem runs.
            CurrentTool.gameObject.SetActive(true);
            base.ShowItem();
        }
    }
}
