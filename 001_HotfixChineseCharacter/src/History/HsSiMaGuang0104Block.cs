/*
 * Two level blocks built on HsGameBaseBlock, in each of which a correct answer plays an animated
 * effect and hands back to base.OnAnswerRight only when that animation ends. In the first block,
 * answers in the first half of the rounds fly an effect to the stove fire, which grows the flame
 * and advances the teapot's boil animation. Answers in the second half fly a second effect to the
 * teapot and run a pouring coroutine that raises the basin water to its next level. In the second
 * block, each answer flies an effect to the next waypoint, and the whole path object carrying the
 * character and camera moves there; a final camera move follows the last round. Fields set in
 * InitData, FindGameObject, Load and InitGameData are read later by OnAnswerRight and the
 * coroutines.
 */
namespace Hotfix.ChineseCharacter.History
{
    using App.Main;
    using Cysharp.Threading.Tasks;
    using DG.Tweening;
    using DG.Tweening.Core;
    using ILRuntime.Redstone;
    using UnityEngine;
    using UnityEngine.UI;
    using static XPI.Res;
    using static XPI.Aud;
    using static Hotfix.Audio;
    using static Hotfix.AppCore;

    public class HsSiMaGuang0104Block : HsGameBaseBlock
    {
        public const string NAME = "HsSiMaGuang0104Block";
        
        private Camera _targetCamera;
        private Transform _pourPosTran;
        private Transform _teapotTran;
        private Transform _fireTran;
        private Transform _waterSurFaceTran;
        private Transform _effectFirstTran;
        private Transform _effectSecondTran;

        private Transform[] _waterPoses;
        
        private GameObject _pourEffect;
        private GameObject[] _smokeEffects;
        private GameObject[] _waterEffectObj;
        
        
        private Animator _teapotAnim;

        private Vector3 _oriTeapotPos;
        private Vector3 _effectFirstEndPos;
        private Vector3 _effectSecondEndPos;
        
        /// <summary>
        /// Duration of the water-surface tween in Pour; the 2.5 s wait there covers this plus its
        /// 0.2 s delay.
        /// </summary>
        private float _pourTime = 2.2f;
        
        protected override void InitData()
        {
            base.InitData();
            // A single fire magic-circle effect is requested, which InitGameData then takes from
            // _itemEffectTrans[0] as the first-phase effect.
            _itemEffectPath = GetMagicCircleItemEffectPath(MagicCircleType.火魔法阵);
            _itemEffectNum = 1;
        }
        
        protected override void FindGameObject()
        {
            base.FindGameObject();
            _targetCamera = FindObjectInGame<Camera>("Camera");
            _pourPosTran = FindObjectInGame<Transform>("新汉字-鲁班关卡-盆/倒茶位置");
            _teapotTran = FindObjectInGame<Transform>("茶壶1");
            _waterSurFaceTran = FindObjectInGame<Transform>("新汉字-鲁班关卡-盆/新汉字-盆水");
            _fireTran = FindObjectInGame<Transform>("炉火/火焰特效_刘备");
            _pourEffect = FindObjectInGame("茶壶1/chahu_00/chahu_01/chahu_02/help_point001/倒水特效");
            _smokeEffects = new GameObject[2];
            _smokeEffects[0] = FindObjectInGame("茶壶1/茶壶/水蒸气烟雾特效");
            _smokeEffects[1] = FindObjectInGame("茶壶1/茶壶/水蒸气烟雾特效1");
            // The first six children of the basin are the target water levels, used in order, one
            // per second-half round.
            _waterPoses = new Transform[6];
            for (var i = 0; i < 6; i++)
            {
                _waterPoses[i] = _waterSurFaceTran.parent.GetChild(i);
            }
            // Every child of the water surface is collected here so the first pour can switch them
            // all on.
            _waterEffectObj = new GameObject[_waterSurFaceTran.childCount];
            for (var i = 0; i < _waterSurFaceTran.childCount; i++)
            {
                _waterEffectObj[i] = _waterSurFaceTran.GetChild(i).gameObject;
            }
        }

