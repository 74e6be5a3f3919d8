/*
 * Runs a round-based answer game in which each right answer flies an effect from the chosen item
 * toward the next waypoint of a DOTweenPath, then walks the character and its barrel there.
 * OnAnswerRight hides the item and starts the ItemEffectFly coroutine, which calls the base
 * OnAnswerRight only once its animations end. _currentRoundCount serves both as the waypoint index
 * and as the round counter, and it advances only after each walk. The last round plays a happy
 * ending and moves the camera before handing over.
 */
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using System.Collections;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsLiBai0203Block : HsGameBaseBlock
    {
        public new const string NAME = "HsLiBai0203Block";
        //场景相机。
        private Camera _targetCamera;
        //场景相机终点位置。
        private Transform _cameraEndPoint;
        //多宝移动路线。
        private DOTweenPath _wayPointsPath;
        //多宝行动目标点标识。
        private GameObject _targetEffect;
        //多宝行动目标点标识消失。
        private GameObject _targetDisapearEffect;
        //多宝动画。
        private Animator _characterAnim;
        //水桶动画。
        private Animator _barrelAnim;

        protected override void InitData()
        {
            base.InitData();

            // Only one item effect is requested, and InitGameData reads index 0 of
            // _itemEffectTrans, so at least one must exist.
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
            _targetDisapearEffect = FindObjectInGame("目标点标识消失 (2)");
            _characterAnim = FindObjectInGame<Animator>("路径/多宝");
            _barrelAnim = FindObjectInGame<Animator>("路径/多宝/水桶");
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            _itemEffectTran = _itemEffectTrans[0];
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            // The effect flown in ItemEffectFly is hidden when the right-answer sound plays.
            _itemEffectTran.gameObject.SetActive(false);
            PlayItemEffectRightSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            // The base OnAnswerRight is not called here; ItemEffectFly calls it after the walk, or
            // after the camera move on the last round.
            item.SpecialHide();
            AddCoroutine(ItemEffectFly(item));
        }

        private Transform _itemEffectTran;
        private Vector3 _pos;

        private IEnumerator ItemEffectFly(HsGameItemBaseWidget item)
        {
            //字结团簇从答案块飞到字块父物体对齐。
            PlayItemEffectFlySound();
            // The current round picks the waypoint, so the path needs at least RoundCount points;
            // round 0 targets wps[0]. OnSetPos turns that waypoint into the effect's fly target
            // using the scene camera.
            _pos = OnSetPos(_wayPointsPath.wps[_currentRoundCount], _targetCamera);
            _itemEffectTran.transform.position = item.transform.position;
            _itemEffectTran.gameObject.SetActive(true);
            _itemEffectTran.DOMove(_pos, 1f).SetLink(_itemEffectTran.gameObject);
            yield return Coro.Wait(1f);
            //目标点显示并设置位置
            _targetEffect.transform.position = _wayPointsPath.wps[_currentRoundCount];
            _targetEffect.SetActive(true);
            _targetDisapearEffect.transform.position = _wayPointsPath.wps[_currentRoundCount];
            // The disappear effect is placed on the same waypoint but stays hidden until the
            // character is near it.
            _targetDisapearEffect.SetActive(false);
            //多宝行走特效音效
            PlayDuoBaoWalkEffectSound(true);
            yield return Coro.Wait(0.5f);
            _characterAnim.SetTrigger("Walk");
            _barrelAnim.SetTrigger("Walk");
            PlayDuoBaoWalkSound(true);
            _characterAnim.transform.DOLookAt(_wayPointsPath.wps[_currentRoundCount], 0.2f).SetLink(_characterAnim.gameObject);
            // The path object itself is moved to the waypoint, while the character is only turned
            // to face it.
            _wayPointsPath.transform.DOMove(_wayPointsPath.wps[_currentRoundCount], 1.5f).SetLink(_wayPointsPath.gameObject);
            // 1.1 s plus the later 0.4 s wait gives the 1.5 s move time, so the marker swaps to
            // its disappear effect 0.4 s before arrival.
            yield return Coro.Wait(1.1f);
            _targetEffect.SetActive(false);
            _targetDisapearEffect.SetActive(true);
            PlayDuoBaoWalkEffectSound(false);
            yield return Coro.Wait(0.4f);
            // Incremented only after the move, so every waypoint read above used the same index.
            _currentRoundCount++;
            PlayDuoBaoWalkSound(false);

            if (_currentRoundCount == RoundCount)
            {
                //多宝欢呼，改变相机视角到终点位置并执行，转到场景界面
                _barrelAnim.transform.SetParent(_characterAnim.transform.parent);
                _characterAnim.SetTrigger("Happy");
                _barrelAnim.SetTrigger("Happy");
                AddTimeOut(() => PlayDuoBaoHappySound(), 2f);
                // After 2 s the character turns toward negative Z over 0.3 s and shifts 0.2 units
                // left, relative to its position.
                _characterAnim.transform.DOLookAt(_characterAnim.transform.position + new Vector3(0f, 0f, -10f), 0.3f).SetLink(_characterAnim.gameObject).SetDelay(2f);
                _characterAnim.transform.DOMoveX(-0.2f, 0.2f).SetRelative().SetLink(_characterAnim.gameObject).SetDelay(2f);
                RemoveCameraScreenAdapter(_targetCamera);
                // The getter returns a constant 12, so the near clip plane always tweens from 12
                // to 9 in 1 s, whatever its current value.
                DOTween.To(() => 12f, x => _targetCamera.nearClipPlane = x, 9f, 1f).SetLink(_targetCamera.gameObject);
                // The camera's parent starts moving after 1.5 s and takes 1 s, so the base
                // OnAnswerRight runs about 2.5 s after the final arrival.
                _targetCamera.transform.parent.DOMove(_cameraEndPoint.position, 1f).SetLink(_targetCamera.gameObject).SetDelay(1.5f).OnComplete(()
                    =>
                {
                    base.OnAnswerRight(item);
                });
            }
            else
            {
                // Rounds before the last hand over at once, after returning to idle.
                _characterAnim.SetTrigger("Idle");
                _barrelAnim.SetTrigger("Idle");
                base.OnAnswerRight(item);
            }
        }
    }
}
