/*
 * Runs a chase round in which the character animator pursues the enemy animator across a scrolling
 * riverside background. On a right answer the item is hidden, a burst flies from the item back to
 * the character, and after a short pause the run speeds up. Every round but the last then plays
 * GoChase, which surges forward and drifts back. The round that brings _currentRoundCount to
 * RoundCount plays GoCatch instead, which halts the scenery, swings the camera and ends on a happy
 * pose. Both paths call base.OnAnswerRight only when their animation ends, and the looping run
 * sound is switched on and off across these steps and stopped on removal.
 */
using System.Collections;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using ILRuntime.Redstone;
using UnityEngine;
using DG.Tweening;
using static ILRuntime.Redstone.Coro;

namespace Hotfix.ChineseCharacter.History
{
    /// <summary>
    /// 孔子-追逐
    /// </summary>
    public class HsKongZi0502Block : HsGameBaseBlock
    {
        /// <summary>
        /// Distances and seconds used by the chase tweens: GoChase moves the character 2 right in
        /// 1.5 s and back in 2 s, and GoCatch moves it 2.1 + 1 = 3.1 right over 1.5 × 0.6 = 0.9 s.
        /// </summary>
        private readonly float _catchDistance = 2.1f;
        private readonly float _chaseDistance = 2f;
        private readonly float _chaseTime = 1.5f;
        private readonly float _backTime = 2f;

        /// <summary>
        /// 人物动画
        /// </summary>
        Animator _characterAni;

        public const string NAME = "HsKongZi0502Block";

        private Animator _enemyAni;
        private Camera _sceneCamera;
        private Transform _cameraEndPoint;
        private GameObject _boomEffect;
        private GameObject _normalRunEffect;
        private GameObject _fastRunEffect;
        private GameObject _breatheEffect;

        /// <summary>
        /// 追逐的场景背景
        /// </summary>
        private ZhuiZhu_RiverSideWidget _sceneWidget;

        protected override void InitData()
        {
            base.InitData();
            // A single pursue item effect is used; its transform, _itemEffectTrans[0], is the
            // burst that OnAnswerRight flies.
            _itemEffectPath = GetCommonPursueItemEffectPath();
            _itemEffectNum = 1;

            //动画
            _characterAni = FindObjectInGame<Animator>("多宝_NOani_0");
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            _sceneWidget = AddWidget<ZhuiZhu_RiverSideWidget>(_sceneObj.transform);
            _sceneWidget.InitBackgroundAutoMove();
        }

        protected override async UniTask Load()
        {
            await base.Load();

            // The loaded controller is wrapped in an AnimatorOverrideController and assigned only
            // if loading succeeded and the block was not destroyed during the await; otherwise the
            // character keeps its current controller.
            var data = await AppCore.Res.LoadAsync<RuntimeAnimatorController>(R.Misc.History.historystory_seg.animator._duo_bao_pao_bu_zhui_zhu_controller, Token);
            if (data.IsLoaded && !this.Destroyed)
            {
                AnimatorOverrideController newController = new AnimatorOverrideController(data.Result);
                _characterAni.runtimeAnimatorController = newController;
            }
        }

        protected override void InitItems(List<string> words)
        {
            // The parents of the four items are placed before base.InitItems runs, so this block
            // needs at least four items.
            Items[0].transform.parent.localPosition = new Vector3(-200f, 530f, 0);
            Items[1].transform.parent.localPosition = new Vector3(0f, 440f, 0);
            Items[2].transform.parent.localPosition = new Vector3(75f, 245f, 0);
            Items[3].transform.parent.localPosition = new Vector3(0f, 50f, 0);
            base.InitItems(words);
        }

        protected override void OnFirstInitItem()
        {
            base.OnFirstInitItem();
            PlayLoopRunSound(true, true);
            //练习的爆炸
            _itemEffectTrans[0].position = OnSetPos(_boomEffect.transform.position, null);
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            PlayItemEffectRightSound();
        }

        /// <summary>
        /// 答对之后 表现反馈
        /// </summary>
        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            // base.OnAnswerRight is not called here. GoChase or GoCatch calls it once their
            // animation finishes, so the base handling waits for the whole sequence.
            item.SpecialHide();
            // The count rises before the check below, so with RoundCount 3 the third right answer
            // takes the GoCatch path.
            _currentRoundCount++;
            PlayPursueFlyTrailEffectSound();
            
            //爆炸
            App.Main.EffectManager.HideHolders(_boomEffect.name, _boomEffect);
            App.Main.EffectManager.ShowHolders(_boomEffect.name, _boomEffect);
            var burst = _itemEffectTrans[0];
            burst.gameObject.SetActive(false);
            burst.gameObject.SetActive(true);
            //出箭头
            burst.DOMove(item.CurrentTrans.position, 1f).From()
            .OnComplete(() =>
            {
                PlayPursueFlyFeedbackEffectSound();
                AddTimeOut(() =>
                {
                    //加速的效果
                    App.Main.EffectManager.HideHolders(_fastRunEffect.name ,_fastRunEffect);
                    App.Main.EffectManager.ShowHolders(_fastRunEffect.name, _fastRunEffect);
                    // RunSpeed ramps from 0 to 1 in 0.5 s, and the 伸手 trigger fires when the ramp
                    // ends. SetUpdate(true) keeps the tween running regardless of Time.timeScale.
                    DOTween.To(() =>
                    {
                        return 0f;
                    }, x => _characterAni.SetFloat("RunSpeed", x),1, 0.5f
                    ).SetEase(Ease.InOutQuad).OnComplete(() => { _characterAni.SetTrigger("伸手"); }).SetLink(_characterAni.gameObject).SetUpdate(true);
                    //音效
                    PlayLoopRunSound(false, true);
                    PlayRunSpeedUpSound();
                    if (_currentRoundCount == RoundCount)
                    {
                        AddCoroutine(GoCatch(item));
                    }
                    else
                    {
                        GoChase(item);
                    }
                }, 0.5f);
            })
            .SetLink(burst.gameObject);
        }

