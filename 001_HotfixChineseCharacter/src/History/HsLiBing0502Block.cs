/*
 * Runs a chase scene in which each OnAnswerRight sends a shared flight effect from the chosen item
 * back to a point over the character's boost effect, then speeds the character up. On rounds
 * before the last, the character surges right and eases back to where it began, and only then does
 * base answer handling run. On the last round GoCatch takes over and stages the enemy stopping, a
 * camera move and the character braking and closing in. _currentRoundCount, compared with
 * RoundCount, picks the branch. Tweens are linked to scene objects with SetLink, so they are
 * killed when those objects are destroyed.
 */
using System.Collections;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using XPI;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsLiBing0502Block : HsGameBaseBlock
    {
        private Animator _characterAni;
        private ZhuiZhu_HillWidget _sceneWidget;
        public const string NAME = "HsLiBing0502Block";

        #region 参数

        /// <summary>
        /// Extra distance for the final catch move: GoCatch moves the character _catchDistance + 1,
        /// which is 4 units.
        /// </summary>
        private readonly float _catchDistance = 3f;
        /// <summary>
        /// Surge per non-final round. SlowDown moves the character back by the same amount, so each
        /// such round nets zero displacement (+2 then -2).
        /// </summary>
        private readonly float _chaseDistance = 2f;
        /// <summary>
        /// Duration of the forward surge. GoCatch also scales it: 0.6 × 1.5 = 0.9 s for the final
        /// move.
        /// </summary>
        private readonly float _chaseTime = 1.5f;
        /// <summary>
        /// Duration of both the return move and the RunSpeed ramp from 1 down to 0 in SlowDown.
        /// </summary>
        private readonly float _backTime = 2f;
        private Animator _enemyAnima;
        private Camera _sceneCamera;
        private Transform _cameraEndPoint;
        private GameObject _breatheEffect;
        private GameObject _normalRunEffect;
        private GameObject _enemyRunEffect;
        private GameObject _fastRunEffect;
        private GameObject _boomEffect;

        #endregion

        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = GetCommonPursueItemEffectPath();
            _itemEffectNum = 1;

            _characterAni = this.FindObjectInGame<Animator>("多宝_NOani_0");
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _enemyAnima = this.FindObjectInGame<Animator>("春分_NOani_0");
            // The enemy is set running as soon as it is found, and it stays in that state until
            // GoCatch sets its next trigger.
            _enemyAnima.SetTrigger("Run");

            _sceneCamera = this.FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = this.FindObjectInGame<Transform>("CameraEnd");
            _breatheEffect = FindObjectInGame("春分_NOani_0/喘气特效");
            _enemyRunEffect = FindObjectInGame("春分_NOani_0/走路特效");
            _normalRunEffect = FindObjectInGame("多宝_NOani_0/YiFuOBJ/走路特效");
            _fastRunEffect = FindObjectInGame("多宝_NOani_0/YiFuOBJ/加速跑");
            _boomEffect = FindObjectInGame("多宝_NOani_0/YiFuOBJ/加速能量反馈特效");
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            _sceneWidget = AddWidget<ZhuiZhu_HillWidget>(_sceneObj.transform);
            _sceneWidget.InitBackgroundAutoMove();
        }

        protected override void InitItems(List<string> words)
        {
            // The parents of the first four items are placed before base setup runs, so at least
            // four items must exist or the indexing throws.
            Items[0].transform.parent.localPosition = new Vector3(-200f, 530f, 0f);
            Items[1].transform.parent.localPosition = new Vector3(0f, 440f, 0f);
            Items[2].transform.parent.localPosition = new Vector3(75f, 245f, 0f);
            Items[3].transform.parent.localPosition = new Vector3(0f, 50f, 0f);
            base.InitItems(words);
        }

        protected override async UniTask Load()
        {
            // SuppressCancellationThrow yields true when the base load was cancelled, so the
            // controller is loaded only after a base load that was not cancelled.
            if (!await base.Load().SuppressCancellationThrow())
            {
                var result = await AppCore.Res.LoadAsync<RuntimeAnimatorController>($"{HistoryRes.AnimatorPath}/多宝跑步追逐.controller", Token);
                // The block can be destroyed during the await, so the controller is applied only
                // if it loaded and the block is still alive. Wrapping it in a new override
                // controller gives this animator its own instance.
                if (result.IsLoaded && !Destroyed)
                {
                    AnimatorOverrideController overrideController = new AnimatorOverrideController(result.Result);
                    _characterAni.runtimeAnimatorController = overrideController;
                }
            }
        }

        protected override void OnFirstInitItem()
        {
            PlayLoopRunSound(true);
            // Places the shared item effect at the position OnSetPos derives from the boost effect
            // and the scene camera. OnAnswerRight later flies the effect back to this spot.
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
            _currentRoundCount++;
            PlayPursueFlyTrailEffectSound();
            // Hiding and then showing lets each answer replay the boost effect from its start.
            App.Main.EffectManager.HideHolders(_boomEffect.name, _boomEffect);
            App.Main.EffectManager.ShowHolders(_boomEffect.name, _boomEffect);
            var trans = _itemEffectTrans[0];
            GameObject go = trans.gameObject;
            // Toggling the object off and on re-runs its enable logic, so the flight effect plays
            // again for this answer.
            go.SetActive(false);
            go.SetActive(true);
            // From() makes the tween start at the item and end at the spot set in OnFirstInitItem,
            // so the effect travels from the answer toward the boost effect.
            trans.DOMove(item.transform.position, 1).From().OnComplete(() =>
            {
                PlayPursueFlyFeedbackEffectSound();
                // Half a second after the flight lands, RunSpeed ramps from 0 to 1 over 0.5 s, and
                // then the 伸手 trigger fires.
                AddTimeOut(() =>
                {
                    App.Main.EffectManager.HideHolders(_fastRunEffect.name, _fastRunEffect);
                    App.Main.EffectManager.ShowHolders(_fastRunEffect.name, _fastRunEffect);
                    DOTween.To(() => 0f, x =>
                    {
                        _characterAni.SetFloat("RunSpeed", x);
                    }, 1f, 0.5f).SetEase(Ease.InOutQuad).OnComplete(() => { _characterAni.SetTrigger("伸手"); })
                        .SetLink(_characterAni.gameObject);
                    PlayLoopRunSound(false);
                    PlayRunSpeedUpSound();
                    //最后一次移动
                    if (_currentRoundCount == RoundCount)
                    {
                        // The last round is handed to GoCatch, which calls base.OnAnswerRight
                        // itself at the end of its sequence, so this branch never calls SlowDown.
                        AddCoroutine(GoCatch(item));
                    }
                    else
                    {
                        AddTimeOut(() => { PlayLoopRunSound(true); }, 2.228f);
                        // This is a relative, blendable move: the +2 surge after a 0.4 s delay is
                        // undone later by SlowDown's -2.
                        _characterAni.transform.DOBlendableLocalMoveBy(Vector3.right * _chaseDistance, _chaseTime)
                            .SetDelay(0.4f).SetEase(Ease.InOutQuad).SetLink(_characterAni.gameObject);
                        // Once the background speed change completes, SlowDown eases the character
                        // back, and only when that move ends is the item passed to base handling.
                        _sceneWidget.backgroundAutoMoveCtrl.OnSpeed(() =>
                        {
                            SlowDown(_chaseDistance, _backTime, () => { base.OnAnswerRight(item); });
                        }, 2, 1);
                    }
                }, 0.5f);
            }).SetLink(go);
        }

        /// <summary>
        /// 答错
        /// </summary>
        /// <param name="item"></param>
        protected override void OnAnswerWrong(HsGameItemBaseWidget item)
        {
            base.OnAnswerWrong(item);
            _characterAni.SetTrigger("答错");
        }

        /// <summary>
        /// Loops with no exit of its own. After a 0.9 s delay the effect shows for 0.6 s and hides
        /// for 1 s, a 1.6 s cycle.
        /// </summary>
        IEnumerator PlayBreatheEffect()
        {
            yield return Coro.Wait(0.9f);
            while (true)
            {
                App.Main.EffectManager.ShowHolders(_breatheEffect.name, _breatheEffect);
                yield return Coro.Wait(0.6f);
                App.Main.EffectManager.HideHolders(_breatheEffect.name, _breatheEffect);
                yield return Coro.Wait(1f);
            }
        }

        /// <summary>
        /// Reverses a surge: it hides the fast-run effect, ramps RunSpeed from 1 to 0, and moves
        /// the character dis units left over time seconds. The action may be null and is invoked
        /// when the move ends.
        /// </summary>
        void SlowDown(float dis, float time, System.Action action)
        {
            App.Main.EffectManager.HideHolders(_fastRunEffect.name, _fastRunEffect);
            DOTween.To(() => 1f, x =>
            {
                _characterAni.SetFloat("RunSpeed", x);
            }, 0f, time).SetEase(Ease.InOutQuad).SetLink(_characterAni.gameObject);
            _characterAni.transform.DOBlendableLocalMoveBy(Vector3.right * -dis, time).SetEase(Ease.InOutQuad)
                .OnComplete(() => { action?.Invoke(); })
                .SetLink(_characterAni.gameObject);
        }

        //多宝追击,只在最后一次执行
        public IEnumerator GoCatch(HsGameItemBaseWidget item)
        {
            //速度向后移动
            _sceneWidget.backgroundAutoMoveCtrl.OnSpeed(() =>
            {
                _sceneWidget.backgroundAutoMoveCtrl.OnStop(null, 0.2f);
            }, 1, 1);
            // The enemy moves 2 units right over 1 s after a 0.4 s delay. Meanwhile the background
            // speed change stops the background when it completes.
            _enemyAnima.transform.DOBlendableLocalMoveBy(Vector3.right * 2, 1).SetDelay(0.4f).SetEase(Ease.InOutQuad)
                .SetLink(_enemyAnima.gameObject);
            _enemyRunEffect.SetActive(false);

            // From the start of GoCatch the timeline runs as follows: at 1 s the enemy trigger,
            // breathing loop and camera move start; at 1.5 s the brake; at 2 s the catch move; at
            // 3.1 s the happy turn; and at 4.6 s base handling.
            yield return Coro.Wait(1);
            _enemyAnima.SetTrigger("春分累趴");
            AddCoroutine(PlayBreatheEffect());
            PlayLoopRunSound(false);
            //镜头移动
            _sceneCamera.transform.DORotate(_cameraEndPoint.eulerAngles, 1).SetLink(_sceneCamera.gameObject);
            _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1).SetLink(_sceneCamera.gameObject);
            
            yield return Coro.Wait(0.5f);
            _characterAni.SetTrigger("刹车");
            PlayBrakeSound();

            yield return Coro.Wait(0.5f);
            // Covers _catchDistance + 1 = 4 units in 0.6 × 1.5 = 0.9 s at constant speed.
            _characterAni.transform.DOBlendableLocalMoveBy(Vector3.right * (_catchDistance + 1), 0.6f * _chaseTime)
                .SetEase(Ease.Linear)
                .SetLink(_characterAni.gameObject);

            // Waits for the 0.9 s move plus 0.2 s, so the run effects are hidden only after the
            // character has stopped.
            yield return Coro.Wait(0.6f * _chaseTime + 0.2f);
            App.Main.EffectManager.HideHolders(_fastRunEffect.name, _fastRunEffect);
            App.Main.EffectManager.HideHolders(_normalRunEffect.name, _normalRunEffect);
            
            _characterAni.SetTrigger("Happy");
            PlayDuoBaoHappySound();
            // Turns the character toward a point 10 units along world -Z, so it faces the -Z
            // direction.
            _characterAni.transform.DOLookAt(_characterAni.transform.position + new Vector3(0, 0, -10), 0.3f)
                .SetLink(_characterAni.gameObject);
            yield return Coro.Wait(1.5f);
            base.OnAnswerRight(item);
        }
    }
}
