/*
 * Runs a round-based walk in which each right answer sends a character one waypoint further along
 * a DOTweenPath. The round counter picks the waypoint, so the path needs at least RoundCount
 * points. A coroutine flies the item effect to the waypoint's screen position and shows a target
 * marker there. The path object then moves to the waypoint while the character and barrel play
 * their walk animations, and the marker switches to its vanish effect. The last round plays a
 * happy ending and a camera move before the base handling, and other rounds return to idle at
 * once.
 */
using App.Main;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsSiMaQian0403Block : HsGameBaseBlock
    {
        private Transform _itemEffectTran;
        private Vector3 _pos;
        public const string NAME = "HsSiMaQian0403Block";

        private Camera _targetCamera;
        private Transform _cameraEndPoint;
        
        private DOTweenPath _wayPointsPath;
        
        private GameObject _targetEffect;
        
        private GameObject _targetDisapearEffect;
        
        private Animator _characterAnim;
        
        private Animator _barrelAnim;
        
        protected override void InitData()
        {
            base.InitData();
            // One common item effect is shared by every round.
            _itemEffectPath = GetCommonItemEffectPath();
            _itemEffectNum = 1;
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            _itemEffectTran = _itemEffectTrans[0];
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            _itemEffectTran.gameObject.SetActive(false);
            PlayItemEffectRightSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            item.SpecialHide();
            // The coroutine carries all the timing; base handling runs only when it ends.
            AddCoroutine(ItemEffectFly(item));
        }

        private System.Collections.IEnumerator ItemEffectFly(HsGameItemBaseWidget item)
        {
            PlayItemEffectFlySound();
            // Waypoint chosen by the round counter, projected through the path's camera as the
            // flight target.
            _pos = OnSetPos(_wayPointsPath.wps[_currentRoundCount], _targetCamera);
            _itemEffectTran.transform.position = item.transform.position;
            _itemEffectTran.gameObject.SetActive(true);
            _itemEffectTran.DOMove(_pos, 1f).SetLink(_itemEffectTran.gameObject);
            yield return Coro.Wait(1f);
            _targetEffect.transform.position = _wayPointsPath.wps[_currentRoundCount];
            _targetEffect.SetActive(true);
            _targetDisapearEffect.transform.position = _wayPointsPath.wps[_currentRoundCount];
            // The vanish effect is placed now but stays hidden until the marker is swapped.
            _targetDisapearEffect.SetActive(false);
            PlayDuoBaoWalkEffectSound(true);
            yield return Coro.Wait(0.5f);
            _characterAnim.SetTrigger("Walk");
            _barrelAnim.SetTrigger("Walk");
            PlayDuoBaoWalkSound(true);
            _characterAnim.transform.DOLookAt(_wayPointsPath.wps[_currentRoundCount], 0.2f)
                .SetLink(_characterAnim.gameObject);
            // Moves the path root, which the lookup strings show the camera, character and barrel
            // sit under, so they travel together.
            _wayPointsPath.transform.DOMove(_wayPointsPath.wps[_currentRoundCount], 1.5f)
                .SetLink(_wayPointsPath.gameObject);
            // Waits total 1 + 0.5 + 1.1 + 0.4 = 3.0 s; the 1.5 s move starts at 1.5 s, the marker
            // swaps at 2.6 s and the counter is raised at 3.0 s.
            yield return Coro.Wait(1.1f);
            _targetEffect.SetActive(false);
            _targetDisapearEffect.SetActive(true);
            PlayDuoBaoWalkEffectSound(false);
            yield return Coro.Wait(0.4f);
            _currentRoundCount++;
            PlayDuoBaoWalkSound(false);
            if(_currentRoundCount == RoundCount)
            {
                // Moves the barrel from the character to the character's parent before the happy
                // turn and step.
                _barrelAnim.transform.SetParent(_characterAnim.transform.parent);
                _characterAnim.SetTrigger("Happy");
                _barrelAnim.SetTrigger("Happy");
                AddTimeOut(() =>
                {
                    PlayDuoBaoHappySound();
                }, 2f);
                // After 2 s the character turns toward a point 10 units behind it on z and steps
                // 0.2 left, and the camera starts at 3.5 s, so base handling comes at 4.5 s.
                _characterAnim.transform.DOLookAt(_characterAnim.transform.position + new Vector3(0f, 0f, -10f), 0.3f)
                    .SetLink(_characterAnim.gameObject).SetDelay(2.0f);
                _characterAnim.transform.DOMoveX(-0.2f, 0.2f).SetRelative().SetLink(_characterAnim.gameObject)
                    .SetDelay(2f);
                _targetCamera.transform.DOMove(_cameraEndPoint.position, 1f).SetLink(_targetCamera.gameObject)
                    .SetDelay(3.5f).OnComplete(() =>
                    {
                        OnAnswerRight1(item);
                    });
            }
            else
            {
                _characterAnim.SetTrigger("Idle");
                _barrelAnim.SetTrigger("Idle");
                base.OnAnswerRight(item);
            }
        }

        /// <summary>
        /// Forwards to the base right-answer handling after the camera move.
        /// </summary>
        private void OnAnswerRight1(HsGameItemBaseWidget item)
        {
            base.OnAnswerRight(item);
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _targetCamera = FindObjectInGame<Camera>("路径/Camera/Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("路径/CameraEndPoint");
            _wayPointsPath = FindObjectInGame<DOTweenPath>("路径");
            _targetEffect = FindObjectInGame("目标点标识");
            _targetDisapearEffect = FindObjectInGame("目标点标识消失 (2)");
            _characterAnim = FindObjectInGame<Animator>("路径/多宝");
            _barrelAnim = FindObjectInGame<Animator>("路径/多宝/水桶");
        }
    }
}
