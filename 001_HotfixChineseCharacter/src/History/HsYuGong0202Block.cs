/*
 * Runs a bag-packing round: four scene props become the answer set, each answer widget is placed
 * over its prop, and each correct answer flies that prop along a bent three-point path into a bag
 * animator. Correct answers share the block's round counter. When the counter reaches RoundCount,
 * the props still left get a disappear effect and are shrunk to nothing. The bag then moves to a
 * display point and shakes before the base answer handling runs.
 */
using System;
using System.Collections.Generic;
using App.Main;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using static Hotfix.Audio;
using XPI;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    /// <summary>
    /// Answer widget that remembers the scene prop it stands for, so a correct answer animates that
    /// prop instead of the widget.
    /// </summary>
    public class HsYuGong0202ItemWidget : HsGameItemBaseWidget
    {
        public Transform Tool { get; private set; }
        protected HsYuGong0202ItemWidget(Transform transform) : base(transform)
        {
        }

        /// <summary>
        /// Binds the prop and also points the base shake fields at it, with a 0.3, 0.3, 0 shake
        /// vector.
        /// </summary>
        public void SetItem( Transform item)
        {
            Tool = item;
            _shakeVec3=new Vector3(0.3f,0.3f, 0f);
            _shakeTran = item;

        }
    }


    public class HsYuGong0202Block : HsGameBaseBlock
    {
        public const string NAME =  "HsYuGong0202Block";
        private Camera _targetCamera;
        private Animator _anim;
        private Transform _endPoint;
        private Transform _itemAll;
        
        /// <summary>
        /// Answered props are removed from this list, so at the final round it holds only the props
        /// never flown into the bag.
        /// </summary>
        private List<Transform> _itemAllLists = new List<Transform>();
        private Transform _showPoint;
        private GameObject _dispearEffect;
        /// <summary>
        /// Tuning for GetPath: where the bend sits along the straight line, and how far it is
        /// lifted up and pushed forward in the end point's axes.
        /// </summary>
        private readonly float _scale = 0.75f;
        private readonly float _offestY = 3f;
        private readonly float _offestZ= 1.5f;
        private List<Transform> _currentShowItemLists=new List<Transform>();
        private Vector3[] _paths=new Vector3[3];

        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect=false;
        }

        protected override void FindGameObject()
        {
          
            base.FindGameObject();
            _targetCamera = FindObjectInGame<Camera>("Camera");
            _anim = FindObjectInGame<Animator>("Camera/汉字@背包_剧情_NOani_0");
            _endPoint = FindObjectInGame<Transform>("Camera/汉字@背包_剧情_NOani_0/EndPoint");
            _itemAll = FindObjectInGame<Transform>("道具");
            for (int i = 0; i < _itemAll.childCount; i++)
            {
                _itemAllLists.Add(_itemAll.GetChild(i));
            }
            _showPoint = FindObjectInGame<Transform>("Camera/展示点");
            _dispearEffect = FindObjectInGame("帐篷消失特效");
            
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = AddWidget<HsYuGong0202ItemWidget>(tran);
        }

        protected override void InitGameData()
        {
            base.InitGameData();
           LoadBag();
        
        }

        async void LoadBag()
        {
            var path = "historystory.seg/animator/背包.controller";

            var res =await AppCore.Res.LoadAsync<RuntimeAnimatorController>(path, Token);

            // The load can finish after the block is torn down, so it stops before touching the
            // animator.
            if (Destroyed) return;
            if (res != null)
            {
                AnimatorOverrideController overrideController = new AnimatorOverrideController(res.Result);
                _anim.runtimeAnimatorController = overrideController;
            }
        }

        protected override void InitItems(List<string> words)
        {
            _currentShowItemLists.Clear();
            // After OutOfOrder the first four props form the set; the props root needs at least
            // four children and Items.Length must not exceed four, or the indexing below throws.
            _itemAllLists.OutOfOrder();
            for (int i = 0; i < 4; i++)
            {
                _currentShowItemLists.Add(_itemAllLists[i]);
            }
            
            for (int i = 0; i < Items.Length; i++)
            {
                Items[i].transform.position =
                    OnSetPos(_currentShowItemLists[i].position, _targetCamera);
                ((HsYuGong0202ItemWidget)Items[i]).SetItem( _currentShowItemLists[i]);
            }
            
            base.InitItems(words);
        }

        protected override void PlayRightSound()
        {
          
            base.PlayRightSound();
            _anim.SetTrigger("Open"); 
            PlayOpenBagSound();
        }

        /// <summary>
        /// Fills and returns the shared _paths array, overwriting the previous path. For example,
        /// take start (0,0,0), end (4,0,0) and an end point with up +Y and forward +Z. The bend
        /// sits at 0.75 of the way, (3,0,0), and is raised to (3,3,1.5).
        /// </summary>
        private Vector3[] GetPath(Vector3 starPos,Vector3 endPos)
        {
            var middlePos = (endPos-starPos)*_scale+starPos;
            _paths[0] = starPos;
            _paths[1] = middlePos+_endPoint.up*_offestY+_endPoint.forward*_offestZ;   
            _paths[2] = endPos;
            return _paths;
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            var item=(HsYuGong0202ItemWidget) itemBase;
            itemBase.SpecialHide();
            AddTimeOut(() =>
            {
                _anim.SetTrigger("Put");
                PlayPutBagSound();
                
            },0.8f);
            
            _itemAllLists.Remove(item.Tool);
            // The return value is ignored because the DOPath call below reads _paths, which this
            // call has just filled.
            GetPath(item.Tool.position, _endPoint.position);

            item.Tool.gameObject.SetLayer(0,true);
            
            Transform pickTran = item.Tool.GetChild(0);
            // Shrinking starts at 0.6 s and lasts 0.6 s, so the prop reaches zero size as the 1.2
            // s path ends; the Put trigger at 0.8 s falls mid-flight.
            pickTran.DOScale(0,0.6f).SetDelay(0.6f).SetLink(pickTran.gameObject);
            pickTran.DOPath(_paths, 1.2f, PathType.Linear).SetLink(pickTran.gameObject).OnComplete(() =>
            {
        
                _currentRoundCount ++;

                if (RoundCount == _currentRoundCount)
                {

                   
                    for (var i = 0; i < _itemAllLists.Count; i++)
                    {
                        // The last remaining prop reuses the scene's own effect object, and each
                        // other prop gets a copy under the same parent; with no props left nothing
                        // plays.
                        if (i == _itemAllLists.Count - 1)
                        {
                            _dispearEffect.transform.position = _itemAllLists[i].transform.position;
                            App.Main.EffectManager.PlayHolders(_dispearEffect.name, _dispearEffect);
                        }
                        else
                        {
                            var holders = UnityEngine.Object.Instantiate(_dispearEffect, _itemAllLists[i].transform.position, Quaternion.identity,
                                _dispearEffect.transform.parent);
                            App.Main.EffectManager.PlayHolders(holders.name, holders);

                        }


                        _itemAllLists[i].transform.localScale = Vector3.zero;
                    }
                    
                    // The bag waits 0.8 s, then tweens to the display point's position, rotation
                    // and scale over 1 s. Base handling waits for the move and the Shake trigger.
                    AddTimeOut(() =>
                    {

                        _anim.transform.DOScale(_showPoint.localScale, 1f).SetLink(_anim.gameObject);
                        _anim.transform.DORotate(_showPoint.eulerAngles, 1f).SetLink(_anim.gameObject);
                        _anim.transform.DOMove(_showPoint.position, 1f).SetLink(_anim.gameObject).OnComplete(
                            () =>
                            {
                                _anim.SetTrigger("Shake");
                                base.OnAnswerRight(item);
                            });
                    },0.8f);
                }
                else
                {
                    // Earlier rounds hand over to the base handling as soon as the prop lands.
                    base.OnAnswerRight(item);

                }
               
            });
        }
    
       
    }
}
