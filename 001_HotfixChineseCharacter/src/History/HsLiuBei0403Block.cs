/*
 * Runs an answer round in which each correct pick sends an effect from the picked item toward the
 * next fruit, then flies that fruit along a curve into an animated bag and parents it there.
 * Fruits are gathered once from three scene groups into _fruitTrans and are used from the front,
 * one per correct answer. PlayRightSound opens the bag and hides the effect. OnAnswerRight chains
 * the tweens, and it calls base.OnAnswerRight only after the fruit lands, or on the last round
 * only after the bag has moved to its display pose and shaken.
 */
namespace Hotfix.ChineseCharacter.History
{
    using App.Main;
    using Babybus.Evo.AssetToolkit;
    using Cysharp.Threading.Tasks;
    using DG.Tweening;
    using System;
    using System.Collections.Generic;
    using UnityEngine;
    using static XPI.Res;
    using static Hotfix.AppCore;

    public class HsLiuBei0403Block : HsGameBaseBlock
    {
        public const string NAME = nameof(HsLiuBei0403Block);

        /// <summary>
        /// Share of the way from start to end where GetPath places its raised middle point.
        /// </summary>
        private readonly float _scale = 0.75f;
        private readonly float _offestY = 4;
        private readonly float _offestZ = 2;

        /// <summary>
        /// Reused by every GetPath call, so each call overwrites the points of the previous one.
        /// </summary>
        private Vector3[] _paths = new Vector3[3];
        private Camera _targetCamera;
        private Transform _downTran;
        private Transform _bagShowTran;
        private Animator _bagAnima;
        private List<Transform> _fruitTrans = new List<Transform>();
        private Vector3 _moveEnd;
        private Transform _itemEffect;

        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = GetCommonItemEffectPath();
            _itemEffectNum = 1;
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _targetCamera = this.FindObjectInGame<Camera>("Camera");
            _downTran = this.FindObjectInGame<Transform>("Camera/汉字@背包_剧情_NOani_0/落点位置");
            _bagShowTran = this.FindObjectInGame<Transform>("Camera/背包展示");
            _bagAnima = this.FindObjectInGame<Animator>("Camera/汉字@背包_剧情_NOani_0");
            // Order matters: fruits are consumed by index 0, so this group is used first, then the
            // next two, in child order. Children named "影子" are skipped.
            var fruits = this.FindObjectInGame<Transform>("新汉字-张衡关卡-苹果");
            for (int i = 0; i < fruits.childCount; i++)
            {
                if (fruits.GetChild(i).name != "影子")
                {
                    _fruitTrans.Add(fruits.GetChild(i));
                }
            }
            fruits = this.FindObjectInGame<Transform>("新汉字-张衡关卡-桃树");
            for (int i = 0; i < fruits.childCount; i++)
            {
                if (fruits.GetChild(i).name != "影子")
                {
                    _fruitTrans.Add(fruits.GetChild(i));
                }
            }
            fruits = this.FindObjectInGame<Transform>("新汉字-张衡关卡-梨树");
            for (int i = 0; i < fruits.childCount; i++)
            {
                if (fruits.GetChild(i).name != "影子")
                {
                    _fruitTrans.Add(fruits.GetChild(i));
                }
            }
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            // Relies on the base having built _itemEffectTrans from the path and count of 1 set in
            // InitData.
            _itemEffect = _itemEffectTrans[0];
            // Not awaited, so the bag controller may still be loading when play begins.
            LoadBag();
        }

        protected override void InitItems(List<string> words)
        {
            // Parents are placed before base.InitItems runs, and at least four items must exist.
            Items[0].transform.parent.localPosition = new Vector3(-510, 0, 0);
            Items[1].transform.parent.localPosition = new Vector3(-225, 0, 0);
            Items[2].transform.parent.localPosition = new Vector3(55, 0, 0);
            Items[3].transform.parent.localPosition = new Vector3(340, 0, 0);
            base.InitItems(words);
        }

