/*
 * Runs a round where the player picks stones and packs them into a bag held under the camera. Each
 * round, InitItems takes the first four stones from the reordered pool, places the answer widgets
 * above them and binds each widget to its stone. A right answer removes that stone from the pool
 * and flies it along a three-point arc into the bag while shrinking it. The bag's Put trigger
 * fires after 0.8 seconds. After the last round every stone still in the pool gets a disappear
 * effect and is hidden, and the bag moves to the show point before base handling runs.
 */
using System;
using System.Collections.Generic;
using App.Main;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Random = UnityEngine.Random;
using Vector3 = UnityEngine.Vector3;
using Debug = UnityEngine.Debug;

namespace Hotfix.ChineseCharacter.History
{
    /// <summary>
    /// HsLuBan0402Block
    /// </summary>
    public class HsLuBan0402Block : HsGameBaseBlock
    {
        public const string NAME = nameof(HsLuBan0402Block);
        private Camera _targetCamera;
        /// <summary>
        /// Fraction of the way from a stone to the bag's end point where the arc's middle point
        /// starts; GetPath then lifts that point by _offestY along the end point's up axis and by
        /// _offestZ along its forward axis.
        /// </summary>
        private readonly float _scale = 0.8f;
        private readonly float _offestY = 2;
        private readonly float _offestZ = 0.3f;
        private List<Transform> _currentShowItemLists = new List<Transform>();
        private Animator _bagAnim;
        private Transform _showPoint;
        private Transform _endPoint;
        /// <summary>
        /// Shared buffer that every GetPath call overwrites; it is safe to reuse only because each
        /// tween is started right after the call.
        /// </summary>
        private Vector3[] _paths = new Vector3[3];
        private List<Transform> _itemAllLists = new List<Transform>();
        private Transform _itemAll;

        /// <summary>
        /// 消失特效
        /// </summary>
        private GameObject _dispearEffect;

        /// <summary>
        /// 错误特效
        /// </summary>
        private GameObject _wrongEffect;
        

        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }
        
        protected override void FindGameObject()
        {
            base.FindGameObject();
            _targetCamera = FindObjectInGame<Camera>("Camera");
            _bagAnim = FindObjectInGame<Animator>("Camera/汉字@背包_剧情_NOani_0 (1)");
            _showPoint = FindObjectInGame<Transform>("Camera/展示点");
            _endPoint = FindObjectInGame<Transform>("Camera/汉字@背包_剧情_NOani_0 (1)/EndPoint");
            _dispearEffect = FindObjectInGame("帐篷消失特效");
            _wrongEffect = FindObjectInGame("石头抖动特效");
            _itemAll = FindObjectInGame<Transform>("石头");
            for (int i = 0; i < _itemAll.childCount; i++)
            {
                // The pool holds the first child of each stone root; the root itself, reached
                // through parent, places the widgets and receives the wrong-answer effect.
                _itemAllLists.Add(_itemAll.GetChild(i).GetChild(0));
            }
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            // LoadBag is async void and is not awaited, so setup continues before the controller
            // is assigned; the Destroyed check drops the result if the block was torn down
            // meanwhile.
            LoadBag();
        }

        async void LoadBag()
        {
            var clip = await AppCore.Res.LoadAsync<RuntimeAnimatorController>("historystory.seg/animator/背包.controller",Token);
            if (Destroyed)
            {
                return;
            }
            if (clip != null)
            {
                var overrideController = new AnimatorOverrideController(clip.Result);
                _bagAnim.runtimeAnimatorController = overrideController;
            }
        }
        
