/*
 * Plays a round of an elephant game: each correct answer sends an effect to a leaf and walks the
 * elephant to the next waypoint of a DOTweenPath, where it eats. OnAnswerRight only starts the
 * ItemEffectFly coroutine, which steps through timed waits and calls base.OnAnswerRight at its
 * end. On the last round the coroutine also moves the camera to an end point and walks the
 * elephant along a curve built from three marker positions. After that the board moves, the cage
 * closes, and only then does the answer reach the base class.
 */
using System.Collections;
using System.Collections.Generic;
using App.Main;
using Babybus.CodingTools;
using Babybus.Evo.AssetToolkit;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using UnityEngine.Assertions;

namespace Hotfix.ChineseCharacter.History
{
    public class HsCaoChong0205Block : HsGameBaseBlock
    {
        public const string NAME = "HsCaoChong0205Block";
        private Camera _targetCamera;
        private Transform _cameraEndPoint;
        private DOTweenPath _wayPointsPath;
        private Animator _elephantAnimator;
        private Animator _leafAnimator;
        private Animator _cageAnimator;
        private Animator _lastLeafAnim;
        private Transform _leafTran;
        private GameObject _leafObj;
        private Transform _effectLeafEnd;
        private Transform _board;
        
        private Transform _itemEffect;
        private Vector3 _moveEnd;
        
        private Transform[] _elephantPath;
        /// <summary>
        /// Fixed at three points, filled by FindGameObject from the marker children; the loop there
        /// writes one entry per marker child.
        /// </summary>
        private Vector3[] _path = new Vector3[3];
        
        private Vector3 _pos;
        private float _distance;

        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = GetMagicCircleItemEffectPath(MagicCircleType.木魔法阵);
            _itemEffectNum = 1;
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            _itemEffect = _itemEffectTrans[0];
            // Opens the cage once at game start; the final round closes it.
            _cageAnimator.SetTrigger("Open");
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            _itemEffect.gameObject.SetActive(false);
            PlayItemEffectRightSound();
        }