        private async void LoadBag()
        {
            var loadRes = await AppCore.Res.LoadAsync<RuntimeAnimatorController>("historystory.seg/animator/背包.controller", Token);
            // Stops if the block was torn down while loading. A null result leaves the bag's
            // current controller in place.
            if (Destroyed) return;
            if (loadRes != null)
            {
                var ani = new AnimatorOverrideController(loadRes.Result);
                _bagAnima.runtimeAnimatorController = ani;
            }
        }

        /// <summary>
        /// Builds a three-point curve: start, a raised control point, and end. For example, start
        /// (0,0,0) and end (4,0,0) with up (0,1,0) and forward (0,0,1) give mid (3,0,0) and a
        /// control point of (3,4,2).
        /// </summary>
        private Vector3[] GetPath(Vector3 starPos, Vector3 endPos)
        {
            var mid = ((endPos - starPos) * _scale) + starPos;
            _paths[0] = starPos;
            _paths[1] = mid + _downTran.up * _offestY + _downTran.forward * _offestZ;
            _paths[2] = endPos;
            return _paths;
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            PlayItemEffectRightSound();
            _bagAnima.SetTrigger("Open");
            _itemEffect.gameObject.SetActive(false);
            PlayOpenBagSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            item.SpecialHide();
            PlayItemEffectFlySound();
            // Counted before the tweens run, so the last-round check in the completion callback
            // sees this answer's count.
            _currentRoundCount++;
            var fruit = _fruitTrans[0];
            _moveEnd = OnSetPos(fruit.position, _targetCamera);
            _itemEffect.position = item.transform.position;
            _itemEffect.gameObject.SetActive(true);
            // Timing after the effect arrives: the path starts at 0.5 s and ends at 1.7 s, the
            // scale runs from 1.0 s to 1.7 s, and the Put trigger fires at 1.3 s.
            _itemEffect.DOMove(_moveEnd, 1).SetLink(_itemEffect.gameObject).OnComplete(() =>
            {
                AddTimeOut(() =>
                {
                    _bagAnima.SetTrigger("Put");
                    PlayPutBagSound();
                }, 1.3f);
                var posF = GetPath(fruit.position, _downTran.position);
                fruit.DOScale(_downTran.lossyScale, 0.7f).SetDelay(1).SetLink(fruit.gameObject);
                // Resolution 10 sets how finely the Catmull-Rom curve through the three points is
                // sampled.
                fruit.DOPath(posF, 1.2f, PathType.CatmullRom, PathMode.Full3D, 10).SetDelay(0.5f).SetLink(fruit.gameObject).OnStart(()=> {
                    GameObjectExtension.SetLayer(fruit.gameObject , UnityEngine.LayerMask.NameToLayer("Default"),true);
                }).OnComplete(() =>
                {
                    // The fruit is hidden and moved under the bag, and it is removed from the list
                    // only now. The next answer then takes the next fruit.
                    fruit.localScale = Vector3.zero;
                    fruit.SetParent(_bagAnima.transform);
                    _fruitTrans.RemoveAt(0);
                    if (_currentRoundCount == RoundCount)
                    {
                        // On the final round the bag moves, rotates and scales to the display
                        // transform over 1 s, and only then does the base answer handling run.
                        AddTimeOut(() =>
                        {
                            _bagAnima.transform.DOScale(_bagShowTran.lossyScale, 1).SetLink(_bagAnima.gameObject);
                            _bagAnima.transform.DORotate(_bagShowTran.eulerAngles, 1).SetLink(_bagAnima.gameObject);
                            _bagAnima.transform.DOMove(_bagShowTran.position, 1).SetLink(_bagAnima.gameObject).OnComplete(() =>
                            {
                                _bagAnima.SetTrigger("Shake");
                                base.OnAnswerRight(item);
                            });
                        }, 1.6f);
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
