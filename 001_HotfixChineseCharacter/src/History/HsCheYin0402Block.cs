/*
 * Drives a mini-game in which correct answers first feed a fire and then pour tea. Load adds a
 * second fly effect after the base assets are loaded. FindGameObject and InitGameData cache scene
 * objects, start poses and screen-space targets. OnAnswerRight picks one of two animated paths by
 * round number. In the first half of the rounds the first effect flies to the fire and raises the
 * teapot's boil stage; in the second half the second effect flies to the teapot and the Pour
 * coroutine plays the pour sequence. Each path calls base.OnAnswerRight only after its animations
 * finish.
 */
using App.Main;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsCheYin0402Block : HsGameBaseBlock
    {
        #region Property
        
        /// <summary>
        /// Fly effect for the first half of the rounds, taken from _itemEffectTrans[0] in
        /// InitGameData.
        /// </summary>
        private Transform _itemFirstEffectTran;
        /// <summary>
        /// Fly effect for the second half of the rounds. If the common effect prefab fails to load,
        /// it falls back to the same transform as the first effect.
        /// </summary>
        private Transform _itemSecondEffectTran;
        
        /// <summary>
        /// Screen-space targets from OnSetPos, each raised by 50 on y, so the effects land just
        /// above the fire and the teapot.
        /// </summary>
        private Vector3 _effectFirstEndPos;
        private Vector3 _effectSecondEndPos;
        
        /// <summary>
        /// The teapot start is stored as a world position and the teacup start as a local position,
        /// matching the DOMove and DOLocalMove calls that return them in Pour.
        /// </summary>
        private Vector3 _oriTeapotPos;
        private Vector3 _oriTeacupPos;
        
        private Animator _teapotAnim;
        private Animator _teacupAnim;
        
        #endregion
        
        public const string NAME = "HsCheYin0402Block";

        protected override void InitData()
        {
            base.InitData();
            // Only one item effect is requested, and InitGameData uses it as the first fly effect.
            _itemEffectPath = GetMagicCircleItemEffectPath(MagicCircleType.火魔法阵);
            _itemEffectNum = 1;
        }

        protected override async UniTask Load()
        {
            //wait load base
            await base.Load().SuppressCancellationThrow();
            
            //second effect
            var res1 = await AppCore.Res.LoadAsync<GameObject>(GetCommonItemEffectPath(),Token);
            // The block may be destroyed during the await, and then nothing is instantiated.
            if (!Destroyed)
            {
                if (res1 != null && res1.Result != null)
                {
                    _itemSecondEffectTran = Object.Instantiate(res1.Result).transform;               
                }else{
                    _itemSecondEffectTran = _itemEffectTrans[0];
                }
                // Stays hidden until an answer in the second half activates it.
                _itemSecondEffectTran.gameObject.SetActive(false);
            }
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            
            // Needs the base setup to have filled _itemEffectTrans, and FindGameObject to have
            // found the scene transforms used below.
            _itemFirstEffectTran = _itemEffectTrans[0];

            _oriTeapotPos = _teapotTran.position;
            _oriTeacupPos = _teacupTran.localPosition;
            
            _teapotAnim = _teapotTran.GetComponent<Animator>();
            _teacupAnim = _teacupTran.GetComponent<Animator>();

            _effectFirstEndPos = OnSetPos(_fireTran.position, _targetCamera);
            _effectFirstEndPos.y += 50f;

            _effectSecondEndPos = OnSetPos(_teapotTran.position, _targetCamera);
            _effectSecondEndPos.y += 50f;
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
            
            // The round count is compared with half of RoundCount. With RoundCount 4, rounds 1 and
            // 2 take the fire path and rounds 3 and 4 take the pour path. With 5 rounds, only
            // rounds 1 and 2 qualify, because 3 > 2.5.
            if (_currentRoundCount <= RoundCount * 0.5f)
            {
                
                //火魔法阵 
                PlayMagicCircleItemEffectSound(MagicCircleType.火魔法阵);
                _itemFirstEffectTran.position = item.transform.position;
                // Switching the effect off and on re-enables it even if it is still active from an
                // earlier answer, before it flies from the chosen item.
                _itemFirstEffectTran.gameObject.SetActive(false);
                _itemFirstEffectTran.gameObject.SetActive(true);
    
                _itemFirstEffectTran.DOMove(_effectFirstEndPos, 1f).SetLink(_itemFirstEffectTran.gameObject).OnComplete(
                    () =>
                    {
                        // The looping boil sound starts only after the first correct answer.
                        if (_currentRoundCount == 1)
                        {
                            Audio.Sound.PlayAsync("hscharactercheyin.seg/audio/sound/cy0402001.ogg",
                                Token, true);
                        }
                        
                        _fireTran.localScale += Vector3.one * 0.02f;
                        // Integer division pairs rounds into stages: rounds 1 and 2 give stage 1,
                        // and rounds 3 and 4 give stage 2.
                        _teapotAnim.SetInteger("BoilStage", (_currentRoundCount + 1) / 2);
                        
                        // The base call waits for the tween to complete, so the round only
                        // advances after the fire and the boil stage have updated.
                        base.OnAnswerRight(item);
                    });
    
                return;
            }
            
            PlayItemEffectFlySound();
            _itemSecondEffectTran.position = item.transform.position;
            _itemSecondEffectTran.gameObject.SetActive(false);
            _itemSecondEffectTran.gameObject.SetActive(true);
            
            _itemSecondEffectTran.DOMove(_effectSecondEndPos, 1f).SetLink(_itemSecondEffectTran.gameObject).OnComplete(
                () =>
                {
                    // The pour sequence runs as a coroutine registered with the block, so its
                    // waits can span several seconds.
                    AddCoroutine(Pour(item));
                });
        }
        
        /// <summary>
        /// Pours tea for one correct answer. It stops the boil sound and smoke, moves the teapot to
        /// the pour point, and plays the pour effect and animation. Then it returns the teapot,
        /// restores the sound and smoke, and slides the cup out. The coroutine waits run alongside
        /// the tweens, so the 4 s wait counts from when the teapot starts moving, not from when
        /// pouring starts.
        /// </summary>
        private System.Collections.IEnumerator Pour(HsGameItemBaseWidget item)
        {
            // Stage 4 is set directly here instead of using the paired-stage formula from the fire
            // path.
            _teapotAnim.SetInteger("BoilStage", 4);
            
            yield return Coro.Wait(0.5f);
    
            Audio.Sound.GetInfo("hscharactercheyin.seg/audio/sound/cy0402001.ogg")?.Stop(true, true);

            App.Main.EffectManager.HideHolders(_smokeEffect1.name, _smokeEffect1);
            App.Main.EffectManager.HideHolders(_smokeEffect2.name, _smokeEffect2);
            
            _teapotTran.DOMove(_pourPosTran.position, 0.5f).SetLink(_teapotTran.gameObject).OnComplete(() =>
            {
                // The pour sound and effect start 0.8 s after the teapot reaches the pour point,
                // while the pour animation and cup opening start at once.
                AddTimeOut(() =>
                {
                    Audio.Sound.PlayAsync("hscharactercheyin.seg/audio/sound/cy0402002.ogg", Token, false);
                    App.Main.EffectManager.PlayHolders(_pourEffect.name, _pourEffect);
                }, 0.8f);
                
                _teapotAnim.SetFloat("PourSpeed", 1);
                _teapotAnim.Play("倒茶");

                _teacupAnim.SetBool("Open", true);
            });
            
            yield return Coro.Wait(4f);
            
            _teacupAnim.SetBool("Open", false);
            
            _teapotTran.DOMove(_oriTeapotPos, 0.8f).SetLink(_teapotTran.gameObject).OnComplete(() =>
            {
                Audio.Sound.PlayAsync("hscharactercheyin.seg/audio/sound/cy0402001.ogg", Token, true);
                App.Main.EffectManager.PlayHolders(_smokeEffect1.name, _smokeEffect1);
                App.Main.EffectManager.PlayHolders(_smokeEffect2.name, _smokeEffect2);
                
                // The cup slides out to local x 2. On the last round it stays there and the round
                // finishes; otherwise it slides back to its stored local position before
                // base.OnAnswerRight is called.
                _teacupTran.DOLocalMoveX(2f, 0.8f).SetLink(_teacupTran.gameObject).OnComplete(() =>
                {
                    if (_currentRoundCount == RoundCount)
                    {
                        base.OnAnswerRight(item);
                        return;
                    }
                    
                    _teacupTran.DOLocalMove(_oriTeacupPos, 0.8f).SetLink(_teacupTran.gameObject).OnComplete(() =>
                    {
                        base.OnAnswerRight(item);
                    });
                });
            });
        }
        
        #region Game Object
		
        private Camera _targetCamera;
        private Transform _fireTran;
        private Transform _pourPosTran;
        private Transform _teapotTran;
        private Transform _teacupTran;
        private GameObject _pourEffect;
        private GameObject _smokeEffect1;
        private GameObject _smokeEffect2;
        
        protected override void FindGameObject()
        {
            base.FindGameObject();
			
            _targetCamera = FindObjectInGame<Camera>("Camera");
            _fireTran = FindObjectInGame<Transform>("炉火/火焰特效_刘备");
            _pourPosTran = FindObjectInGame<Transform>("茶壶位置1");
            _teapotTran = FindObjectInGame<Transform>("茶壶");    
            _teacupTran = FindObjectInGame<Transform>("茶杯1");

            _smokeEffect1 = FindObjectInGame("茶壶/chahu_00/chahu_01/chahu_02/chahu_03/水蒸气烟雾特效");
            _smokeEffect2 = FindObjectInGame("茶壶/chahu_00/chahu_01/chahu_02/help_point001/水蒸气烟雾特效1");
            _pourEffect = FindObjectInGame("茶壶/chahu_00/chahu_01/chahu_02/help_point001/倒水特效");
        }

        #endregion
        
    }
}
