/*
 * Runs a copper-smelting round in which each correct character sends a fire effect into the
 * furnace, shrinks the copper lump, swells and then drains the molten copper, and fills the mould
 * with rising liquid. InitItems slides in a fresh mould clone for each item set unless the last
 * answer was wrong. OnAnswerRight chains DOTween callbacks so the base answer handling runs only
 * after the pour, and mid-game after the mould slides away. _count drives the copper size, while
 * _currentRoundCount, raised only inside the pour callback, decides when the game ends.
 */
using UnityEngine;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using System.Collections.Generic;
using static Hotfix.Audio;

namespace Hotfix.ChineseCharacter.History
{
    // CN:张衡关卡3
    // EN:ZhangHeng Level 3
    // JP:張衡レベル3
    // OT:장형레벨 3.
    // TH:ระดับ zanghang 3.
    // AR:مستوى زانغهانغ 3.
    // PT:nível 3 de zanghang.
    // FR:zanghang niveau 3.
    // ES:Nivel 3 de zanghang.

    // Note:
    /// <summary>
    /// 1、CN:铜炉炼铜  EN:Copper smelted  JP:溶鉱炉製錬   OT:전로에서 구리 제련 TYPE:1 I:1 B:铜16秒
    /// </summary>
    public class HsZhangHeng0403Block : HsGameBaseBlock
    {
        /// <summary>
        /// Only the x value is read here; it is the copper's starting uniform scale.
        /// </summary>
        private readonly Vector2 _irenScaleRange = new Vector2(0.326f, 0.05f);
        /// <summary>
        /// Local y of the mould's liquid child: x is where it waits before the pour, and y is where
        /// the pour leaves it.
        /// </summary>
        private readonly Vector2 _waterStartToEnd = new Vector2(0.412f, 0.526f);

        /// <summary>
        /// Right answers so far, raised at the very start of OnAnswerRight before any animation,
        /// unlike _currentRoundCount.
        /// </summary>
        private int _count;
        private float _currentIeonWaterScale;
        private float _currentIronScale = 1f;
        private float _changeDelta;
        /// <summary>
        /// InitItems creates a new mould only while this is true; a right answer's sound sets it
        /// and a wrong answer clears it, so after a wrong answer the current mould stays for the
        /// next items.
        /// </summary>
        private bool _isNeedSupply = true;

        private UnityEngine.Vector3 _firePos;
        private UnityEngine.Transform _water;
        private UnityEngine.Transform _mouldClone;

        public const string NAME = "HsZhangHeng0403Block";

