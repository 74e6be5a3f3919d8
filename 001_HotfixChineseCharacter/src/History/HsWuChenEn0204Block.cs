/*
 * Runs a round-based answer game around a campfire with a roasting chicken. Each correct answer
 * flies a fireball effect from the chosen item to the fire, grows the fire, and pushes the chicken
 * material's _Transitions blend a step further. The first round lights the fire and starts the
 * chicken's rotation and a sound. The halfway round shows smoke. The last round sets the blend to
 * 1, moves the camera to an end point and delays the base answer handling by 3.2 seconds.
 * FindGameObject must run before InitGameData, which builds the tween and the fire position from
 * the objects it finds.
 */
using static Hotfix.Audio;
using XPI;
using JetBrains.Annotations;
using UnityEngine;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using App.Main;
// ReSharper disable StringLiteralTypo
namespace Hotfix.ChineseCharacter.History
{
    public class HsWuChenEn0204Block : HsGameBaseBlock
    {
        // ReSharper disable once InconsistentNaming
        public const string NAME = "HsWuChenEn0204Block";
        
        // 鸡
        private MeshRenderer _chickenRender;

        // 烤鸡烟雾效果
        private GameObject _chickenSmokeEffectObj;

        // 火球位置
        private Vector3 _firePos;

        // 混合度
        private float _mixValue;

        // 鸡的DOTween
        private Tween _chickenTween;

        // 替换材质uv动画
        private MaterialPropertyBlock _materialBlock;

        // 点击被粒子特效
        private Transform _itemEffectTran;

        private Camera _targetCamera;
        private GameObject _campFireEffect;
        private Transform _cameraEndPoint;

        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = "historystory.seg/effect/火球弹道/火球弹道.prefab";
            _itemEffectNum = 1;
        }
        
        protected override void InitGameData()
        {
            base.InitGameData();
            // One property block is reused for every update and applied with SetPropertyBlock, so
            // the blend is set per renderer without editing the shared material.
            _materialBlock = new MaterialPropertyBlock();
            // Loops forever (-1) at one full X turn per 30 seconds at constant speed. It is
            // created paused and only started on the first correct answer.
            _chickenTween = _chickenRender.transform
                .DOLocalRotate(new Vector3(360, 0, 0), 30, RotateMode.FastBeyond360).SetEase(Ease.Linear)
                .SetLoops(-1).SetLink(_chickenRender.gameObject).Pause();
            _itemEffectTran = _itemEffectTrans[0];
            _firePos = OnSetPos(_campFireEffect.transform.position, _targetCamera);
            // The fireball targets a point 50 units higher on y than the position OnSetPos gives
            // for the fire.
            _firePos.y += 50;
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            PlayItemEffectRightSound();
            // The single effect is parked at the chosen item and hidden; OnAnswerRight shows it
            // and flies it from there.
            _itemEffectTran.position = _selectItem.transform.position;
            _itemEffectTran.gameObject.SetActive(false);
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            // Incremented first, so every check below sees this round's one-based count.
            _currentRoundCount++;
            PlayMagicCircleItemEffectSound(MagicCircleType.火魔法阵);
            _itemEffectTran.gameObject.SetActive(true);
            _itemEffectTran.DOMove(_firePos, 1.0f).SetLink(_itemEffectTran.gameObject)
                .OnComplete(() =>
                {
                    if (_currentRoundCount == 1)
                    {
                        _campFireEffect.SetActive(true);
                        // Relative steps: with RoundCount 4, each round adds 0.2 to the scale and
                        // lowers the fire by 0.1125, totalling +0.8 and -0.45 after all rounds.
                        _campFireEffect.transform.DOScale(0.8f / RoundCount, 0.2f).SetRelative()
                            .SetLink(_campFireEffect);
                        _campFireEffect.transform.DOLocalMoveY(-0.45f / RoundCount, 0.2f).SetRelative()
                            .SetLink(_campFireEffect);
                        _chickenTween.Play();
                        Sound.PlayAsync("historystory.seg/audio/sound/hdty0000019.ogg", Token, true);
                        return;
                    }
                    _campFireEffect.transform.DOScale(0.8f / RoundCount, 0.2f).SetRelative()
                        .SetLink(_campFireEffect);
                    _campFireEffect.transform.DOLocalMoveY(-0.45f / RoundCount, 0.2f).SetRelative()
                        .SetLink(_campFireEffect);
                });
            // The target blend is 0.083 per completed round and jumps to 1.0 on the last round.
            // With RoundCount 4 it goes 0.083, 0.166, 0.249, 1.0. Each step starts after 0.5
            // seconds and lasts 0.8 seconds.
            DOTween.To(() => _mixValue, x => _mixValue = x, _currentRoundCount == RoundCount ? 1.0f : 0.083f * _currentRoundCount, 0.8f)
                .SetDelay(0.5f).SetLink(_chickenRender.gameObject)
                .OnUpdate(() =>
                {
                    _materialBlock.SetFloat("_Transitions", _mixValue);
                    _chickenRender.SetPropertyBlock(_materialBlock);
                }).OnComplete(() =>
                {
                    // Integer division: with RoundCount 5 the smoke appears after round 2. With
                    // RoundCount 1 the halfway value is 0, which the count never equals, so the
                    // smoke never shows.
                    if (_currentRoundCount == RoundCount / 2)
                    {
                        _chickenSmokeEffectObj.SetActive(true);
                    }

                    if (_currentRoundCount == RoundCount)
                    {
                        _targetCamera.transform.DOMove(_cameraEndPoint.position, 1.2f)
                            .SetLink(_targetCamera.gameObject);
                        // Leaves 2 seconds after the 1.2-second camera move before the base
                        // handler runs.
                        AddTimeOut(() => base.OnAnswerRight(item), 3.2f);
                    }
                    else
                    {
                        // Called only after the blend tween ends, about 1.3 seconds after the
                        // answer and after the 1-second fireball flight.
                        base.OnAnswerRight(item);
                    }
                });
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _chickenRender = this.FindObjectInGame<MeshRenderer>("新汉字-伯乐关卡1-烤架/新汉字-伯乐关卡1-烤鸡");
            _chickenSmokeEffectObj = FindObjectInGame("新汉字-伯乐关卡1-烤架/烤鸡特效");
            _targetCamera = this.FindObjectInGame<Camera>("Camera");
            _campFireEffect = FindObjectInGame("新汉字-伯乐关卡1-烤架/篝火特效/篝火特效");
            _cameraEndPoint = this.FindObjectInGame<Transform>("CameraEndPoint");
        }
    }
}
