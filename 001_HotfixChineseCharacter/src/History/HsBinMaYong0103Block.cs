/*
 * Runs each correct answer in a smelting round. A fire magic-circle effect flies from the answered
 * item to a fixed point by the iron block, the furnace fire starts, and the iron shrinks one step.
 * Molten metal then pours into a mold whose surface is driven by a shader value, and a coin
 * appears. Between rounds, the mold slides out and back in while the coin is hidden and the
 * effects stop, and the base answer handling runs. On the final round, the base handling runs
 * after a short wait and the mold stays in place. The round counter is raised at the start, so
 * every scaling step reads the new count.
 */
using App.Main;
using Babybus.Evo.AssetToolkit;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsBinMaYong0103Block : HsGameBaseBlock
    {
        public const string NAME = "HsBinMaYong0103Block";
        Camera _sceneCamera;
        private Transform _itemEffectTran;
        Transform _iron;
        Transform _iconWater;
        Transform _endWater;

        GameObject _copper;

        MeshRenderer _watetMeshRender;
        GameObject _fireEffect;
        GameObject _waterEffect;
        private Vector3 _fixedPos;


        protected override void InitData()
        {
            base.InitData();

            _itemEffectPath = GetMagicCircleItemEffectPath(MagicCircleType.火魔法阵);
            _itemEffectNum = 1;
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            _itemEffectTran = _itemEffectTrans[0];
            // This is computed once from the iron's position, so it needs _iron and _sceneCamera
            // to be set already by FindGameObject. The effect flies to this same point every
            // round.
            _fixedPos = OnSetPos(_iron.position, _sceneCamera);
            // A property block lets the mask value change on this one renderer without creating a
            // new material instance.
            _materialBlock = new MaterialPropertyBlock();
        }

        private float _ironScale = 1;
        private float _value;
        MaterialPropertyBlock _materialBlock;

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            item.SpecialHide();
            _currentRoundCount++;
            PlayMagicCircleItemEffectSound(MagicCircleType.火魔法阵);
            _itemEffectTran.position = item.transform.position;
            // Turning the effect off and on again restarts it from the item's position.
            _itemEffectTran.gameObject.SetActive(false);
            _itemEffectTran.gameObject.SetActive(true);
            _itemEffectTran.DOMove(_fixedPos, 1).SetLink(_itemEffectTran.gameObject).OnComplete(() =>
            {
                App.Main.EffectManager.PlayHolders(_fireEffect.name, _fireEffect);
                Audio.Sound.PlayAsync("historystory.seg/audio/sound/hdty07002.ogg", Token);
                // Rounds 1 to 9 each subtract 0.4/9 (about 0.044), leaving 0.6 after round 9.
                // Rounds 10 and 11 subtract 0.2 each, leaving 0.2.
                _ironScale -= _currentRoundCount > 9 ? 0.2f : (0.4f / 9);
                // Round 12 sets the scale to exactly 0; subtracting 0.2 again would reach 0 only
                // up to float rounding.
                if (_currentRoundCount == 12)
                {
                    _ironScale = 0;
                }
                _iron.DOScale(_ironScale, 1.5f).SetDelay(0.2f).SetLink(_iron.gameObject);
                _iconWater.DOScale(0.2f, 1.5f).SetDelay(0.2f).SetLink(_iconWater.gameObject).OnComplete(() =>
                {
                    Audio.Sound.PlayAsync("historystory.seg/audio/sound/hdty07003.ogg", Token);
                    App.Main.EffectManager.PlayHolders(_waterEffect.name, _waterEffect);
                    // _value rises to 1 over 2 s and is pushed into the _N_mask shader property on
                    // each update. This runs alongside the 2 s shrink of _iconWater below, which
                    // starts after the same 0.35 s delay.
                    DOTween.To(() => _value, (x) => _value = x, 1, 2).SetDelay(0.35f)
                        .SetLink(_watetMeshRender.gameObject).OnUpdate(() =>
                        {
                            _materialBlock.SetFloat("_N_mask", _value);
                            _watetMeshRender.SetPropertyBlock(_materialBlock);
                        });
                    _iconWater.DOScale(0, 2).SetDelay(0.35f).SetLink(_iconWater.gameObject).OnComplete(() =>
                    {
                        {
                            _copper.SetActive(true);
                            // Once the pour ends, the mask goes back to 0 over 1 s, ready for the
                            // next round.
                            DOTween.To(() => _value, (x) => _value = x, 0, 1)
                                .SetLink(_watetMeshRender.gameObject)
                                .OnUpdate(() =>
                                {
                                    _materialBlock.SetFloat("_N_mask", _value);
                                    _watetMeshRender.SetPropertyBlock(_materialBlock);
                                });
                            // On the final round, the mold stays in place and the base handling
                            // runs after 1.3 s.
                            if (_currentRoundCount == RoundCount)
                            {
                                AddTimeOut(() =>
                                {
                                    base.OnAnswerRight(item);
                                }, 1.3f);
                                return;
                            }

                            // The mold slides 7 right, jumps 14 left, then slides 7 right again.
                            // With x starting at 0, it goes to 7, then -7, then back to 0, so it
                            // comes back in from the other side.
                            _endWater.parent.DOMoveX(7, 1.5f).SetDelay(1.3f)
                                .SetRelative()
                                .SetLink(_endWater.parent.gameObject).OnComplete(() =>
                                {
                                    _copper.SetActive(false);

                                    App.Main.EffectManager.StopHolders(_fireEffect.name, _fireEffect);
                                    App.Main.EffectManager.HideHolders(_waterEffect.name, _waterEffect);
                                    _endWater.parent.position -= Vector3.right * 14;
                                    _endWater.parent.DOMoveX(7, 1).SetRelative()
                                        .SetLink(_endWater.parent.gameObject);
                                    // This runs at once, without waiting for the slide back to
                                    // finish.
                                    base.OnAnswerRight(item);
                                });
                        }
                    });
                });
            });
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _iron = FindObjectInGame<Transform>("新汉字-熔炉/新汉字-铁块");
            _iconWater = FindObjectInGame<Transform>("新汉字-熔炉/新汉字-统一六合-金水");
            _endWater = FindObjectInGame<Transform>("模具/新汉字-秦始皇关卡-模具/铜水");
            _copper = FindObjectInGame("模具/新汉字-秦始皇关卡-模具/铜钱");
            _watetMeshRender = _endWater.GetComponent<MeshRenderer>();
            _fireEffect = FindObjectInGame("新汉字-熔炉/八卦炉火焰");
            _waterEffect = FindObjectInGame("新汉字-熔炉/铁水流出_黄色");
        }
    }
}
