/*
 * Runs a chase between a running character and a fleeing enemy while a ZhuiZhu_FieldWidget scrolls
 * the background. Each correct answer flies the item effect back to the character and speeds it
 * up. On every round but the last, the character lunges forward _chaseDistance and is eased back
 * by the same amount, so it ends where it started before the base answer handling runs. On the
 * last round GoCatch instead stops the background, exhausts the enemy, moves the camera to
 * CameraEnd and runs the character into the catch. _currentRoundCount is raised at the start of
 * OnAnswerRight, and the last-round test uses that new value.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using App.Main;
using DG.Tweening;
using Cysharp.Threading.Tasks;
using ILRuntime.Redstone;

namespace Hotfix.ChineseCharacter.History
{
    public class HsQiJiGuang0502Block : HsGameBaseBlock
    {
        public const string NAME = "HsQiJiGuang0502Block";

        /// <summary>
        /// In GoCatch the final run covers _catchDistance + 1, which is 3.1 units; in a normal
        /// round the _chaseDistance forward over _chaseTime and back over _backTime cancel out.
        /// </summary>
        private readonly float _catchDistance = 2.1f;
        private readonly float _chaseDistance = 2f;
        private readonly float _chaseTime = 1.5f;
        private readonly float _backTime = 2f;
        private readonly float _endEffectDelayTime = 0.1f;

        private Animator _characterAni;

        private ZhuiZhu_FieldWidget _sceneWidget;
        private Animator _enemyAnima;
        private Camera _sceneCamera;
        private Transform _cameraEndPoint;
        private GameObject _breatheEffect;
        private GameObject _normalRunEffect;
        private GameObject _enemyRunEffect;
        private GameObject _fastRunEffect;
        private GameObject _boomEffect;

        protected override void InitData()
        {
            base.InitData();

            _itemEffectPath = GetCommonPursueItemEffectPath();
            _itemEffectNum = 1;

            // Looked up in InitData rather than FindGameObject; Load later swaps its controller.
            _characterAni = FindObjectInGame<Animator>("多宝_NOani_0");
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();

            _enemyAnima = FindObjectInGame<Animator>("酉鸡_NOani_0");
            // The enemy starts running as soon as it is found.
            _enemyAnima.SetTrigger("Run");
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("CameraEnd");
            _breatheEffect = FindObjectInGame("酉鸡_NOani_0/喘气特效");
            _enemyRunEffect = FindObjectInGame("酉鸡_NOani_0/走路特效");
            _normalRunEffect = FindObjectInGame("多宝_NOani_0/YiFuOBJ/走路特效");
            _fastRunEffect = FindObjectInGame("多宝_NOani_0/YiFuOBJ/加速跑");
            _boomEffect = FindObjectInGame("多宝_NOani_0/YiFuOBJ/加速能量反馈特效");
        }


        protected override void InitGameData()
        {
            base.InitGameData();

            _sceneWidget = AddWidget<ZhuiZhu_FieldWidget>(_sceneObj.transform);

            _sceneWidget.InitBackgroundAutoMove();
        }

        protected override void InitItems(List<string> words)
        {

            // Fixed layout for the four item slots, set on their parent transforms before the base
            // setup; this indexes Items 0 to 3, so at least four must exist.
            Items[0].transform.parent.localPosition = new Vector3(-200f, 530f, 0);
            Items[1].transform.parent.localPosition = new Vector3(0f, 440f, 0);
            Items[2].transform.parent.localPosition = new Vector3(75f, 245f, 0);
            Items[3].transform.parent.localPosition = new Vector3(0, 50, 0);

            base.InitItems(words);
        }
        protected override async UniTask Load()
        {
            // Cancellation of the base load is swallowed so the controller load below still runs,
            // and the Destroyed check after it guards against a torn-down block.
            await base.Load().SuppressCancellationThrow();
            var p = await AppCore.Res.LoadAsync<RuntimeAnimatorController>("historystory.seg/animator/多宝跑步追逐.controller", Token);
            if (p.IsLoaded && !Destroyed)
            {

                // Wrapping the loaded controller in an override controller gives this character
                // its own controller instance built from it.
                var overrideController = new AnimatorOverrideController(p.Result);
                _characterAni.runtimeAnimatorController = overrideController;

            }
        }
        protected override void OnFirstInitItem()
        {
            PlayLoopRunSound();
            // The item effect rests at the screen point matching the boost effect, and each answer
            // flies it from the item back to here.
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
            _currentRoundCount += 1;
            PlayPursueFlyTrailEffectSound();

            // Hiding then showing the boost holder replays it from its start.
            EffectManager.HideHolders(_boomEffect.name,_boomEffect);
            EffectManager.ShowHolders(_boomEffect.name,_boomEffect);
            Transform effectTrans = _itemEffectTrans[0];
            var effect = effectTrans.gameObject;
            effectTrans.gameObject.SetActive(false);
            effect.SetActive(true);
            // From() makes the tween start at the item and end at the resting position set in
            // OnFirstInitItem.
            effectTrans.DOMove(item.transform.position, 1).From().SetLink(effectTrans.gameObject).
            OnComplete(() =>
            {
                PlayPursueFlyFeedbackEffectSound();
                AddTimeOut(() =>
                {
                    EffectManager.HideHolders(_fastRunEffect.name,_fastRunEffect);
                    EffectManager.ShowHolders(_fastRunEffect.name,_fastRunEffect);
                    // RunSpeed ramps from 0 to 1 in 0.5 s, then the reaching animation triggers.
                    DOTween.To(() => 0f, x => _characterAni.SetFloat("RunSpeed", x), 1.0f, 0.5f).SetEase(Ease.InOutQuad).SetLink(_characterAni.gameObject).OnComplete(()=>
                    {
                        _characterAni.SetTrigger("伸手");
                    });

                    PlayLoopRunSound(false);
                    PlayRunSpeedUpSound();
                    // Because the counter was already raised above, equality with RoundCount marks
                    // the final answer.
                    if (_currentRoundCount == RoundCount)
                    {
                        AddCoroutine(GoCatch(item));
                    }
                    else
                    {
                        // The normal run loop sound resumes 2.228 s later, after the speed-up
                        // sound.
                        AddTimeOut(() =>
                        {
                            PlayLoopRunSound();
                        }, 2.228f);

                        _characterAni.transform.DOBlendableLocalMoveBy(Vector3.right * _chaseDistance, _chaseTime).SetDelay(0.4f).
                            SetEase(Ease.InOutQuad).SetLink(_characterAni.gameObject);

                        // When the background speed change calls back, the character is eased back
                        // by the same _chaseDistance over _backTime, and then the base class takes
                        // the answer.
                        _sceneWidget.backgroundAutoMoveCtrl.OnSpeed(() =>
                        {
                            SlowDown(_chaseDistance, _backTime, () =>
                            {
                                base.OnAnswerRight(item);
                            });
                        }, 2f, 1f);
                    }
                }, 0.5f);
            });
        }
        protected override void OnAnswerWrong(HsGameItemBaseWidget item)
        {
            base.OnAnswerWrong(item);
            _characterAni.SetTrigger("答错");
        }

        /// <summary>
        /// Loops until its coroutine is stopped: after 0.9 s it shows the panting effect for 0.6 s
        /// and hides it for 1 s, a 1.6 s cycle.
        /// </summary>
        IEnumerator PlayBreatheEffect()
        {
            yield return Coro.Wait(0.9f);
            while (true)
            {
                EffectManager.ShowHolders(_breatheEffect.name,_breatheEffect);
                yield return Coro.Wait(0.6f);
                EffectManager.HideHolders(_breatheEffect.name,_breatheEffect);
                yield return Coro.Wait(1f);
            }
        }

        /// <summary>
        /// Reverses a boost: it stops the fast-run effect, then ramps RunSpeed from 1 to 0 and
        /// moves the character left by dis, both over time, and finally calls action, which may be
        /// null.
        /// </summary>
        void SlowDown(float dis, float time, System.Action action)
        {
            EffectManager.HideHolders(_fastRunEffect.name,_fastRunEffect);
            DOTween.To(() => 1.0f, x => _characterAni.SetFloat("RunSpeed", x), 0.0f, time).SetEase(Ease.InOutQuad).SetLink(_characterAni.gameObject);
            _characterAni.transform.DOBlendableLocalMoveBy(Vector3.right * -dis, time).SetEase(Ease.InOutQuad).SetLink(_characterAni.gameObject).OnComplete(()=>
            {
                action?.Invoke();
            });
        }
        public IEnumerator GoCatch(HsGameItemBaseWidget item)
        {
            // The background speeds up and then stops within 0.2 s on its callback, while the
            // enemy gains 1 unit with its run effect turned off.
            _sceneWidget.backgroundAutoMoveCtrl.OnSpeed(() =>
            {
                _sceneWidget.backgroundAutoMoveCtrl.OnStop(null,0.2f);
            }, 1f, 1f);

            _enemyAnima.transform.DOBlendableLocalMoveBy(Vector3.right * 1f, 1f).SetDelay(0.4f).
             SetEase(Ease.InOutQuad).SetLink(_enemyAnima.gameObject);

            _enemyRunEffect.SetActive(false);
            // Timeline: the enemy collapses at 1 s as the camera starts moving, the brake comes at
            // 1.5 s, the final run starts at 2 s and lasts 0.9 s (_chaseTime * 0.6), the
            // celebration begins at 3.1 s and base answer handling at 4.6 s.
            yield return Coro.Wait(1f);
            _enemyAnima.SetTrigger("累趴");
            AddCoroutine(PlayBreatheEffect());
            PlayLoopRunSound(false);
            _sceneCamera.transform.DORotate(_cameraEndPoint.eulerAngles, 1f).SetLink(_sceneCamera.gameObject);
            _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1f).SetLink(_sceneCamera.gameObject);
            yield return Coro.Wait(0.5f);
            _characterAni.SetTrigger("刹车");
            PlayBrakeSound();
            yield return Coro.Wait(0.5f);

            _characterAni.transform.DOBlendableLocalMoveBy(Vector3.right * (_catchDistance + 1), _chaseTime * 0.6f).
                SetEase(Ease.Linear).SetLink(_characterAni.gameObject);

            yield return Coro.Wait(_chaseTime * 0.6f + 0.2f);
            EffectManager.HideHolders(_fastRunEffect.name,_fastRunEffect);
            EffectManager.HideHolders(_normalRunEffect.name,_normalRunEffect);
            _characterAni.SetTrigger("Happy");
            PlayDuoBaoHappySound();
            // Turns the character toward a point 10 units along -z from itself, so it faces that
            // world direction.
            _characterAni.transform.DOLookAt(_characterAni.transform.position + new Vector3(0,0,-10),0.3f).SetLink(_characterAni.gameObject);
            yield return Coro.Wait(1.5f);

            base.OnAnswerRight(item);
        }
    }
}
