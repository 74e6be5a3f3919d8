/*
 * Runs a wooden-post round. Each round, the previous posts are hidden, the pool of posts still in
 * play is passed through OutOfOrder, and its first four entries become Items. A right answer flies
 * the chosen post along a three-point curve into the bag while shrinking it and removes it from
 * the pool. After the final round, every post left in the pool plays a vanish effect, and the bag
 * moves to its show pose before the base right-answer handling runs. InitData turns off the
 * proxy's item and stay-effect loading, because the items are posts already in the scene.
 */
using System;
using System.Collections.Generic;
using App.Main;
using static Hotfix.Audio;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.History
  {
    public class HsCheYin0103Block : HsGameBaseBlock
    {
        public const string NAME ="HsCheYin0103Block";
        private Camera _targetCamera;
        private Transform _downTran;
        private Animator _bagAnim;
        private readonly float _scale = 0.75f;
        private readonly float _offestY = 2f;
        private readonly float _offestZ = 0.5f;
        /// <summary>
        /// A reused buffer that GetPath fills with start, control and end points for DOPath.
        /// </summary>
        private Vector3[] _paths = new Vector3[3];
        /// <summary>
        /// Holds every post still in play. Right answers remove from it, so later rounds draw only
        /// from posts that have not been taken, and at the end it holds exactly the posts to
        /// dissolve.
        /// </summary>
        private List<HsWoodenItemWidget>  _itemAllList = new List<HsWoodenItemWidget>();
        private List<HsWoodenItemWidget>  _currentShowItemList = new List<HsWoodenItemWidget>();
        private Transform _bagShowTran;
        private Transform _itemAll;
        private GameObject _dispearEffect;

        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
            _proxy.isLoadItem = false;
            _shakePosDelta = new Vector3(0.1f,0.1f,0f);
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            for (int i = 0; i < _itemAll.childCount; i++)
            {
                HsWoodenItemWidget woodenItemWidget = AddWidget<HsWoodenItemWidget>(_itemAll.GetChild(i));
                _itemAllList.Add(woodenItemWidget);
                // Each show effect is moved under the UI object and placed at the word text's
                // position as converted by OnSetPos through the scene camera. Its rotation is
                // reset to zero and its scale to one.
                woodenItemWidget.ShowEffect.transform.SetParent(_uiProfile.uiObj.transform);
                Vector3 showPos = OnSetPos(woodenItemWidget.WordText.transform.position,_targetCamera);
                woodenItemWidget.ShowEffect.transform.position = showPos;
                woodenItemWidget.ShowEffect.transform.localEulerAngles = Vector3.zero;
                woodenItemWidget.ShowEffect.transform.localScale = Vector3.one;
                woodenItemWidget.SetClickCallback(ItemOnClick);
            }
            LoadBag();
        }

        private async void LoadBag()
        {
            var res = await AppCore.Res.LoadAsync<RuntimeAnimatorController>("historystory.seg/animator/背包.controller",Token);
            // Skips assigning the controller if the block was destroyed during the load.
            if(Destroyed) return;
            if (res != null)
            {
                var controller= new AnimatorOverrideController(res.Result);
                _bagAnim.runtimeAnimatorController = controller;
            }
        }

        protected override void InitItems(System.Collections.Generic.List<string> words)
        {
            // Hides the previous round's four posts before a new set is picked.
            for (int i = 0; i < _currentShowItemList.Count; i++)
            {
                _currentShowItemList[i].Hide();
            }
            _currentShowItemList.Clear();
            _itemAllList.OutOfOrder();
            // Takes exactly four posts, so the pool must still hold at least four when InitItems
            // is called.
            for (int i = 0; i < 4; i++)
            {
                _currentShowItemList.Add(_itemAllList[i]);
            }
            Items = _currentShowItemList.ToArray();
            base.InitItems(words);
        }

        protected override void PlayRightSound()
        {
            Sound.PlayAsync("historystory.seg/audio/sound/zcz0302001.ogg",Token,false);
            _bagAnim.SetTrigger("Open");
            PlayOpenBagSound();
        }
        
        protected override void PlayWrongSound()
        {
            Sound.PlayAsync("historystory.seg/audio/sound/zcz0302002.ogg",Token,false);
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            HsWoodenItemWidget item = (HsWoodenItemWidget)itemBase;
            // The post leaves the pool at once, before its flight, so the final-round loop never
            // targets it.
            _itemAllList.Remove(item);
            AddTimeOut((() =>
            {
                _bagAnim.SetTrigger("Put");
                PlayPutBagSound();
            }),0.8f);
            // A 0.4 s delay plus 0.8 s of shrinking ends at 1.2 s, the same moment the path
            // finishes.
            item.transform.DOScale(Vector3.zero, 0.8f).SetDelay(0.4f).SetLink(item.gameObject);
            GetPath(item.transform.position, _downTran.position);
            item.transform.DOPath(_paths, 1.2f, PathType.CatmullRom, PathMode.Full3D, 10)
                .OnStart((()=> item.gameObject.SetLayer(0, true))).OnComplete((() =>
                {
                    // The round only counts once the post has landed, so the final-round check
                    // waits for the flight to end.
                    _currentRoundCount++;
                    item.gameObject.SetActive(false);
                    if (_currentRoundCount >= RoundCount)
                    {
                        for (int i = 0; i < _itemAllList.Count; i++)
                        {
                            // The last post in the pool reuses the scene's effect object, and
                            // every other post gets its own copy under the same parent. For
                            // example, three leftover posts give two clones plus the original.
                            if (i == _itemAllList.Count - 1)
                            {
                                _dispearEffect.transform.position = _itemAllList[i].transform.position;
                                EffectManager.PlayHolders(_dispearEffect.name, _dispearEffect);
                            }
                            else
                            {
                                GameObject additionEffectEffect = GameObject.Instantiate(_dispearEffect,
                                    _itemAllList[i].transform.position, Quaternion.identity, _dispearEffect.transform.parent);
                                EffectManager.PlayHolders(additionEffectEffect.name, additionEffectEffect);
                            }
                            _itemAllList[i].transform.localScale = Vector3.zero;
                        }
                        // After 0.8 s, the bag scales, rotates and moves to BagShow over 1 s, then
                        // shakes before the base handler is called.
                        AddTimeOut((() =>
                        {
                            _bagAnim.transform.DOScale(_bagShowTran.localScale, 1).SetLink(_bagAnim.gameObject);
                            _bagAnim.transform.DORotate(_bagShowTran.eulerAngles, 1).SetLink(_bagAnim.gameObject);
                            _bagAnim.transform.DOMove(_bagShowTran.position, 1f).OnComplete((() =>
                            {
                                _bagAnim.SetTrigger("Shake");
                                base.OnAnswerRight(item);
                            })).SetLink(_bagAnim.gameObject);
                        }),0.8f);
                    }
                    else
                    {
                        base.OnAnswerRight(item);
                    }
                })).SetLink(item.gameObject);
        }

        private Vector3[] GetPath(Vector3 starPos,Vector3 endPos)
        {
            // The control point sits 75% of the way from start to end and is lifted 2 along the
            // landing point's up and 0.5 along its forward. For example, start (0,0,0), end
            // (4,0,0) with up = y and forward = z gives a middle point of (3,2,0.5).
            Vector3 cpPos = (endPos - starPos) * _scale + starPos;
            _paths[0] = starPos;
            _paths[1] = cpPos + _downTran.up * _offestY + _downTran.forward * _offestZ;
            _paths[2] = endPos;
            return _paths;
        }
        
        protected override void FindGameObject()
        {
            base.FindGameObject();
            _targetCamera = FindObjectInGame<Camera>("Camera");
            _downTran = FindObjectInGame<Transform>("汉字@背包_剧情_NOani_0/落点位置");
            _bagAnim = FindObjectInGame<Animator>("汉字@背包_剧情_NOani_0");
            _bagShowTran = FindObjectInGame<Transform>("BagShow");
            _itemAll =  FindObjectInGame<Transform>("木桩");
            _dispearEffect = FindObjectInGame("帐篷消失特效");
        }
    }  
  }
