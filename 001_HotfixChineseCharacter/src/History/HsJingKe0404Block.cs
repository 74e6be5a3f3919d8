/*
 * Runs a fire-lighting round game: each right answer flies one item effect from the tapped item to
 * the next of twelve fire objects on a lock, lights that fire and advances the round count. After
 * the last round, OpenBox plays a timed sequence that opens the box, moves the camera, raises and
 * shows the scroll, and only then hands control to the base right-answer handling. FindGameObject
 * gathers the scene references that InitGameData and the round logic use, and InitGameData reads
 * _scrollAnimator, so it needs FindGameObject to have run first.
 */
using App.Main;
using System.Collections;
using ILRuntime.Redstone;
using DG.Tweening;
using static Hotfix.Audio;
using JetBrains.Annotations;
using UnityEngine;


namespace Hotfix.ChineseCharacter.History
{
    public class HsJingKe0404Block : HsGameBaseBlock
    {
        [CanBeNull] private Transform _itemEffectTran;
        [CanBeNull] private Transform _scrollTran;
        private Vector3 _movePos;
        public new const string NAME = "HsJingKe0404Block";
        private Camera _targetCamera;
        private Animator _scrollAnimator;
        private Animator _boxAnimator;
        private Transform _cameraPos;
        private Transform _cameraEndPoint;
        private Transform _scrollOutPos;
        private Transform _scrollShowPos;
        private Transform[] _fires;

        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = GetMagicCircleItemEffectPath(MagicCircleType.火魔法阵);
            _itemEffectNum = 1;
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            _itemEffectTran = _itemEffectTrans[0];
            _scrollTran = _scrollAnimator.transform;
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            _itemEffectTran.gameObject.SetActive(false);
            PlayItemEffectRightSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            // _currentRoundCount is read before it is incremented, so it picks the fire for this
            // round. With twelve fires the index stays in range only while RoundCount is at most
            // 12.
            _movePos = OnSetPos(_fires[_currentRoundCount].position, _targetCamera);
            PlayMagicCircleItemEffectSound(MagicCircleType.火魔法阵);
            _itemEffectTran.position = item.transform.position;
            _itemEffectTran.gameObject.SetActive(true);
            
            // The effect takes 1 s to reach the fire. The fire is lit and the count advanced only
            // when the flight completes, so the next answer targets the next fire.
            _itemEffectTran.DOMove(_movePos, 1).SetLink(_itemEffectTran.gameObject).OnComplete(() =>
            {
                _fires[_currentRoundCount].gameObject.SetActive(true);
                ++_currentRoundCount;
                AddTimeOut(() =>
                {
                    // Example: if RoundCount is 3, the third right answer lights _fires[2] and
                    // raises the count to 3, so the box opens instead of starting another round.
                    if (_currentRoundCount == RoundCount)
                    {
                        AddCoroutine(OpenBox(item));
                    }
                    else
                    {
                        base.OnAnswerRight(item);
                    }
                }, 0.5f);
            });
        }

        /// <summary>
        /// Timeline from the box trigger: the camera moves between 1.2 s and 2.2 s, the scroll
        /// rises at 3.0 s, and it moves to the show position at 4.3 s. The scroll opens at 5.3 s,
        /// the camera leaves at 6.8 s, and base handling runs at about 8.0 s.
        /// </summary>
        private IEnumerator OpenBox(HsGameItemBaseWidget item)
        {
            _boxAnimator.SetTrigger("打开");
            Sound.PlayAsync("hscharacterjingke.seg/audio/sound/jk0404001.ogg", Token);
            _targetCamera.transform.DOMove(_cameraPos.position, 1).SetLink(_targetCamera.gameObject).SetDelay(1.2f);
            _targetCamera.transform.DORotate(_cameraPos.eulerAngles, 1).SetLink(_targetCamera.gameObject).SetDelay(1.2f);
            yield return Coro.Wait(1.5f);
            Sound.PlayAsync("hscharacterjingke.seg/audio/sound/jk0404002.ogg", Token);
            yield return Coro.Wait(1.5f);
            _scrollTran.DOMove(_scrollOutPos.position, 0.8f).SetLink(_scrollTran.gameObject);
            yield return Coro.Wait(1.3f);
            _scrollTran.DOMove(_scrollShowPos.position, 1).SetLink(_scrollTran.gameObject);
            _scrollTran.DORotate(_scrollShowPos.eulerAngles, 1).SetLink(_scrollTran.gameObject).OnComplete(() =>
            {
                _scrollAnimator.SetTrigger("打开");
                Sound.PlayAsync("hscharacterjingke.seg/audio/sound/jk0404003.ogg", Token);
            });
            yield return Coro.Wait(2.5f);
            _targetCamera.transform.DOMove(_cameraEndPoint.position, 1.2f).SetLink(_targetCamera.gameObject).OnComplete(() =>
            {
                base.OnAnswerRight(item);
            });
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _targetCamera = FindObjectInGame<Camera>("Camera");
            _scrollAnimator = FindObjectInGame<Animator>("宝箱/汉字@卷轴_互动_打开关闭");
            _boxAnimator = FindObjectInGame<Animator>("宝箱/汉字@密码箱_互动_打开");
            _cameraPos = FindObjectInGame<Transform>("开箱子相机位置");
            _cameraEndPoint = FindObjectInGame<Transform>("CameraEndPoint");
            _scrollOutPos = FindObjectInGame<Transform>("宝箱/卷轴上升位置");
            _scrollShowPos = FindObjectInGame<Transform>("卷轴展示位置");
            var lockTran = FindObjectInGame<Transform>("宝箱/汉字@密码箱_互动_打开/密码箱_1/密码箱_2/密码箱锁_1/密码箱锁_2");
            // Each fire is the first child of the lock's child at the same index, so the lock
            // needs at least twelve children.
            _fires = new Transform[12];
            for (int i = 0; i < 12; i++)
            {
                _fires[i] = lockTran.GetChild(i).GetChild(0);
            }
        }
    }
}
