/*
 * Each right answer fires projectile effects from the answered item at a batch of ice pieces. The
 * ice then fades out with melt effects, and the batch is dropped from the list so the next round
 * uses the following pieces. On the last round 盘古 gets the UnfreezeHands trigger and the camera
 * moves and zooms to the CEP point. FindGameObject fills the ice and melt-effect lists, which
 * FireAndIce indexes in step with each other. The base answer handling runs only when the
 * coroutine ends.
 */
using System.Collections;
using System.Collections.Generic;
using App;
using static Hotfix.Audio;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsPanGu0102Block : HsGameBaseBlock
    {
        private Vector3[] _effectPos; // 冰最终的位置
        public const string NAME = nameof(HsPanGu0102Block);
        private Camera _sceneCamera;
        private Transform _cameraEndPoint; // 摄像机的精彩结束点
        private Animator _panGuAnim;
        private List<Transform> _iceTrans; // 冰块
        private List<GameObject> _iceEffects; // 冰块融化特效

        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = "historystory.seg/effect/火球弹道/火球弹道.prefab";
            // Integer division spreads 12 ice pieces over the rounds: RoundCount 3 gives 4 per
            // round, 4 gives 3, and 5 gives 2 with two pieces left over.
            _itemEffectNum = 12 / RoundCount;
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            _panGuAnim.SetTrigger("Breath");
        }

        protected override void OnFirstInitItem()
        {
            base.OnFirstInitItem();
            // Sized to the effect instances so FireAndIce can store one target position for each
            // effect it fires.
            _effectPos = new Vector3[_itemEffectTrans.Length];
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            PlayItemEffectRightSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            item.SpecialHide();
            // The base handler is deferred to the end of FireAndIce, so the round does not advance
            // before the animation finishes.
            AddCoroutine(FireAndIce(item));
        }

        private IEnumerator FireAndIce(HsGameItemBaseWidget item)
        {
            for (var i = 0; i < _itemEffectNum; i++)
            {
                // The front of _iceTrans is always the current batch, because finished batches are
                // removed further down.
                _effectPos[i] = OnSetPos(_iceTrans[i].position, _sceneCamera);
            }

            for (var i = 0; i < _itemEffectNum; i++)
            {
                _itemEffectTrans[i].position = item.transform.position;
                // Toggling inactive then active re-enables the effect for this shot even when it
                // is still active from the previous round.
                _itemEffectTrans[i].gameObject.SetActive(false);
                _itemEffectTrans[i].gameObject.SetActive(true);
                _itemEffectTrans[i].DOMove(_effectPos[i], 1f)
                    .SetLink(_itemEffectTrans[i].gameObject);
                PlayMagicCircleItemEffectSound(MagicCircleType.火魔法阵);
            }

            yield return Coro.Wait(1f);

            for (var i = 0; i < _itemEffectNum; i++)
            {
                _iceEffects[i].transform.position = _iceTrans[i].position;
                App.Main.EffectManager.PlayHolders(_iceEffects[i].name, _iceEffects[i]);
                // A piece without children fades its own renderer; otherwise each child renderer
                // fades, with all tweens linked to the piece.
                if (_iceTrans[i].childCount == 0)
                {
                    _iceTrans[i].GetComponent<MeshRenderer>().material.DOFade(0f, 0.25f)
                        .SetLink(_iceTrans[i].gameObject);
                }
                else
                {
                    for (var j = 0; j < _iceTrans[i].childCount; j++)
                    {
                        _iceTrans[i].GetChild(j).GetComponent<MeshRenderer>().material.DOFade(0f, 0.25f)
                            .SetLink(_iceTrans[i].gameObject);
                    }
                }
            }

            yield return Coro.Wait(0.5f);

            _currentRoundCount++;
            // _iceEffects is not trimmed, so the same first _itemEffectNum melt effects are moved
            // and replayed every round.
            _iceTrans.RemoveRange(0, _itemEffectNum);
            // The count is checked after the increment, so with RoundCount 3 this branch runs on
            // the third answer.
            if (_currentRoundCount >= RoundCount)
            {
                _panGuAnim.SetTrigger("UnfreezeHands");
                Sound.PlayAsync("hscharacterpangu.seg/audio/sound/pghd0104002.ogg", Token);
                _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1f)
                    .SetLink(_sceneCamera.gameObject);
                RemoveCameraScreenAdapter(_sceneCamera);
                _sceneCamera.DOOrthoSize(1.2f, 1f)
                    .SetLink(_sceneCamera.gameObject)
                    .OnComplete(() =>
                    {
                        Sound.PlayAsync("hscharacterpangu.seg/audio/sound/pghd0102002.ogg", Token); // 哇啦啦啦啦啦
                    });
                // Waits past the 1s camera tweens before the base handler runs.
                yield return Coro.Wait(1.5f);
            }
            base.OnAnswerRight(item);
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            // 获取相机，相机的移动结束点
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("CEP");
            _panGuAnim = FindObjectInGame<Animator>("盘古");
            var ice = FindObjectInGame<Transform>("冰");
            _iceTrans = new List<Transform>();
            for (var i = 0; i < ice.childCount; i++)
            {
                _iceTrans.Add(ice.GetChild(i));
            }
            // 冰块融化
            _iceEffects = new List<GameObject>();
            // Only direct children named exactly 冰块融化特效 are collected, in hierarchy order, and
            // they pair with the ice pieces by index.
            for (var i = 0; i < _view.GamePrefab.transform.childCount; i++)
            {
                if (_view.GamePrefab.transform.GetChild(i).name == "冰块融化特效")
                {
                    _iceEffects.Add(_view.GamePrefab.transform.GetChild(i).gameObject);
                }
            }
        }
    }
}
