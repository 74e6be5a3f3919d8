/*
 * Walks the 多宝 character along the waypoints of a DOTweenPath, one waypoint per right answer. The
 * character is made translucent at the start. Each answer starts a coroutine that flies the item
 * effect toward the round's waypoint and shows a target marker. It then moves the whole path
 * object there and swaps the marker for its vanish effect. Because the camera and character are
 * found under "路径", moving that object carries both along. On the final round the character turns,
 * the camera moves and rotates to its end point, and base answer handling runs when the camera
 * move completes.
 */
using System;
using System.Collections;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsJingKe0403Block : HsGameBaseBlock
    {
        public const string NAME = "HsJingKe0403Block";
        private Animator _characterAnim;
        private Camera _sceneCamera;
        private Transform _cameraEndPoint;
        private Transform _itemEffectTran;
        /// <summary>
        /// Its wps list gives one target per round, indexed by the round counter, so it needs at
        /// least RoundCount entries.
        /// </summary>
        private DOTweenPath _wayPointsPath;
        private Vector3 _pos;
        private GameObject _targetEffect;
        private GameObject _targetDisapearEffect;

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = FindObjectInGame<Camera>("路径/Camera/Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("路径/CameraEndPoint");
            _wayPointsPath = FindObjectInGame<DOTweenPath>("路径");
            _targetEffect = FindObjectInGame("目标点标识");
            _targetDisapearEffect = FindObjectInGame("目标点标识消失");
        }

        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = GetCommonItemEffectPath();
            _itemEffectNum = 1;
            _characterAnim = FindObjectInGame<Animator>("路径/多宝");
        }

        protected override async UniTask Load()
        {
            await base.Load().SuppressCancellationThrow();
            await LoadDuobaoCommonAnimator(_characterAnim).SuppressCancellationThrow();
            await LoadDuobaoClearMaterial(_characterAnim.transform).SuppressCancellationThrow();
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            _itemEffectTran = _itemEffectTrans[0];
            for (int i = 0; i < _characterAnim.transform.childCount; i++)
            {
                SkinnedMeshRenderer render = _characterAnim.transform.GetChild(i).GetComponent<SkinnedMeshRenderer>();
                if (render != null)
                {
                    for (int j = 0; j < render.materials.Length; j++)
                    {
                        // Sets alpha to 0.3 on each material of every direct child's skinned mesh,
                        // so the character is translucent from the start.
                        render.materials[j].SetColor("_Color", new Color(1,1,1,0.3f));
                    }
                }
            }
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
            // The walk is sequenced in a coroutine so each step can wait for the previous tween.
            AddCoroutine(ItemEffectFly(item));
        }
        
        private IEnumerator ItemEffectFly(HsGameItemBaseWidget item)
        {
            PlayItemEffectFlySound();
            // The flight target comes from OnSetPos with this round's waypoint and the scene
            // camera, not from the raw waypoint.
            _pos = OnSetPos(_wayPointsPath.wps[_currentRoundCount],_sceneCamera);
            _itemEffectTran.transform.position = item.transform.position;
            _itemEffectTran.gameObject.SetActive(true);
            _itemEffectTran.DOMove(_pos, 1).SetLink(_itemEffectTran.gameObject);
            yield return Coro.Wait(1);
            _targetEffect.transform.position = _wayPointsPath.wps[_currentRoundCount];
            _targetEffect.SetActive(true);
            _targetDisapearEffect.transform.position = _wayPointsPath.wps[_currentRoundCount];
            // The vanish effect is placed at the same waypoint but stays hidden until the walk
            // nearly ends.
            _targetDisapearEffect.SetActive(false);
            PlayDuoBaoWalkEffectSound(true);
            yield return Coro.Wait(0.5f);
            _characterAnim.SetTrigger("Walk");
            PlayDuoBaoWalkSound(true);
            _characterAnim.transform.DOLookAt(_wayPointsPath.wps[_currentRoundCount],0.2f).SetLink(_characterAnim.gameObject); 
            // The path root is moved rather than the character, so the character and camera under
            // it travel together over 1.5 seconds.
            _wayPointsPath.transform.DOMove(_wayPointsPath.wps[_currentRoundCount], 1.5f).SetLink(_wayPointsPath.gameObject);
            // 1.1 plus the later 0.4 seconds matches the 1.5 second move. The marker swaps just
            // before arrival, and the counter changes once the move ends.
            yield return Coro.Wait(1.1f);
            _targetEffect.SetActive(false);
            _targetDisapearEffect.SetActive(true);
            PlayDuoBaoWalkEffectSound(false);
            yield return Coro.Wait(0.4f);
            // Incremented only now, so every wps lookup above uses the same round index.
            _currentRoundCount++;
            PlayDuoBaoWalkSound(false);
            if (_currentRoundCount == RoundCount)
            {
                _characterAnim.SetTrigger("Happy");
                PlayDuoBaoHappySound();
                // Turns the character toward 10 units along negative z from where it stands.
                _characterAnim.transform.DOLookAt(_characterAnim.transform.position+new Vector3(0,0,-10),0.3f).SetLink(_characterAnim.gameObject);
                // Rotation and move both start after 0.5 seconds and take 1 second; the move's
                // completion hands control back.
                _sceneCamera.transform.DORotate(_cameraEndPoint.eulerAngles, 1).SetLink(_sceneCamera.gameObject).SetDelay(0.5f);
                _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1).SetLink(_sceneCamera.gameObject).SetDelay(0.5f).OnComplete(() =>
                {
                    base.OnAnswerRight(item);
                });
            }
            else
            {
                // Earlier rounds return to Idle and continue at once, without any camera change.
                _characterAnim.SetTrigger("Idle");
                base.OnAnswerRight(item);
            }
        }
    }
}
