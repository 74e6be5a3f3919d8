/*
 * Each correct answer flies a single fireball effect from the chosen item to a point above the
 * campfire. The fire then grows, and a shader blend on the roasting mesh advances, before the base
 * round handling runs. InitGameData reads the renderer, camera and campfire that FindGameObject
 * looks up, so it depends on those lookups having run first. Because _currentRoundCount is bumped
 * at the start of OnAnswerRight, every closure there sees the round just answered.
 */
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsBoLe0104Block : HsGameBaseBlock
    {
        public const string NAME = "HsBoLe0104Block";
        
        #region 参数声明
        
        private Vector3 _firePos;
        private float _mixValue;
        
        private Tween _chickenTween;
        private MaterialPropertyBlock _materialBlock;
        private MeshRenderer _chickenRender;
        private GameObject _chickenSmokeEffectObj;
        private Camera _targetCamera;
        private GameObject _campFireEffect;
        private Transform _cameraEndPoint;
        private Transform _itemEffectTran;
        
        #endregion

        #region 数据初始化
        
        protected override void InitData()
        {
            base.InitData();

            _itemEffectPath = "historystory.seg/effect/火球弹道/火球弹道.prefab";
            _itemEffectNum = 1;
        }

        protected override void InitGameData()
        {
            base.InitGameData();

            _materialBlock = new MaterialPropertyBlock();
            // One full turn every 30 seconds, looped forever (-1) at linear speed, created paused
            // so the spit stays still until the first correct answer; SetLink kills it with the
            // mesh object.
            _chickenTween = _chickenRender.transform.DOLocalRotate(new Vector3(360, 0, 0), 30f, RotateMode.FastBeyond360)
                .SetLoops(-1).SetEase(Ease.Linear).SetLink(_chickenRender.gameObject).Pause();
            
            _itemEffectTran = _itemEffectTrans[0];
            // Target is the position OnSetPos returns for the campfire under _targetCamera, lifted
            // 50 units in y so the fireball lands above the fire.
            _firePos = OnSetPos(_campFireEffect.transform.position, _targetCamera);
            _firePos.y += 50f;
        }

        #endregion

        #region 游戏逻辑处理

        protected override void PlayRightSound()
        {
            base.PlayRightSound();

            PlayItemEffectRightSound();
            
            // Snaps the effect back onto the selected item and hides it, ready for the next flight
            // from OnAnswerRight.
            _itemEffectTran.position = _selectItem.transform.position;
            _itemEffectTran.gameObject.SetActive(false);
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            _currentRoundCount++;
            PlayMagicCircleItemEffectSound(MagicCircleType.火魔法阵);
            
            _itemEffectTran.gameObject.SetActive(true);
            _itemEffectTran.DOMove(_firePos, 1f).SetLink(_itemEffectTran.gameObject).OnComplete(() =>
            {
                // Only the first round lights the fire, starts the rotation and plays the sound;
                // later rounds just keep growing it.
                if (_currentRoundCount == 1)
                {
                    _campFireEffect.SetActive(true);
                    // Relative steps that add up over all rounds to +0.8 scale and -0.45 local y;
                    // with RoundCount 4 each round adds 0.2 and drops 0.1125.
                    _campFireEffect.transform.DOScale(0.8f / RoundCount, 0.2f).SetRelative().SetLink(_campFireEffect);
                    _campFireEffect.transform.DOLocalMoveY(-0.45f / RoundCount, 0.2f).SetRelative().SetLink(_campFireEffect);
                    _chickenTween.Play();
                    Audio.Sound.PlayAsync("historystory.seg/audio/sound/hdty0000019.ogg", Token);
                }
                else
                {
                    _campFireEffect.transform.DOScale(0.8f / RoundCount, 0.2f).SetRelative().SetLink(_campFireEffect);
                    _campFireEffect.transform.DOLocalMoveY(-0.45f / RoundCount, 0.2f).SetRelative().SetLink(_campFireEffect);
                }
            });

            // Blend target is 0.083 times the round, forced to exactly 1 on the last round (round
            // 3 gives 0.249). It runs over 0.8s after a 0.5s delay, and every update pushes the
            // value into "_Transitions" through the shared property block.
            DOTween.To(() => _mixValue, (x) => _mixValue = x, _currentRoundCount == RoundCount ? 1f : 0.083f * _currentRoundCount, 0.8f)
                .SetDelay(0.5f).SetLink(_chickenRender.gameObject).OnUpdate(() =>
                {
                    _materialBlock.SetFloat("_Transitions", _mixValue);
                    _chickenRender.SetPropertyBlock(_materialBlock);
                })
                .OnComplete(() =>
            {
                // Integer division: RoundCount 5 shows the smoke after round 2, and RoundCount 1
                // gives 0, so it never shows.
                if (_currentRoundCount == RoundCount / 2)
                {
                    _chickenSmokeEffectObj.SetActive(true);
                }

                if (_currentRoundCount == RoundCount)
                {
                    _targetCamera.transform.DOMove(_cameraEndPoint.position, 1.2f).SetLink(_targetCamera.gameObject);
                    // On the last round the base answer handling waits 3.2s, which leaves time for
                    // the 1.2s camera move to finish first.
                    AddTimeOut(() => base.OnAnswerRight(item), 3.2f);
                }
                else
                {
                    base.OnAnswerRight(item);    
                }
            });
        }

        #endregion

        #region 找节点

        protected override void FindGameObject()
        {
            base.FindGameObject();
            
            _chickenRender = FindObjectInGame<MeshRenderer>("新汉字-伯乐关卡1-烤架/新汉字-伯乐关卡1-烤鸡");
            _chickenSmokeEffectObj = FindObjectInGame("新汉字-伯乐关卡1-烤架/烤鸡特效");
            _targetCamera = FindObjectInGame<Camera>("Camera");
            _campFireEffect = FindObjectInGame("新汉字-伯乐关卡1-烤架/篝火特效/篝火特效");
            _cameraEndPoint = FindObjectInGame<Transform>("CameraEndPoint");
        }

        #endregion
    }
}