        protected override async UniTask Load()
        {
            // SuppressCancellationThrow keeps a cancelled base load from throwing, so the second
            // effect is still requested afterwards.
            await base.Load().SuppressCancellationThrow();
            var effect = await AppCore.Res.LoadAsync<GameObject>(GetCommonItemEffectPath(), Token);
            // Nothing is assigned if the block was destroyed during the await. If the load fails,
            // the second phase reuses the first item effect transform, so both phases move the
            // same object.
            if (!Destroyed)
            {
                if (effect != null && effect.Result != null)
                {
                    _effectSecondTran = Object.Instantiate(effect.Result).transform;
                }
                else
                {
                    _effectSecondTran = _itemEffectTrans[0];
                }
                _effectSecondTran.gameObject.SetActive(false);
            }
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            _effectFirstTran = _itemEffectTrans[0];
            _oriTeapotPos = _teapotTran.position;
            _teapotAnim = _teapotTran.GetComponent<Animator>();
            // OnSetPos maps each world target through the scene camera, and the 50 unit y offset
            // places the effect's end point above the fire or teapot.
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
            // Example with RoundCount 6: counts 0 to 2 play the magic-circle sound and, after the
            // increment, 1 to 3 fly to the fire; counts 3 to 5 play the fly sound and reach the
            // teapot branch as 4 to 6.
            if (_currentRoundCount < RoundCount * 0.5f)
            {
                PlayMagicCircleItemEffectSound(MagicCircleType.火魔法阵);
            }
            else
            {
                PlayItemEffectFlySound();
            }
            _currentRoundCount++;
            if (_currentRoundCount <= RoundCount * 0.5f)
            {
                _effectFirstTran.position = item.transform.position;
                // Turning the effect off and then on restarts it, even if it is still active from
                // the previous round.
                _effectFirstTran.gameObject.SetActive(false);
                _effectFirstTran.gameObject.SetActive(true);
                _effectFirstTran.DOMove(_effectFirstEndPos, 1).SetLink(_effectFirstTran.gameObject).OnComplete(() =>
                {
                    // The first fire hit also starts the stove sound.
                    if (_currentRoundCount == 1)
                    {
                        Audio.Sound.PlayAsync("hscharactersimaguang.seg/audio/sound/smg0104001.ogg", Token, true);
                    }
                    _fireTran.localScale += Vector3.one * 0.02f;
                    // Integer division maps fire hits 1, 2, 3 to boil stages 1, 1, 2.
                    _teapotAnim.SetInteger("BoilStage", (_currentRoundCount + 1) / 2);
                    // The round is only finished once the effect lands, so the next answer waits
                    // for this tween.
                    base.OnAnswerRight(item);
                });   
                return;
            }
            _effectSecondTran.position = item.transform.position;
            _effectSecondTran.gameObject.SetActive(false);
            _effectSecondTran.gameObject.SetActive(true);
            _effectSecondTran.DOMove(_effectSecondEndPos, 1).SetLink(_effectSecondTran.gameObject).OnComplete(() =>
            {
                AddCoroutine(Pour(item));
            });  
        }

        private System.Collections.IEnumerator Pour(HsGameItemBaseWidget item)
        {
            // Stage 4 is set here, above the values the fire phase produces, before the teapot
            // moves.
            _teapotAnim.SetInteger("BoilStage", 4);
            yield return Coro.Wait(0.5f);
            // The null-conditional call means nothing happens when that sound has no info entry.
            Audio.Sound.GetInfo("hscharacterwuchenen.seg/audio/sound/wce0304001.ogg")?.Stop(true, true);
            for (var i = 0; i < _smokeEffects.Length; i++)
            {
                // Steam is hidden before the teapot moves over to the basin.
                EffectManager.HideHolders(_smokeEffects[i].name, _smokeEffects[i]);
            }
            _teapotTran.DOMove(_pourPosTran.position, 0.5f).SetLink(_teapotTran.gameObject);
            yield return Coro.Wait(0.5f);
            _teapotAnim.SetFloat("PourSpeed", 1);
            _teapotAnim.Play("倒茶");
            yield return Coro.Wait(0.8f);
            EffectManager.PlayHolders(_pourEffect.name, _pourEffect);
            Audio.Sound.PlayAsync("hscharactersimaguang.seg/audio/sound/smg0104002.ogg", Token, false);
            // The water level index is count - (RoundCount/2 + 1); with RoundCount 6, counts 4, 5,
            // 6 give levels 0, 1, 2. It stays inside the six entries only while the second half
            // has at most six rounds.
            _waterSurFaceTran.DOMove(_waterPoses[_currentRoundCount - (RoundCount/2+1)].position, _pourTime).SetDelay(0.2f).SetLink(_waterSurFaceTran.gameObject).OnStart(() =>
            {
                // This branch runs only on the first pour, when the surface children are switched
                // on.
                if (_currentRoundCount == RoundCount / 2 + 1)
                {
                    for (var i = 0; i < _waterEffectObj.Length; i++)
                    {
                        _waterEffectObj[i].SetActive(true);
                    }
                }
            }).OnComplete(() =>
            {
                EffectManager.HideHolders(_pourEffect.name, _pourEffect);
            });
            yield return Coro.Wait(2.5f);
            // The teapot returns to the position stored in InitGameData, and only then does the
            // base handler finish the round.
            _teapotTran.DOMove(_oriTeapotPos, 0.8f).SetLink(_teapotTran.gameObject).OnComplete(() =>
            {
                base.OnAnswerRight(item);
            });
        }
    }

