/*
 * Each correct answer moves a chosen stone along a short path into a bag held by the camera. After
 * the final round, the leftover stones vanish with an effect and the bag moves to a display point.
 * InitItems picks four stones from the pool, puts one item widget over each and gives that stone
 * to the widget. OnAnswerRight counts the round and starts GetStone. Answered stones are removed
 * from _itemAllList, so at the end it holds the stones to clear.
 */
using System.Collections;
using System.Collections.Generic;
using App.Main;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.History
{
    public class HsNvWa0205Block : HsGameBaseBlock
    {
        public const string NAME = "HsNvWa0205Block";
        private Camera _sceneCamera;
        private Transform _itemAll;
        private Transform _showPoint;
        private Animator _bagAnima;
        private Transform _endPoint_1;
        private Transform _endPoint_2;
        private Transform _endPoint_3;
        /// <summary>
        /// The stones in play, in the same order as Items.
        /// </summary>
        private List<UnityEngine.Transform> _itemCurrentLists = new List<Transform>();
        private Vector3[] _paths = new Vector3[3];
        private List<UnityEngine.Transform> _itemAllList = new List<Transform>();

        private GameObject _dispearEffect;

        #region 加载游戏组件

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = this.FindObjectInGame<Camera>("Camera");
            _itemAll = this.FindObjectInGame<Transform>("五彩石");
            for (int i = 0; i < _itemAll.childCount; i++)
            {
                _itemAllList.Add(_itemAll.GetChild(i));
            }
            _showPoint = this.FindObjectInGame<Transform>("Camera/展示点 (1)");
            _bagAnima = this.FindObjectInGame<Animator>("Camera/汉字@背包_剧情_NOani_0");
            _endPoint_1 = this.FindObjectInGame<Transform>("Camera/汉字@背包_剧情_NOani_0/落点1");
            _endPoint_2 = this.FindObjectInGame<Transform>("Camera/汉字@背包_剧情_NOani_0/落点2");
            _endPoint_3 = this.FindObjectInGame<Transform>("Camera/汉字@背包_剧情_NOani_0/落点3");
            _dispearEffect = FindObjectInGame("帐篷消失特效");
        }
        
        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;

        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = this.AddWidget<HsNvWa0205ItemWidget>(tran);
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            LoadBag();
        }

        /// <summary>
        /// Not awaited, so InitGameData returns before the bag controller is assigned.
        /// </summary>
        async void LoadBag()
        {
            var controller = await AppCore.Res.LoadAsync<RuntimeAnimatorController>(
                "historystory.seg/animator/背包.controller", Token,ReleasePolicy.Persist);
            // The block may be destroyed during the await, and returning here keeps the callback
            // from touching _bagAnima afterwards.
            if (Destroyed) return;

            if (controller is not null)
            {
                var overrideController = new AnimatorOverrideController(controller.Result);
                _bagAnima.runtimeAnimatorController = overrideController;
            }
        }
        protected override void InitItems(List<string> words)
        {
            _itemCurrentLists.Clear();
            // The pool is reordered in place by OutOfOrder, then its first four stones are taken.
            // It needs at least four stones, and Items.Length must be at most four.
            _itemAllList.OutOfOrder();
            for (var i = 0; i <4; i++)
            {
                _itemCurrentLists.Add(_itemAllList[i]);
                
            }
            
            for (var i = 0; i < Items.Length; i++)
            {
                // Each widget is placed where OnSetPos puts its stone for the camera, then takes
                // that stone as its shake target.
                Items[i].transform.position = OnSetPos(_itemCurrentLists[i].position,_sceneCamera);
                ((HsNvWa0205ItemWidget)Items[i]).SetItem(_itemCurrentLists[i]);
            }

            base.InitItems(words);
        }

        #endregion

        #region 答题逻辑
        
        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            _bagAnima.SetTrigger("Open");
            PlayOpenBagSound();

        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            var item = (HsNvWa0205ItemWidget)itemBase;
            // Counted before GetStone runs, so the RoundCount check inside it sees the updated
            // count.
            _currentRoundCount++;
            AddCoroutine(GetStone(item));
        }

        private IEnumerator GetStone(HsNvWa0205ItemWidget item)
        {
            SetPath(item.Stone.position);
            item.Stone.gameObject.layer = 0;
            // The timings line up: the shrink starts at 0.7 s and lasts 0.5 s, the path lasts 1.2
            // s, and the 0.8 s and 0.4 s waits below also total 1.2 s.
            item.Stone.DOScale(0f, 0.5f).SetDelay(.7f).SetLink(item.Stone.gameObject).OnStart(() =>
            {
                PlayPutBagSound();
            });
            item.Stone.DOPath(_paths, 1.2f, PathType.Linear, PathMode.Full3D).SetLink(item.Stone.gameObject);
            yield return Coro.Wait(.8f);
            _bagAnima.SetTrigger("Put");
            yield return Coro.Wait(.4f);
            // Removing the answered stone leaves only unanswered stones for the final clearing
            // pass.
            _itemAllList.Remove(item.Stone);
            if (_currentRoundCount==RoundCount)
            {
                for (int i = 0; i < _itemAllList.Count; i++)
                {
                    // Every remaining stone but the last gets a clone of the effect, and the last
                    // reuses the original. With three left, two clones play at the first two and
                    // the original moves to the third.
                    if (i != _itemAllList.Count - 1)
                    {
                        var homeItem = UnityEngine.Object.Instantiate(_dispearEffect, _itemAllList[i].transform.position, Quaternion.identity,_dispearEffect.transform.parent);
                        App.Main.EffectManager.PlayHolders(homeItem.name, homeItem);
                    }
                    else
                    {
                        _dispearEffect.transform.position = _itemAllList[i].transform.position;
                        App.Main.EffectManager.PlayHolders( _dispearEffect.name, _dispearEffect);
                    }
                    _itemAllList[i].transform.localScale = Vector3.zero;
                }
                // The bag turns, scales and moves to the display point over 1 s after a 0.8 s
                // delay, and the 1.8 s wait covers that before Shake.
                _bagAnima.transform.DORotate(_showPoint.eulerAngles, 1f).SetDelay(0.8f).SetLink(_bagAnima.gameObject);
                _bagAnima.transform.DOScale(_showPoint.localScale, 1f).SetDelay(0.8f).SetLink(_bagAnima.gameObject);
                _bagAnima.transform.DOMove(_showPoint.position, 1f).SetDelay(0.8f).SetLink(_bagAnima.gameObject);
                yield return Coro.Wait(1.8f);
                _bagAnima.SetTrigger("Shake");
                base.OnAnswerRight(item);
            }else
            {
                base.OnAnswerRight(item);
            }
        }
        #endregion

        /// <summary>
        /// Builds a path from the stone's position through the second and third bag points.
        /// </summary>
        void SetPath(Vector3 startPos)
        {
            _paths[0] = startPos;
            _paths[1] = _endPoint_2.position;
            _paths[2] = _endPoint_3.position;
        }
    }
}
