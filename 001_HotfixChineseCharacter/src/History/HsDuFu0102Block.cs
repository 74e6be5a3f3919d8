/*
 * Runs a quiz round in which each right answer flies a shared item effect to the next waypoint,
 * marks that waypoint and walks the character there by moving the whole path object. InitData
 * finds the character animator, and Load gives it an override controller after base loading. The
 * round count indexes the waypoints and rises only at the end of ItemEffectFly, so each run of the
 * coroutine uses a single waypoint throughout. On the final round the character turns and the
 * camera moves to its end point before the base right-answer handling runs.
 */
using Cysharp.Threading.Tasks;
using DG.Tweening;
using System.Collections;
using UnityEngine;
using XPI;

namespace Hotfix.ChineseCharacter.History
{
    public class HsDuFu0102Block : HsGameBaseBlock
    {
        Animator _characterAnim;//换皮视频游戏的动画器
        Transform _itemEffectTran;
        DOTweenPath _wayPointsPath;//路径
        Vector3 _pos;//Item的位置
        public const string NAME = "HsDuFu0102Block";
        Camera _sceneCamera;//场景的摄像机
        Transform _cameraEndPoint;//摄像机移动的终点位置
        GameObject _targetEffect;
        GameObject _targetDisapearEffect;

        /// <summary>
        /// 初始化数据
        /// </summary>
        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = GetCommonItemEffectPath();
            _itemEffectNum = 1;

            // Load later assigns a controller to this animator, relying on it having been found
            // here.
            _characterAnim = FindObjectInGame<Animator>("路径/多宝");
        }

        protected override async UniTask Load()
        {
            // Base loading comes first, and the Destroyed check after the controller load stops
            // work if the block was torn down in the meantime.
            await base.Load().SuppressCancellationThrow();

            var controller = await AppCore.Res.LoadAsync<RuntimeAnimatorController>("historystory.seg/animator/多宝走路.controller", Token);
            if (Destroyed)
                return;
            if (controller != null)
            {
                var runtimeAnimatorController = controller.Result;
                // The loaded controller is wrapped in a new override controller that becomes the
                // character's controller. With a null result, the animator keeps its current
                // controller.
                var playController = new AnimatorOverrideController(runtimeAnimatorController);
                _characterAnim.runtimeAnimatorController = playController;
            }
        }

        /// <summary>
        /// 初始化关卡参数
        /// </summary>
        protected override void InitGameData()
        {
            base.InitGameData();
            // Only one item effect was requested in InitData, so index 0 is reused for every
            // flight.
            _itemEffectTran = _itemEffectTrans[0];
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            // The effect is hidden when the right sound plays, and ItemEffectFly shows it again at
            // the item's position.
            _itemEffectTran.gameObject.SetActive(false);
            PlayItemEffectRightSound();
        }

        /// <summary>
        /// 回答正确的逻辑
        /// </summary>
        /// <param name="item"></param>
        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            // The item hides at once, and the rest of the round runs in the coroutine.
            item.SpecialHide();//每个物体消失
            AddCoroutine(ItemEffectFly(item));

        }


        IEnumerator ItemEffectFly(HsGameItemBaseWidget item)
        {
            PlayItemEffectFlySound();
            // With _currentRoundCount at 0 this targets waypoint 0, so the path needs at least
            // RoundCount waypoints. The one-second wait below matches the one-second flight.
            _pos = OnSetPos(_wayPointsPath.wps[_currentRoundCount], _sceneCamera);
            _itemEffectTran.transform.position = item.transform.position;
            _itemEffectTran.gameObject.SetActive(true);
            _itemEffectTran.DOMove(_pos, 1f).SetLink(_itemEffectTran.gameObject);
            yield return ILRuntime.Redstone.Coro.Wait(1f);

            //目标点
            _targetEffect.transform.position = _wayPointsPath.wps[_currentRoundCount];
            _targetEffect.SetActive(true);
            _targetDisapearEffect.transform.position = _wayPointsPath.wps[_currentRoundCount];
            // The disappear marker is placed now but stays hidden until the walk is nearly over.
            _targetDisapearEffect.SetActive(false);
            PlayDuoBaoWalkEffectSound(true);
            //多宝走过去
            yield return ILRuntime.Redstone.Coro.Wait(0.5f);
            _characterAnim.SetTrigger("Walk");
            PlayDuoBaoWalkSound(true);//多宝走路的声音
            _characterAnim.transform.DOLookAt(_wayPointsPath.wps[_currentRoundCount], 0.2f).SetLink(_characterAnim.gameObject);
            // The camera and the character are looked up under this path object, so moving it
            // carries them along. The 1.4 wait plus the later 0.4 wait add up to the 1.8 tween.
            _wayPointsPath.transform.DOMove(_wayPointsPath.wps[_currentRoundCount], 1.8f).SetLink(_wayPointsPath.gameObject); yield return ILRuntime.Redstone.Coro.Wait(1.4f);
            _targetEffect.SetActive(false);
            _targetDisapearEffect.SetActive(true);
            PlayDuoBaoWalkEffectSound(false);

            yield return ILRuntime.Redstone.Coro.Wait(0.4f);

            _currentRoundCount++;
            PlayDuoBaoWalkSound(false);
            if (_currentRoundCount == RoundCount)
            {
                _characterAnim.SetTrigger("Happy");
                PlayDuoBaoHappySound();
                // Looking at a point 10 units toward negative Z turns the character to face that
                // direction.
                _characterAnim.transform.DOLookAt(_characterAnim.transform.position + new Vector3(0, 0, -10), 0.3f).SetLink(_characterAnim.gameObject);
                // Camera rotation and movement share the 0.5 delay and one-second length, and the
                // base handling waits for the move to finish.
                _sceneCamera.transform.DORotate(_cameraEndPoint.eulerAngles, 1f).SetDelay(0.5f).SetLink(_sceneCamera.gameObject);
                _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1f).SetDelay(0.5f).SetLink(_sceneCamera.gameObject).OnComplete(() =>
                {
                    base.OnAnswerRight(item);
                });
            }
            else
            {
                _characterAnim.SetTrigger("Idle");
                base.OnAnswerRight(item);
            }
        }

        /// <summary>
        /// 找到游戏物体
        /// </summary>
        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = FindObjectInGame<Camera>("路径/Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("路径/CameraEndPoint");
            _wayPointsPath = FindObjectInGame<DOTweenPath>("路径");

            _targetEffect = FindObjectInGame("目标点标识");
            _targetDisapearEffect = FindObjectInGame("目标点标识消失");
        }
    }
}
