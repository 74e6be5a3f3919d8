/*
 * Drives a chase round game in which a flying character carrying a rider pursues a fleeing figure
 * over an automatically scrolling sky background. On each correct answer, OnAnswerRight hides the
 * item, counts the round, restarts the boost effect and flies the trail effect back from the item.
 * It then ramps up the character's run speed and branches. Ordinary rounds go to GoChase, which
 * surges forward and falls back. The final round runs the GoCatch coroutine, which slides the
 * fleeing figure away, hides it and frames the winners with the camera. Both paths end by calling
 * the base OnAnswerRight.
 */
using App;
using App.Main;
using DG.Tweening;
using ILRuntime.Redstone;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsDaYu0203Block : HsGameBaseBlock
    {
        public const string NAME = "HsDaYu0203Block";
        private Camera _sceneCamera;
        private Transform _cameraEndPoint;
        private Animator _characteraAni;
        private Transform _snakeTran;
        /// <summary>
        /// Used both forward and backward in GoChase, so each ordinary round leaves the character
        /// where it started.
        /// </summary>
        private readonly float _chaseDistance = 2.0f;
        private readonly float _chaseTime = 1.5f;
        private readonly float _backTime = 2.0f;
        private GameObject _boomEffect;
        public Animator _duoBaoAni;
        private ZhuiZhu_SkyWidget _sceneWidget;
        private Vector3 _cameraOffset;
        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = GetCommonPursueItemEffectPath();
            _itemEffectNum = 1;
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            _sceneWidget = AddWidget<ZhuiZhu_SkyWidget>(_sceneObj.transform);
            _sceneWidget.InitBackgroundAutoMove();
            // Captures the camera end point's offset from the character, so GoCatch can rebuild
            // the end point after the character has moved; both objects must already be found.
            _cameraOffset = _cameraEndPoint.position - _characteraAni.transform.position;
        }

        protected override void InitItems(List<string> words)
        {
            // Places the parents of the first four items before the base setup runs, so at least
            // four items must exist.
            Items[0].transform.parent.localPosition = new Vector3(105, 650, 0);
            Items[1].transform.parent.localPosition = new Vector3(305, 580, 0);
            Items[2].transform.parent.localPosition = new Vector3(375, 375, 0);
            Items[3].transform.parent.localPosition = new Vector3(300, 180, 0);
            base.InitItems(words);
        }

        protected override void OnFirstInitItem()
        {
            // Parks the trail effect at the boost effect's position, converted by OnSetPos with
            // the scene camera; each answer's From tween flies it from the item back to this spot.
            _itemEffectTrans[0].position = OnSetPos(_boomEffect.transform.position, _sceneCamera);
            PlayLoopFlySound(true);
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            PlayItemEffectRightSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            item.SpecialHide();
            _currentRoundCount++;
            // Hiding and then showing the holders restarts the boost effect on every answer.
            App.Main.EffectManager.HideHolders(_boomEffect.name, _boomEffect);
            App.Main.EffectManager.ShowHolders(_boomEffect.name, _boomEffect);
            PlayPursueFlyTrailEffectSound();
            var effect = _itemEffectTrans[0].gameObject;
            effect.SetActive(false);
            effect.SetActive(true);
            effect.transform.DOMove(item.CurrentTrans.position, 1f).From().OnComplete(() =>
            {
                PlayPursueFlyFeedbackEffectSound();
                AddTimeOut(() =>
                {

                    //角色加速
                    DOTween.To(() => 0f, x =>
                    {
                        _characteraAni.SetFloat("RunSpeed", x);
                    }, 1f, 1.5f).SetEase(Ease.Linear).SetLink(_characteraAni.gameObject).SetUpdate(true);

                    // The count was already incremented above, so this compares the total
                    // including the current answer.
                    if (_currentRoundCount == RoundCount)
                    {
                        AddCoroutine(GoCatch(item));
                    }
                    else
                    {
                        GoChase(item);
                    }
                }, 0.5f);
            }).SetLink(effect);
        }

        public IEnumerator GoCatch(HsGameItemBaseWidget item)
        {
            _snakeTran.DOBlendableLocalMoveBy(-Vector3.right * 5f, 3f).SetDelay(0.4f).SetEase(Ease.Linear).SetLink(_snakeTran.gameObject);
            // The wait of 3.4 covers the 0.4 delay plus the 3 of the fleeing move, so the figure
            // is hidden only after it has slid away.
            yield return Coro.Wait(3.4f);
            _sceneWidget.backgroundAutoMoveCtrl.OnSpeed(() =>
            {
                _sceneWidget.backgroundAutoMoveCtrl.OnStop(() =>
                {
                }, 0.2f);
            }, 1.0f, 1.0f);
            _snakeTran.gameObject.SetActive(false);
            yield return Coro.Wait(1.0f);
            // Rebuilds the end point from the character's current position plus the offset
            // captured in InitGameData, so the camera keeps the same framing wherever the
            // character ended up.
            _cameraEndPoint.position = _characteraAni.transform.position + _cameraOffset;
            _sceneCamera.transform.DORotate(_cameraEndPoint.eulerAngles, 1.0f).SetLink(_sceneCamera.gameObject);
            _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1.0f).SetLink(_sceneCamera.gameObject);
            yield return Coro.Wait(1.0f);
            _characteraAni.SetTrigger("Idle");
            _duoBaoAni.SetTrigger("Happy");
            PlayDuoBaoHappySound();
            yield return Coro.Wait(1.5f);
            base.OnAnswerRight(item);
        }

        public void GoChase(HsGameItemBaseWidget item)
        {
            // The loop sound is paused for the speed-up sound and restarted by the timeout after
            // 2.228.
            PlayLoopFlySound(false);
            PlayFlySpeedUpSound();
            AddTimeOut(() =>
            {
                PlayLoopFlySound(true);
            }, 2.228f);
            //前进_x距离_x时间
            _characteraAni.transform.DOBlendableLocalMoveBy(Vector3.right * _chaseDistance, _chaseTime).SetDelay(0.4f).SetEase(Ease.Linear).SetLink(_characteraAni.gameObject);
            // Once the background speed change completes, run speed eases from 1 back to 0 and the
            // character moves back by the same distance over _backTime; only then does the base
            // handler run.
            _sceneWidget.backgroundAutoMoveCtrl.OnSpeed(() =>
            {
                DOTween.To(() => 1f, x =>
                {
                    _characteraAni.SetFloat("RunSpeed", x);
                }, 0f, _backTime).SetEase(Ease.Linear).SetLink(_characteraAni.gameObject).SetUpdate(true);
                //后撤
                _characteraAni.transform.DOBlendableLocalMoveBy(Vector3.right * -_chaseDistance, _backTime).SetEase(Ease.Linear).OnComplete(() =>
                {
                    base.OnAnswerRight(item);
                }).SetLink(_characteraAni.gameObject);
            }, 2f, 1f);
        }

        public override void OnRemove()
        {
            base.OnRemove();
            // Stops the looping fly sound started in OnFirstInitItem when the block is removed.
            PlayLoopFlySound(false);
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("CameraEnd");
            _snakeTran = FindObjectInGame<Transform>("祝融_NOani_0");
            _characteraAni = FindObjectInGame<Animator>("汉字@毕月乌_互动_带人飞行");
            _boomEffect = FindObjectInGame("汉字@毕月乌_互动_带人飞行/加速能量反馈特效");
            _duoBaoAni = FindObjectInGame<Animator>("汉字@毕月乌_互动_带人飞行/all_point/pelvis/Spine2/ribcage/end_18/head/多宝_NOani_0");
        }
    }
}
