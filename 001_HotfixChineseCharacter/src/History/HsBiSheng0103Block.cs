/*
 * Plays a quiz block in which each right answer runs an axe-and-wood scene. Load fetches an axe
 * prefab before the base load, so AddItemWidget can give each item widget its own copy.
 * InitGameData starts loading the bag controller without waiting for it and records the wood and
 * axe start positions, so it needs FindGameObject to have run first. OnAnswerRight chains tweens
 * and timeouts: the axe flies in and chops, the wood drops, shrinks and travels into the bag, and
 * then the wood is reset. Only after that chain finishes does it call base.OnAnswerRight, and on
 * the last round the bag grows and shakes first.
 */
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using UnityEngine;
using static XPI.Res;
using DG.Tweening;
using UnityEngine.UI;
using static Hotfix.Audio;
using System;
using DG.Tweening.Plugins.Core.PathCore;
using DG.Tweening.Plugins.Options;
namespace Hotfix.ChineseCharacter.History
{
    public class HsBiSheng0103Block : HsGameBaseBlock
    {
        public const string NAME = "HsBiSheng0103Block";
        private Camera _sceneCamera;
        
        private Transform _wood;
        private Transform _fuTou;
        private Transform _endPos;
        private Transform _midPos;

        private Animator _bagAnim;
        private Animator _fuTouAnim;
        private GameObject _axeEffect;
        
        private GameObject _itemPre;
        /// <summary>
        /// Depth in front of the scene camera at which the axe appears when it is placed from the
        /// item's screen position.
        /// </summary>
        private readonly float _dep = 30f;
        /// <summary>
        /// Two points, the mid point and then the bag's end point, that the wood follows into the
        /// bag.
        /// </summary>
        private Vector3[] _path;
        /// <summary>
        /// Start positions: the wood is put back here each round, and the axe tweens back here.
        /// </summary>
        private Vector3 _oriWoodPos;
        private Vector3 _oriFuTouPos;

        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }

        protected override async UniTask Load()
        {
            // The prefab must be ready before the base load creates the item widgets, because
            // AddItemWidget instantiates it.
            var itemRes = await AppCore.Res.LoadAsync<GameObject>("hscharacterbisheng.seg/prefab/item/斧头.prefab", Token);
            // The block may be torn down while the await runs, so nothing more is touched after
            // that.
            if (Destroyed)
            {
                return;
            }

            if (itemRes != null && itemRes.Result != null)
            {
                _itemPre = itemRes.Result;
            }

            // If Token is cancelled, the base load ends quietly and does not throw.
            await base.Load().SuppressCancellationThrow();
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _wood = FindObjectInGame<Transform>("完整木头");
            _fuTou = FindObjectInGame<Transform>("斧头");
            _endPos = FindObjectInGame<Transform>("Camera/汉字@背包_剧情_NOani_0/EndPoint");
            _midPos = FindObjectInGame<Transform>("Camera/MidPos");

            _bagAnim = FindObjectInGame<Animator>("Camera/汉字@背包_剧情_NOani_0");
            _fuTouAnim = FindObjectInGame<Animator>("斧头/汉字@斧头_互动_砍木头_1");
            _axeEffect = FindObjectInGame("斧头/汉字@斧头_互动_砍木头_1/砍树特效");
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = AddWidget<HsBiSheng0103ItemWidget>(tran);
            if (_itemPre != null)
            {
                // Each item gets its own axe instance parented under its transform, which the
                // widget then poses and shows.
                GameObject itemObj = GameObject.Instantiate(_itemPre, tran);
                ((HsBiSheng0103ItemWidget)Items[index]).SetItem(itemObj.transform);
            }
               
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            // This is async void and is not awaited, so the bag controller is assigned some time
            // after init returns.
            LoadBag();
            _oriWoodPos = _wood.position;
            _oriFuTouPos = _fuTou.position;
            _path = new[] { _midPos.position, _endPos.position };
        }

        protected override void InitItems(List<string> words)
        {
            // Places the four item parents 280 units apart along x: -640, -360, -80 and 200. Items
            // 0 to 3 must exist.
            Items[0].transform.parent.localPosition = new Vector3(-640, 0, 0);
            Items[1].transform.parent.localPosition = new Vector3(-360, 0, 0);
            Items[2].transform.parent.localPosition = new Vector3(-80, 0, 0);
            Items[3].transform.parent.localPosition = new Vector3(200, 0, 0);
            base.InitItems(words);
        }

