/*
 * Runs a bag-packing round game over the wooden item widgets built from the children of one scene
 * root. Each round, InitItems shuffles the remaining pool and shows four of those items. A correct
 * item then flies along a three-point arc into the animated bag, shrinks, and leaves the pool.
 * After the final round, every unused item gets a vanish effect and is scaled to zero. The bag
 * then moves to the show point and shakes before base.OnAnswerRight runs. InitGameData starts
 * loading the bag's animator controller without awaiting it. The "Open", "Put" and "Shake"
 * triggers therefore depend on that load having finished.
 */
using System.Collections.Generic;
using DG.Tweening;
using App.Main;
using Cysharp.Threading.Tasks;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsTaoYuanMing0302Block : HsGameBaseBlock
    {
        public const string NAME = "HsTaoYuanMing0302Block";

        private Camera _sceneCamera;

        private Animator _anim;
        private Transform _itemAll;
        private Transform _showPoint;

        private Transform _endPoint;
        private GameObject _dispearEffect;

        /// <summary>
        /// The arc's middle point sits 75% of the way from start to end. From there it is lifted 2
        /// units along EndPoint's up and 0.5 along its forward.
        /// </summary>
        private readonly float _scale = 0.75f;
        private readonly float _offestY = 2;
        private readonly float _offestZ = 0.5f;

        /// <summary>
        /// Reused buffer that GetPath overwrites in place on every call.
        /// </summary>
        private readonly Vector3[] _paths = new Vector3[3];

        /// <summary>
        /// Holds every item not yet answered correctly. These are the candidates for later rounds
        /// and for the final vanish effects.
        /// </summary>
        private readonly List<HsWoodenItemWidget> _itemAllList = new();
        private readonly List<HsWoodenItemWidget> _currentShowItemList = new();

        protected override void InitData()
        {
            base.InitData();
            // Items come from the scene's own children, so the proxy is told not to load items or
            // stay effects.
            _proxy.isLoadStayItemEffect = false;
            _proxy.isLoadItem = false;
            _shakePosDelta = new Vector3(0.1f, 0.1f, 0f);
        }
        
        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _anim = FindObjectInGame<Animator>("Camera/汉字@背包_剧情_NOani_0");
            _itemAll = FindObjectInGame<Transform>("木桩");
            _showPoint = FindObjectInGame<Transform>("Camera/背包显示点 (2)");
            _endPoint = FindObjectInGame<Transform>("Camera/汉字@背包_剧情_NOani_0/EndPoint");
            _dispearEffect = FindObjectInGame("帐篷消失特效");
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            for (var i = 0; i < _itemAll.childCount; i++)
            {
                var item = AddWidget<HsWoodenItemWidget>(_itemAll.GetChild(i));
                _itemAllList.Add(item);
                // Each item's show effect is moved under the UI object and placed at the OnSetPos
                // result of its word text. It then gets zero local rotation and unit local scale.
                item.ShowEffect.transform.SetParent(_uiProfile.uiObj.transform);
                var pos = OnSetPos(item.WordText.transform.position, _sceneCamera);
                item.ShowEffect.transform.position = pos;
                item.ShowEffect.transform.localEulerAngles = Vector3.zero;
                item.ShowEffect.transform.localScale = Vector3.one;
                item.SetClickCallback(ItemOnClick);
            }

            // Not awaited. The controller is assigned whenever the load finishes, unless the block
            // was destroyed first.
            LoadBag();
        }

        private async void LoadBag()
        {
            var result = await AppCore.Res.LoadAsync<RuntimeAnimatorController>("historystory.seg/animator/背包.controller", Token);
            if(Destroyed) return;
            if (result != null)
            {
                // Wrapped in an override controller rather than assigned directly.
                var overrideController = new AnimatorOverrideController(result.Result);
                _anim.runtimeAnimatorController = overrideController;
            }
        }
        
        protected override void InitItems(List<string> words)
        {
            
            // Hides the previous round's items before new ones are picked.
            for (var i = 0; i < _currentShowItemList.Count; i++)
            {
                _currentShowItemList[i].Hide();
            }
            _currentShowItemList.Clear();
            // After the shuffle, the first four are shown, so the pool must still hold at least
            // four items. It loses one item per answered round.
            _itemAllList.OutOfOrder();            
            for (var i = 0; i < 4; i++)
            {                
                _currentShowItemList.Add(_itemAllList[i]);                
            }     
            
            // Items holds these four when base.InitItems runs.
            Items = _currentShowItemList.ToArray();
            base.InitItems(words);
            
        }

        private Vector3[] GetPath(Vector3 starPos, Vector3 endPos)
        {   
            // For a start at (0,0,0) and an end at (4,0,0), centerPos is (3,0,0) before the lift.
            var centerPos = (endPos - starPos) * _scale + starPos;
            _paths[0] = starPos;
            _paths[1] = centerPos + _endPoint.up * _offestY + _endPoint.forward * _offestZ;
            _paths[2] = endPos;
            return _paths;
        }
        
        protected override void PlayRightSound()
        {
            Audio.Sound.PlayAsync("historystory.seg/audio/sound/zcz0302001.ogg", Token);
            // Opens the bag; the "Put" trigger in OnAnswerRight follows 0.8s later.
            _anim.SetTrigger("Open");
            PlayOpenBagSound();
        }

        protected override void PlayWrongSound()
        {
            Audio.Sound.PlayAsync("historystory.seg/audio/sound/zcz0302002.ogg", Token);
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            var item = (HsWoodenItemWidget) itemBase;
            // Removed so that the item is never shown again and gets no vanish effect at the end.
            _itemAllList.Remove(item);
            AddTimeOut(()=>{
                _anim.SetTrigger("Put");
                PlayPutBagSound();
            }, 0.8f);
            // Shrinks from 0.4s to 1.2s, so the item reaches zero scale as the 1.2s path finishes.
            item.transform.DOScale(0, 0.8f).SetDelay(0.4f).SetLink(item.gameObject);
            GetPath(item.transform.position, _endPoint.position);
            item.transform.DOPath(_paths, 1.2f).SetLink(item.gameObject).OnStart(() =>
            {
                // The item switches to layer 0 when its flight starts.
                item.gameObject.SetLayer(0);
            }).OnComplete(() =>
            {
                _currentRoundCount++;
                item.gameObject.SetActive(false);
                // Last round: the items still in the pool vanish before the bag is shown.
                if (_currentRoundCount >= RoundCount)
                {
                    for (var i = 0; i < _itemAllList.Count; i++)
                    {
                        // The last item reuses the scene's effect object. Every other item gets an
                        // instantiated copy under the same parent, so each effect plays at its own
                        // position.
                        if (i == _itemAllList.Count - 1)
                        {
                            _dispearEffect.transform.position = _itemAllList[i].transform.position;
                            EffectManager.PlayHolders(_dispearEffect.name, _dispearEffect);
                        }
                        else
                        {
                            var dispearEffect = Object.Instantiate(_dispearEffect, _itemAllList[i].transform.position,
                                Quaternion.identity, _dispearEffect.transform.parent);
                            EffectManager.PlayHolders(dispearEffect.name, dispearEffect);
                        }

                        // Scaling to zero hides the item without deactivating it.
                        _itemAllList[i].transform.localScale = Vector3.zero;
                    }

                    // After 0.8s the bag takes the show point's scale, rotation and position over
                    // 1s. It then shakes and base.OnAnswerRight runs.
                    AddTimeOut(() =>
                    {
                        _anim.transform.DOScale(_showPoint.localScale, 1f).SetLink(_anim.gameObject);
                        _anim.transform.DORotate(_showPoint.eulerAngles, 1f).SetLink(_anim.gameObject);
                        _anim.transform.DOMove(_showPoint.position, 1f).SetLink(_anim.gameObject).OnComplete(()=>
                        {
                            _anim.SetTrigger("Shake");
                            base.OnAnswerRight(item);                            
                        });
                    }, 0.8f);
                }
                else
                {
                    // In earlier rounds, base runs as soon as the flight ends.
                    base.OnAnswerRight(item);
                }
            });
        }
    }
}