        protected override void InitItems(List<string> words)
        {
            _currentShowItemLists.Clear();
            // The pool is reordered by OutOfOrder and its first four entries are shown, so it must
            // hold at least four stones and Items.Length must not be more than four.
            _itemAllLists.OutOfOrder();
            for (int i = 0; i < 4; i++)
            {
                _currentShowItemLists.Add(_itemAllLists[i]);
            }

            for (int i = 0; i < Items.Length; i++)
            {
                // Each widget sits half a unit above its stone's root, mapped through OnSetPos for
                // the camera.
                Items[i].transform.position = OnSetPos(_currentShowItemLists[i].parent.position + Vector3.up * 0.5f, _targetCamera);
                ((HsLuBan0402ItemWidget)Items[i]).SetItem(_currentShowItemLists[i]);
            }
            // The base call runs last, after every widget has been placed and bound to its stone.
            base.InitItems(words);
        }
        
        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = AddWidget<HsLuBan0402ItemWidget>(tran);
        }
        
        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            _bagAnim.SetTrigger("Open");
            PlayOpenBagSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            var item = (HsLuBan0402ItemWidget)itemBase;
            item.SpecialHide();
            _currentRoundCount++;
            // Removing the stone keeps it out of later rounds' draws and out of the final cleanup
            // loop.
            _itemAllLists.Remove(item.Stone);
            AddTimeOut(() =>
            {
                _bagAnim.SetTrigger("Put");
                PlayPutBagSound();
            },0.8f);
            GetPath(item.Stone.position);
            // The shrink starts at 0.5 seconds and lasts 0.7, so the stone reaches zero scale just
            // as the 1.2-second path ends.
            item.Stone.DOScale(0, 0.7F).SetDelay(0.5F).SetLink(item.Stone.gameObject);
            item.Stone.DOPath(_paths, 1.2F).SetLink(item.Stone.gameObject).OnComplete(() =>
             {
                 if (_currentRoundCount == RoundCount)
                 {
                     for (int i = 0; i < _itemAllLists.Count; i++)
                     {
                         // The last remaining stone reuses the scene effect, and every other stone
                         // gets a clone under the same parent; with three stones left, that makes
                         // two clones plus the original.
                         if (i == _itemAllLists.Count - 1)
                         {
                             _dispearEffect.transform.position = _itemAllLists[i].transform.position;
                             App.Main.EffectManager.PlayHolders(_dispearEffect.name, _dispearEffect);
                             
                         }
                         else
                         {
                             var effect = UnityEngine.Object.Instantiate(_dispearEffect,
                                 _itemAllLists[i].transform.position, Quaternion.identity, _dispearEffect.transform.parent);
                             App.Main.EffectManager.PlayHolders(effect.name, effect);
                         }
                       
                         _itemAllLists[i].gameObject.SetActive(false);
                     }
                     // Rotation, scale and move all wait 0.8 seconds and run for one second; only
                     // the move's completion goes on to Shake and base handling.
                     _bagAnim.transform.DORotate(_showPoint.eulerAngles, 1F).SetDelay(0.8F).SetLink(_bagAnim.gameObject);
                     _bagAnim.transform.DOScale(_showPoint.localScale, 1F).SetDelay(0.8F)
                         .SetLink(_bagAnim.gameObject);
                     _bagAnim.transform.DOMove(_showPoint.position, 1F).SetDelay(0.8F).SetLink(_bagAnim.gameObject)
                         .OnComplete(() =>
                          {
                              _bagAnim.SetTrigger("Shake");
                              base.OnAnswerRight(item);
                          });
                     return;
                 }
                 base.OnAnswerRight(item);
             });
        }

        protected override void OnAnswerWrong(HsGameItemBaseWidget item)
        {
            // With worldPositionStays set to false, the effect keeps its local pose under the new
            // parent, so it appears at the same spot relative to whichever stone was chosen.
            _wrongEffect.transform.SetParent(((HsLuBan0402ItemWidget)item).Stone.parent, false);
            App.Main.EffectManager.PlayHolders(_wrongEffect.name, _wrongEffect);
            base.OnAnswerWrong(item);
        }

        private Vector3[] GetPath(Vector3 starPos)
        {
            // Example: a stone at (0,0,0) and an end point at (10,0,0) give (8,0,0), which is then
            // lifted 2 along the end point's up axis and moved 0.3 along its forward axis to form
            // the arc's middle point.
            Vector3 point = (_endPoint.position - starPos) * _scale + starPos;
            _paths[0] = starPos;
            _paths[1] = point + _endPoint.up * _offestY + _endPoint.forward * _offestZ;
            _paths[2] = _endPoint.position;
            return _paths;
        }
    }
}