        private async void LoadBag()
        {
            var bagRes = await AppCore.Res.LoadAsync<RuntimeAnimatorController>("historystory.seg/animator/背包 1.controller", Token);
            if (Destroyed) return;
            if (bagRes is not null)
            {
                AnimatorOverrideController bagController = new AnimatorOverrideController(bagRes.Result);
                _bagAnim.runtimeAnimatorController = bagController;
            }
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            itemBase.SpecialHide();
            HsBiSheng0103ItemWidget item = (HsBiSheng0103ItemWidget)itemBase;
            
            Vector3 screenPos = AppCore.UI.UICamera.WorldToScreenPoint(item.transform.position);
            // ScreenToWorldPoint reads z as distance in front of the camera. Here it is the
            // camera's z plus 30, so a camera at z -10 puts the axe 20 units out.
            screenPos.z = _sceneCamera.transform.position.z + _dep;
            
            // Hides the item's own axe copy so that only the scene axe is seen flying.
            item.Effect.gameObject.SetActive(false);

            _fuTou.position = _sceneCamera.ScreenToWorldPoint(screenPos);
            _fuTou.gameObject.SetActive(true);
            
            // The axe flies from the answered item back to its start position in one second.
            // SetLink ends the tween if the axe object is destroyed.
            _fuTou.DOMove(_oriFuTouPos, 1f).SetLink(_fuTou.gameObject).OnComplete(()=> 
            {
                App.Main.EffectManager.PlayHolders(_axeEffect.name, _axeEffect);
                
                _fuTouAnim.SetTrigger("Play");
                
                Sound.PlayAsync("hscharacterbisheng.seg/audio/sound/bs0103001.ogg", Token, false);

                // The wood appears 0.6 seconds after the chop animation and sound start.
                AddTimeOut(() =>
                {
                    _wood.gameObject.SetActive(true);
                    
                    // The axe slides 20 units further along x, relative to where it is.
                    _fuTou.DOMoveX(20, 1f).SetRelative().SetLink(_fuTou.gameObject);
                    Sound.PlayAsync("hscharacterbisheng.seg/audio/sound/bs0103002.ogg", Token, false);
                    
                    // With From and no SetRelative, the wood drops from world y 5 down to its
                    // current y over one second.
                    _wood.DOMoveY(5, 1).From().SetLink(_wood.gameObject).OnComplete(
                        () =>
                        {
                            App.Main.EffectManager.HideHolders(_axeEffect.name, _axeEffect);
                            
                            _bagAnim.SetTrigger("Play");
                            
                            PlayOpenBagSound();
                            // The shrink to 0.3 and the 1-second Catmull-Rom path run together, so
                            // the wood reaches the bag already small.
                            _wood.DOScale(Vector3.one * 0.3f, 0.6f).SetLink(_wood.gameObject);
                            _wood.DOPath(_path, 1f, PathType.CatmullRom, PathMode.Full3D, 10).SetLink(_wood.gameObject).OnComplete(
                                () =>
                                {
                                    _fuTou.gameObject.SetActive(false);
                                    
                                    // A second Play trigger on the bag, paired with the put-in
                                    // sound and not the open sound.
                                    _bagAnim.SetTrigger("Play");
                                    
                                    PlayPutBagSound();
                                    
                                    // After 2 seconds the wood is hidden and reset to scale 1 and
                                    // its start position, ready for the next round.
                                    AddTimeOut(() =>
                                    {
                                        _wood.gameObject.SetActive(false);
                                        _wood.localScale = Vector3.one;
                                        _wood.position = _oriWoodPos;
                                        
                                        _currentRoundCount++;
                                        
                                        // Last round: the bag scales to 3.5 and moves to (0, 2.5,
                                        // -6), then shakes before the base handler runs. Otherwise
                                        // the base handler runs at once.
                                        if (_currentRoundCount == RoundCount)
                                        {
                                            _bagAnim.transform.DOScale(3.5f, 1f).SetLink(_bagAnim.gameObject);
                                            _bagAnim.transform.DOMove(new Vector3(0, 2.5f, -6), 1f).SetLink(_bagAnim.gameObject).OnComplete(()=> 
                                            {
                                                _bagAnim.SetTrigger("Shake");
                                                base.OnAnswerRight(item);
                                            });
                                        }
                                        else
                                        {
                                            base.OnAnswerRight(item);
                                        }
                                    }, 2);
                                });
                        });
                }, 0.6f);
            });
        }
    }
}
