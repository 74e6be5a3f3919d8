/*
 * Runs a candle-collecting round: four candles are picked from the children of the "蜡烛" object,
 * each answer widget is placed on screen above one of them, and a right answer flies that candle
 * along a curved path into an animated bag. FindGameObject caches the scene objects and
 * InitGameData starts loading the bag's animator controller. InitItems has to run before any
 * answer because it binds each widget to its candle. Each answered candle is removed from
 * _candles, so after the last round the list holds only unused candles; these vanish with an
 * effect before the bag moves to its display point and the base answer handling resumes.
 */
using System.Collections.Generic;
using App.Main;
using DG.Tweening; 
using UnityEngine;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.History
{
    public class HsHuaTuo0402Block : HsGameBaseBlock
    {
        public const string NAME = "HsHuaTuo0402Block";

        private Camera _targetCamera;
        private Transform _candle;
        private GameObject _dispearEffect;
        private Transform _downTran;
        private Animator _bagAnima;
        private Transform _bagShowTran;

        /// <summary>
        /// _scale sets the path's middle point at 75% of the way from start to end, and _offestY
        /// and _offestZ then push it along the drop point's up and forward axes.
        /// </summary>
        private readonly float _scale = 0.75f;
        private readonly float _offestY = 200f;
        private readonly float _offestZ = 50f;

        /// <summary>
        /// _currentCandles holds this round's candles in widget order, _paths is the three-point
        /// buffer that GetPath rewrites on each call, and _candles starts with every candle and
        /// loses each one once it has been answered.
        /// </summary>
        private List<Transform> _currentCandles = new List<Transform>();
        private Vector3[] _paths = new Vector3[3];
        private List<Transform> _candles = new List<Transform>();

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _targetCamera = FindObjectInGame<Camera>("CandleCamera");
            _dispearEffect = FindObjectInGame("帐篷消失特效");
            _candle = FindObjectInGame<Transform>("蜡烛");
            // Every child of the candle group becomes a candidate, and InitItems needs at least
            // four of them.
            for (int i = 0; i < _candle.childCount; i++)
            {
                _candles.Add(_candle.GetChild(i));
            }

            _downTran = FindObjectInGame<Transform>("汉字@背包_剧情_NOani_0/落点位置");
            _bagAnima = FindObjectInGame<Animator>("汉字@背包_剧情_NOani_0");
            _bagShowTran = FindObjectInGame<Transform>("CandleCamera/背包展示位置");
        }

        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            // Every item slot gets the candle-aware widget subtype, which InitItems and
            // OnAnswerRight cast back to.
            Items[index] = AddWidget<HsHuaTuo0402ItemWidget>(tran);
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            LoadBag();
        }

        private async void LoadBag()
        {
            var runtimeAnimatorController = await AppCore.Res.LoadAsync<RuntimeAnimatorController>("historystory.seg/animator/背包.controller", Token);
            // The block can be destroyed while the load is awaited, so it stops before touching
            // _bagAnima.
            if(Destroyed) return;
            
            // A null result leaves the bag animator's current controller in place.
            if (runtimeAnimatorController != null)
            {
                AnimatorOverrideController overrideController = new AnimatorOverrideController(runtimeAnimatorController.Result);
                //新建Override运行时Controller
                _bagAnima.runtimeAnimatorController = overrideController;
            }
        }

        protected override void InitItems(List<string> words)
        {
            _currentCandles.Clear();
            // _candles is reordered through OutOfOrder before the first four are taken, so that
            // order decides which candles this round uses; _candles must hold at least four
            // entries here.
            _candles.OutOfOrder();
            for (int i = 0; i < 4; i++)
            {
                _currentCandles.Add(_candles[i]);
            }

            // Items.Length must not exceed four, because index i reads _currentCandles.
            for (int i = 0; i < Items.Length; i++)
            {
                // The candle's world position is converted with OnSetPos through the candle camera
                // and then raised by 80 times the UI root's x scale; at a root scale of 0.01 the
                // lift is 0.8.
                Vector3 position = OnSetPos(_currentCandles[i].position, _targetCamera);
                position.y += (80f * AppCore.UI.UIRoot.transform.localScale.x);
                Items[i].transform.position = position;
                ((HsHuaTuo0402ItemWidget)Items[i]).SetItem(_currentCandles[i]);
            }

            // The base setup runs only after every widget has been positioned and bound to its
            // candle.
            base.InitItems(words);
        }

        private Vector3[] GetPath(Vector3 starPos, Vector3 endPos)
        {
            // Example: start (0,0,0) and end (100,0,0) give centerPos (75,0,0), and the middle
            // point then sits 200 along _downTran.up and 50 along _downTran.forward from there, so
            // the arc rises before it drops into the bag.
            Vector3 centerPos = (endPos - starPos) * _scale + starPos;
            _paths[0] = starPos;
            _paths[1] = centerPos + _downTran.up * _offestY + _downTran.forward * _offestZ;
            _paths[2] = endPos;
            // Every call overwrites the same three entries, and OnAnswerRight reads the _paths
            // field straight after the call.
            return _paths;
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            // The bag opens as soon as the right-answer sound plays, before the candle starts
            // moving.
            _bagAnima.SetTrigger("Open");
            PlayOpenBagSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            var item = (HsHuaTuo0402ItemWidget)itemBase;
            itemBase.SpecialHide();
            _currentRoundCount++;
            // Removing the candle leaves in _candles only those that will disappear after the
            // final round.
            _candles.Remove(item.Candle);
            GetPath(item.Candle.position, _downTran.position);
            // Timing: Put fires at 0.8 s, and the scale tween runs from 0.6 s to 1.2 s, so it ends
            // together with the 1.2 s path.
            AddTimeOut(()=>
            {
                _bagAnima.SetTrigger("Put");
                PlayPutBagSound();
            }, 0.8f);
            item.Candle
                .DOScale(_downTran.lossyScale, 0.6f)
                .SetDelay(.6f)
                .SetLink(item.Candle.gameObject);
            // A Catmull-Rom curve through the three points with resolution 10; SetLink kills the
            // tween if the candle object is destroyed.
            item.Candle.DOPath(_paths, 1.2f, PathType.CatmullRom, PathMode.Full3D, 10)
                .SetLink(item.Candle.gameObject)
                .OnStart(() =>
                {
                    // The candle's first child is hidden as soon as the flight begins.
                    item.Candle.GetChild(0).gameObject.SetActive(false);
                })
                .OnComplete(() =>
                {
                    // Reparenting to the bag makes the candle follow the bag's later move, scale
                    // and rotation.
                    item.Candle.SetParent(_bagAnima.transform);

                    // Only the answer that completes the round count starts the clean-up sequence
                    // 1.6 s later.
                    if (_currentRoundCount == RoundCount)
                    {
                        AddTimeOut(() =>
                        {
                            // The last remaining candle reuses _dispearEffect itself, and every
                            // other candle gets a copy instantiated under the same parent, so each
                            // unused candle plays its own effect before it is hidden.
                            for (int i = 0; i < _candles.Count; i++)
                            {
                                if (i == _candles.Count - 1)
                                {
                                    _dispearEffect.transform.position = _candles[i].transform.position;
                                    App.Main.EffectManager.PlayHolders(_dispearEffect.name, _dispearEffect);
                                }
                                else
                                {
                                    GameObject dispear = Object.Instantiate(_dispearEffect,
                                        _candles[i].transform.position, Quaternion.identity,_dispearEffect.transform.parent);
                                    App.Main.EffectManager.PlayHolders(dispear.name, dispear);
                                }
                                _candles[i].gameObject.SetActive(false);
                            }
                            // Scale, rotation and position tween to _bagShowTran over the same
                            // second, and only the move's completion continues the flow.
                            _bagAnima.transform.DOScale(_bagShowTran.lossyScale, 1).SetLink(_bagAnima.gameObject);
                            _bagAnima.transform.DORotate(_bagShowTran.eulerAngles, 1).SetLink(_bagAnima.gameObject);
                            _bagAnima.transform.DOMove(_bagShowTran.position, 1)
                                .SetLink(_bagAnima.gameObject)
                                .OnComplete(() =>
                                {
                                    _bagAnima.SetTrigger("Shake");
                                    // The base answer handling waits until the bag has arrived and
                                    // the Shake trigger is set.
                                    base.OnAnswerRight(item);
                                });
                        }, 1.6f);
                    }
                    else
                    {
                        // In rounds before the last one, control returns to the base as soon as
                        // the candle lands in the bag.
                        base.OnAnswerRight(item);
                    }
                });
        }
    }

    /// <summary>
    /// Answer widget that remembers the candle assigned to it by InitItems.
    /// </summary>
    public class HsHuaTuo0402ItemWidget : HsGameItemBaseWidget
    {
        public Transform Candle { get; private set; }

        protected HsHuaTuo0402ItemWidget(Transform transform) : base(transform)
        {
        }

        public void SetItem(Transform item)
        {
            Candle = item;
            // Pointing the base class's _shakeTran at the candle makes the base shake act on the
            // candle, not on the widget.
            _shakeTran = item;
        }
    }
}
