/*
 * Each correct answer sends one item effect from the chosen item towards a point computed from the
 * current waypoint and _targetCamera, marks that waypoint, and then moves the whole path object
 * there while the character and book animators play their walk. _currentRoundCount picks the
 * waypoint in _wayPointsPath.wps and is raised only after each walk ends, so wps needs at least
 * RoundCount entries. After the last round the book is detached, both animators turn happy and the
 * camera tweens to _cameraEndPoint. Only then does the base answer handling run; earlier rounds go
 * back to idle and run it at once.
 */
using System.Collections;
using static Hotfix.Audio;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsSiMaGuang0404Block : HsGameBaseBlock
    {
        public const string NAME = "HsSiMaGuang0404Block";

        private Camera _targetCamera;
        private Transform _cameraEndPoint;
        private Transform _itemEffectTran;
        private DOTweenPath _wayPointsPath;
        private GameObject _targetEffect;
        private GameObject _targetDisapearEffect;

        private Animator _characterAnim;
        private Animator _bookAnim;

        private Vector3 _pos;

        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = GetCommonItemEffectPath();
            _itemEffectNum = 1;
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _targetCamera = FindObjectInGame<Camera>("路径/Camera/Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("路径/CameraEndPoint");
            _wayPointsPath = FindObjectInGame<DOTweenPath>("路径");
            _targetEffect = FindObjectInGame("目标点标识");
            _targetDisapearEffect = FindObjectInGame("目标点标识消失");
            _characterAnim = FindObjectInGame<Animator>("路径/多宝");
            _bookAnim = FindObjectInGame<Animator>("路径/多宝/书");
        }
        
        protected override void InitGameData()
        {
            base.InitGameData();
            // Caches the first item effect, the only one InitData asks for, so later code can use
            // it without indexing.
            _itemEffectTran = _itemEffectTrans[0];
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            // The effect is hidden here because after its flight it is still active and sitting at
            // the target point.
            _itemEffectTran.gameObject.SetActive(false);
            PlayItemEffectRightSound();
        }

        /// <summary>
        /// Does not call the base right away, so the base answer handling is held back until the
        /// coroutine's walk and camera steps finish.
        /// </summary>
        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            AddCoroutine(ItemEffectFly(item));
        }

        private IEnumerator ItemEffectFly(HsGameItemBaseWidget item)
        {
            PlayItemEffectFlySound();
            _pos = OnSetPos(_wayPointsPath.wps[_currentRoundCount], _targetCamera);
            _itemEffectTran.transform.position = item.transform.position;
            _itemEffectTran.gameObject.SetActive(true);
            // The 1.0 second tween matches the following wait, so the target marker appears just
            // as the effect arrives.
            _itemEffectTran.DOMove(_pos, 1.0f).SetLink(_itemEffectTran.gameObject);

            yield return Coro.Wait(1.0f);
            _targetEffect.transform.position = _wayPointsPath.wps[_currentRoundCount];
            _targetEffect.SetActive(true);
            _targetDisapearEffect.transform.position = _wayPointsPath.wps[_currentRoundCount];
            // The vanish effect is placed now but stays hidden until the marker is switched off
            // after the walk.
            _targetDisapearEffect.SetActive(false);

            PlayDuoBaoWalkEffectSound(true);

            yield return Coro.Wait(0.5f);

            _characterAnim.SetTrigger("Walk");
            _bookAnim.SetTrigger("Walk");
            PlayDuoBaoWalkSound(true);
            _characterAnim.transform.DOLookAt(_wayPointsPath.wps[_currentRoundCount], 0.2f).SetLink(_characterAnim.gameObject);
            // The walk lasts 1.5 seconds, and the waits after it add up to 1.1 + 0.4 = 1.5. The
            // round counter is therefore raised only when the path object reaches the waypoint.
            _wayPointsPath.transform.DOMove(_wayPointsPath.wps[_currentRoundCount], 1.5f).SetLink(_wayPointsPath.gameObject);
            yield return Coro.Wait(1.1f);

            _targetEffect.SetActive(false);
            _targetDisapearEffect.SetActive(true);
            PlayDuoBaoWalkEffectSound(false);

            yield return Coro.Wait(0.4f);

            // Every waypoint index above uses the value from before this increment, so all of them
            // refer to the same round.
            _currentRoundCount++;

            PlayDuoBaoWalkSound(false);

            if (_currentRoundCount == RoundCount)
            {
                // Reparenting to the character's parent lets the book slide 0.2 along X by itself
                // without turning with the character.
                _bookAnim.transform.SetParent(_characterAnim.transform.parent);
                _bookAnim.transform.DOMoveX(0.2f, 0.2f).SetRelative(true).SetDelay(0.2f).SetLink(_characterAnim.gameObject);
                _characterAnim.SetTrigger("Happy");
                _bookAnim.SetTrigger("Happy");
                // Turns the character towards a point 10 units along negative Z after a 1 second
                // delay. The happy sound starts with that turn.
                _characterAnim.transform.DOLookAt(_characterAnim.transform.position + new Vector3(0f, 0f, -10f), 0.3f)
                    .SetLink(_characterAnim.gameObject).SetDelay(1.0f).OnStart(() =>
                    {
                        PlayDuoBaoHappySound();
                    });
                _targetCamera.transform.DORotate(_cameraEndPoint.eulerAngles, 1f).SetDelay(1.5f).SetLink(_targetCamera.gameObject);
                // The camera rotation and move both start after 1.5 seconds and last 1 second, so
                // the base handling runs about 2.5 seconds after the happy triggers.
                _targetCamera.transform.DOMove(_cameraEndPoint.position, 1f).SetDelay(1.5f).SetLink(_targetCamera.gameObject).OnComplete(()  =>
                {
                    base.OnAnswerRight(item);
                });
            }
            else
            {
                _characterAnim.SetTrigger("Idle");
                _bookAnim.SetTrigger("Idle");
                base.OnAnswerRight(item);
            }
        }
    }
}
