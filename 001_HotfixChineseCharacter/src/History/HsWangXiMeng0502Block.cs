/*
 * Runs three scenes of a round-based character game, each a block derived from HsGameBaseBlock
 * that turns the player's answers into scene animation. For each block, FindGameObject collects
 * the scene objects that the later steps use, and Load and InitGameData prepare assets, widgets
 * and item positions. A right answer increments _currentRoundCount, plays that block's animation,
 * and calls base.OnAnswerRight only when the animation has finished. When the count reaches
 * RoundCount, a longer closing sequence runs first. A wrong answer calls the base handler and then
 * plays an enemy or character reaction.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    /// <summary>
    /// Chase scene in which each right answer sends the single item effect from the chosen item to
    /// the energy-feedback effect. The character then speeds up, runs ahead, and drops back to
    /// where it started. On the last round GoCatch replaces this run and finishes the round itself.
    /// </summary>
    public class HsWangXiMeng0502Block : HsGameBaseBlock
    {
        private Animator _characterAni;
        private ZhuiZhu_Street2Widget _sceneWidget;
        public const string NAME = nameof(HsWangXiMeng0502Block);
        /// <summary>
        /// Used only in GoCatch, where the final dash covers _catchDistance + 1 = 3.1 units.
        /// </summary>
        private readonly float _catchDistance = 2.1f;

        /// <summary>
        /// Each round moves the character forward by _chaseDistance over _chaseTime (2 units in 1.5
        /// s), then SlowDown moves it back the same 2 units over _backTime (2 s). Its net position
        /// therefore returns to the start after every non-final round.
        /// </summary>
        private readonly float _chaseDistance = 2f;
        private readonly float _chaseTime = 1.5f;
        private readonly float _backTime = 2f;

        private readonly float _endEffectDelayTime = 0.4f; //结束特效延迟播放

        #region object

        private Animator _enemyAnima;
        private Camera _sceneCamera;
        private Transform _cameraEndPoint;
        private GameObject _breatheEffect;
        private GameObject _normalRunEffect;
        private GameObject _fastRunEffect;
        private GameObject _boomEffect;

        #endregion

        protected override void InitData()
        {
            base.InitData();
            // With _itemEffectNum = 1, the code below only ever uses _itemEffectTrans[0], and
            // reuses it every round.
            _itemEffectPath = GetCommonPursueItemEffectPath();
            _itemEffectNum = 1;
            _characterAni = this.FindObjectInGame<Animator>("多宝_NOani_0");
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            _sceneWidget = this.AddWidget<ZhuiZhu_Street2Widget>(_sceneObj.transform);
            _sceneWidget.InitBackgroundAutoMove();
        }

        protected override void InitItems(List<string> words)
        {
            // Positions go on each item's parent before base.InitItems runs, and the code expects
            // at least four Items.
            Items[0].transform.parent.localPosition = new Vector3(-200, 530,0);
            Items[1].transform.parent.localPosition = new Vector3(0, 440,0);
            Items[2].transform.parent.localPosition = new Vector3(75, 245,0);
            Items[3].transform.parent.localPosition = new Vector3(0, 50,0);
            base.InitItems(words);
        }


        protected override async UniTask Load()
        {
            // Cancellation of the base load does not throw here, so the Destroyed check below is
            // what stops work on a block that has gone away.
            await base.Load().SuppressCancellationThrow();
            var animRes = await AppCore.Res.LoadAsync<RuntimeAnimatorController>($"historystory.seg/animator/多宝跑步追逐.controller", Token);
            if (animRes.IsLoaded && !Destroyed)
            {
                // The override controller is built from the loaded controller with no clip
                // overrides set here, so it plays the loaded animations.
                var animatorOverrideController =
                    new AnimatorOverrideController(animRes.Result);
                _characterAni.runtimeAnimatorController = animatorOverrideController; 
            }
        }

        protected override void OnFirstInitItem()
        {
            PlayLoopRunSound(true,true);
            // Places the item effect at the screen-space match of the boom effect. OnAnswerRight
            // tweens it with From(), so it flies from the clicked item back to this spot.
            _itemEffectTrans[0].position = OnSetPos(_boomEffect.transform.position,_sceneCamera);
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
            // Hiding and then showing the holder restarts the effect even if it is still playing
            // from the previous round. The SetActive(false)/SetActive(true) pair below does the
            // same for the item effect.
            App.Main.EffectManager.HideHolders(_boomEffect.name,_boomEffect);
            App.Main.EffectManager.ShowHolders(_boomEffect.name,_boomEffect);
            var itemEffectTran = _itemEffectTrans[0];
            var itemEffect = itemEffectTran.gameObject;
            itemEffect.SetActive(false);
            itemEffect.SetActive(true);
            // From() starts the effect at the item's position and moves it over 1 s to its current
            // position, the boom-effect spot set in OnFirstInitItem.
            itemEffectTran.DOMove(item.transform.position, 1.0f).From().OnComplete(delegate
            {
                PlayPursueFlyFeedbackEffectSound();
                AddTimeOut(delegate
                {
                    App.Main.EffectManager.HideHolders(_fastRunEffect.name,_fastRunEffect);
                    App.Main.EffectManager.ShowHolders(_fastRunEffect.name,_fastRunEffect);
                    // Ramps the animator's RunSpeed from 0 to 1 over 0.5 s and fires the reach-out
                    // trigger at the end. SetLink kills the tween if the character object is
                    // destroyed.
                    DOTween.To(() => 0f, x => _characterAni.SetFloat("RunSpeed", x), 1f, 0.5f).SetEase(Ease.InOutQuad).OnComplete(()=>_characterAni.SetTrigger("伸手")).SetLink(_characterAni.gameObject);
                    PlayLoopRunSound(false,true);
                    PlayRunSpeedUpSound();
                    // On the final round GoCatch calls base.OnAnswerRight itself. The return skips
                    // the chase-and-slow path so the round is not completed twice.
                    if (_currentRoundCount == RoundCount)
                    {
                        AddCoroutine(GoCatch(item));
                        return;
                    }
                    AddTimeOut(()=>PlayLoopRunSound(true,true),2.228f);
                    _characterAni.transform.DOBlendableLocalMoveBy(Vector3.right * _chaseDistance, _chaseTime)
                        .SetDelay(0.4f).SetEase(Ease.InOutQuad).SetLink(_characterAni.gameObject);
                    // The callback handed to OnSpeed starts SlowDown, whose completion action
                    // calls base.OnAnswerRight and closes the round.
                    _sceneWidget.backgroundAutoMoveCtrl.OnSpeed(delegate
                    {
                        SlowDown(_chaseDistance, _backTime,()=>base.OnAnswerRight(item));
                    }, 2f, 1f);
                }, 0.5f);
            }).SetLink(itemEffect);
        }

        protected override void OnAnswerWrong(HsGameItemBaseWidget item)
        {
            base.OnAnswerWrong(item);
            _characterAni.SetTrigger("答错");
        }

        private IEnumerator PlayBreatheEffect()
        {
            // After a 0.9 s delay, the breathe effect repeats a 1.6 s cycle: shown for 0.6 s, then
            // hidden for 1 s. The loop has no exit condition of its own.
            yield return Coro.Wait(0.9f);
            while (true)
            {
                App.Main.EffectManager.ShowHolders(_breatheEffect.name,_breatheEffect);
                yield return Coro.Wait(0.6f);
                App.Main.EffectManager.HideHolders(_breatheEffect.name,_breatheEffect);
                yield return Coro.Wait(1);
            }
        }

        /// <summary>
        /// Reverses a chase: RunSpeed eases from 1 to 0 and the character moves back by dis, both
        /// over time seconds. The action runs only when the move back completes.
        /// </summary>
        private void SlowDown(float dis, float time,Action action)
        {
            App.Main.EffectManager.HideHolders(_fastRunEffect.name,_fastRunEffect);
            DOTween.To(() => 1f, x => _characterAni.SetFloat("RunSpeed", x), 0f, time).SetEase(Ease.InOutQuad).SetLink(_characterAni.gameObject);
            _characterAni.transform.DOBlendableLocalMoveBy(Vector3.right * -dis, time).SetEase(Ease.InOutQuad).OnComplete(()=>action?.Invoke()).SetLink(_characterAni.gameObject);
        }

        /// <summary>
        /// Final-round timeline measured from its start. The background is told to stop, and the
        /// enemy moves 1 unit right from 0.4 s to 1.4 s. At 1 s the enemy collapses, its breathing
        /// loop starts and the camera heads to the end point. At 1.5 s the character brakes, and at
        /// 2.0 s it dashes 3.1 units over 0.9 s. At 3.1 s it celebrates, and base.OnAnswerRight
        /// runs at about 4.6 s.
        /// </summary>
        public IEnumerator GoCatch(HsGameItemBaseWidget item)
        {
            _sceneWidget.backgroundAutoMoveCtrl.OnSpeed(delegate { _sceneWidget.backgroundAutoMoveCtrl.OnStop(null,0.2f); }, 1f, 1f);
            _enemyAnima.transform.DOBlendableLocalMoveBy(Vector3.right * 1, 1.0f).SetDelay(0.4f).SetEase(Ease.InOutQuad).SetLink(_enemyAnima.gameObject);
            yield return Coro.Wait(1);
            _enemyAnima.SetTrigger("累趴");
            AddCoroutine(PlayBreatheEffect());
            PlayLoopRunSound(false,true);
            _sceneCamera.transform.DORotate(_cameraEndPoint.eulerAngles, 1f).SetLink(_sceneCamera.gameObject);
            _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1f).SetLink(_sceneCamera.gameObject);
            yield return Coro.Wait(0.5f);
            _characterAni.SetTrigger("刹车");
            PlayBrakeSound();
            yield return Coro.Wait(0.5f);
            _characterAni.transform.DOBlendableLocalMoveBy(Vector3.right * (_catchDistance + 1),
                    _chaseTime * 0.6f)
                .SetEase(Ease.Linear).SetLink(_characterAni.gameObject);
            // Waits the dash time (1.5 × 0.6 = 0.9 s) plus 0.2 s, so the celebration starts after
            // the move has finished.
            yield return Coro.Wait(_chaseTime * 0.6f + 0.2f);
            App.Main.EffectManager.HideHolders(_fastRunEffect.name,_fastRunEffect);
            App.Main.EffectManager.HideHolders(_normalRunEffect.name,_normalRunEffect);
            _characterAni.SetTrigger("Happy");
            PlayDuoBaoHappySound();
            // Turns the character toward a point 10 units along negative z from where it stands,
            // over 0.3 s.
            _characterAni.transform.DOLookAt(_characterAni.transform.position + new Vector3(0,0,-10),0.3f).SetLink(_characterAni.gameObject);
            yield return Coro.Wait(1.5f);
            base.OnAnswerRight(item);
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _enemyAnima = this.FindObjectInGame<Animator>("冬至_NOani_0");
            _enemyAnima.SetTrigger("飞");
            _sceneCamera = this.FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = this.FindObjectInGame<Transform>("CameraEnd");
            _breatheEffect = FindObjectInGame("冬至_NOani_0/喘气特效");
            _normalRunEffect = FindObjectInGame("多宝_NOani_0/YiFuOBJ/走路特效");
            _fastRunEffect = FindObjectInGame("多宝_NOani_0/YiFuOBJ/加速跑");
            _boomEffect = FindObjectInGame("多宝_NOani_0/YiFuOBJ/加速能量反馈特效");
        }
    }

    /// <summary>
    /// Combat scene that loads a combat prefab and places each answer item at one of its end
    /// points. Right answers drive the combat attack through CharacterMove, and wrong answers make
    /// the dog attack.
    /// </summary>
    public class HsWangXiMeng0503Block : HsGameBaseBlock
    {
        private CombatWidget _combat;
        public const string NAME = nameof(HsWangXiMeng0503Block);

        private Camera _targetCamera;
        private Transform _dog;
        private Animator _dogAnima;
        private Transform _cameraEndPoint;
        private GameObject _animaEffect;

        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }

        protected override async UniTask Load()
        {
            // The combat prefab loads before base.Load. If the block is destroyed during this
            // await, the return also skips base.Load.
            var res = await AppCore.Res.LoadAsync<GameObject>($"historystory.seg/prefab/combat.prefab", Token);
            if (Destroyed) return;
            // If the prefab fails to load, _combat stays null, and the null check in
            // InitGameData's loop skips item placement.
            if (res != null && res.Result!=null )
            {
                GameObject obj = UnityEngine.Object.Instantiate(res.Result,_view.GamePrefab.transform);
                _combat = this.AddWidget<CombatWidget>(obj.transform);
                _combat.transform.localPosition = new Vector3(0.44f, -0.41f, -1.48f);
                _combat.transform.localEulerAngles = new Vector3(0, 180, 0);
                _combat.transform.localScale = Vector3.one * 1.5f;
                _combat.SetAttackEffects("historystory.seg/effect/石头攻击特效/石头攻击特效.prefab");
            }
            await base.Load().SuppressCancellationThrow();
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            // Items are created as CombatItemWidget, which the casts in InitGameData and
            // OnAnswerRight depend on.
            Items[index] = this.AddWidget<CombatItemWidget>(tran);
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            // Each item i is paired with _combat.EndPoints[i], so EndPoints needs at least as many
            // entries as Items.
            for (int i = 0; _combat != null && i < Items.Length; i++)
            {
                // OnSetPos maps the world end point through _targetCamera to place the item. The
                // same end point is stored on the item so CharacterMove can aim the attack at it.
                Items[i].transform.position = OnSetPos(_combat.EndPoints[i], _targetCamera);
                ((CombatItemWidget)Items[i]).SetEndPoint(_combat.EndPoints[i]);
            }
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            itemBase.SpecialHide();
            _currentRoundCount++;
            // Round completion is left to the coroutine, which calls base.OnAnswerRight once the
            // combat attack has finished.
            AddCoroutine(CharacterMove((CombatItemWidget)itemBase));
        }

        protected override void OnAnswerWrong(HsGameItemBaseWidget item)
        {
            base.OnAnswerWrong(item);
            _dogAnima.SetTrigger("Attack");
            App.Main.EffectManager.PlayHolders(_animaEffect.name,_animaEffect);
            _combat.OnAnswerWrong(()=>App.Main.EffectManager.HideHolders(_animaEffect.name,_animaEffect),
                "historystory.seg/audio/sound/hdty03001.ogg", 0.5f);
        }

        private IEnumerator CharacterMove(CombatItemWidget item)
        {
            _dogAnima.SetTrigger("Attack");
            App.Main.EffectManager.PlayHolders(_animaEffect.name,_animaEffect);
            // Waits until the combat attack sequence has finished before hiding the casting
            // effect.
            yield return _combat.OnAnswerRight(item.EndPoint,_targetCamera.transform,
                "historystory.seg/audio/sound/hdty03001.ogg", 0.5f);
            App.Main.EffectManager.HideHolders(_animaEffect.name,_animaEffect);
            // On the last round the dog collapses and the camera moves to the end point over 1 s,
            // with the round completing only when that move ends. Earlier rounds complete right
            // away.
            if (_currentRoundCount == RoundCount)
            {
                _dogAnima.SetTrigger("累趴");
                _combat.PlayCharacterHappy();
                _targetCamera.transform.DOMove(_cameraEndPoint.position, 1f).SetLink(_targetCamera.gameObject).OnComplete(()=>base.OnAnswerRight(item));
            }
            else
            {
                _combat.PlayCharacterEscapeHappy();
                base.OnAnswerRight(item);
            }
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _targetCamera = this.FindObjectInGame<Camera>("Camera");
            _dog = this.FindObjectInGame<Transform>("冬至");
            _dogAnima = this.FindObjectInGame<Animator>("冬至/冬至_NOani_0");
            _cameraEndPoint = this.FindObjectInGame<Transform>("CameraEndPoint");
            _animaEffect = FindObjectInGame("冬至/精灵施法特效");
        }
    }
    /// <summary>
    /// Water-attack scene: a trail effect flies from the chosen item to the enemy's attack point.
    /// The round is counted when the trail arrives, and the last hit shows the end effect for 1 s
    /// before the round completes.
    /// </summary>
    public class HsWangXiMeng0504Block : HsGameBaseBlock
    {
        private Transform _itemEffectTran;
        private Vector3 _enemyPos;
        public const string NAME = nameof(HsWangXiMeng0504Block);
        
        #region object

        private Animator _enemyAnima;
        private Transform _attackPoint;
        private Camera _sceneCamera;
        private Transform _cameraEndPoint;
        private GameObject _endEffect;
        #endregion
        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = $"historystory.seg/effect/水魔法拖尾/水魔法拖尾.prefab";
            _itemEffectNum = 1;
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            // The target is computed once at init. A later move of the attack point does not
            // change where the trail lands.
            _enemyPos = OnSetPos(_attackPoint.position, _sceneCamera);
            _itemEffectTran = _itemEffectTrans[0];
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            PlayItemEffectRightSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            PlayItemWaterEffectFlySound();
            // The single trail effect is moved onto the item and restarted by toggling it off and
            // on. It then flies to _enemyPos over 1 s.
            _itemEffectTran.position = item.transform.position;
            _itemEffectTran.gameObject.SetActive(false);
            _itemEffectTran.gameObject.SetActive(true);
            _itemEffectTran.DOMove(_enemyPos, 1.0f).SetLink(_itemEffectTran.gameObject).OnComplete(()=>
            {
                Audio.Sound.PlayAsync("hscharacterwangximeng.seg/audio/sound/wxm0504001.ogg",Token);
                // Unlike the other two blocks, the round counter only advances when the trail
                // reaches the enemy, not when the answer is given.
                _currentRoundCount++;
                _enemyAnima.SetTrigger("Attacked");
                if (_currentRoundCount == RoundCount)
                {
                    _endEffect.SetActive(true);
                    // Delays completion by 1 s so the end effect is visible before the base
                    // handler runs.
                    AddTimeOut(()=>base.OnAnswerRight(item), 1f);
                    return;
                }
                base.OnAnswerRight(item);
            });
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _enemyAnima = this.FindObjectInGame<Animator>("冬至_NOani_0");
            _attackPoint = this.FindObjectInGame<Transform>("冬至_NOani_0/攻击点");
            _sceneCamera = this.FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = this.FindObjectInGame<Transform>("CameraEndPoint");
            _endEffect = FindObjectInGame("代替水");
        }
    }
}
