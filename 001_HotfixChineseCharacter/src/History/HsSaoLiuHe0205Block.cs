/*
 * Runs a walk-to-target game. Each right answer flies an effect to the current waypoint and shows
 * a marker there. The character and cart then turn and travel to the waypoint with a walking
 * sound, and the marker is swapped for its disappear effect on arrival. After the final round, the
 * character celebrates and the camera rig moves to its end point before the base answer handling
 * runs. On other rounds, the base handling runs at once after the walk.
 */
using ILRuntime.Redstone;
using System.Collections;
using DG.Tweening;
using Hotfix.ChineseCharacter.History;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsSaoLiuHe0205Block : HsGameBaseBlock
    {
        public const string NAME = "HsSaoLiuHe0205Block";
        private Camera _targetCamera;
        private DOTweenPath _wayPointsPath;
        private Animator _characterAnim;
        private Animator _toolAnim;
        private Transform _cameraEndPoint;
        private Transform _itemEffectTran;
        private Vector3 _pos;
        private GameObject _targetEffect;
        private GameObject _targetDisapearEffect;

        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = GetCommonItemEffectPath();
            _itemEffectNum = 1;
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            _itemEffectTran = _itemEffectTrans[0];
        }

        /// <summary>
        /// The fly effect is hidden when the right sound plays, and the item-effect right sound is
        /// added to it.
        /// </summary>
        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            _itemEffectTran.gameObject.SetActive(false);
            PlayItemEffectRightSound();
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _targetCamera = FindObjectInGame<Camera>("路径/Camera/Camera");
            _wayPointsPath = FindObjectInGame<DOTweenPath>("路径");
            _cameraEndPoint = FindObjectInGame<Transform>("路径/CameraEndPoint (1)");
            _targetEffect = FindObjectInGame("目标点标识 (1)");
            _targetDisapearEffect = FindObjectInGame("目标点标识消失");
            _characterAnim = FindObjectInGame<Animator>("路径/人物推车/多宝");
            _toolAnim = FindObjectInGame<Animator>("路径/人物推车/车");
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            AddCoroutine(ItemEffectFly(item));
        }

        private IEnumerator ItemEffectFly(HsGameItemBaseWidget item)
        {
            PlayItemEffectFlySound();
            // 使用 OnSetPos 方法计算位置
            _pos = OnSetPos(_wayPointsPath.wps[_currentRoundCount], _targetCamera);
            _itemEffectTran.transform.position = item.transform.position;
            _itemEffectTran.gameObject.SetActive(true);
            //播放粒子特效
            _itemEffectTran.DOMove(_pos, 1f).SetLink(_itemEffectTran.gameObject);
            yield return Coro.Wait(1f);

            _targetEffect.transform.position = _wayPointsPath.wps[_currentRoundCount];
            _targetEffect.SetActive(true);
            // The disappear effect is placed at the waypoint now but kept off, and it is switched
            // on only when the walk nearly ends.
            _targetDisapearEffect.transform.position = _wayPointsPath.wps[_currentRoundCount];
            _targetDisapearEffect.SetActive(false);
            PlayDuoBaoWalkEffectSound(true);
            yield return Coro.Wait(0.5f);
            _characterAnim.SetTrigger("Walk");
            _toolAnim.SetTrigger("Walk");
            // This walking sound is started here and is stopped by name once the move and the
            // marker swap are done.
            Audio.Sound.PlayAsync("hscharactersaoliuhe.seg/audio/sound/slh0205001.ogg", Token, true);
            _characterAnim.transform.DOLookAt(_wayPointsPath.wps[_currentRoundCount], 0.2f, AxisConstraint.None).SetLink(_characterAnim.gameObject);
            _toolAnim.transform.DOLookAt(_wayPointsPath.wps[_currentRoundCount], 0.2f, AxisConstraint.None).SetLink(_toolAnim.gameObject);
            _wayPointsPath.transform.DOMove(_wayPointsPath.wps[_currentRoundCount], 1.5f).SetLink(_wayPointsPath.gameObject);
            // The move takes 1.5 s. The marker is swapped after 1.1 s, and the further 0.4 s wait
            // covers the rest of the move before the round ends.
            yield return Coro.Wait(1.1f);
            _targetEffect.gameObject.SetActive(false);
            _targetDisapearEffect.gameObject.SetActive(true);
            PlayDuoBaoWalkEffectSound(false);

            yield return Coro.Wait(0.4f);

            _currentRoundCount++;
            // The null-conditional skips the stop if no info is found for the sound.
            Audio.Sound.GetInfo("hscharactersaoliuhe.seg/audio/sound/slh0205001.ogg")?.Stop(true, true);
            // The counter has already been advanced, so this test is true only for the round that
            // just used the last waypoint. For example, with RoundCount 4, it is true after the
            // round using wps[3].
            if (_currentRoundCount == RoundCount)
            {
                _characterAnim.SetTrigger("Idle");
                _toolAnim.SetTrigger("Idle");
                yield return Coro.Wait(0.2f);
                _characterAnim.SetTrigger("Happy");
                PlayDuoBaoHappySound();
                // The look target is 10 units along world -Z from the character.
                _characterAnim.transform.DOLookAt(_characterAnim.transform.position + new Vector3(0, 0, -10), 0.3f, AxisConstraint.None).SetLink(_characterAnim.gameObject);

                // The camera's parent is moved, not the camera itself. Rotation and move both wait
                // 0.5 s and last 1 s, and the base handling runs when the move completes, about
                // 1.5 s later.
                _targetCamera.transform.parent.DORotate(_cameraEndPoint.eulerAngles, 1).SetDelay(0.5f).SetLink(_targetCamera.transform.parent.gameObject);
                _targetCamera.transform.parent.DOMove(_cameraEndPoint.position, 1f).SetDelay(0.5f).SetLink(_targetCamera.transform.parent.gameObject).OnComplete(() =>
                {
                    base.OnAnswerRight(item);
                });
            }
            else
            {
                _characterAnim.SetTrigger("Idle");
                _toolAnim.SetTrigger("Idle");
                base.OnAnswerRight(item);
            }
        }
    }
}
