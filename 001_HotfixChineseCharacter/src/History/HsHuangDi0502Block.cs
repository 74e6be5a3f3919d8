/*
 * Drives a chase scene. Each correct answer sends the item effect from the answer to the boost
 * point and speeds up the running character. It then runs either a short surge-and-return chase
 * or, on the final round, the catch sequence. OnAnswerRight, GoChase and GoCatch share the
 * scrolling background widget, the character animator and the round counter. They hand control
 * back to base.OnAnswerRight only when their tweens or coroutine finish.
 */
using Babybus.Evo.ScriptEngine;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using ILRuntime.Redstone;

namespace Hotfix.ChineseCharacter.History
{
    /// <summary>
    /// 新汉字-黄炎帝争天下 追逐 互动图 
    /// </summary>
    public class HsHuangDi0502Block : HsGameBaseBlock
    {
        public const string NAME = "HsHuangDi0502Block";
        private Animator _enemyAnima;
        private Camera _sceneCamera;
        private Transform _cameraEndPoint;
        private Animator _characterAni;
        /// <summary>
        /// Distances are local units along x and times are seconds. For example, GoCatch moves
        /// _catchDistance + 1 = 3.1 units in _chaseTime * 0.6 = 0.9 s.
        /// </summary>
        private float _catchDistance = 2.1f;
        private float _chaseDistance = 2f;
        private float _chaseTime = 1.5f;
        private float _backTime = 2f;
        
