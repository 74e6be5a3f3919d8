/*
 * Runs a round-based pick game over a pool of wooden items. A correct pick flies along a curve
 * into a bag on the camera. InitGameData wraps every child of _itemAll as a widget and puts each
 * one's show effect on the UI layer. InitItems then draws four items per round from the pool,
 * which shrinks by one with each right answer. After the last round, the remaining items vanish
 * with an effect, the bag moves to a display point and shakes, and only then is the base answer
 * handling run.
 */
using App.Main;
using System.Collections.Generic;
using DG.Tweening;
using Cysharp.Threading.Tasks;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsKuaFu0402Block : HsGameBaseBlock
    {

        public const string NAME = "HsKuaFu0402Block";


        private Camera _sceneCamera;
        private Animator _anim;
        private Transform _itemAll;
        private Transform _showPoint;
        private Transform _endPoint;
        private GameObject _dispearEffect;
        /// <summary>
        /// _scale, _offestY and _offestZ shape the middle control point built by GetPath.
        /// </summary>
        private readonly float _scale = 0.75f;
        private readonly float _offestY = 2f;
        private readonly float _offestZ = 0.5f;
        /// <summary>
        /// Reused for every throw; GetPath overwrites it before each DOPath.
        /// </summary>
        private Vector3[] _paths = new Vector3[3];
        /// <summary>
        /// Items not yet answered correctly; right answers are removed, so the list shrinks by one
        /// per round.
        /// </summary>
        private List<HsWoodenItemWidget> _itemAllList = new List<HsWoodenItemWidget>();
        private List<HsWoodenItemWidget> _currentShowItemList = new List<HsWoodenItemWidget>();
        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
            // Items come from the scene children in InitGameData instead of being loaded by the
            // base.
            _proxy.isLoadItem = false;
            _shakePosDelta = new Vector3(0.1f, 0.1f, 0);
        }
        protected override void InitGameData()
        {
            base.InitGameData();
            for (int i = 0; i < _itemAll.childCount; i++)
            {
                var item = AddWidget<HsWoodenItemWidget>(_itemAll.GetChild(i));
                _itemAllList.Add(item);
                item.ShowEffect.transform.SetParent( _uiProfile.uiObj.transform);
                // The effect is parented to the UI object and placed at OnSetPos of the word
                // text's position, which keeps it over the word on screen.
                var endpos = OnSetPos(item.WordText.transform.position, _sceneCamera);
                item.ShowEffect.transform.position = endpos;
                item.ShowEffect.transform.localEulerAngles = Vector3.zero;
                item.ShowEffect.transform.localScale = Vector3.one;
                item.SetClickCallback(ItemOnClick);
            }
            LoadBag();
        }
        /// <summary>
        /// Fire-and-forget load of the bag controller. Returns without touching _anim if the block
        /// was destroyed meanwhile.
        /// </summary>
        private async void LoadBag()
        {
            var bagControllerRes= await AppCore.Res.LoadAsync<RuntimeAnimatorController>("historystory.seg/animator/背包.controller", Token);
            if (Destroyed) return;
            if (bagControllerRes != null)
            {
                var overrider = new AnimatorOverrideController(bagControllerRes.Result);
                _anim.runtimeAnimatorController = overrider;
            }
        }

        protected override void InitItems(List<string> words)
        {
            // Hides the previous round's four items before new ones are chosen.
            for (int i = 0; i < _currentShowItemList.Count; i++)
            {
                _currentShowItemList[i].Hide();
            }
            _currentShowItemList.Clear();
            // After OutOfOrder, the first four pool entries become this round's items. The pool
            // must still hold at least four.
            _itemAllList.OutOfOrder();
            for (int i = 0; i < 4; i++)
            {
                _currentShowItemList.Add(_itemAllList[i]);
            }
            Items = _currentShowItemList.ToArray();
            base.InitItems(words);
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _anim = FindObjectInGame<Animator>("Camera/背包");
            _itemAll = FindObjectInGame<Transform>("木桩");
            _showPoint= FindObjectInGame<Transform>("Camera/展示点");
            _endPoint= FindObjectInGame<Transform>("Camera/背包/木头落点");
            _dispearEffect = FindObjectInGame("帐篷消失特效");
        }

        #region 回调
        protected override void PlayRightSound()
        {
            Audio.Sound.PlayAsync("historystory.seg/audio/sound/zcz0302001.ogg", Token);
            // Besides the sound, a right answer opens the bag.
            _anim.SetTrigger("Open");
            PlayOpenBagSound();
        }

        protected override void PlayWrongSound()
        {
            Audio.Sound.PlayAsync("historystory.seg/audio/sound/zcz0302002.ogg", Token);
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            var item = (HsWoodenItemWidget)itemBase;
            // Removes the item so it is never offered again and is left out of the end-of-game
            // effects.
            _itemAllList.Remove(item);
            AddTimeOut(()=> { 
                _anim.SetTrigger("Put");
                PlayPutBagSound();
            },0.8f);
            // Shrinking starts at 0.4s and lasts 0.8s, so it ends at 1.2s, together with the path
            // tween.
            item.transform.DOScale(0, 0.8f).SetDelay(0.4f).SetLink(item.gameObject);
            GetPath(item.transform.position, _endPoint.position);
            item.transform.DOPath(_paths, 1.2f, PathType.CatmullRom).SetLink(item.gameObject).OnStart(()=> {
                // Moves the item to layer 0 when the flight starts.
                item.gameObject.SetLayer(0, true);
            }).OnComplete(() =>
            {
                _currentRoundCount++;
                item.gameObject.SetActive(false);
                if (_currentRoundCount >= RoundCount)
                {
                    // Every remaining pool item gets a vanish effect. The last one reuses the
                    // scene effect object and the others get copies under the same parent. All are
                    // then scaled to zero.
                    for (int i = 0; i <_itemAllList.Count; i++)
                    {
                        if (i == _itemAllList.Count - 1)
                        {
                            _dispearEffect.transform.position = _itemAllList[i].transform.position;
                            EffectManager.PlayHolders(_dispearEffect.name, _dispearEffect);
                        }
                        else
                        {
                            var effect = GameObject.Instantiate(_dispearEffect, _itemAllList[i].transform.position,Quaternion.identity, _dispearEffect.transform.parent);
                            EffectManager.PlayHolders(effect.name, effect);
                        }
                        _itemAllList[i].transform.localScale = Vector3.zero;
                    }
                    AddTimeOut(()=> {
                        // The bag scales, rotates and moves to _showPoint over 1s, then shakes
                        // before the base completes the round.
                        _anim.transform.DOScale(_showPoint.localScale, 1f).SetLink(_anim.gameObject);
                        _anim.transform.DORotate(_showPoint.eulerAngles, 1f).SetLink(_anim.gameObject);
                        _anim.transform.DOMove(_showPoint.position, 1f).SetLink(_anim.gameObject).OnComplete(() => 
                        {
                            _anim.SetTrigger("Shake");
                            base.OnAnswerRight(item); 
                        });
                    },0.8f);
                }
                else
                {
                    base.OnAnswerRight(item);
                }

            });
     
         
        }
        #endregion


        /// <summary>
        /// Sets three CatmullRom points: start, a middle point and end. The middle point sits 75%
        /// along the straight line, then is lifted 2 along the landing point's up and 0.5 along its
        /// forward. Example: start (0,0,0), end (4,0,0), up (0,1,0), forward (0,0,1) gives a middle
        /// point at (3,2,0.5).
        /// </summary>
        private Vector3[] GetPath(Vector3 starPos,Vector3 endPos)
        {
            var middlePos = (endPos - starPos) * _scale+starPos;
            _paths[0] = starPos;
            _paths[1] = middlePos+ _endPoint.up* _offestY+ _endPoint.forward* _offestZ;
            _paths[2] = endPos;
            return  _paths;
        }

    }


}
