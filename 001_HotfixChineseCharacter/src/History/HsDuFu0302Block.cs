/*
 * Runs a fishing round for each correct answer. Item widgets are placed over pools picked from the
 * pool list. When an answer is right, the character attacks and a magic effect flies to the fish.
 * The fish then jumps out of that pool and follows a curved path into a slot in the basket. The
 * fish model's starting local pose is saved once in InitGameData and restored at the start of each
 * answer. _currentRoundCount picks both the basket slot and when the round ends. The base
 * OnAnswerRight runs only after the fish lands, or after the basket reaches its show point on the
 * final round.
 */
using System.Collections.Generic;
using UnityEngine;
using App.Main;
using DG.Tweening;
using TMPro;
using static Hotfix.Audio;

namespace Hotfix.ChineseCharacter.History
{
    public class HsDuFu0302Block : HsGameBaseBlock
    {
        public const string NAME = "HsDuFu0302Block";
        /// <summary>场景下物体</summary>
        #region 
        private Camera _targetCamera;//摄像机
        private Transform _waterAll;
        private Transform _fish;
        private Animator _fishAnima;
        private Transform _fishModel;
        private Transform _basket;
        private Transform _basketShowPoint;
        private Transform _fishAll;
        private GameObject _waterEffect;
        private GameObject _magicEffect;
        private Animator _taiyiAnima;
        #endregion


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
            // Pools and basket fish are collected in hierarchy order. InitItems needs at least
            // Items.Length pools, and the basket needs at least RoundCount fish, since both are
            // indexed directly.
            foreach (Transform pool in _waterAll)
            {
                _poolAllLists.Add(pool);
            }
            foreach (Transform fish in _fishAll)
            {
                _fishLists.Add(fish);
            }
        }
        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }
        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = this.AddWidget<HsDuFu0302ItemWidget>(tran);
        }
        protected override void InitGameData()
        {
            base.InitGameData();
            // Saved once and restored in every OnAnswerRight, so each jump starts from the same
            // pose even after the previous round's path, rotation and scale tweens.
            _oriFishModelPos = _fishModel.localPosition;
            _oriFishModelQua = _fishModel.localRotation;
        }

        protected override void InitItems(List<string> words)
        {
            _currentShowItemPoolLists.Clear();
            // The shared pool list goes through OutOfOrder on each call, and then its first
            // Items.Length entries are taken, one per item.
            _poolAllLists.OutOfOrder();
            for (int i = 0; i < Items.Length; i++)
            {
                _currentShowItemPoolLists.Add(_poolAllLists[i]);
            }

            //设置item位置
            for (int i = 0; i < Items.Length; i++)
            {
                (Items[i] as HsDuFu0302ItemWidget).SetPool(_currentShowItemPoolLists[i]);
                // The pool's world position goes through OnSetPos with the scene camera, and the
                // result becomes the item's position, so each item sits over its pool.
                Vector3 pos = OnSetPos(_currentShowItemPoolLists[i].position, _targetCamera);
                Items[i].transform.position = pos;
            }
            // The base setup runs only after every item has its pool and position.
            base.InitItems(words);
        }
        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            HsDuFu0302ItemWidget item = itemBase as HsDuFu0302ItemWidget;
            item.SpecialHide();


            _taiyiAnima.SetTrigger("Attack");
            // The splash effect is reparented to the answered item's pool and zeroed locally, so
            // it plays at that pool.
            _waterEffect.transform.parent = item.Pool;
            _waterEffect.transform.localPosition = Vector3.zero;
            _fishModel.gameObject.SetActive(false);

            // Undoes the previous round's tweens: position, rotation and the 1.2 scale all go back
            // to the saved pose.
            _fishModel.localPosition = _oriFishModelPos;
            _fishModel.localRotation = _oriFishModelQua;
            _fishModel.localScale = Vector3.one;
            // The whole fish root moves to the pool before _fishModel.position is read for the
            // magic tween below, so the effect flies to this pool's fish.
            _fish.position = item.Pool.position;

            // 太一给鱼施法特效
            AddTimeOut(() => { _fishAnima.gameObject.SetActive(true); }, 0.1f);
            // Hiding the effect before playing it restarts it from the character's origin on every
            // answer.
            EffectManager.HideHolders(_magicEffect.name, _magicEffect);
            _magicEffect.transform.localPosition = Vector3.zero;
            EffectManager.PlayHolders(_magicEffect.name, _magicEffect);
            _magicEffect.transform.DOMove(_fishModel.position, 1f).SetLink(_magicEffect.gameObject);
            //播放扔饵的声音
            Sound.PlayAsync("hscharacterdufu.seg/audio/sound/df0302001.ogg", Token);

            // Timeline from the answer: the jump animation shows at 0.1s, the splash at 0.3s, and
            // the swap to the flying model at 1s.
            AddTimeOut(() =>
            {
                //鱼出水特效
                EffectManager.PlayHolders(_waterEffect.name, _waterEffect);
                //播放出水的声音
                Sound.PlayAsync("hscharacterdufu.seg/audio/sound/df0302002.ogg", Token);
            }, 0.3f);
            // 3瞬间给鱼施法，鱼出水
            AddTimeOut(() =>
            {
                // The animated jumping fish is swapped for the static model, which then does the
                // flight.
                _fishAnima.gameObject.SetActive(false);
                _fishModel.gameObject.SetActive(true);

                // The path is start, a raised midpoint and the basket slot. For example, from
                // (0,0,0) to a slot at (10,1,0): 0.7 × (10,1,0) gives (7,0.7,0), and y is forced
                // to 2.7, giving (7,2.7,0). The fish arcs high, 70% of the way across.
                _fishPath[0] = _fishModel.position;
                _fishPath[2] = _fishLists[_currentRoundCount].position;
                Vector3 pos = 0.7f * (_fishPath[2] - _fishPath[0]) + _fishPath[0];
                pos.y = 2.7f;
                _fishPath[1] = pos;

                // Relative to the swap, the flight runs from 1.3s to 2.3s, the scale grows to 1.2
                // from 1s to 2s, and the rotation matches the slot's from 1.5s to 2s.
                _fishModel.DOScale(Vector3.one * 1.2f, 1f).SetDelay(1f).SetLink(_fishModel.gameObject);
                _fishModel.DORotate(_fishLists[_currentRoundCount].eulerAngles, 0.5f).SetDelay(1.5f).SetLink(_fishModel.gameObject);
                _fishModel.DOPath(_fishPath, 1f, PathType.CatmullRom, PathMode.Full3D).SetDelay(1.3f).SetLink(_fishModel.gameObject).OnComplete(() =>
                {
                    // The counter goes up only after landing, because the lambdas above read
                    // _currentRoundCount to pick the slot.
                    _fishLists[_currentRoundCount].gameObject.SetActive(true);
                    EffectManager.HideHolders(_waterEffect.name, _waterEffect);
                    _currentRoundCount++;
                    //答对了
                    if (_currentRoundCount >= RoundCount)
                    {
                        //放回篮子
                        _taiyiAnima.SetTrigger("Happy");
                        // The model is hidden when the basket move starts, after a 0.5s delay. The
                        // round completes only when the move finishes.
                        _basket.DOMove(_basketShowPoint.position, 1f).SetDelay(0.5f).SetLink(_basket.gameObject).OnStart(() =>
                        {
                            _fishModel.gameObject.SetActive(false);
                        }).OnComplete(() =>
                        {
                            base.OnAnswerRight(item);
                        });
                    }
                    else
                    {
                        base.OnAnswerRight(item);
                    }
                });
            }, 1f);
        }


        private List<Transform> _currentShowItemPoolLists = new List<Transform>();
        private Vector3[] _fishPath = new Vector3[3];
        private Vector3 _oriFishModelPos;
        private Quaternion _oriFishModelQua;
        private List<Transform> _fishLists = new List<Transform>();
        private List<Transform> _poolAllLists = new List<Transform>();
    }

    /// <summary>
    /// Remembers the pool the item was placed over. InitItems sets it and OnAnswerRight reads it.
    /// </summary>
    public class HsDuFu0302ItemWidget : HsGameItemBaseWidget
    {
        public Transform Pool { get; private set; }

        protected HsDuFu0302ItemWidget(Transform transform) : base(transform)
        {
        }

        public void SetPool(Transform pool)
        {
            Pool = pool;
        }
    }
}