        protected override void OnAnswerWrong(HsGameItemBaseWidget item)
        {
            base.OnAnswerWrong(item);
            _characterAni.SetTrigger("答错");
        }

        public void GoChase(HsGameItemBaseWidget item)
        {
            // Restarts the looping run sound 2.228 s later, after OnAnswerRight switched it off
            // for the speed-up sound.
            AddTimeOut(() =>
            {
                PlayLoopRunSound(true, true);
            }, 2.228f);
            // Blendable moves add offsets, so this +2 and the later −2 bring the character back to
            // its starting spot.
            _characterAni.transform.DOBlendableLocalMoveBy(Vector3.right * _chaseDistance, _chaseTime).SetDelay(0.4f).SetEase(Ease.InOutQuad)
                .SetLink(_characterAni.gameObject);
            // The OnSpeed callback eases the run back down. RunSpeed falls from 1 to 0 and the
            // character drifts back over _backTime (2 s), and only after that drift does the base
            // right-answer handling run.
            _sceneWidget.backgroundAutoMoveCtrl.OnSpeed(() =>
            {
                App.Main.EffectManager.HideHolders(_fastRunEffect.name, _fastRunEffect);
                DOTween.To(() =>
                {
                    return 1f;
                }, x => _characterAni.SetFloat("RunSpeed", x), 0, _backTime
                ).SetEase(Ease.InOutQuad).SetLink(_characterAni.gameObject).SetUpdate(true);
                _characterAni.transform.DOBlendableLocalMoveBy(Vector3.right * -_chaseDistance, _backTime).SetEase(Ease.InOutQuad).OnComplete(()=>
                {
                    base.OnAnswerRight(item);
                }).SetLink(_characterAni.gameObject);
            },2, 1);
        }

        public IEnumerator GoCatch(HsGameItemBaseWidget item)
        {
            // The background speeds up once more, and its callback stops it over 0.2 s so the
            // scenery halts for the catch.
            _sceneWidget.backgroundAutoMoveCtrl.OnSpeed(() => { _sceneWidget.backgroundAutoMoveCtrl.OnStop(null, 0.2f); }, 1, 1);
            // The enemy moves 1 unit right and then collapses one second later on the 累趴 trigger.
            _enemyAni.transform.DOBlendableLocalMoveBy(Vector3.right, 1f).SetDelay(0.4f).SetEase(Ease.InOutQuad).SetLink(_enemyAni.gameObject);
            yield return Wait(1f);
            _enemyAni.SetTrigger("累趴");
            AddCoroutine(PlayBreatheEffect());
            // The camera rotates and moves to CameraEnd in parallel, each over 1 s.
            _sceneCamera.transform.DORotate(_cameraEndPoint.eulerAngles, 1).SetLink(_sceneCamera.gameObject);
            _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1).SetLink(_sceneCamera.gameObject);
            yield return Wait(0.5f);
            _characterAni.SetTrigger("刹车");
            PlayBrakeSound();
            yield return Wait(0.5f);
            // Moves the character 3.1 right in 0.9 s. The wait after it adds 0.2 s so the move is
            // finished before the celebration starts.
            _characterAni.transform.DOBlendableLocalMoveBy(Vector3.right * (_catchDistance + 1), _chaseTime * 0.6f).SetEase(Ease.Linear)
                .SetLink(_characterAni.gameObject);
            yield return Wait(_chaseTime * 0.6f + 0.2f);
            PlayLoopRunSound(false, true);
            _fastRunEffect.SetActive(false);
            _normalRunEffect.SetActive(false);
            _characterAni.SetTrigger("Happy");
            PlayDuoBaoHappySound();
            // Turns the character over 0.3 s to face the point 10 units along −Z.
            _characterAni.transform.DOLookAt(_characterAni.transform.position + new Vector3(0, 0, -10), 0.3f).SetLink(_characterAni.gameObject);
            yield return Wait(1.5f);
            // Counting the waits, 1 + 0.5 + 0.5 + 1.1 + 1.5 = 4.6 s pass before the base
            // right-answer handling runs.
            base.OnAnswerRight(item);
        }

        IEnumerator PlayBreatheEffect()
        {
            // Starts 0.6 s after the collapse and then repeats a 1.5 s cycle without end, with the
            // effect shown for 0.5 s and hidden for 1 s.
            yield return Wait(0.6f);
            while (true)
            {
                App.Main.EffectManager.HideHolders(_breatheEffect.name, _breatheEffect);
                App.Main.EffectManager.ShowHolders(_breatheEffect.name, _breatheEffect);
                yield return Wait(0.5f);
                App.Main.EffectManager.HideHolders(_breatheEffect.name, _breatheEffect);
                yield return Wait(1f);
            }
        }

        protected override void OnRemoved()
        {
            base.OnRemoved();
            // Stops the looping run sound so it does not continue if the block is removed mid-run.
            PlayLoopRunSound(false, true);
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();

            _enemyAni = FindObjectInGame<Animator>("立夏_NOani_0");
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("CameraEnd");
            _breatheEffect = FindObjectInGame("立夏_NOani_0/喘气特效");
            _normalRunEffect = FindObjectInGame("多宝_NOani_0/YiFuOBJ/走路特效");
            _fastRunEffect = FindObjectInGame("多宝_NOani_0/YiFuOBJ/加速跑");
            _boomEffect = FindObjectInGame("多宝_NOani_0/YiFuOBJ/加速能量反馈特效");
        }
    }
}