        /// <summary>
        /// Returns at once; the base handling is deferred to the end of the coroutine.
        /// </summary>
        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            AddCoroutine(ItemEffectFly(item));
        }

        private IEnumerator ItemEffectFly(HsGameItemBaseWidget item)
        {
            // Uses the round counter before it is incremented, so round one uses waypoint 0.
            // LookAt runs before the move, so the leaf faces the waypoint from its old position.
            _leafTran.LookAt(_wayPointsPath.wps[_currentRoundCount], Vector3.up);
            _leafTran.position = _wayPointsPath.wps[_currentRoundCount];
            _moveEnd = OnSetPos(_effectLeafEnd.position, _targetCamera);
            PlayMagicCircleItemEffectSound(MagicCircleType.木魔法阵);
            _itemEffect.position = item.transform.position;
            _itemEffect.gameObject.SetActive(true);
            _itemEffect.DOMove(_moveEnd, 1).SetLink(_itemEffect.gameObject);
            // Per round: 1 s flight, 0.5 s pause, 1.5 s walk and 2 s eating, so base.OnAnswerRight
            // comes about 5 s after a non-final answer.
            yield return Coro.Wait(1);
            _leafObj.SetActive(true);
            yield return Coro.Wait(0.5f);
            _elephantAnimator.SetTrigger("Walk");
            // The walk sound loops (third argument true) and is stopped by name once the walk
            // ends.
            Audio.Sound.PlayAsync("hscharactercaochong.seg/audio/sound/cc0205002.ogg", Token, true);
            _elephantAnimator.transform.parent.DOLookAt(_wayPointsPath.wps[_currentRoundCount], 0.2f, AxisConstraint.Y, null).SetLink(_elephantAnimator.transform.parent.gameObject);
            // Moves the path object itself, and the lookup paths in FindGameObject put the camera
            // and the elephant under it, so they travel together.
            _wayPointsPath.transform.DOMove(_wayPointsPath.wps[_currentRoundCount], 1.5f).SetLink(_wayPointsPath.gameObject);
            yield return Coro.Wait(1.5f);
            // Incremented only after the walk, so the last-round check below sees the finished
            // count.
            _currentRoundCount++;
            Audio.Sound.GetInfo("hscharactercaochong.seg/audio/sound/cc0205002.ogg")?.Stop(true, true);
            Audio.Sound.PlayAsync("hscharactercaochong.seg/audio/sound/cc0205003.ogg", Token, false);
            _elephantAnimator.SetTrigger("Eat");
            _leafAnimator.SetTrigger("Eat");
            yield return Coro.Wait(2);
            _leafObj.SetActive(false);
            if (_currentRoundCount == RoundCount)
            {
                _elephantAnimator.SetTrigger("Idle");
                yield return Coro.Wait(1);
                _targetCamera.transform.DORotate(_cameraEndPoint.eulerAngles, 1f).SetLink(_targetCamera.gameObject);
                _targetCamera.transform.DOMove(_cameraEndPoint.transform.position, 1f).SetLink(_targetCamera.gameObject);
                _elephantAnimator.SetTrigger("Walk");
                Audio.Sound.PlayAsync("hscharactercaochong.seg/audio/sound/cc0205002.ogg", Token, true);
                _elephantAnimator.transform.parent.DORotate(_elephantPath[2].eulerAngles, 2).SetLink(_elephantAnimator.transform.parent.gameObject);
                // Follows the three marker positions as a Catmull-Rom curve over 3 s while the
                // body turns toward the third marker's rotation over 2 s.
                _elephantAnimator.transform.parent.DOPath(_path, 3, PathType.CatmullRom, PathMode.Full3D, 10).SetLink(_elephantAnimator.transform.parent.gameObject);
                yield return Coro.Wait(3);
                Audio.Sound.GetInfo("hscharactercaochong.seg/audio/sound/cc0205002.ogg")?.Stop(true, true);
                Audio.Sound.PlayAsync("hscharactercaochong.seg/audio/sound/cc0205003.ogg", Token, false);
                _elephantAnimator.SetTrigger("Eat");
                _lastLeafAnim.SetTrigger("Eat");
                // The cage closes once the board's 0.8 s slide to x = -10 ends, while the elephant
                // is eating.
                _board.DOMoveX(-10, 0.8f).OnComplete(() =>
                {
                    _cageAnimator.SetTrigger("Close");
                }).SetLink(_board.gameObject);
                yield return Coro.Wait(2);
                _elephantAnimator.SetTrigger("Idle");
                _lastLeafAnim.gameObject.SetActive(false);
                // The final round adds about 6 s, so the answer reaches the base class about 11 s
                // after the click.
                base.OnAnswerRight(item);
            }
            else
            {
                _elephantAnimator.SetTrigger("Idle");
                base.OnAnswerRight(item);
            }
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _targetCamera = FindObjectInGame<Camera>("路径/Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("路径/CameraEndPoint");
            _wayPointsPath = FindObjectInGame<DOTweenPath>("路径");
            _elephantAnimator = FindObjectInGame<Animator>("路径/大象/汉字@大象_互动_移动");
            _leafAnimator = FindObjectInGame<Animator>("大象叶子/汉字@大象_互动_吃_dj");
            _cageAnimator = FindObjectInGame<Animator>("汉字@笼子_互动_开笼子");
            _lastLeafAnim = FindObjectInGame<Animator>("最后叶子");
            _leafTran = FindObjectInGame<Transform>("大象叶子");
            _leafObj = FindObjectInGame("大象叶子/汉字@大象_互动_吃_dj/新汉字-曹冲关卡-枝叶");
            _effectLeafEnd = FindObjectInGame<Transform>("大象叶子/汉字@大象_互动_吃_dj/叶子位置");
            _board = FindObjectInGame<Transform>("汉字@笼子_互动_开笼子/新汉字-蔡伦关卡-木板");
            Transform trans = FindObjectInGame<Transform>("汉字@笼子_互动_开笼子/大象位置");
            // The loop writes one point per child into the three-slot _path, and the end walk
            // reads _elephantPath[2], so three marker children are expected.
            _elephantPath = new Transform[trans.childCount];
            for (int i = 0; i < trans.childCount; i++)
            {
                _elephantPath[i] = trans.GetChild(i);
                _path[i] = _elephantPath[i].position;
            }
        }
    }
}
