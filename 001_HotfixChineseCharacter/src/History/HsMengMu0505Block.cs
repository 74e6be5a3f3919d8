/*
 * Runs a round-based answer game in which each correct answer flies two effect objects from the
 * chosen item to two scattered house pieces, which then tween into their repaired poses.
 * FindGameObject collects the scattered and repaired transforms as arrays paired by index,
 * OnAnswerRight walks them two at a time through _currentIndex, and SetMove runs one
 * fly-then-assemble sequence. Only the second sequence's callback advances _currentRoundCount and
 * returns control to the base class, after a camera move on the last round.
 */
using System;
using App.Main;
using static Hotfix.Audio;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsMengMu0505Block : HsGameBaseBlock
    {
        public const string NAME = "HsMengMu0505Block";

        Camera _sceneCamera;
        Transform _cameraEndPoint;
        GameObject _dragEffect;
        /// <summary>
        /// Paired by child index: element i of _houseMaterialList is tweened onto the pose of
        /// element i of _houseMaterialTargetList.
        /// </summary>
        Transform[] _houseMaterialList;
        Transform[] _houseMaterialTargetList;

        Transform _itemEffect1;
        Transform _itemEffect2;
        /// <summary>
        /// Next house piece to use; each answer consumes two, so the first answer takes pieces 0
        /// and 1, the second 2 and 3, and both arrays need at least twice RoundCount entries.
        /// </summary>
        int _currentIndex;

        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = GetCommonItemEffectPath();
            _itemEffectNum = 2;
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            // Indexes 0 and 1 match the count of 2 set in InitData.
            _itemEffect1 = _itemEffectTrans[0];
            _itemEffect2 = _itemEffectTrans[1];
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            PlayItemEffectRightSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            // Only the second move carries a callback, so a round ends once both pieces are
            // placed.
            SetMove(_itemEffect1, item.transform, _currentIndex, null);
            _currentIndex++;
            SetMove(_itemEffect2, item.transform, _currentIndex,
                () =>
                {
                    _currentRoundCount++;
                    // On the final round the camera turns and moves to the CEP point over one
                    // second before base.OnAnswerRight runs; earlier rounds hand off at once.
                    if (RoundCount == _currentRoundCount)
                    {
                        _sceneCamera.transform.DORotate(_cameraEndPoint.eulerAngles, 1)
                            .SetLink(_sceneCamera.gameObject);
                        _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1)
                            .SetLink(_sceneCamera.gameObject)
                            .OnComplete(() => { base.OnAnswerRight(item); });
                    }
                    else base.OnAnswerRight(item);
                });
            _currentIndex++;
        }

        /// <summary>
        /// Flies moveEffect to the camera-mapped position of the piece in 0.8 s, then tweens the
        /// piece into its repaired pose over 1.2 s and calls action 1.4 s after arrival.
        /// </summary>
        void SetMove(Transform moveEffect, Transform itemTrans, int index, Action action)
        {
            Transform houseMat = _houseMaterialList[index];
            Transform houseMatTarget = _houseMaterialTargetList[index];
            PlayItemEffectFlySound();
            moveEffect.position = itemTrans.position;
            // Turning the object off and on re-fires its OnEnable, so a reused effect restarts
            // from its new start point.
            moveEffect.gameObject.SetActive(false);
            moveEffect.gameObject.SetActive(true);
            moveEffect.DOMove(OnSetPos(houseMat.position, _sceneCamera), 0.8f).SetLink(moveEffect.gameObject)
                .OnComplete(() =>
                {
                    Sound.PlayAsync("hscharactermengmu.seg/audio/sound/mm0505001.ogg", Token);
                    // Reparenting first puts the piece in its target's space, so the target's
                    // localScale is the right value to tween to.
                    houseMat.parent = houseMatTarget.parent;
                    GameObject effect = GameObject.Instantiate(_dragEffect, houseMat).gameObject;
                    effect.SetActive(true);
                    houseMat.DORotateQuaternion(houseMatTarget.rotation, 1.2f).SetLink(houseMat.gameObject);
                    houseMat.DOScale(houseMatTarget.localScale, 1.2f).SetLink(houseMat.gameObject);
                    // Piece 1 arcs along a Catmull-Rom curve through a point 40% of the way to its
                    // target and 1.2 units higher; other pieces move straight.
                    if (1 == index)
                    {
                        Vector3[] paths = new[]
                        {
                            (_houseMaterialTargetList[index].position - houseMat.position) * 0.4f + houseMat.position +
                            Vector3.up * 1.2f, _houseMaterialTargetList[index].position
                        };
                        houseMat.DOPath(paths, 1.2f, PathType.CatmullRom).SetLink(houseMat.gameObject);
                    }
                    else
                    {
                        houseMat.DOMove(_houseMaterialTargetList[index].position, 1.2f).SetLink(houseMat.gameObject);
                    }

                    // The 1.4 s wait outlasts the 1.2 s tweens, so the trail is destroyed and the
                    // round advanced only after the piece settles.
                    AddTimeOut(() =>
                    {
                        GameObject.Destroy(effect);
                        action?.Invoke();
                    }, 1.4f);
                });
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("CEP");
            _dragEffect = FindObjectInGame("拖尾特效 (1)");
            Transform envelopmentParent = FindObjectInGame<Transform>("孟母破损房屋/破损散落状态");
            // Children are read in hierarchy order, so both parents must list matching pieces in
            // the same order.
            _houseMaterialList = new Transform[envelopmentParent.childCount];
            for (int i = 0; i < envelopmentParent.childCount; i++)
            {
                _houseMaterialList[i] = envelopmentParent.GetChild(i);
            }

            envelopmentParent = FindObjectInGame<Transform>("孟母破损房屋/破损修复状态");
            _houseMaterialTargetList = new Transform[envelopmentParent.childCount];
            for (int i = 0; i < envelopmentParent.childCount; i++)
            {
                _houseMaterialTargetList[i] = envelopmentParent.GetChild(i);
            }
        }
    }
}
