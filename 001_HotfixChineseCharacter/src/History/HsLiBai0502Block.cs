/*
 * Runs a chase round in which the character pursues an enemy through a scrolling forest. Each
 * right answer flies an effect from the chosen item to the character, speeds the character up,
 * then settles it back. Non-final rounds push the character forward by a fixed distance and pull
 * it back by the same amount, so it ends where it started. The round that brings the count to
 * RoundCount runs GoCatch instead, which stops the background, exhausts the enemy, moves the
 * camera and plays the catch before the base answer step. Tweens, timeouts and coroutines chained
 * through their callbacks carry the timing.
 */
using System.Collections;
using App;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using App.Main;

namespace Hotfix.ChineseCharacter.History
{
    /// <summary>
    /// 李白：找感叹词
    /// </summary>
    public class HsLiBai0502Block : HsGameBaseBlock
    {
        private Animator _characterAni;
        private ZhuiZhu_ForestWidget _sceneWidget;

        #region  参数
        /// <summary>
        /// _catchDistance plus one is the length of the final dash in GoCatch. _chaseDistance is
        /// pushed forward each non-final round and then undone by SlowDown.
        /// </summary>
        private readonly float _catchDistance = 2.3f;
        private readonly float _chaseDistance = 1.8f;
        private readonly float _chaseTime = 1.5f;
        private readonly float _backTime = 2f;
        private readonly float _moveMore = 0.8f;
        #endregion

        public const string NAME = "HsLiBai0502Block";
        #region 动画

        private Animator _enemyAnima;
        #endregion

        #region 变量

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
            _characterAni = FindObjectInGame<Animator>("多宝_NOani_0");
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            _sceneWidget = AddWidget<ZhuiZhu_ForestWidget>(_sceneObj.transform);
            _sceneWidget.InitBackgroundAutoMove();
        }

        protected override void InitItems(System.Collections.Generic.List<string> words)
        {
            // Sets fixed UI slots for the four options before base setup. Fewer than four Items
            // would make this indexing throw.
            Items[0].transform.parent.localPosition = new Vector3(-200, 530, 0);
            Items[1].transform.parent.localPosition = new Vector3(0, 440, 0);
            Items[2].transform.parent.localPosition = new Vector3(75, 245, 0);
            Items[3].transform.parent.localPosition = new Vector3(0, 50, 0);
            base.InitItems(words);
        }

        protected override async UniTask Load()
        {
            // Cancellation in the base load is swallowed, so the controller load still runs. The
            // IsLoaded and Destroyed checks keep a failed load or a torn-down block from touching
            // the Animator.
            await base.Load().SuppressCancellationThrow();
            var anim = await AppCore.Res.LoadAsync<RuntimeAnimatorController>("historystory.seg/animator/多宝跑步追逐.controller", Token);
            if (!anim.IsLoaded || Destroyed)
                return;
            AnimatorOverrideController aoc = new AnimatorOverrideController(anim.Result);
            _characterAni.runtimeAnimatorController = aoc;
        }
        protected override void OnFirstInitItem()
        {
            PlayLoopRunSound(true, true);
            // The item effect is parked on the screen spot of the boost effect, which is where the
            // From tween in OnAnswerRight lands.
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
            // The count is raised before branching, so the equality test below picks the round
            // that reaches RoundCount.
            _currentRoundCount++;
            //播放音效
            PlayPursueFlyTrailEffectSound();
            // Hiding and then showing retriggers the boost effect. The SetActive off/on pair below
            // does the same for the item effect.
            EffectManager.HideHolders(_boomEffect.name, _boomEffect);
            EffectManager.ShowHolders(_boomEffect.name, _boomEffect);
            var itemTran = _itemEffectTrans[0];
            var gameObj = itemTran.gameObject;
            gameObj.SetActive(false);
            gameObj.SetActive(true);
            // From() makes the effect start at the chosen item and travel for 1 s to the boost
            // spot set in OnFirstInitItem.
            itemTran.DOMove(item.transform.position, 1f).From().OnComplete(() =>
            {
                PlayPursueFlyFeedbackEffectSound();
                AddTimeOut(() =>
                {
                    EffectManager.HideHolders(_fastRunEffect.name, _fastRunEffect);
                    EffectManager.ShowHolders(_fastRunEffect.name, _fastRunEffect);
                    // RunSpeed climbs from 0 to 1 over 0.5 s, and the reach trigger fires once it
                    // arrives at full speed.
                    DOTween.To(() => { return 0f; }, x =>
                    {
                        _characterAni.SetFloat("RunSpeed", x);
                    }, 1f, 0.5f).SetEase(Ease.InOutQuad).OnComplete(() =>
                        {
                            _characterAni.SetTrigger("伸手");
                        }).SetLink(_characterAni.gameObject);
                    PlayLoopRunSound(false, true);
                    PlayRunSpeedUpSound();
                    //最后一次不判断结果更快
                    if (_currentRoundCount == RoundCount)
                    {
                        AddCoroutine(GoCatch(item));
                    }
                    else
                    {
                        AddTimeOut(() =>
                        {
                            PlayLoopRunSound(true, true);
                        }, 2.228f);
                        // The net move per non-final round is zero: +1.8 over 1.5 s after a 0.4 s
                        // delay here, then −1.8 over 2 s in SlowDown once the background speed-up
                        // finishes.
                        _characterAni.transform.DOBlendableLocalMoveBy(Vector3.right * _chaseDistance, _chaseTime).SetDelay(0.4f)
                        .SetEase(Ease.InOutQuad).SetLink(_characterAni.gameObject);
                        _sceneWidget.backgroundAutoMoveCtrl.OnSpeed(() =>
                        {
                            SlowDown(_chaseDistance, _backTime, () =>
                            {
                                base.OnAnswerRight(item);
                            });
                        }, 2f, 1);
                    }
                }, 0.5f);
            }).SetLink(gameObj);
        }

