/*
 * Runs a fishing round. Each item is placed over a water pool; on a right answer a fish jumps out
 * of that pool and flies along a curve into the next basket slot. `FindGameObject` collects the
 * pools and basket fish. `InitItems` gives the pools to the items, and `OnAnswerRight` runs a
 * timed sequence of effects, sounds and tweens. After the last round the basket moves to its show
 * point before the base answer handling. `_currentRoundCount` selects the basket fish, so "篮子/鱼"
 * needs at least `RoundCount` children.
 */
using System.Collections.Generic;
using App.Main;
using Babybus.Evo.ScriptEngine;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsSuiRen0102Block : HsGameBaseBlock
    {
        public const string NAME = "HsSuiRen0102Block";

        #region 生成

        private Camera _targetCamera;
        /// <summary>
        /// Parent whose children are all the pool transforms.
        /// </summary>
        private Transform _waterAll;
        /// <summary>
        /// Root moved to the answered pool, carrying both the jump animation and the fish model.
        /// </summary>
        private Transform _fish;
        /// <summary>
        /// Jump animation object, shown 0.1 s into a right answer and swapped out for `_fishModel`
        /// at 1 s.
        /// </summary>
        private Animator _fishAnima;
        private Transform _fishModel;
        private Transform _basket;
        private Transform _basketShowPoint;
        /// <summary>
        /// Parent of the basket fish, one per round, shown as each round completes.
        /// </summary>
        private Transform _fishAll;
        private GameObject _waterEffect;
        private GameObject _magicEffect;
        private Animator _taiyiAnima;
        
        /// <summary>
        /// Captured in `InitGameData` so every round can restore the model's local pose after the
        /// previous round's path, rotation and scale tweens.
        /// </summary>
        private Vector3 _oriFishModelPos;
        private Quaternion _oriFishModelQua;

        #endregion
        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            // Items are created as `HsSuiRen0102ItemWidget` so the casts in `InitItems` and
            // `OnAnswerRight` hold.
            Items[index] = AddWidget<HsSuiRen0102ItemWidget>(tran);
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            _oriFishModelPos = _fishModel.localPosition;
            _oriFishModelQua = _fishModel.localRotation;
        }

        protected override void InitItems(List<string> words)
        {
            // 适配水坑
            _currentShowItemPoolLists.Clear();
            // `OutOfOrder` is called on the full pool list, and then the first `Items.Length`
            // entries are taken. `_poolAllLists` must hold at least `Items.Length` pools.
            _poolAllLists.OutOfOrder();
            for (var i = 0; i < Items.Length; i++)
            {
                _currentShowItemPoolLists.Add(_poolAllLists[i]);
            }
            // Each item records its pool and is moved to the `OnSetPos` result for that pool, so
            // it sits over the water it belongs to.
            for (var i = 0; i < Items.Length; i++) 
            {
                ((HsSuiRen0102ItemWidget)Items[i]).SetPool(_currentShowItemPoolLists[i]);
                var tempItemPos = OnSetPos(_currentShowItemPoolLists[i].position, _targetCamera);
                Items[i].transform.position = tempItemPos;
            }
            // The base call runs after positioning, with the items already placed.
            base.InitItems(words);
        }

        private readonly List<Transform> _currentShowItemPoolLists = new List<Transform>();
        /// <summary>
        /// Three-point path (start, raised control point, basket slot), rebuilt each round.
        /// </summary>
        private readonly Vector3[] _fishPath = new Vector3[3];
        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            var item = (HsSuiRen0102ItemWidget)itemBase;
            item.SpecialHide();
            _taiyiAnima.SetTrigger("Attack");
            // The water effect is reparented onto the answered pool with a zero local offset, so
            // it plays at that pool.
            _waterEffect.transform.parent = item.Pool;
            _waterEffect.transform.localPosition = Vector3.zero;
            // The model is hidden and its local pose reset, and the fish root is moved to the
            // pool, before the jump starts.
            _fishModel.gameObject.SetActive(false);
            _fishModel.localPosition = _oriFishModelPos;
            _fishModel.localRotation = _oriFishModelQua;
            _fishModel.localScale = Vector3.one;
            _fish.position = item.Pool.position;
            AddTimeOut(()=>
            {
                _fishAnima.gameObject.SetActive(true);
            }, 0.1f);
            // The magic effect is hidden, reset to its local origin and played again, then sent
            // toward the fish over 1 s.
            EffectManager.HideHolders(_magicEffect.name, _magicEffect);
            _magicEffect.transform.localPosition = Vector3.zero;
            EffectManager.PlayHolders(_magicEffect.name, _magicEffect);
            _magicEffect.transform.DOMove(_fishModel.position, 1f).SetLink(_magicEffect.gameObject);
            Audio.Sound.PlayAsync("hscharactersuiren.seg/audio/sound/srhd0102001.ogg", Token);
            // At 0.3 s the splash effect and the second sound start.
            AddTimeOut(()=>
            {
                EffectManager.PlayHolders(_waterEffect.name, _waterEffect);
                Audio.Sound.PlayAsync("hscharactersuiren.seg/audio/sound/srhd0102002.ogg", Token);
            }, 0.3f);
            // At 1 s the animated fish gives way to the model, and the curved path to this round's
            // basket fish is built.
            AddTimeOut(delegate
            {
                _fishAnima.gameObject.SetActive(false);
                _fishModel.gameObject.SetActive(true);
                _fishPath[0] = _fishModel.position;
                _fishPath[2] = _fishLists[_currentRoundCount].position;
                // The control point lies 70% of the way along, raised to y 2.7. Example: from (0,
                // 0, 0) to (10, 0, 0) it is (7, 2.7, 0).
                var tempVector3 = 0.7f * (_fishPath[2] - _fishPath[0]) + _fishPath[0];
                tempVector3.y = 2.7f;
                _fishPath[1] = tempVector3;
                // Relative to this timeout: scale to 1.2 from 1.0 to 2.0 s, path from 1.3 to 2.3
                // s, and rotation to the slot's angles from 1.5 to 2.0 s.
                _fishModel.DOScale(Vector3.one * 1.2f, 1f).SetDelay(1f).SetLink(_fishModel.gameObject);
                _fishModel
                    .DORotate(_fishLists[_currentRoundCount].eulerAngles, 0.5f).SetDelay(1.5f)
                    .SetLink(_fishModel.gameObject);
                _fishModel.DOPath(_fishPath, 1f, PathType.CatmullRom).SetDelay(1.3f).SetLink(_fishModel.gameObject)
                    .OnComplete(delegate
                    {
                        // The basket fish is shown before the increment, so it uses this round's
                        // index.
                        _fishLists[_currentRoundCount].gameObject.SetActive(true);
                        EffectManager.HideHolders(_waterEffect.name, _waterEffect);
                        _currentRoundCount++;
                        if (_currentRoundCount >= RoundCount)
                        {
                            _taiyiAnima.SetTrigger("Happy");
                            // The basket moves after 0.5 s and hides the flying model as it
                            // starts; only then does the base handling run.
                            _basket.DOMove(_basketShowPoint.position, 1f).SetDelay(0.5f).OnStart(() => _fishModel.gameObject.SetActive(false)).SetLink(_basket.gameObject).OnComplete(() => base.OnAnswerRight(item));
                        }
                        else
                        {
                            base.OnAnswerRight(item);
                        }
                    });
            }, 1f);
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _targetCamera = this.FindObjectInGame<Camera>("Camera");
            _waterAll = this.FindObjectInGame<Transform>("水坑");
            _fish = this.FindObjectInGame<Transform>("鱼");
            _fishAnima = this.FindObjectInGame<Animator>("鱼/汉字@鱼_互动_跳出水面");
            _fishModel = this.FindObjectInGame<Transform>("鱼/新汉字-燧人关卡2-活鱼");
            _basket = this.FindObjectInGame<Transform>("篮子");
            _basketShowPoint = this.FindObjectInGame<Transform>("篮子展示点");
            _fishAll = this.FindObjectInGame<Transform>("篮子/鱼");
            _taiyiAnima = this.FindObjectInGame<Animator>("太一");
            _magicEffect = FindObjectInGame("太一/魔法特效抓鱼");
            _waterEffect = FindObjectInGame("出水特效");

            // Pools are collected in child order; `InitItems` later picks from them.
            foreach (Transform t in _waterAll)
            {
                _poolAllLists.Add(t);
            }
            
            // Basket fish are collected in child order, and the entry at the round's index is
            // shown.
            foreach (Transform t in _fishAll)
            {
                _fishLists.Add(t);
            }
        }

        private readonly List<Transform> _fishLists = new List<Transform>();
        private readonly List<Transform> _poolAllLists = new List<Transform>();
    }
}
