/*
 * Runs a ground chase after a fleeing enemy in a hill scene, using the same answer flow as the sky
 * version with RunSpeed in place of FlySpeed. Load replaces the character's animator controller
 * with an override controller built on a loaded controller. A right answer hides the item and
 * flies the pursue effect from the item. After a further 0.5 s it restarts the fast-run effect and
 * ramps RunSpeed up. Then a chase-and-return plays, or on the last round a catch sequence. The
 * base right-answer handling runs only at the end of GoChase or GoCatch.
 */
using System.Collections;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using static XPI.Res;
using ILRuntime.Redstone;

namespace Hotfix.ChineseCharacter.History
{
    public class HsJingKe0102Block : HsGameBaseBlock
    {
        private readonly float _chaseDistance = 2;
        /// <summary>
        /// The forward move takes 1.5 s, and the return takes _backTime (2 s).
        /// </summary>
        private readonly float _chaseTime = 1.5f;
        private readonly float _backTime = 2;
        private Animator _characterAni;
        private Animator _enemyAnima;

        private ZhuiZhu_HillWidget _sceneWidget;
        private Camera _sceneCamera;
        private Transform _cameraEndPoint;
        private GameObject _normalRunEffect;
        private GameObject _enemyRunEffect;
        private GameObject _fastRunEffect;
        private GameObject _boomEffect;

        public const string NAME = "HsJingKe0102Block";

        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = GetCommonPursueItemEffectPath();
            _itemEffectNum = 1;
            // The animator is looked up in InitData so that Load can swap its controller later.
            _characterAni = this.FindObjectInGame<Animator>("多宝_NOani_0");
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            _sceneWidget = AddWidget<ZhuiZhu_HillWidget>(_sceneObj.transform);
            _sceneWidget.InitBackgroundAutoMove();
        }

        protected override void InitItems(System.Collections.Generic.List<string> words)
        {
            Items[0].transform.parent.localPosition = new Vector3(20,530,0);
            Items[1].transform.parent.localPosition = new Vector3(220, 440, 0);
            Items[2].transform.parent.localPosition = new Vector3(280, 245, 0);
            Items[3].transform.parent.localPosition = new Vector3(220, 50, 0);
            base.InitItems(words);
        }

        protected override async UniTask Load()
        {
            // SuppressCancellationThrow keeps a cancelled base load from throwing, and the
            // controller load still goes ahead.
            await base.Load().SuppressCancellationThrow();
            var animator = await AppCore.Res.LoadAsync<RuntimeAnimatorController>(
                "historystory.seg/animator/多宝跑步追逐.controller", Token);
            // The controller is applied only if it actually loaded and the block has not been
            // destroyed during the await.
            if (animator.IsLoaded&&!Destroyed)
            {
                var controller = new AnimatorOverrideController(animator.Result);
                _characterAni.runtimeAnimatorController = controller;
            }
        }

        protected override void OnFirstInitItem()
        {
            PlayLoopRunSound(true, true);
            _itemEffectTrans[0].position = OnSetPos(_boomEffect.transform.position,_sceneCamera);
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            PlayItemEffectRightSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            // Unlike the sky version, the chosen item is hidden at once, and the effect starts
            // from item.transform.position.
            item.SpecialHide();
            _currentRoundCount++;
            PlayPursueFlyTrailEffectSound();
            App.Main.EffectManager.HideHolders(_boomEffect.name,_boomEffect);
            App.Main.EffectManager.ShowHolders(_boomEffect.name,_boomEffect);
            var effectTrans = _itemEffectTrans[0];
            var go = effectTrans.gameObject;
            go.SetActive(false);
            go.SetActive(true);
            effectTrans.DOMove(item.transform.position, 1).From().OnComplete(() =>
            {
                PlayPursueFlyFeedbackEffectSound();
                // Waits 0.5 s after the effect arrives before speeding up the run.
                AddTimeOut(() =>
                {
                    App.Main.EffectManager.HideHolders(_fastRunEffect.name,_fastRunEffect);
                    App.Main.EffectManager.ShowHolders(_fastRunEffect.name,_fastRunEffect);
                    DOTween.To(() => 0f, x => { _characterAni.SetFloat("RunSpeed", x); }, 1, 0.5f)
                        .SetEase(Ease.InOutQuad)
                        .SetLink(_characterAni.gameObject);
                    PlayLoopRunSound(false,true);
                    PlayRunSpeedUpSound();
                    if (_currentRoundCount == RoundCount)
                    {
                        AddCoroutine(GoCatch(item));
                    }
                    else
                    {
                        GoChase(item);
                    }
                },0.5f);
            }).SetLink(go);
        }

