/*
 * Runs a word-choice round in which each right answer sends two magic effects to two loose boat
 * parts, which then fly onto their places on the boat with trail effects. Parts under the
 * loose-parts group and slots under the boat group are paired by child index. Round n uses indices
 * 2n and 2n+1, so both groups need at least twice RoundCount children. The trail prefab loads
 * asynchronously and is copied under the two trail holders. The two Fitting coroutines run side by
 * side, and only the second one advances the round count, which makes _currentRoundCount the
 * single round counter.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using App.Main;
using static Hotfix.Audio;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.History
{
    public class HsHouYi0403Block : HsGameBaseBlock
    {
        public new const string NAME = "HsHouYi0403Block";

        private Camera _sceneCamera;
        private Transform _cameraEndPoint;
        private Transform _dragEffect1;
        private Transform _dragEffect2;
        private Transform[] _materialList;
        private Transform[] _materialTargetList;

        protected override void InitData()
        {
            base.InitData();
            // Asks the base class for two copies of the magic effect, one for each part moved per
            // right answer.
            _itemEffectPath = "historystory.seg/effect/汉字魔法特效/汉字魔法特效.prefab";
            _itemEffectNum = 2;
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("CameraEndPoint");
            _dragEffect1 = FindObjectInGame<Transform>("拖尾特效");
            _dragEffect2 = FindObjectInGame<Transform>("拖尾特效 (1)");

            // The order of children here must match the order of children under the boat group,
            // because Fitting pairs them by index.
            Transform material = FindObjectInGame<Transform>("小船零件");
            _materialList = new Transform[material.childCount];
            for (int i = 0; i < material.childCount; i++)
            {
                _materialList[i] = material.GetChild(i);
            }
            material = FindObjectInGame<Transform>("小船");
            _materialTargetList = new Transform[material.childCount];
            for (int i = 0; i < material.childCount; i++)
            {
                _materialTargetList[i] = material.GetChild(i);
            }
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            LoadDragEffect();
        }

        private async void LoadDragEffect()
        {
            IRes<GameObject> resGameObject = await AppCore.Res.LoadAsync<GameObject>("historystory.seg/effect/物件拖尾/物件拖尾.prefab", Token);
            // Stops if the block was destroyed while the prefab was loading.
            if (Destroyed)
            {
                return;
            }

            if (resGameObject != null && resGameObject.Result != null)
            {
                UnityEngine.Object.Instantiate(resGameObject.Result, _dragEffect1);
                UnityEngine.Object.Instantiate(resGameObject.Result, _dragEffect2);
                _dragEffect1.gameObject.SetLayer(2);
                _dragEffect2.gameObject.SetLayer(2);
            }
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            PlayItemEffectRightSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            item.SpecialHide();
            PlayItemEffectFlySound();
            _itemEffectTrans[0].position = item.transform.position;
            // The first part carries no callback. Both coroutines share the same timings, so the
            // second one's callback alone continues the round. For example, round 1 moves parts 2
            // and 3.
            AddCoroutine(Fitting(_currentRoundCount * 2, _itemEffectTrans[0], _dragEffect1, null));


            _itemEffectTrans[1].position = item.transform.position;
            AddCoroutine(Fitting(_currentRoundCount * 2 + 1, _itemEffectTrans[1], _dragEffect2, delegate ()
            {
                // Advances the round 0.2 s after the second part lands. On the last round the
                // camera moves to its end point over 1 s, waits 0.5 s, and then the base class
                // continues.
                AddTimeOut(delegate ()
                {
                    this._currentRoundCount++;
                    if (this._currentRoundCount >= this.RoundCount)
                    {
                        this._sceneCamera.transform.DOMove(this._cameraEndPoint.position, 1).SetLink(this._sceneCamera.gameObject).OnComplete(() =>
                        {
                            this.AddTimeOut(() =>
                            {
                                base.OnAnswerRight(item);
                            }, 0.5f);
                        });
                    }
                    else
                    {
                        base.OnAnswerRight(item);
                    }
                }, 0.2f);
            }));
        }

        private IEnumerator Fitting(int index, Transform itemEffect, Transform dragEffect, Action callback)
        {
            Transform mat = _materialList[index];
            Transform matTarget = _materialTargetList[index];

            // Turning the object off and on makes it enable again even if it was already active,
            // restarting the effect.
            itemEffect.gameObject.SetActive(false);
            itemEffect.gameObject.SetActive(true);

            // The effect flies to the spot OnSetPos maps the part to and lands at 0.8 s, when the
            // wait ends.
            itemEffect.DOMove(OnSetPos(mat.position, _sceneCamera), 0.8f).SetLink(itemEffect.gameObject);
            yield return Coro.Wait(0.8f);

            // Attaches the trail to the part with a zeroed local transform so it follows the
            // part's flight.
            dragEffect.SetParent(mat);
            dragEffect.transform.localPosition = Vector3.zero;
            dragEffect.transform.localEulerAngles = Vector3.zero;
            dragEffect.transform.localScale = Vector3.one;
            dragEffect.gameObject.SetActive(false);
            dragEffect.gameObject.SetActive(true);
            Sound.PlayAsync("historystory.seg/audio/sound/hdty0000017.ogg", Token);
            mat.gameObject.SetLayer(2);
            // Reparenting to the slot's parent puts the slot's local scale in the same space as
            // the part, so the scale tween matches the slot.
            mat.SetParent(matTarget.parent);
            mat.DORotateQuaternion(matTarget.rotation, 1.2f).SetLink(mat.gameObject);
            mat.DOScale(matTarget.localScale, 1.2f).SetLink(mat.gameObject);
            mat.DOMove(_materialTargetList[index].position, 1.2f).SetLink(mat.gameObject);
            // The wait of 1 s plus 0.2 s below covers the 1.2 s tweens. Before the callback, the
            // part returns to layer 8 and pulses to 1.05 and back in 0.14 s.
            yield return Coro.Wait(1);
            mat.gameObject.SetLayer(8);
            mat.DOScale(1.05f, 0.07f).SetLoops(2, LoopType.Yoyo).SetLink(mat.gameObject);
            yield return Coro.Wait(0.2f);

            callback?.Invoke();
        }
    }
}
