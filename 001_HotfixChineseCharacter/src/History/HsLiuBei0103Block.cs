/*
 * Runs a straw-and-sandal mini-game round by round: each right answer flies that item's straw to a
 * target spot and pulses it. The straw then shrinks away while a straw sandal appears and follows
 * a curved path into a bag driven by animator triggers. Load fetches the straw prefab before the
 * base load, so AddItemWidget can put a copy under each item. InitGameData reads transforms found
 * in FindGameObject, saves the sandal's local pose, builds the shared _paths array and starts
 * loading the bag animator. OnAnswerRight chains tweens and callbacks and hands over to the base
 * handler only after the sandal lands, adding a bag showcase move on the last round.
 */
using Animancer;
using App;
using static Hotfix.AppCore;
using static Hotfix.Audio;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Hotfix.ChineseCharacter.Misc;
using System;
using UnityEngine;
using UnityEngine.UI;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.History
{
    public class HsLiuBei0103Block : HsGameBaseBlock
    {
        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
            _uiProfile = UIs.FrmLiuBei0103;
        }

        protected override async UniTask Load()
        {
            var result = await AppCore.Res.LoadAsync<GameObject>("hscharacterliubei.seg/prefab/item/稻草.prefab", Token);
            // The block can be torn down while the load is awaited; returning here skips the base
            // load for a destroyed block.
            if (Destroyed)
            {
                return;
            }

            // If the prefab is not loaded, _itemPre stays null and AddItemWidget adds widgets
            // without a straw instance.
            if (result != null && result.Result != null)
            {
                _itemPre = result.Result;
            }

            // SuppressCancellationThrow makes a cancelled base load return instead of throwing out
            // of this method.
            await base.Load().SuppressCancellationThrow();
        }

        /// <summary>
        /// 加载背包状态
        /// </summary>
        private async void LoadBag()
        {
            // This is async void and InitGameData does not await it, so the bag stays inactive
            // until the controller arrives.
            var result = await AppCore.Res.LoadAsync<RuntimeAnimatorController>("historystory.seg/animator/背包.controller", Token);
            if (Destroyed)
            {
                return;
            }

            if (result != null)
            {
                // Wrapping the loaded controller in an override controller gives this Animator its
                // own controller object built on the shared asset.
                AnimatorOverrideController anim = new AnimatorOverrideController(result.Result);
                _bagAnima.runtimeAnimatorController = anim;
            }

            // The bag is shown even when the load returns null, keeping whatever controller it
            // already had.
            _bagAnima.gameObject.SetActive(true);
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _bagAnima = FindObjectInUI<Animator>("背包");
            _downTran = FindObjectInUI<Transform>("背包/草鞋位置");
            _bagShowTran = FindObjectInUI<Transform>("BagShow");
            _strawSandalsTran = FindObjectInUI<Transform>("草鞋");
            _strawEndTran = FindObjectInUI<Transform>("稻草位置");
            _strawSandalsEffect = FindObjectInUI("草鞋出现特效");
        }

        /// <summary>
        /// The sandal's local pose as it was at InitGameData, restored each time a straw is
        /// answered so the sandal reappears in place.
        /// </summary>
        private Vector3 _oriLoSandalsPos;
        private Vector3 _oriLoSandalsEulerAngle;
        private Vector3 _oriLoSandalsScale;
        public const string NAME = "HsLiuBei0103Block";
        /// <summary>
        /// _scale is the fraction of the way from start to end where the path's middle point sits;
        /// the two offsets push that point along the bag slot's up and forward axes.
        /// </summary>
        private readonly float _scale = 0.75f;
        private readonly float _offestY = 50;
        private readonly float _offestZ = -200;

        /// <summary>
        /// 稻草
        /// </summary>
        private GameObject _itemPre;

        /// <summary>
        /// 背包
        /// </summary>
        private Transform _downTran;

        /// <summary>
        /// 背包Animator
        /// </summary>
        private Animator _bagAnima;

        /// <summary>
        /// 背包展示位置
        /// </summary>
        private Transform _bagShowTran;

        /// <summary>
        /// 草鞋位置
        /// </summary>
        private Transform _strawSandalsTran;

        /// <summary>
        /// 稻草位置
        /// </summary>
        private Transform _strawEndTran;

        /// <summary>
        /// 路径
        /// </summary>
        private Vector3[] _paths = new Vector3[3];

        /// <summary>
        /// 草鞋出现特效
        /// </summary>
        private GameObject _strawSandalsEffect;

        protected override void InitGameData()
        {
            base.InitGameData();
            // The pose is saved before the scale is zeroed, so the restore in OnAnswerRight brings
            // back the visible scale, not zero.
            _oriLoSandalsPos = _strawSandalsTran.localPosition;
            _oriLoSandalsEulerAngle = _strawSandalsTran.localEulerAngles;
            _oriLoSandalsScale = _strawSandalsTran.localScale;
            _strawSandalsTran.transform.localScale = Vector3.zero;
            // The path is built once from the sandal's world position to the bag slot and reused
            // for every answer.
            GetPath(_strawSandalsTran.position, _downTran.position);
            LoadBag();

            // Item parents are laid out 280 units apart from -640 to 200, so Items must hold at
            // least four entries.
            Items[0].transform.parent.localPosition = new Vector3(-640, 0, 0);
            Items[1].transform.parent.localPosition = new Vector3(-360, 0, 0);
            Items[2].transform.parent.localPosition = new Vector3(-80, 0, 0);
            Items[3].transform.parent.localPosition = new Vector3(200, 0, 0);
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = AddWidget<HsLiuBei0103ItemWidget>(tran);
            if (_itemPre != null)
            {
                // The straw copy is parented under the item transform; SetItem then sets its fixed
                // local pose.
                var prefab = GameObject.Instantiate(_itemPre, tran);
                ((HsLiuBei0103ItemWidget)Items[index]).SetItem(prefab.transform);
            }
        }

        private Vector3[] GetPath(Vector3 starPos, Vector3 endPos)
        {
            // Example: start (0,0,0), end (100,0,0) gives center (75,0,0); with the slot's up
            // (0,1,0) and forward (0,0,1) the middle point is (75,50,-200).
            Vector3 center = (endPos - starPos) * _scale + starPos;
            _paths[0] = starPos;
            _paths[1] = center + _downTran.up * _offestY + _downTran.forward * _offestZ;
            _paths[2] = endPos;
            return _paths;
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            var item = (HsLiuBei0103ItemWidget)itemBase;
            item.SpecialHide();
            // The count goes up at once, so the last-round check in the path callback already
            // includes this answer.
            _currentRoundCount++;
            var obj = item.StrawTran;
            // Move, rotate and scale all take 0.5s, so the straw fully matches the target before
            // the pulses start at 1s.
            obj.DOMove(_strawEndTran.position, 0.5f).SetLink(obj.gameObject);
            obj.DORotate(_strawEndTran.eulerAngles, 0.5f).SetLink(obj.gameObject);
            obj.DOScale(_strawEndTran.lossyScale, 0.5f).SetLink(obj.gameObject);

            Audio.Sound.PlayAsync("hscharacterliubei.seg/audio/sound/lb0103001.ogg", Token);

            // Pulses: 240 at 1.0–1.2s, 200 by 1.3s, 240 by 1.5s, 200 by 1.6s, then shrink to zero
            // over 1.6–1.9s.
            obj.DOScale(Vector3.one * 200f * 1.2f, 0.2f).SetDelay(1f).SetLink(obj.gameObject);
            obj.DOScale(Vector3.one * 200f, 0.1f).SetDelay(1.2f).SetLink(obj.gameObject);
            obj.DOScale(Vector3.one * 200f * 1.2f, 0.2f).SetDelay(1.3f).SetLink(obj.gameObject);
            obj.DOScale(Vector3.one * 200, 0.1f).SetDelay(1.5f).SetLink(obj.gameObject);
            obj.DOScale(Vector3.zero, 0.3f).SetDelay(1.6f).SetLink(obj.gameObject).OnStart(() =>
            {
                // When the shrink starts, the sandal snaps back to its saved pose and scale and
                // its appearance effect plays, so the sandal replaces the vanishing straw.
                _strawSandalsTran.localPosition = _oriLoSandalsPos;
                _strawSandalsTran.localEulerAngles = _oriLoSandalsEulerAngle;
                _strawSandalsTran.localScale = _oriLoSandalsScale;
                App.Main.EffectManager.PlayHolders(_strawSandalsEffect.name, _strawSandalsEffect);
            }).OnComplete(() =>
            {
                // Timed from the shrink's end: the bag opens now, the effect hides and Put fires
                // at 1.8s, and the sandal flies along the path from 1s to 2.2s.
                _bagAnima.SetTrigger("Open");
                PlayOpenBagSound();
                AddTimeOut(() =>
               {
                   App.Main.EffectManager.HideHolders(_strawSandalsEffect.name, _strawSandalsEffect);
                   _bagAnima.SetTrigger("Put");
                   PlayPutBagSound();
               }, 1.8f);

                _strawSandalsTran.DOScale(_downTran.lossyScale, 0.7f).SetDelay(1.5f).SetLink(_strawSandalsTran.gameObject);
                _strawSandalsTran.DORotate(_downTran.eulerAngles, 0.7f).SetDelay(1f).SetLink(_strawSandalsTran.gameObject);

                _strawSandalsTran.DOPath(_paths, 1.2f, PathType.CatmullRom, PathMode.Full3D).SetDelay(1f).SetLink(_strawSandalsTran.gameObject).OnComplete(() =>
                {
                    if (_currentRoundCount == RoundCount)
                    {
                        // On the last round the sandal is reparented to the bag, so it stays
                        // inside the bag while the bag moves to the showcase 1.6s later.
                        _strawSandalsTran.SetParent(_bagAnima.transform);
                        _bagAnima.transform.DOScale(_bagShowTran.lossyScale, 1f).SetDelay(1.6f).SetLink(_bagAnima.gameObject);
                        _bagAnima.transform.DORotate(_bagShowTran.eulerAngles, 1f).SetDelay(1.6f).SetLink(_bagAnima.gameObject);
                        // The showcase world position is used for a world-space move, so the bag
                        // lands on the showcase whatever its parent space is.
                        _bagAnima.transform.DOMove(_bagShowTran.position, 1f).SetDelay(1.6f).SetLink(_bagAnima.gameObject).OnComplete(() =>
                        {
                            _bagAnima.SetTrigger("Shake");
                            // The base handler runs only after every animation in this chain ends,
                            // here after the bag's shake trigger.
                            base.OnAnswerRight(item);
                        });
                    }
                    else
                    {
                        base.OnAnswerRight(item);
                    }
                });
            });
        }
    }
}
