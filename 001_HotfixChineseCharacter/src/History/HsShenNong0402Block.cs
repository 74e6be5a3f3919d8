/*
 * Runs a round-based level with four grass objects taken from the children of 草丛, each with an
 * item widget placed above it. A right answer hides the grass, plays the shared effect there,
 * grows the seed and flies it along a three-point curve into the bag, which gets Open and Put
 * triggers on the way. Base answer handling waits until the flight ends. On the last round every
 * remaining grass object first plays the effect and shrinks to zero, then the bag moves to its
 * show point and shakes.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using App.Main;
using static XPI.Res;
using static Hotfix.Audio;
using System;

namespace Hotfix.ChineseCharacter.History
{
    public class HsShenNong0402Block : HsGameBaseBlock
    {
        public const string NAME = "HsShenNong0402Block";

        /// <summary>
        /// 运算中心
        /// </summary>
        private readonly float _scale = 0.75f;

        /// <summary>
        /// 给曲线添加偏移
        /// </summary>
        private readonly float _offestY = 2f;

        /// <summary>
        /// 给曲线添加偏移
        /// </summary>
        private readonly float _offestZ = 2f;

        /// <summary>
        /// 摄像头
        /// </summary>
        private Camera _sceneCamera;

        /// <summary>
        /// 背包
        /// </summary>
        private Animator _packageAnim;

        /// <summary>
        /// 背包消失点
        /// </summary>
        private Transform _endPoint;

        /// <summary>
        /// 草
        /// </summary>
        private GameObject _caoEffect;

        /// <summary>
        /// 所有草的父对象
        /// </summary>
        private Transform _itemAll;

        /// <summary>
        /// 背包出现点
        /// </summary>
        private Transform _showPoint;

        /// <summary>
        /// 为每次物体飞的位置添加曲线
        /// </summary>
        private AnimationCurve _curve;

        /// <summary>
        /// 当前物体所在位置
        /// </summary>
        private readonly List<Transform> _currentItemLists = new List<Transform>();

        /// <summary>
        /// 物体飞的路径
        /// </summary>
        private readonly Vector3[] _paths = new Vector3[3];

        /// <summary>
        /// Holds every child of 草丛, filled by FindGameObject. OnAnswerRight removes each answered
        /// grass object, so by the final round only untouched ones are left.
        /// </summary>
        private readonly List<Transform> _itemAllList = new List<Transform>();

        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = AddWidget<HsShenNong0402ItemWidget>(tran);
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            // When ComplexData is absent, the ease falls back to a constant curve of value 0 over
            // 0..1, so _curve is never null when DOScale uses it.
            if (AppCore.ComplexData != null)
            {
                _curve = AppCore.ComplexData.GetCurve("神农_关卡4-2");
            }
            else
            {
                _curve = AnimationCurve.Constant(0, 1, 0);
            }

            // LoadBag is async void and not awaited, so the bag controller is assigned some time
            // after InitGameData returns.
            LoadBag();
        }

        private async void LoadBag()
        {
            var bagres = await AppCore.Res.LoadAsync<RuntimeAnimatorController>("historystory.seg/animator/背包.controller", Token);
            if (Destroyed)
                return;
            if (bagres != null)
            {
                // The loaded controller is wrapped in an override controller. On a null load
                // result the animator is left untouched.
                var overrider = new AnimatorOverrideController(bagres.Result);
                _packageAnim.runtimeAnimatorController = overrider;
            }
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _packageAnim = FindObjectInGame<Animator>("Camera/背包");
            _endPoint = FindObjectInGame<Transform>("Camera/背包/EndPoint");
            _caoEffect = FindObjectInGame("草丛/草丛1/答对变换特效");
            _itemAll = FindObjectInGame<Transform>("草丛");
            for (int i = 0; i < _itemAll.childCount; i++)
            {
                _itemAllList.Add(_itemAll.GetChild(i));
            }

            _showPoint = FindObjectInGame<Transform>("Camera/BagPoint");
        }

        protected override void InitItems(List<string> words)
        {
            _currentItemLists.Clear();
            // After OutOfOrder is applied to the full list, its first four entries become the
            // current set. _currentItemLists[i] pairs with Items[i] below.
            _itemAllList.OutOfOrder();
            for (int i = 0; i < 4; i++)
            {
                _currentItemLists.Add(_itemAllList[i]);
            }

            for (int i = 0; i < Items.Length; i++)
            {
                // The widget sits at the point OnSetPos returns for the grass object, raised by 60
                // times the UI root x scale. With a root scale of 0.01, that lifts it by 0.6
                // units.
                Vector3 pos = OnSetPos(_currentItemLists[i].position, _sceneCamera);
                pos.y += 60 * AppCore.UI.UIRoot.transform.localScale.x;
                Items[i].transform.position = pos;
                ((HsShenNong0402ItemWidget)Items[i]).SetItem(_currentItemLists[i]);
            }

            base.InitItems(words);
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            _packageAnim.SetTrigger("Open");
            PlayOpenBagSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            var item = (HsShenNong0402ItemWidget)itemBase;
            item.SpecialHide();
            // Dropping the answered grass parent keeps the final-round loop in OnFlyToBag from
            // replaying the effect on it.
            _itemAllList.Remove(item.CaoCong.parent);
            _currentRoundCount++;
            // The single shared effect object is stopped, moved to the answered grass at local
            // origin and restarted, so only the latest answer shows it.
            EffectManager.HideHolders(_caoEffect.name, _caoEffect);
            _caoEffect.transform.SetParent(item.CaoCong.parent);
            _caoEffect.transform.localPosition = Vector3.zero;

            EffectManager.PlayHolders(_caoEffect.name, _caoEffect);
            _ = Sound.PlayAsync("hscharactershennong.seg/audio/sound/snhd0402001.ogg", Token, false);
            item.CaoCong.gameObject.SetActive(false);
            item.ZhongZi.localScale = Vector3.zero;
            item.ZhongZi.gameObject.SetActive(true);
            // The seed grows from zero to 2.4 over 0.5 s, eased by _curve, and only then starts
            // its flight.
            item.ZhongZi.DOScale(2.4f, 0.5f).SetEase(_curve).SetLink(item.ZhongZi.gameObject).OnComplete(() =>
            {
                OnFlyToBag(item.ZhongZi, item);
            });
        }

        private void OnFlyToBag(Transform trans, HsShenNong0402ItemWidget item)
        {
            // The path starts at 0.5 s and ends at 1.7 s, and the shrink runs from 0.9 s to 1.7 s,
            // so the seed reaches zero as it arrives. The Put trigger fires after the AddTimeOut
            // delay of 0.8.
            AddTimeOut(() =>
            {
                _packageAnim.SetTrigger("Put");
                PlayPutBagSound();
            }, 0.8f);
            trans.DOScale(0f, 0.8f).SetDelay(0.9f).SetLink(trans.gameObject);
            GetPath(trans.position, _endPoint.position);
            trans.DOPath(_paths, 1.2f, PathType.CatmullRom, PathMode.Full3D, 10).SetDelay(0.5f).SetLink(trans.gameObject)
                .OnStart(() =>
                {
                    trans.gameObject.SetLayer(0);
                })
                .OnComplete(() =>
                {
                    trans.gameObject.SetActive(false);
                    // _currentRoundCount was raised in OnAnswerRight, so this holds on the answer
                    // that completes the last round.
                    if (_currentRoundCount >= RoundCount)
                    {
                        EffectManager.HideHolders(_caoEffect.name, _caoEffect);
                        for (int i = 0; i < _itemAllList.Count; i++)
                        {
                            // The last remaining grass reuses _caoEffect and each other one gets a
                            // clone, so all remaining objects play the effect together. Each is
                            // then scaled to zero.
                            if (i == _itemAllList.Count - 1)
                            {
                                _caoEffect.transform.SetParent(_itemAllList[i].parent);
                                _caoEffect.transform.position = _itemAllList[i].position;
                                EffectManager.PlayHolders(_caoEffect.name, _caoEffect);
                            }
                            else
                            {
                                var effect = UnityEngine.Object.Instantiate(_caoEffect, _itemAllList[i]);
                                effect.transform.SetParent(_itemAllList[i].parent);
                                effect.transform.position = _itemAllList[i].position;
                                EffectManager.PlayHolders(effect.name, effect);
                            }

                            _itemAllList[i].localScale = Vector3.zero;
                        }

                        // After 0.8, the bag turns, scales and moves to _showPoint over 1 s, then
                        // shakes, and only after that does the base answer handling run.
                        AddTimeOut(() =>
                        {
                            _packageAnim.transform.DOLocalRotate(_showPoint.localEulerAngles, 1f).SetLink(_packageAnim.gameObject);
                            _packageAnim.transform.DOScale(_showPoint.localScale, 1f).SetLink(_packageAnim.gameObject);
                            _packageAnim.transform.DOMove(_showPoint.position, 1f).SetLink(_packageAnim.gameObject).OnComplete(() =>
                            {
                                _packageAnim.SetTrigger("Shake");
                                base.OnAnswerRight(item);
                            });
                        }, 0.8f);
                    }
                    else
                    {
                        base.OnAnswerRight(item);
                    }
                });
        }

        /// <summary>
        /// 获取物体飞行的路径点
        /// </summary>
        /// <param name="starPos">草丛的位置</param>
        /// <param name="endPos">背包消失的位置</param>
        /// <returns></returns>
        private Vector3[] GetPath(Vector3 starPos, Vector3 endPos)
        {
            // Example: a start of (0,0,0) and an end of (4,0,0) give a middle of (3,0,0). With
            // _endPoint axes matching the world, it is lifted to (3,2,2), bending the curve near
            // the end.
            var middlePos = (endPos - starPos) * _scale + starPos;
            _paths[0] = starPos;
            _paths[1] = middlePos + _endPoint.up * _offestY + _endPoint.forward * _offestZ;
            _paths[2] = endPos;
            return _paths;
        }
    }
}
