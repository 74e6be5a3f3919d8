/*
 * Runs a round-based answer mini-game in which each correct answer launches a shared item effect
 * toward the current waypoint of a DOTweenPath, then carries the path root, and with it the scene
 * camera and the flying character found beneath it, to that waypoint. The round counter indexes
 * the waypoint list before it is incremented, so the path must hold at least RoundCount points.
 * FindGameObject supplies the scene references, InitData requests one effect instance and
 * InitGameData takes it. OnAnswerRight chains tweens and timeouts and hands control back to the
 * base handler only when the move ends, after an extra camera move on the last round.
 */
namespace Hotfix.ChineseCharacter.History
{
    using App.Main;
    using Cysharp.Threading.Tasks;
    using DG.Tweening;
    using XPI;
    using UnityEngine;
    using static Hotfix.Audio;

    public class HsHouYi0104Block : HsGameBaseBlock
    {
        private Animator _biYueWuAnim;
        private Animator _characterAnim;
        private Transform _itemEffect;

        private DOTweenPath _wayPointsPath;

        public const string NAME = "HsHouYi0104Block";

        private Camera _sceneCamera;

        private Transform _cameraEndPoint;

        private GameObject _targetEffect;

        private GameObject _targetDisapearEffect;

        protected override void InitData()
        {
            base.InitData();
            // One shared effect instance is requested; InitGameData takes index 0, so the count
            // must stay at least 1.
            _itemEffectPath = GetCommonItemEffectPath();
            _itemEffectNum = 1;
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            _itemEffect = _itemEffectTrans[0];
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            PlayItemEffectRightSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            // The effect flies to a point derived from the current waypoint through the scene
            // camera, while the markers and the path move below use the raw waypoint.
            Vector3 target = OnSetPos(_wayPointsPath.wps[_currentRoundCount], _sceneCamera);
            PlayItemEffectFlySound();
            _itemEffect.position = item.transform.position;
            // Switching the effect off and then on restarts it even when it is still active from
            // an earlier round.
            _itemEffect.gameObject.SetActive(false);
            _itemEffect.gameObject.SetActive(true);
            _itemEffect.DOMove(target, 1f, false).SetLink(_itemEffect.gameObject).OnComplete(delegate ()
            {
                _targetEffect.transform.position = _wayPointsPath.wps[_currentRoundCount];
                _targetEffect.SetActive(true);
                _targetDisapearEffect.transform.position = _wayPointsPath.wps[_currentRoundCount];
                _targetDisapearEffect.SetActive(false);
                PlayDuoBaoWalkEffectSound(true);
                // After 0.5 s the character's RunSpeed parameter ramps from 0 to 1 while it turns
                // toward the waypoint, rotating only about the Y axis so it stays upright.
                AddTimeOut(delegate
                {
                    Sound.PlayAsync("historystory.seg/audio/sound/hdty06003.ogg", Token, true);
                    DOTween.To(() => 0f, delegate (float x)
                    {
                        _biYueWuAnim.SetFloat("RunSpeed", x);
                    }, 1f, 0.5f).SetEase(Ease.InOutQuad).SetLink(_biYueWuAnim.gameObject);
                    _biYueWuAnim.transform.DOLookAt(_wayPointsPath.wps[_currentRoundCount], 0.2f, AxisConstraint.Y, null).SetLink(_biYueWuAnim.gameObject);
                    // At 1.4 s, which is 0.4 s before the 1.8 s move ends, the target marker is
                    // swapped for its disappear effect.
                    AddTimeOut(delegate
                    {
                        _targetEffect.SetActive(false);
                        _targetDisapearEffect.SetActive(true);
                        PlayDuoBaoWalkEffectSound(false);
                    }, 1.4f);
                    // Moving the path root moves every child found under it, including the camera
                    // and the character, so the whole view follows the flight.
                    _wayPointsPath.transform.DOMove(_wayPointsPath.wps[_currentRoundCount], 1.8f, false).SetEase(Ease.InOutQuad).SetLink(_wayPointsPath.gameObject).OnComplete(delegate ()
                    {
                        // The counter is advanced only here, after the move, so all earlier
                        // callbacks still read this round's waypoint.
                        _currentRoundCount++;
                        DOTween.To(() => 1f, delegate (float x)
                        {
                            _biYueWuAnim.SetFloat("RunSpeed", x);
                        }, 0f, 0.5f).SetEase(Ease.InOutQuad).SetLink(_biYueWuAnim.gameObject)
                        .OnComplete(delegate
                        {
                            // The flight sound is stopped only once RunSpeed has eased back to 0.
                            Sound.GetInfo("historystory.seg/audio/sound/hdty06003.ogg")?.Stop(true, true);
                        });
                        // On the last round the camera's parent moves to the end point after a 0.5
                        // s delay, and the base handler runs only when that move finishes.
                        if (_currentRoundCount == base.RoundCount)
                        {
                            _characterAnim.SetTrigger("Happy");
                            PlayDuoBaoHappySound();
                            _sceneCamera.transform.parent.DOMove(_cameraEndPoint.position, 1f, false).SetLink(_sceneCamera.transform.parent.gameObject).SetDelay(0.5f).OnComplete(delegate
                            {
                                base.OnAnswerRight(item);
                            });
                            return;
                        }
                        base.OnAnswerRight(item);
                    });
                }, 0.5f);
            });
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = this.FindObjectInGame<Camera>("路径/Camera/Camera");
            _cameraEndPoint = this.FindObjectInGame<Transform>("路径/CameraEndPoint (1)");
            _targetEffect = FindObjectInGame("目标点标识 (1)");
            _targetDisapearEffect = FindObjectInGame("目标点标识消失 (3)");
            _wayPointsPath = this.FindObjectInGame<DOTweenPath>("路径");
            _biYueWuAnim = this.FindObjectInGame<Animator>("路径/汉字@毕月乌_互动_带人飞行");
            _characterAnim = this.FindObjectInGame<Animator>("路径/汉字@毕月乌_互动_带人飞行/all_point/pelvis/Spine2/ribcage/end_18/head/多宝_NOani_0");
        }
    }
}