        protected override void OnAnswerWrong(HsGameItemBaseWidget item)
        {
            base.OnAnswerWrong(item);
            _characterAni.SetTrigger("答错");
        }

        public IEnumerator GoCatch(HsGameItemBaseWidget item)
        {
            _sceneWidget.backgroundAutoMoveCtrl.OnSpeed(null, 1f, 1f);
            // The enemy moves 5 units left over 2 s after a 0.4 s delay, so the 2.4 s wait ends as
            // that move completes.
            _enemyAnima.transform.DOBlendableLocalMoveBy(-Vector3.right * 5,2).SetDelay(0.4f).SetEase(Ease.InOutQuad).SetLink(_enemyAnima.gameObject);
            yield return Coro.Wait(2.4f);
            // A second speed-up, this time followed by a 0.2 s stop, comes as the enemy is hidden.
            _sceneWidget.backgroundAutoMoveCtrl.OnSpeed(() => { _sceneWidget.backgroundAutoMoveCtrl.OnStop(null, 0.2f); }, 1f, 1f);
            _enemyAnima.gameObject.SetActive(false);
            _characterAni.SetTrigger("刹车");
            PlayBrakeSound();
            yield return Coro.Wait(1);
            _sceneCamera.transform.DORotate(_cameraEndPoint.eulerAngles,1).SetLink(_sceneCamera.gameObject);
            _sceneCamera.transform.DOMove(_cameraEndPoint.position,1).SetLink(_sceneCamera.gameObject);
            yield return Coro.Wait(0.5f);
            // The run effects are switched off halfway through the 1 s camera move.
            _enemyRunEffect.SetActive(false);
            _normalRunEffect.SetActive(false);
            _fastRunEffect.SetActive(false);
            yield return Coro.Wait(0.5f);
            _characterAni.SetTrigger("Happy");
            PlayDuoBaoHappySound();
            // Looks at a point 10 units along -Z from the character, turning it to face -Z.
            _characterAni.transform.DOLookAt(_characterAni.transform.position+Vector3.forward*-10, 0.3f).SetLink(_characterAni.gameObject);
            yield return Coro.Wait(1.5f);
            // The waits add up to 2.4 + 1 + 0.5 + 0.5 + 1.5 = 5.9 s before the base right-answer
            // handling runs.
            base.OnAnswerRight(item);
        }

        public void GoChase(HsGameItemBaseWidget item)
        {
            AddTimeOut(()=>PlayLoopRunSound(true,true),2.228f);
            // Moves 2 units right over 1.5 s after a 0.4 s delay; the callback below later moves
            // the same 2 units back.
            _characterAni.transform.DOBlendableLocalMoveBy(Vector3.right*_chaseDistance,_chaseTime).SetDelay(0.4f).SetEase(Ease.InOutQuad).SetLink(_characterAni.gameObject);
            _sceneWidget.backgroundAutoMoveCtrl.OnSpeed(() =>
            {
                // The fast-run effect is hidden as the character slows down and drops back.
                App.Main.EffectManager.HideHolders(_fastRunEffect.name,_fastRunEffect);
                DOTween.To(() => 1f, x => { _characterAni.SetFloat("RunSpeed", x); }, 0, _backTime)
                    .SetEase(Ease.InOutQuad)
                    .SetLink(_characterAni.gameObject);
                _characterAni.transform.DOBlendableLocalMoveBy(Vector3.right * -_chaseDistance, _backTime).SetEase(Ease.InOutQuad)
                    .OnComplete(() => base.OnAnswerRight(item)).SetLink(_characterAni.gameObject);
            }, 2f, 1f);
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _enemyAnima = this.FindObjectInGame<Animator>("汉字@强盗_互动_移动");
            // The enemy's Run trigger is set as soon as the enemy is found.
            _enemyAnima.SetTrigger("Run");
            _sceneCamera = this.FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = this.FindObjectInGame<Transform>("CameraEnd");
            _enemyRunEffect = FindObjectInGame("汉字@强盗_互动_移动/走路特效");
            _normalRunEffect = FindObjectInGame("多宝_NOani_0/YiFuOBJ/走路特效");
            _fastRunEffect = FindObjectInGame("多宝_NOani_0/YiFuOBJ/加速跑");
            _boomEffect = FindObjectInGame("多宝_NOani_0/YiFuOBJ/加速能量反馈特效");
        }
    }
}