        protected override void OnAnswerWrong(HsGameItemBaseWidget item)
        {
            base.OnAnswerWrong(item);
            _characterAni.SetTrigger("答错");
        }

        /// <summary>
        /// Loops until the coroutine is stopped. After 1.6 s it shows the breath effect for 0.6 s
        /// and hides it for 1 s, a 1.6 s cycle.
        /// </summary>
        private IEnumerator PlayBreatheEffect()
        {
            yield return Coro.Wait(1.6f);
            while (true)
            {
                EffectManager.ShowHolders(_breatheEffect.name, _breatheEffect);
                yield return Coro.Wait(0.6f);
                EffectManager.HideHolders(_breatheEffect.name, _breatheEffect);
                yield return Coro.Wait(1f);
            }
        }

        /// <summary>
        /// Undoes a forward push. RunSpeed falls from 1 to 0 while the character moves back by dis
        /// over the same time, and action runs when the move ends.
        /// </summary>
        private void SlowDown(float dis, float time, System.Action action)
        {
            EffectManager.HideHolders(_fastRunEffect.name, _fastRunEffect);
            DOTween.To(() => { return 1f; }, x =>
                {
                    _characterAni.SetFloat("RunSpeed", x);
                }, 0, time).SetEase(Ease.InOutQuad).SetLink(_characterAni.gameObject);
            _characterAni.transform.DOBlendableLocalMoveBy(Vector3.right * -dis, time).
            SetEase(Ease.InOutQuad).OnComplete(() => { action?.Invoke(); }).SetLink(_characterAni.gameObject);
        }

        /// <summary>
        /// Step timings: at 1 s the enemy collapses and the camera starts its 1 s move, and the
        /// brake comes at 1.5 s. From 2 s the 3.3-unit dash takes 0.9 s. After a 0.2 s pause the
        /// character cheers and turns to face −z, and the base step follows 1.5 s later.
        /// </summary>
        public IEnumerator GoCatch(HsGameItemBaseWidget item)
        {
            // The background's speed-up callback stops it over 0.2 s, while the enemy edges one
            // unit further before tiring.
            _sceneWidget.backgroundAutoMoveCtrl.OnSpeed(() => { _sceneWidget.backgroundAutoMoveCtrl.OnStop(null, 0.2f); }, 1, 1);
            _enemyAnima.transform.DOBlendableLocalMoveBy(Vector3.right, 1).SetDelay(0.4f)
                        .SetEase(Ease.InOutQuad).SetLink(_enemyAnima.gameObject);
            yield return Coro.Wait(1f);
            _enemyRunEffect.SetActive(false);
            _enemyAnima.SetTrigger("累趴");
            AddCoroutine(PlayBreatheEffect());
            PlayLoopRunSound(false, true);
            _sceneCamera.transform.DORotate(_cameraEndPoint.eulerAngles, 1).SetLink(_sceneCamera.gameObject);
            _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1).SetLink(_sceneCamera.gameObject);
            yield return Coro.Wait(0.5f);
            _characterAni.SetTrigger("刹车");
            PlayBrakeSound();
            yield return Coro.Wait(0.5f);
            _characterAni.transform.DOBlendableLocalMoveBy(Vector3.right * (_catchDistance + 1), _chaseTime * 0.6f)
            .SetEase(Ease.Linear).SetLink(_characterAni.gameObject);
            yield return Coro.Wait(_chaseTime * 0.6f + 0.2f);
            EffectManager.HideHolders(_fastRunEffect.name, _fastRunEffect);
            EffectManager.HideHolders(_normalRunEffect.name, _normalRunEffect);
            _characterAni.SetTrigger("Happy");
            PlayDuoBaoHappySound();
            // Looks at a point 10 units along −z from itself, so it turns to face that direction
            // whatever its current heading.
            _characterAni.transform.DOLookAt(_characterAni.transform.position + new Vector3(0, 0, -10), 0.3f).SetLink(_characterAni.gameObject);
            yield return Coro.Wait(1.5f);
            base.OnAnswerRight(item);
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _enemyAnima = FindObjectInGame<Animator>("寅虎_NOani_0");
            // The enemy starts running as soon as it is found.
            _enemyAnima.SetTrigger("Run");
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("CameraEnd");
            _breatheEffect = FindObjectInGame("寅虎_NOani_0/喘气特效");
            _normalRunEffect = FindObjectInGame("多宝_NOani_0/YiFuOBJ/走路特效");
            _enemyRunEffect = FindObjectInGame("寅虎_NOani_0/走路特效");
            _fastRunEffect = FindObjectInGame("多宝_NOani_0/YiFuOBJ/加速跑");
            _boomEffect = FindObjectInGame("多宝_NOani_0/YiFuOBJ/加速能量反馈特效");
        }
    }
}
