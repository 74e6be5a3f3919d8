/*
 * On a right answer the item hides, one shared effect flies to the screen projection of the
 * current waypoint, a marker appears there, and the path root carrying the character and camera
 * glides onto it. The round counter advances only after that walk, so each round uses the waypoint
 * with the same index, starting at 0. On the last round the character turns and the camera rig
 * moves to its end point before the base handler runs; otherwise the character returns to idle and
 * the base handler runs at once. Load and FindGameObject must fill the animator, camera and path
 * before any answer arrives.
 */
using System.Collections;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using static XPI.Aud;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.History
{
    /// <summary>
    /// 左下关卡-郑和关
    /// </summary>
    public class HsZhengHe0202Block : HsGameBaseBlock
    {
        public const string NAME = "HsZhengHe0202Block";
        
        private Camera _sceneCamera;
        private Transform _cameraEndPoint;
        public Animator _characterAnim;
        private DOTweenPath _wayPointsPath;

        private GameObject _targetEffect;
        private GameObject _targetDisapearEffect;
        
        private ZhuiZhu_SpaceWidget _sceneWidget;

        protected override void InitData()
        {
            base.InitData();
            //设置物体特效
            _itemEffectPath = GetCommonItemEffectPath();
            // Only one effect instance is requested, and ItemEffectFly always uses index 0.
            _itemEffectNum = 1;
        }

        protected override async UniTask Load()
        {
            await base.Load();
            var runtimeRes =
                await AppCore.Res.LoadAsync<RuntimeAnimatorController>(
                    "historystory.seg/animator/郑和走路.controller", Token);
            // Skips setup if loading failed or the block was destroyed while awaiting; the
            // character then keeps its existing controller.
            if (runtimeRes.IsLoaded && !Destroyed)
            {
                // Wraps the loaded controller in an override so the character gets its own
                // controller instance.
                var overrideController = new AnimatorOverrideController(runtimeRes.Result);
                _characterAnim = FindObjectInGame<Animator>("路径/郑和_NOani_0");
                _characterAnim.runtimeAnimatorController = overrideController;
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
            AddCoroutine(ItemEffectFly(item));
        }

        private IEnumerator ItemEffectFly(HsGameItemBaseWidget item)
        {
            PlayItemEffectFlySound();
            // The waypoint is a world point, mapped through the scene camera so the effect can fly
            // to where that waypoint sits on screen; z is flattened afterwards.
            var endPos = OnSetPos(_wayPointsPath.wps[_currentRoundCount], _sceneCamera);
            endPos.z = 0;
            var tran = _itemEffectTrans[0];
            tran.transform.position = item.transform.position;
            // Deactivating and then reactivating makes Unity run the enable path again, so the
            // effect replays even if it was still active.
            tran.gameObject.SetActive(false);
            tran.gameObject.SetActive(true);
            tran.DOMove(endPos,1f);
            yield return Coro.Wait(1f);
            _targetEffect.transform.position = _wayPointsPath.wps[_currentRoundCount];
            _targetEffect.SetActive(true);
            _targetDisapearEffect.transform.position = _wayPointsPath.wps[_currentRoundCount];
            // The vanish marker is placed now but stays hidden until the walk ends.
            _targetDisapearEffect.SetActive(false);
            PlayDuoBaoWalkEffectSound(true);
            yield return Coro.Wait(0.5f);
            _characterAnim.SetTrigger("Walk");
            Audio.Sound.PlayAsync("historystory.seg/audio/sound/hdty09001.ogg",Token,true);
            _characterAnim.transform.DOLookAt(_wayPointsPath.wps[_currentRoundCount], 0.2f).SetLink(_characterAnim.gameObject);;
            // Moving the path root moves the character and the camera too, since both are looked
            // up beneath it.
            _wayPointsPath.transform.DOMove(_wayPointsPath.wps[_currentRoundCount], 1.5f).SetLink(_wayPointsPath.gameObject);
            // 1.1 s plus the 0.4 s wait below equals the 1.5 s move.
            yield return Coro.Wait(1.1f);
            _targetEffect.SetActive(false);
            _targetDisapearEffect.SetActive(true);
            PlayDuoBaoWalkEffectSound(false);
            yield return Coro.Wait(0.4f);
            // Advanced only after the walk; the waypoint index above used the count from before
            // the increment.
            _currentRoundCount++;
            var character = Audio.Sound.GetInfo("historystory.seg/audio/sound/hdty09001.ogg");
            character?.Stop(false, true);
            if (_currentRoundCount == RoundCount)
            {
                _characterAnim.SetTrigger("Happy");
                PlayDuoBaoHappySound();
                // Faces a point 10 units along negative z from the character.
                _characterAnim.transform.DOLookAt(_characterAnim.transform.position + new Vector3(0,0,-10), 0.3f).SetLink(_characterAnim.gameObject);;
                _sceneCamera.transform.parent.DORotate(_cameraEndPoint.eulerAngles,1).SetDelay(0.5f).SetLink(_sceneCamera.gameObject);
                // The base handler is deferred to OnComplete, so the round ends only after the
                // camera finishes its 0.5 s delay plus 1 s move; SetLink kills the tween if the
                // camera object is destroyed, and then OnComplete never runs.
                _sceneCamera.transform.parent.DOMove(_cameraEndPoint.position,1f).SetDelay(0.5f).OnComplete(() =>
                    {
                        base.OnAnswerRight(item);
                    }).SetLink(_sceneCamera.gameObject);
            }
            else
            {
                // Non-final rounds skip the camera move and finish immediately.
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
