/*
 * Runs a chase round: four answer items sit at fixed screen spots, and each right answer flies the
 * item effect from the picked item to the boost effect. The character then speeds up. Rounds
 * before the last run GoChase, where the character surges ahead and eases back while the
 * background speeds up. The last round runs the GoCatch coroutine, where the enemy leaves, the
 * character brakes, the camera moves to its end point and the character cheers. Both paths call
 * base.OnAnswerRight only when their animation ends, so the next round waits for it.
 * FindGameObject must fill the scene fields before answers arrive.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using App.Main;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Hotfix.ChineseCharacter.History
{
    public class HsSiMaQian0102Block : HsGameBaseBlock
    {
        /// <summary>追逐距离</summary>
        private readonly float _chaseDistance = 2f;

        /// <summary>追逐时间</summary>
        private readonly float _chaseTime = 1.5f;

        /// <summary>返回时间</summary>
        private readonly float _backTime = 2f;

        public const string NAME = nameof(HsSiMaQian0102Block);

        private Animator _characterAni;

        /// <summary>敌人Ani</summary>
        private Animator _enemyAnima;

        /// <summary>摄像机</summary>
        private Camera _sceneCamera;

        /// <summary>摄像机结束点</summary>
        private Transform _cameraEndPoint;

        /// <summary>正常跑步特效</summary>
        private GameObject _normalRunEffect;

        /// <summary>敌人跑步特效</summary>
        private GameObject _enemyRunEffect;

        /// <summary>加速跑步特效</summary>
        private GameObject _fastRunEffect;

        /// <summary>溅射特效</summary>
        private GameObject _boomEffect;

        private ZhuiZhu_RiverSideWidget _sceneWidget;

        protected override void InitData()
        {
            base.InitData();
            // One pursue effect is requested, so only _itemEffectTrans[0] is used later, as the
            // flying trail.
            _itemEffectPath = GetCommonPursueItemEffectPath();
            _itemEffectNum = 1;
            // Load later swaps in the running controller on this animator.
            _characterAni = FindObjectInGame<Animator>("多宝_NOani_0");
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            // The widget's backgroundAutoMoveCtrl is what GoChase and GoCatch speed up and stop.
            _sceneWidget = AddWidget<ZhuiZhu_RiverSideWidget>(_sceneObj.transform);
            _sceneWidget.InitBackgroundAutoMove();
        }

        protected override void InitItems(List<string> words)
        {
            // These positions are set on each item's parent before base.InitItems, so at least
            // four Items must exist.
            Items[0].transform.parent.localPosition = new Vector3(20, 530, 0);
            Items[1].transform.parent.localPosition = new Vector3(220, 440, 0);
            Items[2].transform.parent.localPosition = new Vector3(280, 245, 0);
            Items[3].transform.parent.localPosition = new Vector3(220, 50, 0);
            base.InitItems(words);
        }

        protected async override UniTask Load()
        {
            // With SuppressCancellationThrow, a cancelled base load does not throw here and the
            // controller load still starts with the same Token.
            await base.Load().SuppressCancellationThrow();
            var controllerLoadTask = AppCore.Res.LoadAsync<RuntimeAnimatorController>("historystory.seg/animator/多宝跑步追逐.controller", Token);
            var controller = await controllerLoadTask;
            // If the load failed or the block was destroyed while waiting, the animator keeps its
            // current controller.
            if (!controller.IsLoaded||Destroyed)
            {
                return;
            }
            var overrideController = new AnimatorOverrideController(controller.Result);
            _characterAni.runtimeAnimatorController = overrideController;
           
        }
        //加载第一个题目
        protected override void OnFirstInitItem()
        {
            PlayLoopRunSound(true, true);
            // The trail effect rests at the boost effect's position converted through the scene
            // camera; OnAnswerRight tweens it with From(), so it flies from the item to this spot.
            _itemEffectTrans[0].position = OnSetPos(_boomEffect.transform.position, _sceneCamera);
        }


        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            PlayItemEffectRightSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            item.SpecialHide();
            // The count goes up before the RoundCount test below, so with RoundCount 3 the third
            // right answer takes the GoCatch path.
            _currentRoundCount++;
            PlayPursueFlyTrailEffectSound();

            // 多宝加速路径效果
            EffectManager.HideHolders(_boomEffect.name, _boomEffect);
            EffectManager.ShowHolders(_boomEffect.name, _boomEffect);
            var tweenTran = _itemEffectTrans[0];
            var tweenGo = tweenTran.gameObject;
            // Turning the trail off and on restarts its particles before it flies again.
            tweenGo.SetActive(false);
            tweenGo.SetActive(true);
            tweenTran.DOMove(item.transform.position, 1f).From().OnComplete(() =>
            {
                PlayPursueFlyFeedbackEffectSound();
                //开始加速汉字消失
                AddTimeOut(() =>
                {
                    EffectManager.HideHolders(_fastRunEffect.name, _fastRunEffect);
                    EffectManager.ShowHolders(_fastRunEffect.name, _fastRunEffect);
                    // RunSpeed goes from 0 to 1 over 0.5s; SetLink kills the tween if the
                    // character object is destroyed.
                    DOTween.To(() => 0f, x => _characterAni.SetFloat("RunSpeed", x), 1f, 0.5f)
                        .SetEase(Ease.InOutQuad).SetLink(_characterAni.gameObject);
                    //播放加速跑步音效
                    PlayLoopRunSound(false, true);
                    PlayRunSpeedUpSound();
                    //如果是最后一个一路追击汉字，则走追击流程
                    if (_currentRoundCount == RoundCount)
                    {
                        AddCoroutine(GoCatch(item));
                    }
                    else
                    {
                        GoChase(item);
                    }
                }, 0.5f);
            }).SetLink(tweenGo);
        }

        protected override void OnAnswerWrong(HsGameItemBaseWidget item)
        {
            base.OnAnswerWrong(item);
            _characterAni.SetTrigger("答错");
        }
        /// <summary>
        /// 追击完后触发
        /// </summary>
        /// <param name="item"></param>
        public IEnumerator GoCatch(HsGameItemBaseWidget item)
        {
            // OnSpeed is called with no callback here; the second call after the wait carries the
            // stop.
            _sceneWidget.backgroundAutoMoveCtrl.OnSpeed(null, 1, 1);
            // The 0.4s delay plus the 2s move equals the 2.4s wait below, so the enemy is hidden
            // only after it has moved 5 units left.
            _enemyAnima.transform.DOBlendableLocalMoveBy(-Vector3.right * 5, 2f).SetDelay(0.4f).SetEase(Ease.InOutQuad)
                .SetLink(_enemyAnima.gameObject);
            yield return Coro.Wait(2.4f);
            _sceneWidget.backgroundAutoMoveCtrl.OnSpeed(() =>
                {
                    _sceneWidget.backgroundAutoMoveCtrl.OnStop(null, 0.2f);
                }
                , 1, 1);
            _enemyAnima.gameObject.SetActive(false);
            //直接进入刹车状态
            _characterAni.SetTrigger("刹车");
            PlayBrakeSound();
            yield return Coro.Wait(1f);
            // Rotation and move both take 1s; the run effects switch off halfway, at the 0.5s
            // wait.
            _sceneCamera.transform.DORotate(_cameraEndPoint.eulerAngles, 1).SetLink(_sceneCamera.gameObject);
            _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1f).SetLink(_sceneCamera.gameObject);
            yield return Coro.Wait(0.5f);
            _enemyRunEffect.SetActive(false);
            _normalRunEffect.SetActive(false);
            _fastRunEffect.SetActive(false);
            //直接进入开心状态
            yield return Coro.Wait(0.5f);
            _characterAni.SetTrigger("Happy");
            PlayDuoBaoHappySound();
            // The character turns to face a point 10 units toward -Z within 0.3s.
            _characterAni.transform.DOLookAt(_characterAni.transform.position + new Vector3(0, 0, -10), 0.3f)
                .SetLink(_characterAni.gameObject);
            yield return Coro.Wait(1.5f);
            // The round ends about 5.9s after GoCatch starts (2.4 + 1 + 0.5 + 0.5 + 1.5).
            base.OnAnswerRight(item);
        }

        /// <summary>
        /// 直接触发追击流程
        /// </summary>
        /// <param name="item"></param>
        public void GoChase(HsGameItemBaseWidget item)
        {
            AddTimeOut(() => { PlayLoopRunSound(true, true); }, 2.228f);//多宝加速跑动画状态到0.66秒
            // The character moves 2 units right over 1.5s after 0.4s. The callback below moves it
            // 2 units back, so its net offset after each round is zero.
            _characterAni.transform.DOBlendableLocalMoveBy(Vector3.right * _chaseDistance, _chaseTime)
                .SetDelay(0.4f).SetEase(Ease.InOutQuad)
                .SetLink(_characterAni.gameObject);
            // When the background speed change calls back, the boost effect hides and RunSpeed
            // falls from 1 to 0. At the same time the character walks back over _backTime, 2s, and
            // base.OnAnswerRight runs only when that walk ends.
            _sceneWidget.backgroundAutoMoveCtrl.OnSpeed(() =>
            {
                EffectManager.HideHolders(_fastRunEffect.name, _fastRunEffect);
                DOTween.To(() => 1f, x => _characterAni.SetFloat("RunSpeed", x), 0f, _backTime)
                    .SetEase(Ease.InOutQuad).SetLink(_characterAni.gameObject);
                _characterAni.transform.DOBlendableLocalMoveBy(Vector3.right * -_chaseDistance, _backTime)
                    .SetEase(Ease.InOutQuad).OnComplete(() =>
                    {
                        base.OnAnswerRight(item);
                    }).SetLink(_characterAni.gameObject);
            }, 2, 1);
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            // These lookups use child paths under the two characters, so renaming objects in the
            // scene breaks them.
            _enemyAnima = FindObjectInGame<Animator>("翼火蛇_NOani_0");
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("CameraEnd");
            _enemyRunEffect = FindObjectInGame("翼火蛇_NOani_0/走路特效");
            _normalRunEffect = FindObjectInGame("多宝_NOani_0/YiFuOBJ/走路特效");
            _fastRunEffect = FindObjectInGame("多宝_NOani_0/YiFuOBJ/加速跑");
            _boomEffect = FindObjectInGame("多宝_NOani_0/YiFuOBJ/加速能量反馈特效");
        }
    }
}