        private Camera _sceneCamera;
        private Transform _iron;
        private Transform _ironWater;
        private Transform _mouldOriginal;
        private Transform _mouldStartPoint;
        private GameObject _fireNormalEffect;
        private GameObject _fireFullEffect;
        private GameObject _waterEfftct;

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = FindObjectInGame<Camera>("Camera/Camera");
            _iron = FindObjectInGame<Transform>("新汉字-熔炉/新汉字-张衡关卡-铜");
            _ironWater = FindObjectInGame<Transform>("新汉字-熔炉/新汉字-张衡关卡-铜水");
            _mouldOriginal = FindObjectInGame<Transform>("新汉字-张衡关卡-蛙具");
            _mouldStartPoint = FindObjectInGame<Transform>("模具开始点");
            _fireNormalEffect = FindObjectInGame("新汉字-熔炉/八卦炉待机火焰");
            _fireFullEffect = FindObjectInGame("新汉字-熔炉/八卦炉火焰");
            _waterEfftct = FindObjectInGame("新汉字-熔炉/倒铜水的特效");
        }

        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = GetMagicCircleItemEffectPath(MagicCircleType.火魔法阵);
            _itemEffectNum = 1;
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            _changeDelta = 0.083333336f;
            // The copper starts at 0.326, and every answer's shrink tween counts down from this
            // value.
            _currentIronScale = _irenScaleRange.x;
            _iron.localScale = Vector3.one * _currentIronScale;
            // Screen-mapped point over the copper, taken once here and used as the fire effect's
            // destination in OnAnswerRight.
            _firePos = OnSetPos(_iron.position, _sceneCamera);
        }

        protected override void InitItems(List<string> words)
        {
            base.InitItems(words);
            if (_isNeedSupply)
            {
                // Cloned under the same parent so each round gets its own mould while the original
                // stays as the template.
                _mouldClone = Object.Instantiate(_mouldOriginal, _mouldOriginal.parent);
                _mouldClone.gameObject.SetActive(true);
                // The first child is the liquid; it is reset to the start height before
                // OnAnswerRight shows it and raises it.
                _water = _mouldClone.GetChild(0);
                _water.localPosition = new UnityEngine.Vector3(_water.localPosition.x, _waterStartToEnd.x, _water.localPosition.z);
                // From() makes the clone jump to the start point and tween back to its placed
                // position over 0.8 s, and SetLink ties the tween to the clone's lifetime.
                _mouldClone.DOMove(_mouldStartPoint.position, 0.8f).From().SetLink(_mouldClone.gameObject);
            }
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            _isNeedSupply = true;
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            item.SpecialHide();
            App.Main.EffectManager.HideHolders(_waterEfftct.name, _waterEfftct);
            _count++;
            // After nine answers the scale is 0.326 − 9 × 0.014488889 ≈ 0.1956; each later answer
            // removes 0.0652, so the 10th leaves ≈ 0.1304.
            _currentIronScale -= _count > 9 ? 0.06520001f : 0.014488889f;
            // The last answer forces the copper to zero however the steps add up.
            if (_count == RoundCount)
            {
                _currentIronScale = 0f;
            }

            _currentIeonWaterScale += _changeDelta;
            PlayMagicCircleItemEffectSound(MagicCircleType.火魔法阵);
            _itemEffectTrans[0].position = item.transform.position;
            // Switching the effect off and on restarts it at the widget's position.
            _itemEffectTrans[0].gameObject.SetActive(false);
            _itemEffectTrans[0].gameObject.SetActive(true);
            _itemEffectTrans[0].DOMove(_firePos, 1f).SetLink(_itemEffectTrans[0].gameObject).OnComplete(() =>
            {
                Sound.PlayAsync("historystory.seg/audio/sound/hdty07002.ogg", Token);
                App.Main.EffectManager.PlayHolders(_fireFullEffect.name, _fireFullEffect);
                _iron.DOScale(_currentIronScale, 1.5f).SetLink(_iron.gameObject);
                // The copper shrink and the molten swell run side by side for 1.5 s; when the
                // molten copper reaches 0.275, the fire stops and the pour begins.
                _ironWater.DOScale(0.275f, 1.5f).SetLink(_ironWater.gameObject).OnComplete(() =>
                {
                    App.Main.EffectManager.StopHolders(_fireFullEffect.name, _fireFullEffect);
                    Sound.PlayAsync("historystory.seg/audio/sound/hdty07003.ogg", Token);
                    App.Main.EffectManager.PlayHolders(_waterEfftct.name, _waterEfftct);
                    _ironWater.DOScale(0f, 2f).SetLink(_ironWater.gameObject);
                    // The liquid appears 0.5 s into the 2 s drain and rises for 2.5 s, so the fill
                    // ends about 3 s after the pour starts.
                    AddTimeOut(() =>
                    {
                        _water.gameObject.SetActive(true);
                        _water.DOLocalMoveY(_waterStartToEnd.y, 2.5f).SetLink(_water.gameObject);
                    }, 0.5f);
                    // On the last round the mould stays and the base call comes after 2.8 s;
                    // otherwise the mould slides 5 units right after the same 2.8 s, and the base
                    // call follows its 0.8 s move.
                    if (++_currentRoundCount >= RoundCount)
                    {
                        AddTimeOut(() =>
                        {
                            base.OnAnswerRight(item);
                        }, 2.8f);
                    }
                    else
                    {
                        _mouldClone.DOBlendableLocalMoveBy(Vector3.right * 5f, 0.8f).SetDelay(2.8f).SetLink(_mouldClone.gameObject).OnComplete(() =>
                        {
                            base.OnAnswerRight(item);
                        });
                    }
                });
            });
        }

        protected override void OnAnswerWrong(HsGameItemBaseWidget item)
        {
            base.OnAnswerWrong(item);
            _isNeedSupply = false;
        }
    }
}
