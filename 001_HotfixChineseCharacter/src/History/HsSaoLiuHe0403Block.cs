/*
 * Runs a smelting round. Each correct answer flies the fire effect to _iron, shrinks _iron by one
 * step, swells and then drains _ironWater, and raises the liquid inside the current mould clone.
 * InitItems clones and slides in a new mould only while _isNeedSupply is set. A wrong answer
 * clears the flag so the same mould stays, and a non-final right answer slides the mould out and
 * sets it again. base.OnAnswerRight is held back until these tweens end.
 */
using System.Collections;
using App.Main;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using Coro = ILRuntime.Redstone.Coro;

namespace Hotfix.ChineseCharacter.History
{
    public class HsSaoLiuHe0403Block : HsGameBaseBlock
    {
        public const string NAME = "HsSaoLiuHe0403Block";
        private Camera _sceneCamera;
        private Transform _iron;
        private Transform _ironWater;
        private Transform _mouldOriginal;
        private GameObject _fireFullEffect;
        private GameObject _waterEfftct;
        /// <summary>
        /// x is the starting scale of _iron and y its scale just before the final round.
        /// </summary>
        private readonly Vector2 _irenScaleRange = new Vector2(1.3f, 0.4f);
        /// <summary>
        /// Local Y of the mould's liquid: x when a mould arrives, y once it is filled.
        /// </summary>
        private readonly Vector2 _waterStartToEnd = new Vector2(0.75f, 0.94f);
        /// <summary>
        /// Counts right answers at the start of ItemEffectFly, while _currentRoundCount only
        /// advances at its end.
        /// </summary>
        private int _count;
        private float _currentIeonWaterScale;
        private float _changeDelta;
        private float _currentIronScale = 1f;
        private float _ironChangeDelta;
        private Vector3 _firePos;
        private bool _isNeedSupply = true;
        private Transform _mouldClone;
        private Transform _water;

        protected override void InitData()
        {
            base.InitData();

            _itemEffectPath = GetMagicCircleItemEffectPath(MagicCircleType.火魔法阵);
            _itemEffectNum = 1;
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();

            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _iron = FindObjectInGame<Transform>("新汉字-熔炉/金块");
            _ironWater = FindObjectInGame<Transform>("新汉字-熔炉/金水");
            _mouldOriginal = FindObjectInGame<Transform>("新汉字-统一六合-模具");
            _fireFullEffect = FindObjectInGame("新汉字-熔炉/八卦炉火焰");
            _waterEfftct = FindObjectInGame("新汉字-熔炉/铁水流出_黄色");
        }

        protected override void InitGameData()
        {
            base.InitGameData();

            _changeDelta = 1 / 12F;
            // Eleven equal steps take _iron from 1.3 down to 0.4, about 0.082 each. After the
            // first right answer it scales to about 1.218; on the final one it goes straight to 0.
            _ironChangeDelta = (_irenScaleRange.x - _irenScaleRange.y) / 11;
            _currentIronScale = _irenScaleRange.x;
            _iron.localScale = Vector3.one * _currentIronScale;
            // The fire target is computed once from _iron's position; _iron only scales
            // afterwards, so the point stays in place.
            _firePos = OnSetPos(_iron.position, _sceneCamera);
        }

        protected override void InitItems(System.Collections.Generic.List<string> words)
        {
            base.InitItems(words);

            if (_isNeedSupply)
            {
                // Each clone goes under the template's parent. Its first child is taken as the
                // liquid that rises in ItemEffectFly.
                _mouldClone = Object.Instantiate(_mouldOriginal, _mouldOriginal.parent);
                _mouldClone.gameObject.SetActive(true);
                _water = _mouldClone.GetChild(0);
                _water.localPosition = new Vector3(_water.localPosition.x, _waterStartToEnd.x, _water.localPosition.z);
                // From() starts the clone 5 units to the left and slides it into place over 0.5 s.
                _mouldClone.DOBlendableLocalMoveBy(Vector3.right * -5, 0.5f).From().SetLink(_mouldClone.gameObject);
            }
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            item.SpecialHide();
            // Stops the pouring effect left running by the previous right answer before a new pour
            // starts.
            EffectManager.HideHolders(_waterEfftct.name, _waterEfftct);
            AddCoroutine(ItemEffectFly(item));
        }

        protected override void OnAnswerWrong(HsGameItemBaseWidget item)
        {
            base.OnAnswerWrong(item);

            // The partly filled mould is kept for the next InitItems instead of another clone
            // being made.
            _isNeedSupply = false;
        }

        private IEnumerator ItemEffectFly(HsGameItemBaseWidget item)
        {
            _count++;
            if (RoundCount == _count)
            {
                _currentIronScale = 0;
            }
            else
            {
                _currentIronScale -= _ironChangeDelta;
            }

            _currentIeonWaterScale += _changeDelta;

            PlayMagicCircleItemEffectSound(MagicCircleType.火魔法阵);
            _itemEffectTrans[0].position = item.transform.position;
            // Switching the effect off and then on restarts it even if it is still active from the
            // last round.
            _itemEffectTrans[0].gameObject.SetActive(false);
            _itemEffectTrans[0].gameObject.SetActive(true);
            _itemEffectTrans[0].DOMove(_firePos, 1).SetLink(_itemEffectTrans[0].gameObject);
            yield return Coro.Wait(1f);

            Audio.Sound.PlayAsync("historystory.seg/audio/sound/hdty07002.ogg", Token, false);
            EffectManager.PlayHolders(_fireFullEffect.name, _fireFullEffect);
            // _iron shrinks to the value set above while _ironWater grows to full scale, both over
            // 1.5 s.
            _iron.DOScale(_currentIronScale, 1.5f).SetLink(_iron.gameObject);
            _ironWater.DOScale(1f, 1.5f).SetLink(_ironWater.gameObject);
            yield return Coro.Wait(1.5f);
            
            EffectManager.StopHolders(_fireFullEffect.name, _fireFullEffect);
            Audio.Sound.PlayAsync("historystory.seg/audio/sound/hdty07003.ogg", Token, false);
            EffectManager.PlayHolders(_waterEfftct.name, _waterEfftct);
            // _ironWater drains over 2 s. The liquid rise starts 0.5 s in, and the 2.8 s wait
            // covers its 2.5 s tween.
            _ironWater.DOScale(0, 2f).SetLink(_ironWater.gameObject);
            yield return Coro.Wait(0.5f);

            _water.gameObject.SetActive(true);
            _water.DOLocalMoveY(_waterStartToEnd.y, 2.5f).SetLink(_water.gameObject);
            yield return Coro.Wait(2.8f);

            if (++_currentRoundCount >= RoundCount)
            {
                base.OnAnswerRight(item);
            }
            else
            {
                // Non-final rounds slide the filled mould 5 units right, then set _isNeedSupply so
                // the next InitItems brings a fresh clone.
                _mouldClone.DOBlendableLocalMoveBy(Vector3.right * 5, 0.5f).SetLink(_mouldClone.gameObject).OnComplete(delegate ()
                {
                    _isNeedSupply = true;
                    base.OnAnswerRight(item);
                });
            }
        }
    }
}
