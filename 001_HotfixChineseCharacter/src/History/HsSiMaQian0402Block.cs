/*
 * Runs a round-based game in which each right answer moves one bamboo slip from the wrong set into
 * a basket. The round counter indexes both slip arrays, so the two parents need at least
 * RoundCount children each, paired by child order. A right answer hides the item and flies the
 * shared item effect to the current wrong slip's screen position. The slip then drops, turns and
 * slides into place, and is parented to a basket by round parity. After the last round both
 * baskets move before the base handling runs.
 */
using App.Main;
using DG.Tweening;
using UnityEngine;
using static Hotfix.Audio;

namespace Hotfix.ChineseCharacter.History
{
    public class HsSiMaQian0402Block : HsGameBaseBlock
    {
        private Transform _itemEffectTran;
        private Vector3 _moveEnd;
        private Vector3 _pos;
        private Vector3 _localEulerAngles;
        public const string NAME = "HsSiMaQian0402Block";

        private Camera _targetCamera;
        
        /// <summary>
        /// 错误的竹简
        /// </summary>
        private Transform[] _wrongBambooSlips;
        /// <summary>
        /// 正确的竹简
        /// </summary>
        private Transform[] _rightBambooSlips;
        
        private Transform _longBasket;

        private Transform _shortBasket;
        
        private Transform _longBambooSlipDownPos;

        private Transform _shortBambooSlipDowmPos;
        
        protected override void InitData()
        {
            base.InitData();
            // One common item effect is shared by every round.
            _itemEffectPath = GetCommonItemEffectPath();
            _itemEffectNum = 1;
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            // Caches the single effect transform created from the settings above.
            _itemEffectTran = _itemEffectTrans[0];
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            // The flying effect is hidden once the right sound plays.
            _itemEffectTran.gameObject.SetActive(false);
            PlayItemEffectRightSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            item.SpecialHide();
            // World position of the current wrong slip projected through the scene camera, used as
            // the effect's flight target.
            _moveEnd = OnSetPos(_wrongBambooSlips[_currentRoundCount].position, _targetCamera);
            PlayItemEffectFlySound();
            _itemEffectTran.position = item.transform.position;
            _itemEffectTran.gameObject.SetActive(true);
            _itemEffectTran.DOMove(_moveEnd, 1f).SetLink(_itemEffectTran.gameObject).OnComplete(() =>
            {
                // Even rounds drop to the long-slip height and odd rounds to the short-slip
                // height; round 0 uses the long height and basket, round 1 the short ones.
                _pos = _rightBambooSlips[_currentRoundCount].position;
                _pos.y = _currentRoundCount % 2 == 0 ? _longBambooSlipDownPos.position.y : _shortBambooSlipDowmPos.position.y;
                _localEulerAngles = _wrongBambooSlips[_currentRoundCount].localEulerAngles;
                // Only x is replaced with -90; y and z keep the slip's current local angles.
                _localEulerAngles.x = -90;
                // The steps are chained by delays: drop 0.5–1.3 s, turn 1.3–1.8 s, final slide
                // 1.8–2.3 s after the effect lands.
                _wrongBambooSlips[_currentRoundCount].DOMove(_pos, 0.8f).SetDelay(0.5f)
                    .SetLink(_wrongBambooSlips[_currentRoundCount].gameObject);
                _wrongBambooSlips[_currentRoundCount].DORotate(_localEulerAngles, 0.5f).SetDelay(1.3f)
                    .SetLink(_wrongBambooSlips[_currentRoundCount].gameObject);
                _wrongBambooSlips[_currentRoundCount].DOMove(_rightBambooSlips[_currentRoundCount].position, 0.5f).SetDelay(1.8f)
                    .SetLink(_wrongBambooSlips[_currentRoundCount].gameObject).OnStart(() =>
                    {
                        Sound.PlayAsync("hscharactersimaqian.seg/audio/sound/smq0304002.ogg",Token);
                    }).OnComplete(() =>
                    {
                        // The counter is raised only here, so every earlier step in this chain
                        // uses the same slip index.
                        _wrongBambooSlips[_currentRoundCount].SetParent(_currentRoundCount % 2 == 0 ? _longBasket : _shortBasket);
                        _currentRoundCount++;
                        if(_currentRoundCount == RoundCount)
                        {
                            // Moves both baskets to world z 1.5; only the short basket's
                            // completion continues the flow.
                            _longBasket.DOMoveZ(1.5f, 0.5f).SetDelay(0.5f).SetLink(_longBasket.gameObject);
                            _shortBasket.DOMoveZ(1.5f, 0.5f).SetDelay(0.5f).SetLink(_longBasket.gameObject).OnComplete(() =>
                            {
                                OnAnswerRight1(item);
                            });
                        }
                        else
                        {
                            OnAnswerRight1(item);
                        }
                    });
            });
        }

        /// <summary>
        /// Forwards to the base right-answer handling once the slip animation is done.
        /// </summary>
        private void OnAnswerRight1(HsGameItemBaseWidget item)
        {
            base.OnAnswerRight(item);
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _targetCamera = FindObjectInGame<Camera>("Camera");
            // Child order under each parent pairs a wrong slip with its right slot.
            Transform temp = FindObjectInGame<Transform>("竹简");
            _wrongBambooSlips = new Transform[temp.childCount];
            for(int i = 0; i < temp.childCount; i++)
            {
                _wrongBambooSlips[i] = temp.GetChild(i);
            }
            temp = FindObjectInGame<Transform>("竹简正确");
            _rightBambooSlips = new Transform[temp.childCount];
            for(int i = 0; i < temp.childCount; i++)
            {
                _rightBambooSlips[i] = temp.GetChild(i);
            }
            _longBasket = FindObjectInGame<Transform>("新汉字-李冰关卡-竹篮");
            _shortBasket = FindObjectInGame<Transform>("新汉字-李冰关卡-竹篮 (1)");
            _longBambooSlipDownPos = FindObjectInGame<Transform>("长竹简下落位置");
            _shortBambooSlipDowmPos = FindObjectInGame<Transform>("短竹简下落位置");
        }
    }
}
