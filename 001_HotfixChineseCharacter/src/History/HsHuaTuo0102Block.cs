/*
 * Runs a round-based stage in which each correct answer sends one item effect flying to the next
 * waypoint and then walks the character there. InitData and Load prepare the character animator,
 * InitGameData takes the single item effect, and OnAnswerRight hides the chosen item and starts
 * ItemEffectFly. In this file only ItemEffectFly advances _currentRoundCount. The character and
 * camera are found under the same "路径" root that ItemEffectFly moves, so moving that root carries
 * both. After the last round the camera glides to the end point before the base answer handling
 * runs.
 */
using App.Main;
using static Hotfix.Audio;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Hotfix.ChineseCharacter.Misc;
using ILRuntime.Redstone;
using System.Collections;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsHuaTuo0102Block : HsGameBaseBlock
    {
        // 内部控件
        private Animator _characterAnim;

        private Transform _itemEffectTran;

        // 名称
        public const string NAME = "HsHuaTuo0102Block";

        // 主摄像机
        private Camera _sceneCamera;
        // 摄像机终点坐标
        private Transform _cameraEndPoint;
        // 路径
        private DOTweenPath _wayPointsPath;
        // 目标特效
        private GameObject _targetEffect;
        // 目标销毁特效
        private GameObject _targetDisapearEffect;

        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = GetCommonItemEffectPath();
            // One effect slot is requested here; InitGameData later takes index 0 of the item
            // effect list.
            _itemEffectNum = 1;
            _characterAnim = FindObjectInGame<Animator>("路径/多宝");
        }

        protected override async UniTask Load()
        {
            await base.Load();
            // The shared animator setup runs only after base.Load completes, on the animator found
            // in InitData.
            await LoadDuobaoCommonAnimator(_characterAnim);
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            // The single effect is reused for every round, repositioned at the start of each
            // flight.
            _itemEffectTran = _itemEffectTrans[0];
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            // The flying effect is hidden when the right-answer sound plays, and stays hidden
            // until the next flight shows it again.
            _itemEffectTran.gameObject.SetActive(false);
            PlayItemEffectRightSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            // Base answer handling is deferred: ItemEffectFly calls base.OnAnswerRight once the
            // walk finishes, or on the last round once the camera move finishes.
            item.SpecialHide();
            AddCoroutine(ItemEffectFly(item));
        }
        /// <summary>
        /// Fly target for the current round, recomputed at the start of each ItemEffectFly.
        /// </summary>
        private Vector3 _pos;
        IEnumerator ItemEffectFly(HsGameItemBaseWidget item)
        {
            // 播放音效
            PlayItemEffectFlySound();
            // The waypoint is indexed by the round counter, so the path needs at least RoundCount
            // waypoints; OnSetPos converts it with the scene camera.
            _pos = OnSetPos(_wayPointsPath.wps[_currentRoundCount], _sceneCamera);
            _itemEffectTran.transform.position = item.transform.position;
            _itemEffectTran.gameObject.SetActive(true);
            // SetLink ties the tween to the GameObject so it is killed if that object is
            // destroyed; the 1s flight matches the wait below.
            _itemEffectTran.DOMove(_pos, 1f).SetLink(_itemEffectTran.gameObject);
            // 等气泡飞行到多宝脚下
            yield return Coro.Wait(1f);
            // 播放目标点效果
            _targetEffect.transform.position = _wayPointsPath.wps[_currentRoundCount];
            _targetEffect.SetActive(true);
            _targetDisapearEffect.transform.position = _wayPointsPath.wps[_currentRoundCount];
            // Kept inactive until the walk ends, so enabling it afterwards is a fresh activation
            // at this waypoint.
            _targetDisapearEffect.SetActive(false);
            // 播走路效果、播放走路音效
            PlayDuoBaoWalkEffectSound(true);
            yield return Coro.Wait(0.5f);
            _characterAnim.SetTrigger("Walk");
            PlayDuoBaoWalkSound(true);
            _characterAnim.transform.DOLookAt(_wayPointsPath.wps[_currentRoundCount], 0.2f).SetLink(_characterAnim.gameObject);
            // Moving the "路径" root moves the character and camera beneath it; the 1.1s and 0.4s
            // waits below add up to this 1.5s tween.
            _wayPointsPath.transform.DOMove(_wayPointsPath.wps[_currentRoundCount], 1.5f).SetLink(_wayPointsPath.gameObject);
            yield return Coro.Wait(1.1f);
            // 结束走路效果
            _targetEffect.SetActive(false);
            _targetDisapearEffect.SetActive(true);
            PlayDuoBaoWalkEffectSound(false);
            yield return Coro.Wait(0.4f);
            // Incremented only after the 1.5s walk, so every waypoint lookup in this step used the
            // same index. Example: with RoundCount 3, rounds use wps[0], wps[1] and wps[2], and
            // the third increment reaches 3 and takes the finishing branch.
            _currentRoundCount++;
            PlayDuoBaoWalkSound(false);
            // 判断是否完成
            if (_currentRoundCount == RoundCount)
            {
                // 播放开心动作
                _characterAnim.SetTrigger("Happy");
                PlayDuoBaoHappySound();
                // Turns the character toward a point 10 units along negative z from where it
                // stands.
                _characterAnim.transform.DOLookAt(_characterAnim.transform.position + new Vector3(0, 0, -10), 0.3f).SetLink(_characterAnim.gameObject);
                // Rotation and move share the 0.5s delay and 1s duration, so the camera reaches
                // the end pose about 1.5s later; only the move's completion calls the base
                // handler.
                _sceneCamera.transform.DORotate(_cameraEndPoint.eulerAngles, 1f).SetDelay(0.5f).SetLink(_sceneCamera.gameObject);
                _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1f).SetDelay(0.5f).SetLink(_sceneCamera.gameObject).OnComplete(() => {
                    base.OnAnswerRight(item);
                });
            }
            else
            {
                // Idle循环
                _characterAnim.SetTrigger("Idle");
                base.OnAnswerRight(item);
            }
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = FindObjectInGame<Camera>("路径/Camera/Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("路径/CameraEndPoint");
            _wayPointsPath = FindObjectInGame<DOTweenPath>("路径");
            _targetEffect = FindObjectInGame("目标点标识");
            _targetDisapearEffect = FindObjectInGame("目标点标识消失");
        }
    }
}