        private GameObject _breatheEffect;
        private GameObject _monsterRunEffect;
        private GameObject _normalRunEffect;
        private GameObject _fastRunEffect;
        private GameObject _boomEffect;
        private ZhuiZhu_SpaceWidget _sceneWidget;

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _enemyAnima = FindObjectInGame<Animator>("汉字@蚩尤_互动_跑步");
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("CameraEnd");
            _breatheEffect = FindObjectInGame("汉字@蚩尤_互动_跑步/喘气特效");
            _monsterRunEffect = FindObjectInGame("汉字@蚩尤_互动_跑步/走路特效");
            _normalRunEffect = FindObjectInGame("多宝_NOani_0/YiFuOBJ/走路特效");
            _fastRunEffect = FindObjectInGame("多宝_NOani_0/YiFuOBJ/加速跑");
            _boomEffect = FindObjectInGame("多宝_NOani_0/YiFuOBJ/加速能量反馈特效");
        }

        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = GetCommonPursueItemEffectPath();
            _itemEffectNum = 1;
            // The character animator is looked up here; Load assigns its controller, and the
            // answer handlers drive its parameters.
            _characterAni = FindObjectInGame<Animator>("多宝_NOani_0");
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            _sceneWidget = AddWidget<ZhuiZhu_SpaceWidget>(_sceneObj.transform);
            _sceneWidget.InitBackgroundAutoMove();
        }

        protected override void InitItems(List<string> words)
        {
            // Fixed local positions are set for the parents of the first four items before
            // base.InitItems runs, so at least four items must exist.
            Items[0].transform.parent.localPosition = new Vector3(-200f,530f,0f);
            Items[1].transform.parent.localPosition = new Vector3(0f,440f,0f);
            Items[2].transform.parent.localPosition = new Vector3(75f,245f,0f);
            Items[3].transform.parent.localPosition = new Vector3(0f,50f,0f);
            base.InitItems(words);
        }
        
        protected override async UniTask Load()
        {
            await base.Load().SuppressCancellationThrow();
            
            var res = await AppCore.Res.LoadAsync<RuntimeAnimatorController>("historystory.seg/animator/多宝跑步追逐.controller",Token);
            // The override controller wraps the loaded chase controller. Nothing is assigned if
            // loading failed or the block was destroyed meanwhile.
            if (res.IsLoaded&&!Destroyed)
            {
                AnimatorOverrideController overrideController = new AnimatorOverrideController(res.Result);
                _characterAni.runtimeAnimatorController = overrideController;
            }
        }

        protected override void OnFirstInitItem()
        {
            PlayLoopRunSound();
            // Replaces the base behaviour: it starts the looping run sound and parks the single
            // item effect (_itemEffectNum is 1) at the boost effect's position mapped through
            // OnSetPos.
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
            // The counter rises immediately, so the final-round check in the timeout below sees
            // the updated value. With RoundCount 3, the first two right answers chase and the
            // third catches.
            _currentRoundCount++;
            PlayPursueFlyTrailEffectSound();
            // Hiding then showing the holders, and toggling the node off and on, restarts effects
            // that may still be playing from the previous round.
            App.Main.EffectManager.HideHolders(_boomEffect.name,_boomEffect);
            App.Main.EffectManager.ShowHolders(_boomEffect.name,_boomEffect);
            var trans = _itemEffectTrans[0];
            var node = trans.gameObject;
            node.SetActive(false);
            node.SetActive(true);
            // From() makes the effect travel over 1 s from the answer's position to its parked
            // position.
            trans.DOMove(item.transform.position, 1f).From().OnComplete(() =>
            {
                PlayPursueFlyFeedbackEffectSound();
                AddTimeOut(() =>
                {
                    App.Main.EffectManager.HideHolders(_fastRunEffect.name, _fastRunEffect);
                    App.Main.EffectManager.ShowHolders(_fastRunEffect.name, _fastRunEffect);
                    // RunSpeed ramps from 0 to 1 over 0.5 s and then the animator trigger fires;
                    // GoChase later ramps RunSpeed back to 0.
                    DOTween.To(() => 0, x => _characterAni.SetFloat("RunSpeed",x), 1f, 0.5f).SetEase(Ease.InOutQuad)
                        .OnComplete(() =>
                        {
                            _characterAni.SetTrigger("伸手");
                        }).SetLink(_characterAni.gameObject);
                    PlayLoopRunSound(false);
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
                
            }).SetLink(node);
        }

        protected override void OnAnswerWrong(HsGameItemBaseWidget item)
        {
            base.OnAnswerWrong(item);
            _characterAni.SetTrigger("答错");
        }

        /// <summary>
        /// 多宝跑步(前后摆动)
        /// </summary>
        public void GoChase(HsGameItemBaseWidget item)
        {
            // The loop run sound, stopped in OnAnswerRight, resumes 2.228 s after the chase
            // starts.
            AddTimeOut(() =>
            {
                PlayLoopRunSound();
            }, 2.228f);
            // Blendable moves add offsets, so this 2-unit surge and the later 2-unit return cancel
            // out, even if they overlap.
            _characterAni.transform.DOBlendableLocalMoveBy(Vector3.right * _chaseDistance, _chaseTime).SetDelay(0.4f).SetEase(Ease.InOutQuad).SetLink(_characterAni.gameObject);
            _sceneWidget.backgroundAutoMoveCtrl.OnSpeed(() =>
            {
                App.Main.EffectManager.HideHolders(_fastRunEffect.name, _fastRunEffect);
                DOTween.To(() => 1, x => _characterAni.SetFloat("RunSpeed",x),0f,_backTime).SetEase(Ease.InOutQuad).SetLink(_characterAni.gameObject);
                // base.OnAnswerRight is reached only when this 2 s return move completes, so the
                // next round waits for the character to be back.
                _characterAni.transform.DOBlendableLocalMoveBy(Vector3.right * -_chaseDistance, _backTime)
                        .SetEase(Ease.InOutQuad).
                    OnComplete(() =>
                    {
                        base.OnAnswerRight(item);
                    }).SetLink(_characterAni.gameObject);
            },2);
        }

        
        
        /// <summary>
        /// Shows the breathing effect, then toggles it every 0.5 s in an endless loop that never
        /// ends by itself.
        /// </summary>
        private IEnumerator PlayBreatheEffect()
        {
            App.Main.EffectManager.ShowHolders(_breatheEffect.name,_breatheEffect);
            yield return Coro.Wait(0.5f);
            while (true)
            {

                App.Main.EffectManager.ShowHolders(_breatheEffect.name,_breatheEffect);
                yield return Coro.Wait(0.5f);
                App.Main.EffectManager.HideHolders(_breatheEffect.name,_breatheEffect);
                yield return Coro.Wait(0.5f);
            }
        }

        public IEnumerator GoCatch(HsGameItemBaseWidget item)
        {
            // The background is sped up, and inside the OnSpeed callback it is told to stop over
            // 0.2 s.
            _sceneWidget.backgroundAutoMoveCtrl.OnSpeed(() =>
            {
                _sceneWidget.backgroundAutoMoveCtrl.OnStop(null,0.2f);
            },1);
            // The enemy moves 1 unit right. After the 1 s wait it switches to the exhausted
            // trigger and the breathing loop starts.
            _enemyAnima.transform.DOBlendableLocalMoveBy(Vector3.right, 1f).SetDelay(0.4f).SetEase(Ease.InOutQuad).SetLink(_enemyAnima.gameObject);
            yield return Coro.Wait(1f);
            _monsterRunEffect.SetActive(false);
            _enemyAnima.SetTrigger("累趴");
            AddCoroutine(PlayBreatheEffect());
            PlayLoopRunSound(false);
            // The camera's 1 s move to CameraEnd overlaps the brake steps that start 0.5 s later.
            _sceneCamera.transform.DORotate(_cameraEndPoint.eulerAngles, 1f).SetLink(_sceneCamera.gameObject);
            _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1).SetLink(_sceneCamera.gameObject);
            yield return Coro.Wait(0.5f);
            _characterAni.SetTrigger("刹车");
            PlayBrakeSound();
            yield return Coro.Wait(0.5f);
            _characterAni.transform.DOBlendableLocalMoveBy(Vector3.right * (_catchDistance + 1), _chaseTime * 0.6f).SetEase(Ease.Linear)
                .SetLink(_characterAni.gameObject);
            // Waits out the 0.9 s move plus 0.2 s before the celebration starts.
            yield return Coro.Wait(_chaseTime * 0.6f + 0.2f);
            App.Main.EffectManager.HideHolders(_fastRunEffect.name,_fastRunEffect);
            App.Main.EffectManager.HideHolders(_normalRunEffect.name,_normalRunEffect);
            _characterAni.SetTrigger("Happy");
            PlayDuoBaoHappySound();
            // Turns the character over 0.3 s toward a point 10 units along -z from itself.
            _characterAni.transform.DOLookAt(_characterAni.transform.position +new Vector3(0f,0f,-10f),0.3f).SetLink(_characterAni.gameObject);
            yield return Coro.Wait(1.5f);
            // The catch sequence takes about 4.6 s (1 + 0.5 + 0.5 + 1.1 + 1.5) before the round
            // passes to the base.
            base.OnAnswerRight(item);
        }
    }
}
