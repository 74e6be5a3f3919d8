/*
 * Runs a pursuit game in which the character chases a fleeing figure across an auto-scrolling
 * background. InitData finds the character's animator, and Load then swaps in an override
 * controller built from a loaded controller. Each right answer flies the item effect from the
 * answered item to the character, restarts the fast-run effects and ramps the RunSpeed parameter
 * up. A non-final round then surges forward and eases back. The final round moves the figure off,
 * brakes, swings the camera to an end point and plays a happy reaction. In both branches,
 * base.OnAnswerRight runs only at the end of its tween chain.
 */
using App.Main;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsXiuChangCheng0203Block: HsGameBaseBlock
    {
        private Animator _characterAni;
        private ZhuiZhu_ForestWidget _sceneWidget;
        public const string NAME = "HsXiuChangCheng0203Block";
        
        /// <summary>
        /// The forward surge and the return both move by this distance, so the character ends each
        /// chase round where it started.
        /// </summary>
        private readonly float _chaseDistance = 2f;
        private readonly float _chaseTime = 1.5f;
        private readonly float _backTime = 2f;
        
        private Camera _targetCamera;
        private Transform _cameraEndPoint;
        private Transform _robberTran;
        private Animator _enemyAnima;
        private GameObject _boomEffect;
        private GameObject _normalRunEffect;
        private GameObject _fastRunEffect;

        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = GetCommonPursueItemEffectPath();
            _itemEffectNum = 1;
            
            // Looked up here because Load, which runs afterwards, assigns its controller.
            _characterAni = FindObjectInGame<Animator>("多宝_NOani_0");
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            // Wraps the scene object so its background can scroll automatically; GoCatch and
            // GoChase change its speed.
            _sceneWidget = AddWidget<ZhuiZhu_ForestWidget>(this._sceneObj.transform);
            _sceneWidget.InitBackgroundAutoMove();
        }

        protected override async UniTask Load()
        {
            await base.Load();
            XPI.Res.IRes<RuntimeAnimatorController> res = await AppCore.Res.LoadAsync<RuntimeAnimatorController>("historystory.seg/animator/多宝跑步追逐.controller", Token);
            // Stops if loading failed or the block was destroyed during the await, leaving the
            // animator's current controller in place.
            if (!res.IsLoaded || Destroyed)
            {
                return;
            }

            // The override controller wraps the loaded one without overriding any clips here.
            AnimatorOverrideController runtimeAnimatorController = new AnimatorOverrideController(res.Result);
            
            _characterAni.runtimeAnimatorController = runtimeAnimatorController;
        }
        protected override void FindGameObject()
        {
            base.FindGameObject();
            _targetCamera = FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("CameraEnd");
            _robberTran = FindObjectInGame<Transform>("天狗_NOani_0");
            _enemyAnima = FindObjectInGame<Animator>("天狗_NOani_0");
            _enemyAnima.SetTrigger("Run");
            _normalRunEffect = FindObjectInGame("多宝_NOani_0/YiFuOBJ/走路特效");
            _fastRunEffect = FindObjectInGame("多宝_NOani_0/YiFuOBJ/加速跑");
            _boomEffect = FindObjectInGame("多宝_NOani_0/YiFuOBJ/加速能量反馈特效");
        }
        protected override void OnFirstInitItem()
        {
            PlayLoopRunSound(true,true);
            // Starts the item effect at OnSetPos of the boost effect's position for the scene
            // camera, which is where each flight below ends.
            _itemEffectTrans[0].position = OnSetPos(_boomEffect.transform.position,_targetCamera);
        }
        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            PlayItemEffectRightSound();
        }
        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            item.SpecialHide();
            // Counted before the tween, so the delayed check sees this answer. With RoundCount 3,
            // the third answer reaches 3 and goes to GoCatch.
            _currentRoundCount++;
            PlayPursueFlyTrailEffectSound();
            // Hiding then showing replays the boost effect from the start; the SetActive toggle
            // below does the same for the item effect.
            EffectManager.HideHolders(_boomEffect.name, _boomEffect);
            EffectManager.ShowHolders(_boomEffect.name, _boomEffect);
            var temp = _itemEffectTrans[0];
            GameObject itemEffect = temp.gameObject;
            itemEffect.SetActive(false);
            itemEffect.SetActive(true);
            // Because of From, the effect starts at the answered item and travels to its current
            // position near the character over 1 s.
            temp.DOMove(item.transform.position, 1).From().OnComplete(()=>
                {
                    PlayPursueFlyFeedbackEffectSound();
                    AddTimeOut(() =>
                    {
                        EffectManager.HideHolders(_fastRunEffect.name, _fastRunEffect);
                        EffectManager.ShowHolders(_fastRunEffect.name, _fastRunEffect);
                        // Ramps RunSpeed from 0 to 1 over 0.5 s; GoChase later ramps it back to 0.
                        DOTween.To(()=> 0f, x=> _characterAni.SetFloat("RunSpeed", x), 1f, 0.5f).SetEase(Ease.InOutQuad).SetLink(_characterAni.gameObject);
                        PlayLoopRunSound(false,true);
                        PlayRunSpeedUpSound();
                        if (_currentRoundCount == RoundCount)
                        {
                            GoCatch(item);
                        }
                        else
                        {
                            GoChase(item);
                        }
                    },0.5f);
                }
            ).SetLink(itemEffect);
        }

        protected override void OnAnswerWrong(HsGameItemBaseWidget item)
        {
            base.OnAnswerWrong(item);
            _characterAni.SetTrigger("答错");
        }

       
        public void GoCatch(HsGameItemBaseWidget item)
        {
            _sceneWidget.backgroundAutoMoveCtrl.OnSpeed(null, 1, 1f);
            // Moves the figure 5 units along local negative x over 2 s after a 0.4 s delay; the
            // catch sequence runs once it finishes.
            _robberTran.DOBlendableLocalMoveBy(-Vector3.right * 5, 2).SetDelay(0.4f).SetEase(Ease.InOutQuad).OnComplete(() =>
            {
                // The callback stops the background 0.2 s after this speed change completes.
                _sceneWidget.backgroundAutoMoveCtrl.OnSpeed(()=>
                {
                    _sceneWidget.backgroundAutoMoveCtrl.OnStop(null, 0.2f);
                }, 1, 1f);  
                _robberTran.gameObject.SetActive(false);
                _characterAni.SetTrigger("刹车");
                PlayLoopRunSound(false,true);
                PlayBrakeSound();
                // Run effects are hidden 1.5 s after braking so the brake animation is not cut
                // bare.
                AddTimeOut(() =>
                {
                    EffectManager.HideHolders(_normalRunEffect.name, _normalRunEffect);
                    EffectManager.HideHolders(_fastRunEffect.name, _fastRunEffect);
                },1.5f);
                _targetCamera.transform.DORotate(_cameraEndPoint.eulerAngles, 1f).SetDelay(1f).SetLink(_targetCamera.gameObject);
                // The camera starts after 1 s and moves for 1 s; the character reacts only once it
                // arrives.
                _targetCamera.transform.DOMove(_cameraEndPoint.position, 1).SetDelay(1f).SetLink(_targetCamera.gameObject).OnComplete(() =>
                {
                    _characterAni.SetTrigger("Happy");
                    PlayDuoBaoHappySound();
                    // Turns the character toward a point 10 units along negative z from its own
                    // position.
                    _characterAni.transform.DOLookAt(_characterAni.transform.position + new Vector3(0, 0, -10), 0.3f).SetLink(_characterAni.gameObject);
                    // The base handler follows 1.5 s after the happy reaction starts.
                    AddTimeOut(()=>base.OnAnswerRight(item),1.5f);
                });
            }).SetLink(_robberTran.gameObject);
        }
        public void GoChase(HsGameItemBaseWidget item)  
        {
            AddTimeOut(() =>
            {
                PlayLoopRunSound(true,true);
            },2.228f);
            // Blendable movement lets this surge combine with the backward move in the callback
            // below if they overlap.
            _characterAni.transform.DOBlendableLocalMoveBy(Vector3.right*_chaseDistance, _chaseTime).SetDelay(0.4f).SetEase(Ease.InOutQuad).SetLink(_characterAni.gameObject);
            // After the speed change, the callback restores the normal run effect, eases RunSpeed
            // from 1 to 0 and moves back by the same distance. The base handler runs only when
            // that return finishes.
            _sceneWidget.backgroundAutoMoveCtrl.OnSpeed(() =>
            {
                EffectManager.HideHolders(_normalRunEffect.name, _normalRunEffect);
                EffectManager.ShowHolders(_normalRunEffect.name, _normalRunEffect);
                EffectManager.HideHolders(_fastRunEffect.name, _fastRunEffect);
                DOTween.To(()=> 1f, x=> _characterAni.SetFloat("RunSpeed", x), 0f, _backTime).SetEase(Ease.InOutQuad).SetLink(_characterAni.gameObject);
                _characterAni.transform.DOBlendableLocalMoveBy(Vector3.right*-_chaseDistance, _backTime).SetEase(Ease.InOutQuad).OnComplete(() =>
                {
                    base.OnAnswerRight(item);   
                }).SetLink(_characterAni.gameObject);
            }, 2, 1f);  
        }
    }
}
