/*
 * Runs a bamboo-slip sorting round. On each right answer a single effect flies from the tapped
 * item to the current round's loose slip. The slip then lifts, turns, rescales and settles onto
 * the matching tidy slip before the base answer handling runs. `_currentRoundCount` indexes both
 * slip arrays in parallel, so the children of "竹简" and "整齐竹简" must be in matching order and number
 * at least `RoundCount`. `FindGameObject` and `InitGameData` must have filled the camera, the
 * slips and `_itemEffectTran` before any answer arrives.
 */
using Babybus.Evo.ScriptEngine;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsSiMaQian0505Block : HsGameBaseBlock
    {
        /// <summary>
        /// The one effect transform, reused every round; it comes from `_itemEffectTrans[0]`
        /// because `_itemEffectNum` is 1.
        /// </summary>
        private Transform _itemEffectTran;
        /// <summary>
        /// Fly target for the effect, recomputed on each right answer from the current loose slip.
        /// </summary>
        private Vector3 _moveEnd;
        /// <summary>
        /// Lift point: x comes from the tidy slip, with y forced to 1 and z to 0.
        /// </summary>
        private Vector3 _bambooSlipUpPos;
        public const string NAME = "HsSiMaQian0505Block";

        #region 生成

        private Camera _targetCamera;
        private Transform _cameraEndPoint;
        /// <summary>
        /// Loose slips, in the child order of "竹简"; the slot for round r is entry r.
        /// </summary>
        private Transform[] _wrongBambooSlips;
        /// <summary>
        /// Target slips, in the child order of "整齐竹简", paired with the loose slip at the same
        /// index.
        /// </summary>
        private Transform[] _rightBambooSlips;
        #endregion

        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = GetCommonItemEffectPath();
            // Only one effect is loaded, so `InitGameData` reads index 0 alone.
            _itemEffectNum = 1;
        }
        
        protected override void InitGameData()
        {
            base.InitGameData();
            _itemEffectTran = _itemEffectTrans[0];
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            // The effect is hidden here too, in case the right sound plays before the 1.5 s
            // timeout below has hidden it.
            _itemEffectTran.gameObject.SetActive(false);
            PlayItemEffectRightSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            PlayItemEffectFlySound();
            // The loose slip's position goes through `OnSetPos` with `_targetCamera`, the same
            // helper used for the scene's other screen placements.
            _moveEnd = OnSetPos(_wrongBambooSlips[_currentRoundCount].position, _targetCamera);
            _itemEffectTran.position = item.transform.position;
            _itemEffectTran.gameObject.SetActive(true);
            // The flight takes 1 s. `SetLink` ties the tween to the effect's GameObject, so the
            // tween stops if that object is destroyed.
            _itemEffectTran.DOMove(_moveEnd, 1).SetLink(_itemEffectTran.gameObject).OnComplete(delegate
            {
                // Example: a tidy slip at (2, -1, 3) gives a lift point of (2, 1, 0).
                _bambooSlipUpPos = _rightBambooSlips[_currentRoundCount].position;
                _bambooSlipUpPos.y = 1;
                _bambooSlipUpPos.z = 0;
                // Timeline after the flight: lift from 0.5 to 1.0 s, rotate from 1.0 to 1.5 s,
                // then scale and move together from 1.5 to 2.3 s.
                _wrongBambooSlips[_currentRoundCount].DOMove(_bambooSlipUpPos, 0.5f).SetDelay(0.5f).SetLink(_wrongBambooSlips[_currentRoundCount].gameObject).OnStart(() =>
                {
                    Audio.Sound.PlayAsync("hscharactersimaqian.seg/audio/sound/smq0505001.ogg", Token);
                });
                _wrongBambooSlips[_currentRoundCount].DORotate(_rightBambooSlips[_currentRoundCount].eulerAngles, 0.5f).SetDelay(1f).SetLink(_wrongBambooSlips[_currentRoundCount].gameObject);
                _wrongBambooSlips[_currentRoundCount].DOScale(_rightBambooSlips[_currentRoundCount].lossyScale, 0.8f).SetDelay(1.5f).SetLink(_wrongBambooSlips[_currentRoundCount].gameObject);
                // Only this last tween's completion advances the round. The closures above read
                // `_currentRoundCount` when they run, so incrementing it earlier would make them
                // target the next slip.
                _wrongBambooSlips[_currentRoundCount].DOMove(_rightBambooSlips[_currentRoundCount].position, 0.8f).SetDelay(1.5f).SetLink(_wrongBambooSlips[_currentRoundCount].gameObject).OnComplete(delegate
                {
                    _currentRoundCount++;
                    // With `RoundCount` 3, the third answer brings the count to 3, and the camera
                    // glides to `_cameraEndPoint` over 1.2 s before the base handling.
                    if (_currentRoundCount == RoundCount)
                    {
                        _targetCamera.transform.DOMove(_cameraEndPoint.position, 1.2f).SetLink(_targetCamera.gameObject).OnComplete(() => base.OnAnswerRight(item));
                    }
                    else
                    {
                        base.OnAnswerRight(item);
                    }
                });
            });
            // This timeout is separate from the tween chain: it hides the effect 0.5 s after its 1
            // s flight has landed.
            AddTimeOut(() =>
            {
                _itemEffectTran.gameObject.SetActive(false);
            }, 1.5f);
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _targetCamera = this.FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = this.FindObjectInGame<Transform>("CameraEndPoint");

            // A slip's child index is its round number.
            var tempParentRoot = this.FindObjectInGame<Transform>("竹简");
            _wrongBambooSlips = new Transform[tempParentRoot.childCount];
            for (var i = 0; i < tempParentRoot.childCount; i++)
            {
                _wrongBambooSlips[i] = tempParentRoot.GetChild(i);
            }
            tempParentRoot = this.FindObjectInGame<Transform>("整齐竹简");
            _rightBambooSlips = new Transform[tempParentRoot.childCount];
            for (var i = 0; i < tempParentRoot.childCount; i++)
            {
                _rightBambooSlips[i] = tempParentRoot.GetChild(i);
            }
        }
    }
}
