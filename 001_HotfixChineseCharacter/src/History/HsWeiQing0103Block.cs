/*
 * Runs a chase level in which the _birdAnima object pursues the _enemyAnima object over an
 * auto-scrolling background. Each right answer hides the item, sends the speed-up effect from the
 * item back to its UI position, restarts the boost effect and ramps the bird's RunSpeed. After
 * that, GoChase makes a short lunge and return, or, on the last round, GoCatch plays the capture.
 * base.OnAnswerRight runs only at the end of each sequence.
 */
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using static XPI.Res;
namespace Hotfix.ChineseCharacter.History
{
    public class HsWeiQing0103Block : HsGameBaseBlock
    {
        private readonly float _catchDistance = 4.5f; //被追上时与犯人的最终距离
        private readonly float _chaseDistance = 3f;//追击的距离
        private readonly float _chaseTime = 1.5f;//追击的时间
        private readonly float _backTime = 2f;//返回的时间 
        private Transform _speedUpEffect;
        private ZhuiZhu_DesertWidget _sceneWidget;
        public const string NAME = nameof(HsWeiQing0103Block);
        private Camera _targetCamera;
        private Transform _cameraEndPoint;
        private Animator _birdAnima;
        private Animator _enemyAnima;
        private Animator _duoBaoAnima;
        private GameObject _boomEffect;
        private GameObject _enemyEffect;
        private GameObject _enemyRunEffect;

        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = GetCommonPursueItemEffectPath();
            _itemEffectNum = 1;
        }

        protected override void InitItems(List<string> words)
        {//布局有问题写死
            // Requires at least four items. Their parents are placed before base.InitItems runs.
            Items[0].transform.parent.localPosition = new Vector3(-260, 750, 0);
            Items[1].transform.parent.localPosition = new Vector3(-60, 680, 0);
            Items[2].transform.parent.localPosition = new Vector3(25, 475, 0);
            Items[3].transform.parent.localPosition = new Vector3(-65, 280, 0);
            base.InitItems(words);
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            _sceneWidget = AddWidget<ZhuiZhu_DesertWidget>(_sceneObj.transform);
            _sceneWidget.InitBackgroundAutoMove();
            PlayLoopFlySound(true, true);
            // Projects the boost effect through the scene camera to screen space and back out
            // through the UI camera, then zeroes z. This needs _targetCamera and _boomEffect to be
            // found already.
            Vector3 uiPos = AppCore.UI.UICamera.ScreenToWorldPoint(_targetCamera.WorldToScreenPoint(_boomEffect.transform.position));
            uiPos.z = 0;
            _speedUpEffect = _itemEffectTrans[0];
            _speedUpEffect.position = uiPos;
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _targetCamera = FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("CameraEnd");
            _birdAnima = FindObjectInGame<Animator>("汉字@毕月乌_互动_带人飞行");
            _enemyAnima = FindObjectInGame<Animator>("汉字@匈奴_互动_跑步");
            _enemyEffect = FindObjectInGame("汉字@匈奴_互动_跑步/喘气特效");
            _enemyRunEffect = FindObjectInGame("汉字@匈奴_互动_跑步/移动特效");
            _duoBaoAnima = FindObjectInGame<Animator>("汉字@毕月乌_互动_带人飞行/all_point/pelvis/Spine2/ribcage/end_18/head/多宝_NOani_0");
            _boomEffect = FindObjectInGame("汉字@毕月乌_互动_带人飞行/加速能量反馈特效");
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            PlayItemEffectRightSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            item.SpecialHide();
            PlayPursueFlyTrailEffectSound();
            // Counted before any animation. With RoundCount 4, answers one to three chase, and the
            // fourth raises the count to 4 and catches.
            _currentRoundCount++;
            // Hiding before showing restarts the boost effect even if the previous round's copy is
            // still playing. The SetActive pair below does the same for the speed-up effect.
            App.Main.EffectManager.HideHolders(_boomEffect.name, _boomEffect);
            App.Main.EffectManager.ShowHolders(_boomEffect.name, _boomEffect);
            _speedUpEffect.gameObject.SetActive(false);
            _speedUpEffect.gameObject.SetActive(true);
            // From() makes the item position the start, so the effect flies from the item to the
            // UI point set in InitGameData.
            _speedUpEffect.DOMove(item.CurrentTrans.position, 1).From().SetLink(_speedUpEffect.gameObject).OnComplete(() =>
           {
               PlayPursueFlyFeedbackEffectSound();
               AddTimeOut(() =>
               {
                   // Ramps RunSpeed from 0 to 1 over 0.5 s; GoChase eases it back to 0.
                   DOTween.To(() => { return 0f; }, x => { _birdAnima.SetFloat("RunSpeed", x); }, 1, 0.5f).SetEase(Ease.InOutQuad).SetLink(_birdAnima.gameObject);
                   PlayLoopFlySound(false, true);
                   PlayFlySpeedUpSound();
                   if (_currentRoundCount == RoundCount)
                   {
                       AddCoroutine(GoCatch(item));
                   }
                   else
                   {
                       GoChase(item);
                   }
               }, 0.5f);
           });
        }

