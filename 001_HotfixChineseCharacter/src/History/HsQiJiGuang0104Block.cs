/*
 * Runs a story scene in rounds. Each right answer flies an item effect from the chosen item toward
 * the next waypoint of the "路径" path. Then the character turns and the whole path object slides to
 * that waypoint. _currentRoundCount indexes the waypoint list and rises only inside ItemEffectFly,
 * so the list needs at least RoundCount entries. The base answer handling waits until the walk
 * ends, and on the last round until the camera move ends as well.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Hotfix.ChineseCharacter.History
{
    public class HsQiJiGuang0104Block : HsGameBaseBlock
    {
        #region 环境
        private Animator _characterAnim;//剧情动画
        public const string NAME = "HsQiJiGuang0104Block";
        private Transform _itemEffectTran;
        private Vector3 _pos;
        private Camera _sceneCamera;
        private Transform _cameraEndPoint;
        private DOTweenPath _wayPointsPath;
        private GameObject _targetEffect;
        private GameObject _targetDisapearEffect;
        #endregion

        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = GetCommonItemEffectPath();
            // Only one shared item effect is created; InitGameData keeps its transform in
            // _itemEffectTran.
            _itemEffectNum = 1;
            //初始化变量
            _characterAnim = FindObjectInGame<Animator>("路径/多宝");
        }

        protected override async UniTask Load()
        {
            await base.Load().SuppressCancellationThrow();
            await LoadDuobaoCommonAnimator(_characterAnim).SuppressCancellationThrow();
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            _itemEffectTran = _itemEffectTrans[0];
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            // Hides the single item effect that ItemEffectFly shows and moves.
            _itemEffectTran.gameObject.SetActive(false);
            PlayItemEffectRightSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            // The base is not called here; ItemEffectFly calls base.OnAnswerRight once its
            // animation sequence ends.
            AddCoroutine(ItemEffectFly(item));
        }
        
        
        IEnumerator ItemEffectFly(HsGameItemBaseWidget item)
        {
            PlayItemEffectFlySound();
            // The target is the current round's waypoint mapped through OnSetPos with the scene
            // camera; the effect starts at the chosen item and reaches it in 1 second, matching
            // the first wait below.
            _pos = OnSetPos(_wayPointsPath.wps[_currentRoundCount],_sceneCamera);
            _itemEffectTran.transform.position = item.transform.position;
            _itemEffectTran.gameObject.SetActive(true);
            _itemEffectTran.DOMove(_pos,1f).SetLink(_itemEffectTran.gameObject);
            
            yield return Coro.Wait(1f);
            _targetEffect.transform.position = _wayPointsPath.wps[_currentRoundCount];
            _targetEffect.SetActive(true);
            
            _targetDisapearEffect.transform.position = _wayPointsPath.wps[_currentRoundCount];
            _targetDisapearEffect.SetActive(false);
            
            PlayDuoBaoWalkEffectSound(true);
            yield return Coro.Wait(0.5f);
            _characterAnim.SetTrigger("Walk");
            PlayDuoBaoWalkSound(true);
            _characterAnim.transform.DOLookAt(_wayPointsPath.wps[_currentRoundCount], 0.2f).SetLink(_characterAnim.gameObject);
            // Moving the "路径" object also moves the character and camera found under it, so the
            // character travels to the waypoint; this 1.5-second tween ends as the 1.1 + 0.4
            // second waits below finish.
            _wayPointsPath.transform.DOMove(_wayPointsPath.wps[_currentRoundCount], 1.5f).SetLink(_wayPointsPath.gameObject);
            
            
            yield return Coro.Wait(1.1f);
            _targetEffect.SetActive(false);
            _targetDisapearEffect.SetActive(true);
            PlayDuoBaoWalkEffectSound(false);
            
            yield return Coro.Wait(0.4f);
            // The counter rises 3 seconds after the fly began (1 + 0.5 + 1.1 + 0.4), so the next
            // round targets the next waypoint.
            _currentRoundCount++;
            PlayDuoBaoWalkSound(false);
            // Equality with RoundCount marks the final round; with 3 rounds, the third answer
            // takes the counter from 2 to 3 and this branch runs.
            if (_currentRoundCount == RoundCount)
            {
                _characterAnim.SetTrigger("Happy");
                PlayDuoBaoHappySound();
                _characterAnim.transform.DOLookAt(_characterAnim.transform.position + new Vector3(0f, 0f, -10f), 0.3f).SetLink(_characterAnim.gameObject);
                _sceneCamera.transform.parent.DORotate(_cameraEndPoint.eulerAngles, 1f).SetDelay(0.5f).SetLink(_sceneCamera.gameObject);
                // The camera's parent turns and moves to the end point after a 0.5-second delay,
                // and base.OnAnswerRight waits for this move to complete.
                _sceneCamera.transform.parent.DOMove(_cameraEndPoint.position, 1).SetDelay(0.5f).SetLink(_sceneCamera.gameObject).OnComplete(() =>
                {
                    base.OnAnswerRight(item);
                });
            }
            else
            {
                _characterAnim.SetTrigger("Idle");
                //步骤完成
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
