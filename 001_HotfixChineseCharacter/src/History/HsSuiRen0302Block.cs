/*
 * Runs a climbing round in which each correct answer sends one shared effect from the item to the
 * character, who then climbs to the next waypoint. InitGameData reads the waypoints from a
 * container's children. After the last round the camera moves to an end point before the base
 * finishes the answer.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsSuiRen0302Block : HsGameBaseBlock
    {
        private List<Vector3> _movePosLists = new List<Vector3>();
        private Transform _moveAll;
        private Camera _sceneCamera;
        private Transform _cameraEndPoint;
        private Animator _characterAnima;
        private Transform _characterPoint;
        /// <summary>
        /// Starts at 1 and steps by 2, so rounds use waypoints 1, 3, 5 and so on; three rounds need
        /// at least six waypoints.
        /// </summary>
        private int _currentIndex = 1;

        public const string NAME = nameof(HsSuiRen0302Block);

        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = "hscharactersuiren.seg/effect/魔法特效/魔法特效.prefab";
            // Only one effect instance is created, so _itemEffectTrans[0] is reused every round.
            _itemEffectNum = 1;
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            foreach (Transform point in _moveAll)
            {
                _movePosLists.Add(point.position);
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
            Vector3 target = OnSetPos(_characterPoint.position, _sceneCamera);
            PlayItemEffectFlySound();
            // The effect is deactivated before it is moved and reactivated afterwards, so it
            // restarts at the item's position.
            _itemEffectTrans[0].gameObject.SetActive(false);
            _itemEffectTrans[0].position = item.transform.position;
            _itemEffectTrans[0].gameObject.SetActive(true);
            _itemEffectTrans[0].DOMove(target, 1f).SetLink(_itemEffectTrans[0].gameObject).OnComplete(delegate ()
            {
                _characterAnima.SetTrigger("Climb");
                Audio.Sound.PlayAsync("hscharactersuiren.seg/audio/sound/srhd0302001.ogg", Token, false);
                _characterAnima.transform.DOMove(_movePosLists[_currentIndex], 1).SetLink(_characterAnima.gameObject).OnComplete(() =>
                {
                    // The index steps by 2 only after the climb ends, ready for the next round.
                    _currentIndex += 2;
                    _currentRoundCount++;
                    _characterAnima.SetTrigger("Idle");
                    // On the final round the base call waits for the 1 s camera move.
                    if (_currentRoundCount == RoundCount)
                    {
                        _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1).SetLink(_sceneCamera.gameObject).OnComplete(()=> 
                        {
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

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _moveAll = FindObjectInGame<Transform>("爬梯子定点");
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("CameraEndPoint");
            _characterAnima = FindObjectInGame<Animator>("多宝/多宝");
            _characterPoint = FindObjectInGame<Transform>("多宝/多宝/pelvis");
        }
    }
}