        protected override void OnAnswerWrong(HsGameItemBaseWidget item)
        {
            base.OnAnswerWrong(item);
            _birdAnima.SetTrigger("答错");
        }

        /// <summary>
        /// From the start, the background speeds up and then stops. The enemy shifts 2.5 units
        /// right from 0.4 s to 1.9 s, and the camera turns and moves to the end point from 1 s to 2
        /// s. At 1.5 s the run effect goes off and the enemy's trigger and effect fire. At 2 s the
        /// bird moves, at 3.1 s the bird and _duoBaoAnima react, and at 4.6 s base handling runs.
        /// </summary>
        public IEnumerator GoCatch(HsGameItemBaseWidget item)
        {
            _sceneWidget.backgroundAutoMoveCtrl.OnSpeed(() =>
            {
                _sceneWidget.backgroundAutoMoveCtrl.OnStop(() => { }, 0.2f);
            }, 1, 1);
            _enemyAnima.transform.DOBlendableLocalMoveBy(Vector3.right * 2.5f, 1.5f).SetDelay(0.4f).SetEase(Ease.InOutQuad).SetLink(_enemyAnima.gameObject);
            _targetCamera.transform.DORotate(_cameraEndPoint.eulerAngles, 1).SetDelay(1).SetLink(_targetCamera.gameObject);
            _targetCamera.transform.DOMove(_cameraEndPoint.position, 1).SetDelay(1).SetLink(_targetCamera.gameObject);
            yield return Coro.Wait(1.5f);
            _enemyRunEffect.SetActive(false);
            _enemyAnima.SetTrigger("累趴");
            App.Main.EffectManager.ShowHolders(_enemyEffect.name, _enemyEffect);

            yield return Coro.Wait(0.5f);
            // The target is the current position plus forward times 5.5 (4.5 + 1), covered
            // linearly in 0.9 s (1.5 × 0.6).
            _birdAnima.transform.DOLocalMove(_birdAnima.transform.position + _birdAnima.transform.forward * (_catchDistance + 1), _chaseTime * 0.6f).SetEase(Ease.Linear).SetLink(_birdAnima.gameObject);
            yield return Coro.Wait(0.2f + _chaseTime * 0.6f);
            _duoBaoAnima.SetTrigger("Happy");
            _birdAnima.SetTrigger("Idle");
            PlayDuoBaoHappySound();
            yield return Coro.Wait(1.5f);
            base.OnAnswerRight(item);
        }

        public void GoChase(HsGameItemBaseWidget item)
        {
            // Restarts the loop fly sound that OnAnswerRight switched with false.
            AddTimeOut(() => { PlayLoopFlySound(true, true); }, 2.228f);
            // Lunges _chaseDistance (3) forward over _chaseTime (1.5 s) after a 0.4 s delay.
            _birdAnima.transform.DOLocalMove(_birdAnima.transform.position + _birdAnima.transform.forward * _chaseDistance, _chaseTime).SetDelay(0.4f).SetEase(Ease.InOutQuad).SetLink(_birdAnima.gameObject);
            _sceneWidget.backgroundAutoMoveCtrl.OnSpeed(() =>
            {
                // Inside OnSpeed's callback, the bird eases RunSpeed from 1 to 0 and moves 3 units
                // back over _backTime (2 s). Base handling runs only when that return finishes.
                DOTween.To(() => { return 1f; }, x => { _birdAnima.SetFloat("RunSpeed", x); }, 0f, _backTime).SetEase(Ease.InOutQuad).SetLink(_birdAnima.gameObject);
                _birdAnima.transform.DOLocalMove(_birdAnima.transform.position + _birdAnima.transform.forward * -_chaseDistance, _backTime).SetEase(Ease.InOutQuad).SetLink(_birdAnima.gameObject).OnComplete(() => { base.OnAnswerRight(item); });
            }, 2, 1);
        }
    }
}
