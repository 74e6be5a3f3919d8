/*
 * Runs the Zhang Heng 0304 round, where each correct answer sends an effect from the answered item
 * to a fruit on one of three trees, then shakes that fruit and arcs it into an animated bag.
 * FindGameObject collects the fruit into _fruitList, and each correct answer consumes its head.
 * The round only advances, through base.OnAnswerRight, once the whole tween chain has finished.
 * After the last fruit, the bag first moves to the show point and shakes. LoadBag swaps the bag's
 * animator controller in asynchronously, and the Open, Put and Shake triggers go to that
 * controller.
 */
using App.Main;
using DG.Tweening;
using System;
using System.Collections.Generic;
using static XPI.Res;
using static Hotfix.AppCore;
using Cysharp.Threading.Tasks;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsZhangHeng0304Block : HsGameBaseBlock
    {
        public const string NAME = nameof(HsZhangHeng0304Block);

        /// <summary>
        /// _scale sets how far along the start-to-end line the arc's middle control point sits, and
        /// the two offsets lift it along the end point's up and forward axes.
        /// </summary>
        private readonly float _scale = 0.8f;
        private readonly float _offestY = 2f, _offestZ = 0.7f;

        private Camera _sceneCamera;
        private Transform _showPoint;
        private Animator _bagAnim;

        private Transform _itemEffect;

        private Transform _endPoint;

        /// <summary>
        /// Reused path buffer that GetPath fills and DOPath reads, so each fruit's tween overwrites
        /// the previous one's points.
        /// </summary>
        private Vector3[] _paths = new Vector3[3];
        private List<Transform> _fruitList = new List<Transform>();

        protected override void FindGameObject()
        {
            base.FindGameObject();

            _sceneCamera = this.FindObjectInGame<Camera>("Camera");
            _showPoint = this.FindObjectInGame<Transform>("Camera/Showpoint");
            _bagAnim = this.FindObjectInGame<Animator>("Camera/汉字@背包_剧情_NOani_0 (1)");
            _endPoint = this.FindObjectInGame<Transform>("Camera/汉字@背包_剧情_NOani_0 (1)/木头落点位置");
            Transform treePeach = this.FindObjectInGame<Transform>("新汉字-张衡关卡-桃树");
            // Every child except the shadow object counts as a fruit, so one correct answer is
            // needed per collected child across the three trees.
            for (int i = 0; i < treePeach.childCount; i++)
            {
                if (treePeach.GetChild(i).name != "影子")
                {
                    _fruitList.Add(treePeach.GetChild(i));
                }
            }
            Transform treePear = this.FindObjectInGame<Transform>("新汉字-张衡关卡-梨树");
            for (int i = 0; i < treePear.childCount; i++)
            {
                if (treePear.GetChild(i).name != "影子")
                {
                    _fruitList.Add(treePear.GetChild(i));
                }
            }
            Transform treeLuejue = this.FindObjectInGame<Transform>("新汉字-螺祖关卡1-树");
            for (int i = 0; i < treeLuejue.childCount; i++)
            {
                if (treeLuejue.GetChild(i).name != "影子")
                {
                    _fruitList.Add(treeLuejue.GetChild(i));
                }
            }
            // The list is passed through OutOfOrder after all three trees are gathered, which
            // decides which fruit each answer takes.
            _fruitList.OutOfOrder();
        }

        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = GetCommonItemEffectPath();
            _itemEffectNum = 1;
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            RectTransform rect = _proxy.currentTipbutton.GetComponent<RectTransform>();
            rect.anchorMin = Vector2.one * 0.5f;
            rect.anchorMax = Vector2.one * 0.5f;
            // Centres the anchors so the tip button sits 100 units below the parent's centre,
            // whatever its prefab anchoring was.
            rect.anchoredPosition3D = new Vector3(0, -100, 0);
            _itemEffect = _itemEffectTrans[0];
            LoadBag();
        }

        protected override void InitItems(List<string> words)
        {
            // Positions are set on each item's parent before base.InitItems runs. Indices 0 to 3
            // are used, so exactly four item parents must exist, spaced about 280 to 285 units
            // apart.
            Items[0].transform.parent.localPosition = new Vector3(-510, 0, 0);
            Items[1].transform.parent.localPosition = new Vector3(-225, 0, 0);
            Items[2].transform.parent.localPosition = new Vector3(55, 0, 0);
            Items[3].transform.parent.localPosition = new Vector3(340, 0, 0);
            base.InitItems(words);
        }


        async void LoadBag()
        {
            IRes<RuntimeAnimatorController> controller = await AppCore.Res.LoadAsync<RuntimeAnimatorController>(R.Misc.History.historystory_seg.animator._bei_bao_controller, this.Token);
            // The block may have been destroyed while awaiting, so the Animator is not touched
            // afterwards; if the load returns null the bag keeps its existing controller.
            if (Destroyed)
                return;
            if (controller != null)
            {
                AnimatorOverrideController aoc = new AnimatorOverrideController(controller.Result);
                _bagAnim.runtimeAnimatorController = aoc;
            }
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            PlayItemEffectRightSound();
            _bagAnim.SetTrigger("Open");//播放背包打开动画
            PlayOpenBagSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            Transform currentFruit = _fruitList[0];
            Vector3 endPos = OnSetPos(currentFruit.position, _sceneCamera);
            PlayItemEffectFlySound();
            _itemEffect.position = item.transform.position;
            // Turning the effect off and on again re-runs anything started on enable, so it
            // replays even when it is already active.
            _itemEffect.gameObject.SetActive(false);
            _itemEffect.gameObject.SetActive(true);
            _itemEffect.DOMove(endPos, 1).SetLink(_itemEffect.gameObject).OnComplete(() =>
            {
                currentFruit.DOShakePosition(0.3f, new Vector3(0.1f, 0.1f, 0), 30, 90, false, true).SetLink(currentFruit.gameObject).OnComplete(() =>
                {
                    AddTimeOut(() =>
                    {
                        _bagAnim.SetTrigger("Put");//播放收背包动画
                    }, 0.8f);
                    // The shrink waits 0.5 s and lasts 0.7 s, ending at 1.2 s, the same time the
                    // 1.2 s path tween lands the fruit in the bag.
                    currentFruit.DOScale(0, 0.7f).SetDelay(0.5f).SetLink(currentFruit.gameObject).OnStart(() =>
                    {
                        PlayPutBagSound();
                    });
                    // The returned array is ignored; the call fills _paths, which the following
                    // DOPath call uses.
                    GetPath(currentFruit.position, _endPoint.position);
                    currentFruit.DOPath(_paths, 1.2f, PathType.CatmullRom, PathMode.TopDown2D, 10).SetLink(currentFruit.gameObject).OnComplete(() =>
                    {
                        // The list head is removed only after the fruit has landed, so
                        // _fruitList[0] stays the active fruit for the whole chain.
                        _fruitList.RemoveAt(0);
                        if (_fruitList.Count > 0)
                        {
                            base.OnAnswerRight(item);
                        }
                        else
                        {
                            AddTimeOut(() =>
                            {
                                // Scale, rotation and position all tween over 1 s toward
                                // _showPoint. The Shake trigger and the deferred base call wait
                                // for the move's completion.
                                _bagAnim.transform.DOScale(_showPoint.localScale, 1).SetLink(_bagAnim.gameObject);
                                _bagAnim.transform.DORotate(_showPoint.eulerAngles, 1).SetLink(_bagAnim.gameObject);
                                _bagAnim.transform.DOMove(_showPoint.position, 1).SetLink(_bagAnim.gameObject).OnComplete(() =>
                                {
                                    _bagAnim.SetTrigger("Shake");
                                    AddTimeOut(() =>
                                    {
                                        base.OnAnswerRight(item);
                                    }, 0.5f);
                                });
                            }, 0.5f);
                        }
                    });
                });
            });
        }

        private Vector3[] GetPath(Vector3 starPos, Vector3 endPos)
        {
            // Example: start (0,0,0), end (10,0,0) gives a middle point of (8,0,0), which is then
            // raised by 2 along the end point's up and pushed by 0.7 along its forward, so the
            // fruit arcs before dropping in.
            Vector3 xiaopoint = (endPos - starPos) * _scale + starPos;
            _paths[0] = starPos;
            _paths[1] = xiaopoint + _endPoint.up * _offestY + _endPoint.forward * _offestZ;
            _paths[2] = endPos;
            return _paths;
        }
    }
}