    public class HsSiMaGuang0202Block : HsGameBaseBlock
    {
        public const string NAME = "HsSiMaGuang0202Block";
        private Camera _sceneCamera;
        private Transform _itemEffectTran;
        private Transform _cameraEndPoint;
        private Animator _characterAnim;
        private Vector3 _pos;
        private DOTweenPath _wayPointsPath;
        private GameObject _targetEffect;
        private GameObject _targetDisapearEffect;

        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = GetCommonItemEffectPath();
            _itemEffectNum = 1;
            // The animator is looked up here rather than in FindGameObject because Load passes it
            // to LoadDuobaoCommonAnimator.
            _characterAnim = FindObjectInGame<Animator>("路径/多宝");
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = FindObjectInGame<Camera>("路径/Camera/Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("路径/CameraEndPoint");
            _wayPointsPath = FindObjectInGame<DOTweenPath>("路径");
            _targetEffect = FindObjectInGame("目标点标识");
            _targetDisapearEffect = FindObjectInGame("目标点标识消失");
        }

        protected override async UniTask Load()
        {
            await base.Load().SuppressCancellationThrow();
            await LoadDuobaoCommonAnimator(_characterAnim).SuppressCancellationThrow();
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            _itemEffectTran = _itemEffectTrans[0];
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            // The flying effect is hidden once the right-answer sound plays.
            _itemEffectTran.gameObject.SetActive(false);
            PlayItemEffectRightSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            item.SpecialHide();
            AddCoroutine(ItemEffectFly(item));
        }

        private System.Collections.IEnumerator ItemEffectFly(HsGameItemBaseWidget item)
        {
            PlayItemEffectFlySound();
            // The waypoint index is read before the increment, so round 0 targets wps[0]; wps must
            // hold at least RoundCount points.
            _pos = OnSetPos(_wayPointsPath.wps[_currentRoundCount], _sceneCamera);
            _itemEffectTran.transform.position = item.transform.position;
            _itemEffectTran.gameObject.SetActive(true);
            _itemEffectTran.DOMove(_pos, 1).SetLink(_itemEffectTran.gameObject);
            yield return Coro.Wait(1f);
            _targetEffect.transform.position = _wayPointsPath.wps[_currentRoundCount];
            _targetEffect.SetActive(true);
            _targetDisapearEffect.transform.position = _wayPointsPath.wps[_currentRoundCount];
            // The disappear marker is placed at the same point but kept off until the character
            // nearly arrives.
            _targetDisapearEffect.SetActive(false);
            PlayDuoBaoWalkEffectSound(true);
            yield return Coro.Wait(0.5f);
            _characterAnim.SetTrigger("Walk");
            PlayDuoBaoWalkSound(true);
            _characterAnim.transform.DOLookAt(_wayPointsPath.wps[_currentRoundCount], 0.2f).SetLink(_characterAnim.gameObject);
            // Moving the path root carries the character and camera, which are its children, while
            // the stored wps values stay fixed as world targets.
            _wayPointsPath.transform.DOMove(_wayPointsPath.wps[_currentRoundCount], 1.8f).SetLink(_wayPointsPath.gameObject);
            // After 1.4 s of the 1.8 s move, the markers are swapped just before arrival.
            yield return Coro.Wait(1.4f);
            _targetEffect.SetActive(false);
            _targetDisapearEffect.SetActive(true);
            PlayDuoBaoWalkEffectSound(false);
            yield return Coro.Wait(0.4f);
            // The count advances only after the walk, so the next answer targets the next
            // waypoint.
            _currentRoundCount++;
            PlayDuoBaoWalkSound(false);
            if (_currentRoundCount == RoundCount)
            {
                _characterAnim.SetTrigger("Happy");
                PlayDuoBaoHappySound();
                // The character turns to face toward negative z before the camera moves.
                _characterAnim.transform.DOLookAt(_characterAnim.transform.position + new Vector3(0, 0, -10), 0.3f).SetLink(_characterAnim.gameObject);
                // The camera's parent rotates and moves to the end point after a 0.5 s delay, and
                // the last round ends when that move completes.
                _sceneCamera.transform.parent.DORotate(_cameraEndPoint.eulerAngles, 1).SetDelay(0.5f).SetLink(_sceneCamera.gameObject);
                _sceneCamera.transform.parent.DOMove(_cameraEndPoint.position, 1).SetDelay(0.5f).SetLink(_sceneCamera.gameObject).OnComplete(() =>
                {
                    base.OnAnswerRight(item);
                });  
            }
            else
            {
                // On rounds before the last, the character goes back to idle and the round ends at
                // once.
                _characterAnim.SetTrigger("Idle");
                base.OnAnswerRight(item);
            }
        }
    }
}
