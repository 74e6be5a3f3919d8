/*
 * A chase round: each right answer sends a speed-up effect from the answered item to the bird,
 * spurs the bird's "RunSpeed", and then runs either a short chase or, on the last round, a catch
 * sequence. OnAnswerRight increments _currentRoundCount, which it shares with the base class, and
 * compares it with RoundCount to pick GoChase or GoCatch. Both paths end by calling
 * base.OnAnswerRight, so the base handling of a right answer runs only after the animation
 * finishes. The setup overrides pick one pursue effect, look up scene objects by path, place the
 * four item holders, start the scrolling background and put the effect over the bird's boost
 * effect.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ILRuntime.Redstone;
using App.Main;
using DG.Tweening;
using UnityEngine;
using Random = UnityEngine.Random;
using Object = UnityEngine.Object;

namespace Hotfix.ChineseCharacter.History
{
    public class HsXiuChangCheng0103Block : HsGameBaseBlock
    {
        private Transform _speedUpEffect;
        private ZhuiZhu_DesertWidget _sceneWidget;
        public new const string NAME = "HsXiuChangCheng0103Block";

        #region 组件参数

        //场景相机
        private Camera _targetCamera;

        //相机终点
        private Transform _cameraEndPoint;

        //拉丁文鸟动画控制器
        private Animator _birdAnima;

        //匈奴兵动画控制器
        private Animator _enemyAnima;

        //多宝动画控制器
        private Animator _duoBaoAnima;

        //加速特效
        private GameObject _boomEffect;

        //喘气特效
        private GameObject _enemyEffect;

        //跑步特效
        private GameObject _enemyRunEffect;

        #endregion

        #region 组件数据

        //追赶距离
        private readonly float _catchDistance = 4.5f;

        //追赶距离
        private readonly float _chaseDistance = 3f;

        //追赶时间
        private readonly float _chaseTime = 1.5f;

        //逃跑时间
        private readonly float _backTime = 2f;

        //结束特效延迟时间
        private readonly float _endEffectDelayTime = 0.55f;

        #endregion

        #region 初始化

        protected override void InitData()
        {
            base.InitData();
            // Only one pooled effect is requested, and InitGameData reads it as
            // _itemEffectTrans[0].
            _itemEffectPath = GetCommonPursueItemEffectPath();
            _itemEffectNum = 1;
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _targetCamera = FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("CameraEnd");
            _birdAnima = FindObjectInGame<Animator>("汉字@毕月乌_互动_带人飞行");
            _enemyAnima = FindObjectInGame<Animator>("汉字@匈奴将军_NOani_0");
            _enemyEffect = FindObjectInGame("汉字@匈奴将军_NOani_0/喘气特效");
            _enemyRunEffect = FindObjectInGame("汉字@匈奴将军_NOani_0/移动特效");
            _duoBaoAnima =
                FindObjectInGame<Animator>("汉字@毕月乌_互动_带人飞行/all_point/pelvis/Spine2/ribcage/end_18/head/多宝_NOani_0");
            _boomEffect = FindObjectInGame("汉字@毕月乌_互动_带人飞行/加速能量反馈特效");
        }

        protected override void InitItems(List<string> words)
        {
            //如果需要给四个item设定位置
            Items[0].transform.parent.localPosition = new Vector3(-260, 750, 0);
            Items[1].transform.parent.localPosition = new Vector3(-60, 680, 0);
            Items[2].transform.parent.localPosition = new Vector3(25, 475, 0);
            Items[3].transform.parent.localPosition = new Vector3(-65, 280, 0);
            base.InitItems(words);
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            //背景移动插件
            _sceneWidget = AddWidget<ZhuiZhu_DesertWidget>(_sceneObj.transform);
            _sceneWidget.InitBackgroundAutoMove();
            PlayLoopFlySound(true, true);
            //预制件的偏移 注意坐标转换！
            var finalPos = AppCore.UI.UICamera.ScreenToWorldPoint(_targetCamera.WorldToScreenPoint(_boomEffect.transform.position));
            //保证特效在ui层级的前面
            finalPos.z = 0;
            // This start point is where the effect returns to on every right answer, because the
            // move in OnAnswerRight uses From().
            _speedUpEffect = _itemEffectTrans[0];
            _speedUpEffect.position = finalPos;
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            PlayItemEffectRightSound();
        }

        #endregion

        #region 交互逻辑

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            item.SpecialHide();
            PlayPursueFlyTrailEffectSound();
            _currentRoundCount++;
            //先隐藏再显示以达到重新播放特效的目的
            EffectManager.HideHolders(_boomEffect.name, _boomEffect);
            EffectManager.ShowHolders(_boomEffect.name, _boomEffect);

            // Toggling the object off and on restarts the speed-up effect, the same way as the
            // holders above.
            _speedUpEffect.gameObject.SetActive(false);
            _speedUpEffect.gameObject.SetActive(true);
            // With From() the effect starts at the item and flies back to its stored position over
            // the bird in 1 s; SetLink ends the tween if the object is destroyed.
            _speedUpEffect.DOMove(item.CurrentTrans.position, 1).From().OnComplete(() =>
            {
                PlayPursueFlyFeedbackEffectSound();
                // The speed-up starts 0.5 s after the effect arrives, with "RunSpeed" ramping from
                // 0 to 1 over 0.5 s.
                AddTimeOut(() =>
                {
                    DOTween.To(() => 0f, x => _birdAnima.SetFloat("RunSpeed", x), 1, 0.5f).SetEase(Ease.InOutQuad)
                        .SetLink(_birdAnima.gameObject);
                    PlayLoopFlySound(false, true);
                    PlayFlySpeedUpSound();
                    //如果是最后一轮，则进入抓捕环节
                    if (_currentRoundCount == RoundCount)
                    {
                        AddCoroutine(GoCatch(item));
                    }
                    //如果不是，进入追捕环节
                    else
                    {
                        GoChase(item);
                    }
                }, 0.5f);
            }).SetLink(_speedUpEffect.gameObject);
        }

        /// <summary>
        /// A wrong answer keeps the base handling and adds the bird's "答错" trigger.
        /// </summary>
        protected override void OnAnswerWrong(HsGameItemBaseWidget item)
        {
            base.OnAnswerWrong(item);
            _birdAnima.SetTrigger("答错");
        }

        #endregion

        public IEnumerator GoCatch(HsGameItemBaseWidget item)
        {
            // The background speed call receives a callback that stops the background with 0.2,
            // and the empty OnStop callback means nothing else waits on it.
            _sceneWidget.backgroundAutoMoveCtrl.OnSpeed(() =>
            {
                _sceneWidget.backgroundAutoMoveCtrl.OnStop(() =>
                {
                }, 0.2f);
            }, 1, 1);
            
            //敌人跑向鸟
            _enemyAnima.transform.DOBlendableLocalMoveBy(Vector3.right * 2.5f, 1.5f).SetDelay(0.4f).SetEase(Ease.InOutQuad)
                .SetLink(_enemyAnima.gameObject);
            // The camera turns and moves to the end point from 1 s to 2 s, overlapping the enemy's
            // run from 0.4 s to 1.9 s.
            _targetCamera.transform.DORotate(_cameraEndPoint.eulerAngles, 1).SetDelay(1).SetLink(_targetCamera.gameObject);
            _targetCamera.transform.DOMove(_cameraEndPoint.position, 1).SetDelay(1).SetLink(_targetCamera.gameObject);
            yield return Coro.Wait(1.5f);

            // At 1.5 s the enemy's run effect is swapped for the panting effect and the "累趴"
            // trigger.
            _enemyRunEffect.SetActive(false);
            _enemyAnima.SetTrigger("累趴");
            EffectManager.ShowHolders(_enemyEffect.name, _enemyEffect);
            //抓到
            yield return Coro.Wait(0.5f);

            //鸟移动
            _birdAnima.transform.DOLocalMove(
                    _birdAnima.transform.position + _birdAnima.transform.forward * (_catchDistance + 1), _chaseTime * 0.6f)
                .SetEase(Ease.Linear).SetLink(_birdAnima.gameObject);
            // The bird's move lasts _chaseTime*0.6 = 0.9 s over _catchDistance+1 = 5.5 units, and
            // the extra 0.2 s makes this a 1.1 s wait.
            yield return Coro.Wait(0.2F+_chaseTime*0.6f);

            //多宝特效
            _duoBaoAnima.SetTrigger("Happy");
            _birdAnima.SetTrigger("Idle");
            PlayDuoBaoHappySound();
            //结束
            yield return Coro.Wait(1.5f);
            // The catch coroutine runs 1.5+0.5+1.1+1.5 = 4.6 s before the base handling is
            // reached.
            base.OnAnswerRight(item);
        }

        /// <summary>
        /// The bird moves forward _chaseDistance = 3 units over 1.5 s after a 0.4 s delay, so it
        /// arrives at 1.9 s; the fly loop sound restarts at 2.228 s.
        /// </summary>
        public void GoChase(HsGameItemBaseWidget item)
        {
            AddTimeOut(() => { PlayLoopFlySound(true, true); }, 2.228f);
            _birdAnima.transform.DOLocalMove(
                    _birdAnima.transform.position + _birdAnima.transform.forward * (_chaseDistance), _chaseTime)
                .SetDelay(0.4f).SetEase(Ease.InOutQuad).SetLink(_birdAnima.gameObject);
            // Inside the callback "RunSpeed" falls from 1 to 0 over _backTime = 2 s while the bird
            // moves 3 units back from wherever it is at that moment, and the base handling runs
            // only when that move completes.
            _sceneWidget.backgroundAutoMoveCtrl.OnSpeed(() =>
            {
                DOTween.To(() => 1f, x => _birdAnima.SetFloat("RunSpeed", x), 0f, _backTime).SetEase(Ease.InOutQuad)
                    .SetLink(_birdAnima.gameObject);
                _birdAnima.transform.DOLocalMove(
                        _birdAnima.transform.position + _birdAnima.transform.forward * -(_chaseDistance),
                        _backTime)
                    .SetEase(Ease.InOutQuad).OnComplete(() => { base.OnAnswerRight(item); }).SetLink(_birdAnima.gameObject);
            }, 2, 1);
        }
    }
}
