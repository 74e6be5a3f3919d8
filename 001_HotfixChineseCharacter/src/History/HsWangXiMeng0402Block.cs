/*
 * Runs a round-based game in which each correct answer flies the chosen material along a curved
 * path into a backpack. FindGameObject collects every material under one parent into
 * _itemAllLists. InitItems reorders that list and binds the first four materials to the item
 * widgets, and answered materials are removed so they are not picked again. The backpack receives
 * Open, Put and Shake triggers as answers come in. On the final round the remaining materials
 * vanish with effects and the backpack moves to a display point.
 */
using System.Collections.Generic;
using App.Main;
using Cysharp.Threading.Tasks;
using static XPI.Res;
using UnityEngine;
using Vector3 = UnityEngine.Vector3;
using DG.Tweening;

namespace Hotfix.ChineseCharacter.History
{
    public class HsWangXiMeng0402Block : HsGameBaseBlock
    {
        #region 生命周期、常量
        public const string NAME = "HsWangXiMeng0402Block";
        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }
        #endregion

        #region Part1.游戏资源加载
        /// <summary>
        /// Fraction of the way from the start to _endPoint where the arc's middle point sits; the Y
        /// and Z offsets lift it along _endPoint's up and forward axes.
        /// </summary>
        readonly float _scale = 0.8f;
        readonly float _offestY = 2;
        readonly float _offestZ = 0.3f;
        Camera _targetCamera;
        Animator _bagAnim;
        Transform _showPoint;
        Transform _endPoint;
        Transform _itemAll;
        GameObject _dispearEffect;
        List<Transform> _currentShowItemLists = new List<Transform>();
        /// <summary>
        /// Reused for every flight; GetPath overwrites all three points on each call.
        /// </summary>
        Vector3[] _paths = new Vector3[3];
        List<Transform> _itemAllLists = new List<Transform>();
        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = AddWidget<HsWangXiMeng0402ItemWidget>(tran);
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            LoadBag();
        }

        async void LoadBag()
        {
            var controller = await AppCore.Res.LoadAsync<RuntimeAnimatorController>("historystory.seg/animator/背包.controller", Token);
            if (Destroyed) return;
            // Assigns the loaded controller to the backpack Animator through an
            // AnimatorOverrideController built from it.
            if (controller is not null)
            {
                AnimatorOverrideController animatorOverrideController = new AnimatorOverrideController(controller.Result);
                _bagAnim.runtimeAnimatorController = animatorOverrideController;
            }
        }

        protected override void InitItems(List<string> words)
        {
            _currentShowItemLists.Clear();
            _itemAllLists.OutOfOrder();
            // Takes four materials, so _itemAllLists needs at least four entries and Items at most
            // four.
            for (int i = 0; i < 4; i++)
            {
                _currentShowItemLists.Add(_itemAllLists[i]);
            }
            for (int i = 0; i < this.Items.Length; i++)
            {
                var item = this.Items[i];
                // Each widget is placed at the point OnSetPos returns for its material under
                // _targetCamera, then bound to that material.
                item.transform.position = OnSetPos(_currentShowItemLists[i].position, _targetCamera);
                (item as HsWangXiMeng0402ItemWidget).SetItem(_currentShowItemLists[i]);
            }
            base.InitItems(words);
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            _bagAnim.SetTrigger("Open");
            PlayOpenBagSound();
        }
        #endregion

        #region Part2.游戏功能实现
        protected override void FindGameObject()
        {
            base.FindGameObject();
            _targetCamera = FindObjectInGame<Camera>("Camera");
            _bagAnim = FindObjectInGame<Animator>("Camera/汉字@背包_剧情_NOani_0");
            _showPoint = FindObjectInGame<Transform>("Camera/展示点");
            _endPoint = FindObjectInGame<Transform>("Camera/汉字@背包_剧情_NOani_0/EndPoint");
            _itemAll = FindObjectInGame<Transform>("材料");
            for (int i = 0; i < _itemAll.childCount; i++)
            {
                _itemAllLists.Add(_itemAll.GetChild(i));
            }
            _dispearEffect = FindObjectInGame("帐篷消失特效");
        }
        #endregion

        #region Part3.游戏对外接口实现
        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            HsWangXiMeng0402ItemWidget item = itemBase as HsWangXiMeng0402ItemWidget;
            item.SpecialHide();
            // The counter advances at once, so the completion check below compares the updated
            // round.
            ++_currentRoundCount;
            // Removing the stone keeps it out of later selections and out of the final vanish
            // loop.
            _itemAllLists.Remove(item.Stone);
            item.Stone.gameObject.SetLayer(ChineseCharacterLayerType.Default, true);
            // Timing: Put fires at 0.8 s, and the shrink runs from 0.5 s to 1.2 s, ending with the
            // 1.2 s path flight.
            AddTimeOut(() =>
            {
                _bagAnim.SetTrigger("Put");
                PlayPutBagSound();
            }, 0.8f);
            GetPath(item.Stone.position);
            item.Stone.DOScale(0, 0.7f).SetDelay(0.5f).SetLink(item.Stone.gameObject);
            item.Stone.DOPath(_paths, 1.2f).SetLink(item.Stone.gameObject).OnComplete(() =>
            {
                if (_currentRoundCount == RoundCount)
                {
                    for(int i = 0; i < _itemAllLists.Count; i++)
                    {
                        // The last remaining material reuses the original effect object moved to
                        // it; every other one gets a clone under the same parent.
                        if (i == _itemAllLists.Count - 1)
                        {
                            _dispearEffect.transform.position = _itemAllLists[i].transform.position;
                            App.Main.EffectManager.PlayHolders(_dispearEffect.name, _dispearEffect);
                        }
                        else
                        {
                            GameObject go = GameObject.Instantiate(_dispearEffect, _itemAllLists[i].transform.position, Quaternion.identity, _dispearEffect.transform.parent);
                            App.Main.EffectManager.PlayHolders(go.name, go);
                        }

                        // Each remaining material is hidden by scaling it to zero, not by
                        // deactivating it.
                        _itemAllLists[i].transform.localScale = Vector3.zero;
                    }
                    _bagAnim.transform.DORotate(_showPoint.eulerAngles, 1).SetDelay(0.8f).SetLink(_bagAnim.gameObject);
                    _bagAnim.transform.DOScale(_showPoint.localScale, 1).SetDelay(0.8f).SetLink(_bagAnim.gameObject);
                    // The backpack rotates, scales and moves to _showPoint together after 0.8 s,
                    // then shakes.
                    _bagAnim.transform.DOMove(_showPoint.position, 1).SetDelay(0.8f).SetLink(_bagAnim.gameObject).OnComplete(() =>
                    {
                        _bagAnim.SetTrigger("Shake");
                       base.OnAnswerRight(item);
                    });
                }
                else
                {
                    base.OnAnswerRight(item); 
                }
            });
        }

        private Vector3[] GetPath(Vector3 starPos)
        {
            // Example: start (0,0,0) and end (10,0,0) give center (8,0,0); with up (0,1,0) and
            // forward (0,0,1) the middle point is (8,2,0.3).
            Vector3 centerPos = (_endPoint.position - starPos) * _scale + starPos;
            _paths[0] = starPos;
            _paths[1] = centerPos + _endPoint.up * _offestY + _endPoint.forward * _offestZ;
            _paths[2] = _endPoint.position;
            return _paths;
        }
        #endregion
    }
}
