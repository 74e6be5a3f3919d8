/*
 * Runs a pursuit round in which a background widget scrolls the sky while a flying character
 * carries the hero after an enemy. Each correct answer replays the boost effect and flies the item
 * effect back from the item to its start. It then ramps up the run animation and swaps the looping
 * fly sound for a speed-up sound. Ordinary rounds call GoChase, which surges forward and drifts
 * back. The round where _currentRoundCount reaches RoundCount runs GoCatch, in which the enemy
 * collapses and the camera closes in. The looping fly sound is switched on when the first item is
 * set up and off during the catch and on removal.
 */
using System.Collections;
using App.Main;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsQuYuan0503Block : HsGameBaseBlock
    {
        public const string NAME = "HsQuYuan0503Block";

        /// <summary>
        /// In GoCatch the character moves this distance plus 0.6, so 3.3 units over 0.72 seconds.
        /// </summary>
        readonly float _catchDistance = 2.7f;
        /// <summary>
        /// GoChase moves the character forward by this amount and later back by the same amount, so
        /// its net offset stays zero.
        /// </summary>
        readonly float _chaseDistance = 2f;
        /// <summary>
        /// This is the forward surge duration in GoChase; GoCatch uses 60 percent of it, 0.72
        /// seconds.
        /// </summary>
        readonly float _chaseTime = 1.2f;
        //背景返回时间
        readonly float _backTime = 2f;
        readonly float _endEffectDelayTime = 0.5f;

        //自动背景 创建的脚本
        ZhuiZhu_SkyWidget _sceneWidget;

        Camera _sceneCamera;
        Transform _cameraEndPoint;

        Animator _characteraAni;
        Animator _duoBaoAni;
        Animator _enemyAni;

        GameObject _boomEffect;
        GameObject _endEffect;

        protected override void InitData()
        {
            base.InitData();

            _itemEffectPath = GetCommonPursueItemEffectPath();
            _itemEffectNum = 1;
        }

        protected override void InitGameData()
        {
            base.InitGameData();

            // The widget is attached to the scene object and starts scrolling at once, so the
            // background moves before any answer.
            _sceneWidget = AddWidget<ZhuiZhu_SkyWidget>(_sceneObj.transform);
            _sceneWidget.InitBackgroundAutoMove();
        }

        protected override void InitItems(System.Collections.Generic.List<string> words)
        {
            // The four item parents are given fixed local positions before the base item setup
            // runs. The block needs at least four items.
            Items[0].transform.parent.localPosition = new Vector3(-260, 650, 0);
            Items[1].transform.parent.localPosition = new Vector3(-60, 580, 0);
            Items[2].transform.parent.localPosition = new Vector3(25, 375, 0);
            Items[3].transform.parent.localPosition = new Vector3(-65, 180, 0);

            base.InitItems(words);
        }


        protected override void OnFirstInitItem()
        {
            // The effect is parked at the boost effect's screen position. This is where it ends
            // each flight, because the later move uses From.
            _itemEffectTrans[0].position = OnSetPos(_boomEffect.transform.position, _sceneCamera);
            //播放飞行声音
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

            PlayPursueFlyTrailEffectSound();

            // The round counter is raised right away, unlike the circle round, so the last-round
            // check half a second later already sees the new count.
            _currentRoundCount++;
            // Hiding and then showing the boost holders restarts that effect for this answer.
            App.Main.EffectManager.HideHolders(_boomEffect.name, _boomEffect);
            App.Main.EffectManager.ShowHolders(_boomEffect.name, _boomEffect);

            var effect = _itemEffectTrans[0];
            // Turning the effect off and on again makes it re-enter the active state before it
            // flies.
            effect.gameObject.SetActive(false);
            effect.gameObject.SetActive(true);

            // Because of From, the effect jumps to the item's position and flies back to its
            // parked spot over one second.
            effect.DOMove(item.CurrentTrans.position, 1).From().SetLink(effect.gameObject).OnComplete(() =>
            {
                //播放加速声音
                PlayPursueFlyFeedbackEffectSound();
                AddTimeOut(() =>
                {
                    // RunSpeed is raised from 0 to 1 over half a second. SetUpdate(true) makes the
                    // tween ignore the time scale.
                    DOTween.To(() => {
                        return 0f;
                    }, x =>
                    {
                        _characteraAni.SetFloat("RunSpeed", x);
                    }, 1f, 0.5f).SetEase(Ease.InOutQuad).SetLink(_characteraAni.gameObject).SetUpdate(true);
                    //停止声音
                    PlayLoopFlySound(false);
                    PlayFlySpeedUpSound();
                    // The loop sound comes back after 2.2228 seconds, once the speed-up sound has
                    // played.
                    AddTimeOut(() =>
                    {
                        //重修播放声音
                        PlayLoopFlySound(true);

                    }, 2.2228f);
                    //花掉太多次数 用大招
                    if (_currentRoundCount == RoundCount)
                    {
                        // The catch runs as a coroutine, and the return keeps the ordinary chase
                        // from also starting.
                        AddCoroutine(GoCatch(item));
                        return;
                    }
                    GoChase(item);
                }, 0.5f);
            });
        }

        /// <summary>
        /// Moves the character forward after a 0.4-second delay. The callback given to OnSpeed then
        /// lowers RunSpeed from 1 to 0 over _backTime and moves the character back. Base answer
        /// handling runs only when that return move completes.
        /// </summary>
        public void GoChase(HsGameItemBaseWidget item)
        {
            _characteraAni.transform.DOBlendableLocalMoveBy(Vector3.right * _chaseDistance, _chaseTime).SetDelay(0.4f).SetEase(Ease.InOutQuad).SetLink(_characteraAni.gameObject);
            _sceneWidget.backgroundAutoMoveCtrl.OnSpeed(() =>
            {
                DOTween.To(() => {
                    return 1f;
                }, x =>
                {
                    _characteraAni.SetFloat("RunSpeed", x);
                }, 0f, _backTime).SetEase(Ease.InOutQuad).SetLink(_characteraAni.gameObject).SetUpdate(true);
                _characteraAni.transform.DOBlendableLocalMoveBy(Vector3.right * -_chaseDistance, _backTime).SetEase(Ease.InOutQuad).SetLink(_characteraAni.gameObject).OnComplete(() =>
                {
                    base.OnAnswerRight(item);
                });
            }, 2.0f);
        }

        /// <summary>
        /// Final-round sequence of about 4.4 seconds in total, made of waits of 1.2, 1, 0.72 and
        /// 1.5 seconds. First the background is sped up and then stopped, and the enemy slides 0.8
        /// units. Next the enemy collapses, breathes and is framed by the camera. Last, the
        /// character closes in and the passenger celebrates before the base handling runs.
        /// </summary>
        public IEnumerator GoCatch(HsGameItemBaseWidget item)
        {
            _sceneWidget.backgroundAutoMoveCtrl.OnSpeed(() =>
            {
                _sceneWidget.backgroundAutoMoveCtrl.OnStop(null, 0.2f);
            }, 1.0f);
            _enemyAni.transform.DOBlendableLocalMoveBy(Vector3.right * 0.8f, 1).SetDelay(0.4f).SetEase(Ease.InOutQuad).SetLink(_enemyAni.gameObject);
            yield return Coro.Wait(1.2f);
            //变地上
            _enemyAni.SetTrigger("累趴");
            AddCoroutine(PlayBreatheEffect());
            // Rotation and position both tween to the end point over one second, matching the wait
            // that follows.
            _sceneCamera.transform.DORotate(_cameraEndPoint.eulerAngles, 1).SetLink(_sceneCamera.gameObject);
            //镜头拉近
            _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1).SetLink(_sceneCamera.gameObject);
            yield return Coro.Wait(1);
            _characteraAni.transform.DOBlendableLocalMoveBy(Vector3.right * (_catchDistance + 0.6f), _chaseTime * 0.6f).SetEase(Ease.Linear).SetLink(_characteraAni.gameObject);
            yield return Coro.Wait(_chaseTime * 0.6f);

            _duoBaoAni.SetTrigger("Happy");
            _characteraAni.SetTrigger("Idle");
            PlayLoopFlySound(false);
            PlayDuoBaoHappySound();
            yield return Coro.Wait(1.5f);

            base.OnAnswerRight(item);
        }

        /// <summary>
        /// Waits 0.6 seconds, then repeats forever: effect shown for half a second, then hidden for
        /// one second, a 1.5-second cycle.
        /// </summary>
        IEnumerator PlayBreatheEffect()
        {
            yield return Coro.Wait(0.6f);
            while (true)
            {
                App.Main.EffectManager.HideHolders(_endEffect.name, _endEffect);
                App.Main.EffectManager.ShowHolders(_endEffect.name, _endEffect);
                yield return Coro.Wait(0.5f);
                App.Main.EffectManager.HideHolders(_endEffect.name, _endEffect);
                yield return Coro.Wait(1);
            }
        }

        //这种关卡卸载界面时 关闭声音 防止声音未关闭
        public override void OnRemove()
        {
            base.OnRemove();
            PlayLoopFlySound(false);
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("CameraEnd");

            _enemyAni = FindObjectInGame<Animator>($"角木蛟_NOani_0");
            // The boost effect is a child of the flying character, so it travels with that
            // character.
            _boomEffect = FindObjectInGame($"汉字@毕月乌_互动_带人飞行/加速能量反馈特效");
            _endEffect = FindObjectInGame($"角木蛟_NOani_0/喘气特效");

            _characteraAni = FindObjectInGame<Animator>("汉字@毕月乌_互动_带人飞行");
            // The passenger animator sits deep in the character's bone hierarchy, so it follows
            // the head.
            _duoBaoAni = FindObjectInGame<Animator>("汉字@毕月乌_互动_带人飞行/all_point/pelvis/Spine2/ribcage/end_18/head/多宝_NOani_0");
        }
    }
}
