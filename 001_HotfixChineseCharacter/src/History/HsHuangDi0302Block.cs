/*
 * Runs a round where each correct answer flies the item's stick to a randomly chosen strike point,
 * plays that point's hit animation, sound, car shake and burst effect, then slides the stick away
 * before the base answer handler runs. Load stores the stick prefab before base loading,
 * AddItemWidget clones it under each item, FindGameObject collects the car, burst points and
 * animators, and InitGameData records the animators' start positions. _currentIndex is shared by
 * OnAnswerRight, its tween callback and WaitSomeTime, so a second answer arriving mid-animation
 * would overwrite it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using ILRuntime.Redstone;
using DG.Tweening;
using App.Main;
using Babybus.CodingTools;
using UnityEngine;
using UnityEngine.Serialization;
using XPI;


namespace Hotfix.ChineseCharacter.History
{
    public class HsHuangDi0302Block : HsGameBaseBlock
    {
        public const string NAME = "HsHuangDi0302Block";

        private Transform _car;
        /// <summary>
        /// One burst per child of the effect-point node; it is indexed with a value drawn from
        /// _woodAnima's range, so it needs at least as many children as there are strike points.
        /// </summary>
        private GameObject[] _boomEffect;
        private Animator[] _woodAnima;
        private int _currentIndex;//当前捶打的位置
        private List<Vector3> _oriWoodPosLists = new List<Vector3>();//木棍的初始位置
        private GameObject _itemPre;//木棍

        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }

        protected override async UniTask Load()
        {
            var itemPre = await AppCore.Res.LoadAsync<GameObject>("hscharacterhuangdi.seg/prefab/item/棍子.prefab", Token);
            // Stops here if the block was destroyed during the await, before touching fields or
            // running base loading.
            if (Destroyed) return;
            
            // A failed load leaves _itemPre null, and AddItemWidget then adds no stick.
            if (itemPre != null && itemPre.Result != null)
            {
                _itemPre = itemPre.Result;
            }
            
            // Base loading runs only after the prefab is stored, and a cancellation is swallowed
            // instead of thrown.
            await base.Load().SuppressCancellationThrow();
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = AddWidget<HsHuangDi0302ItemWidget>(tran);
            if (_itemPre != null)
            {
                var item = UnityEngine.Object.Instantiate(_itemPre, tran);
                ((HsHuangDi0302ItemWidget)Items[index]).SetItem(item.transform);
            }
        }

        protected override void InitGameData()
        {
            base.InitGameData();

            // The recorded positions let WaitSomeTime snap each stick back to its start X after it
            // flies off.
            for (int i = 0; i < _woodAnima.Length; i++)
            {
                _oriWoodPosLists.Add(_woodAnima[i].transform.localPosition); 
            }
            // Treats the first animator's parent as the parent of all of them, recentres it under
            // the UI object and scales it by 1.4, the same factor OnAnswerRight applies to the
            // target scale.
            Transform tr = _woodAnima[0].transform.parent;
            tr.SetParent(_uiProfile.uiObj.transform);
            tr.localPosition = Vector3.zero;
            tr.localScale = Vector3.one * 1.4f;
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            var item = (HsHuangDi0302ItemWidget)itemBase;
            item.SpecialHide();
            // The integer Range excludes its upper bound, so three animators give 0, 1 or 2.
            _currentIndex = UnityEngine.Random.Range(0, _woodAnima.Length);
            item.Wood.DOScale(_woodAnima[_currentIndex].transform.localScale * 1.4f, 0.5f).SetLink(item.Wood.gameObject);//变大
            // Both tweens last 0.5 s; when the move ends, the cloned stick is swapped for the
            // animated one and the strike sequence starts.
            item.Wood.DOMove(_woodAnima[_currentIndex].transform.position, 0.5f).SetLink(item.Wood.gameObject).
                OnComplete(() =>
                {
                    item.Wood.gameObject.SetActive(false);
                    _woodAnima[_currentIndex].gameObject.SetActive(true);
                    AddCoroutine(WaitSomeTime(() => { base.OnAnswerRight(item); }));
                });//木棍的移动
        }
        /// <summary>
        /// Timeline after the stick arrives: 0.2 s, then hit trigger and sound; 0.36 s, then shake
        /// and burst; 0.6 s, then a 0.7 s slide to X 1200, about 1.86 s before the action runs.
        /// </summary>
        IEnumerator WaitSomeTime(Action action)
        {
            yield return Coro.Wait(0.2f);
            _woodAnima[_currentIndex].SetTrigger("敲击");
            Audio.Sound.PlayAsync("hscharacterhuangdi.seg/audio/sound/hdhd0302001.ogg", Token);//敲击声音
            yield return Coro.Wait(0.36f);
            _car.DOShakePosition(0.3f, new Vector3(0.12f, 0, 0.12f), 10, 90f).SetLink(_car.gameObject) ;//震动
            // The burst is hidden and then played again, so the same point can burst on a later
            // answer.
            EffectManager.HideHolders(_boomEffect[_currentIndex].name, _boomEffect[_currentIndex]);
            EffectManager.PlayHolders(_boomEffect[_currentIndex].name, _boomEffect[_currentIndex]);
            yield return Coro.Wait(0.6f);
            _woodAnima[_currentIndex].transform.DOLocalMoveX(1200f, 0.7f).SetLink(_woodAnima[_currentIndex].gameObject).
                OnComplete(() =>
                {
                    _woodAnima[_currentIndex].gameObject.SetActive(false);
                    // A zero-duration tween snaps the hidden stick back to its recorded X, ready
                    // to be picked again.
                    _woodAnima[_currentIndex].transform.DOLocalMoveX(_oriWoodPosLists[_currentIndex].x, 0).SetLink(_woodAnima[_currentIndex].gameObject);
                    action?.Invoke();
                });//飞走
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _car = FindObjectInGame<Transform>("新汉字-破车");
            Transform boomEffect = FindObjectInGame<Transform>("新汉字-破车/特效点");
            // The array size follows the child count, so adding a burst point needs no code
            // change.
            _boomEffect = new GameObject[boomEffect.childCount];
            for (int i = 0; i < boomEffect.childCount; i++)
            {
                _boomEffect[i] = boomEffect.GetChild(i).gameObject;
            }
            Transform attackEffect = FindObjectInGame<Transform>("木棍敲击点");
            _woodAnima = new Animator[attackEffect.childCount];
            for (int i = 0; i < attackEffect.childCount; i++)
            {
                // A child without an Animator leaves a null entry here.
                _woodAnima[i] = attackEffect.GetChild(i).GetComponent<Animator>();
            }
        }
    }
    
    public class HsHuangDi0302ItemWidget : HsGameItemBaseWidget
    {
        public Transform Wood { get; private set; }
        private Vector3 _oriPos;
        private Vector3 _oriScale;
        
        protected HsHuangDi0302ItemWidget(Transform transform) : base(transform)
        {
        }

        /// <summary>
        /// Puts the stick at a fixed local pose and records that pose so ShowItem can undo the move
        /// and scale done in OnAnswerRight; _shakeTran is pointed at the stick.
        /// </summary>
        public void SetItem(Transform item)
        {
            Wood = item;
            item.localPosition = new Vector3(32.5f,-175,27);
            item.localEulerAngles = new Vector3(-34f,-19,16);
            item.localScale = Vector3.one*375.2f;
            _oriPos = Wood.localPosition;
            _oriScale = Wood.localScale;
            _shakeTran = item;
        }
        public override void ShowItem()
        {
            // Needs SetItem to have run first, because Wood is unset otherwise.
            Wood.localPosition = _oriPos;
            Wood.localScale=_oriScale;
            Wood.gameObject.SetActive(true);
            base.ShowItem();
        }
    }
}
