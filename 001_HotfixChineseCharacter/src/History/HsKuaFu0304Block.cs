/*
 * Makes a character jump across the scene twice for each correct answer, then pans the camera
 * after the last round. FindGameObject looks up the scene objects, InitGameData collects the jump
 * targets from the children of _moveAreaAll, and the DuoBaoJump coroutine moves the character's
 * parent through them. _moveIndex only grows, so _moveLists needs two children per round.
 */
using App.Main;
using System.Collections.Generic;
using DG.Tweening;
using Cysharp.Threading.Tasks;
using UnityEngine;
using ILRuntime.Redstone;
using System.Collections;

namespace Hotfix.ChineseCharacter.History
{
    public class HsKuaFu0304Block : HsGameBaseBlock
    {


        public const string NAME = "HsKuaFu0304Block";

        private List<Transform> _moveLists = new List<Transform>();
      

        private Transform _cameraEnd;
        private Transform _moveAreaAll;
        private Camera _sceneCamera;
        private Animator _characterAnima;
        /// <summary>
        /// Next jump target; round 0 uses targets 0 and 1, round 1 uses 2 and 3.
        /// </summary>
        private int _moveIndex;
        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            // Reads _moveAreaAll, which FindGameObject assigns.
            foreach (Transform item in _moveAreaAll)
            {
                _moveLists.Add(item);
            }
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _cameraEnd = FindObjectInGame<Transform>("CameraEnd");
            _moveAreaAll = FindObjectInGame<Transform>("石头");
            _sceneCamera= FindObjectInGame<Camera>("Camera");
            _characterAnima = FindObjectInGame<Animator>("多宝/多宝");
        }
        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            // The round is only finished inside the coroutine, after the jumps end.
            AddCoroutine(DuoBaoJump(item));
        }
        private IEnumerator DuoBaoJump(HsGameItemBaseWidget item)
        {
            for (int i = 0; i < 2; i++)
            {
                Audio.Sound.PlayAsync("hscharacterkuafu.seg/audio/sound/kfhd0303002.ogg", Token);
                // Turns the parent over 0.3s and starts the Jump animation, then waits 0.2s before
                // the 0.3s move. Each jump lasts 1.0s in all.
                _characterAnima.transform.parent.DOLookAt(_moveLists[_moveIndex].position, 0.3f).SetLink(_characterAnima.transform.parent.gameObject);
                _characterAnima.SetTrigger("Jump");
                yield return Coro.Wait(0.2f);
                _characterAnima.transform.parent.DOMove(_moveLists[_moveIndex].position, 0.3f).SetLink(_characterAnima.transform.parent.gameObject);
                yield return Coro.Wait(0.8f);
                _moveIndex++;
            }
            _currentRoundCount++;
            // The final round waits 0.62s, plays the happy reaction, turns to a fixed yaw and
            // moves the camera to _cameraEnd over 2s. Only after that does the base finish the
            // round.
            if (_currentRoundCount == RoundCount)
            {
                AddTimeOut(()=> {
                    PlayDuoBaoHappySound();
                    _characterAnima.SetTrigger("Happy");
                    _characterAnima.transform.parent.DOLocalRotate(new Vector3(0,-164.06f,0), 0.3f).SetLink(_characterAnima.transform.parent.gameObject);
                    _sceneCamera.transform.DOMove(_cameraEnd.position, 2f).SetLink(_sceneCamera.gameObject).OnComplete(() => {
                        base.OnAnswerRight(item);
                    });
                },0.62f);
            }
            else
            {

                base.OnAnswerRight(item);
            }
        }

    }
}
