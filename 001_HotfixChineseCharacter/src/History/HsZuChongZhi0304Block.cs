/*
 * Runs the chase round: each right answer flies one item effect from the chosen item to the boat
 * on screen, then speeds the boat forward. On a normal round the boat then drifts back; on the
 * final round it sails to the end point. The flag _isSpeedUping is set in the tween callbacks and
 * read every frame by OnUpdate to choose the gear speed. OnUpdate is registered in InitGameData
 * and unregistered in OnRemoved. base.OnAnswerRight runs only at the end of each tween chain, so
 * the base flow waits for the animation.
 */
using App.Main;
using DG.Tweening;
using DG.Tweening.Core.Enums;
using ILRuntime.Redstone;
using UnityEngine;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.History
{
	// 追逐战
    public class HsZuChongZhi0304Block : HsGameBaseBlock
    {
		/// <summary>
        /// 跑动距离
        /// </summary>
        private readonly int _moveDistance = 4;

        /// <summary>
        /// 齿轮正常转动速度
        /// </summary>
        private readonly float _gearSpeed = -150f;

        /// <summary>
        /// 齿轮加速转动速度
        /// </summary>
        private readonly float _gearSpeedUpSpeed = -360f;

        private GameObject       _speedUpEffectObj;
        private Transform        _itemEffectTran;
        /// <summary>
        /// Set true when the item effect lands; on normal rounds it is cleared when the boat
        /// reaches its forward point.
        /// </summary>
        private bool             _isSpeedUping;
        /// <summary>
        /// A world point in UI-camera space that overlays the boat target as seen by the scene
        /// camera.
        /// </summary>
        private Vector3          _movePos;
        private ZhuiZhu_SeaWidget _sceneWidget;
        public const string      NAME = nameof(HsZuChongZhi0304Block);
        private Camera           _targetCamera;
        private Transform        _endPoint;
        private Transform        _duobaoBoatTran;
        private Transform        _animalBoatTran;
        private Transform        _gearTran;
        private Transform        _itemEffectTarget;

        protected override void InitData()
        {
            base.InitData();

            // Loads one shared item effect; OnAnswerRight only ever uses entry 0 of
            // _itemEffectTrans.
            _itemEffectPath = GetCommonItemEffectPath();
            _itemEffectNum  = 1;
        }

        protected override void InitGameData()
        {
            base.InitGameData();

            _sceneWidget = AddWidget<ZhuiZhu_SeaWidget>(_sceneObj.transform);
            _sceneWidget.InitBackgroundAutoMove();
            PlayLoopSeaSound(true);
            // Must stay paired with the unregister in OnRemoved, or OnUpdate keeps firing after
            // removal.
            _sceneObj.HandleUpdateEvent(OnUpdate);
        }

        protected override void OnRemoved()
        {
            base.OnRemoved();
            _sceneObj.UnHandleUpdateEvent(OnUpdate);
        }

        private void OnUpdate()
        {
            if (!_isSpeedUping)
            {
                // The speed is in degrees per second about Z. At deltaTime 0.02 the gear turns -3°
                // per frame, against -7.2° when sped up.
                _gearTran.Rotate(_gearSpeed * Time.deltaTime * Vector3.forward);
            }
            else
            {
                _gearTran.Rotate(_gearSpeedUpSpeed * Time.deltaTime * Vector3.forward);
            }
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _targetCamera        = FindObjectInGame<Camera>("Camera");
            _endPoint            = FindObjectInGame<Transform>("终点");
            _duobaoBoatTran      = FindObjectInGame<Transform>("多宝船");
            _animalBoatTran      = FindObjectInGame<Transform>("怪物船");
            // OnUpdate dereferences this every frame.
            _gearTran            = FindObjectInGame<Transform>("多宝船/多宝战船/Gear");
            _itemEffectTarget    = FindObjectInGame<Transform>("多宝船/多宝战船");
            _speedUpEffectObj    = FindObjectInGame<Transform>("多宝船/划船加速特效").gameObject;
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            PlayItemEffectRightSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            // Incremented before the tween starts, so the check inside the callback already counts
            // this answer.
            _currentRoundCount++;

            // Projects the boat target to the screen with the scene camera, then back to the world
            // with the UI camera, so the effect flies to where the boat appears.
            _movePos = AppCore.UI.UICamera.ScreenToWorldPoint(_targetCamera.WorldToScreenPoint(_itemEffectTarget.position));
	    
            // Cached once and reused each round.
            if (_itemEffectTran == null) _itemEffectTran = _itemEffectTrans[0];
			
            PlayPursueFlyTrailEffectSound();

            // The effect starts at the tapped item.
            _itemEffectTran.transform.position = item.transform.position;
            _itemEffectTran.gameObject.SetActive(true);
            
			_itemEffectTran.DOMove(_movePos, 1f).OnComplete(() =>
            {
				PlayPursueFlyFeedbackEffectSound();
				PlayLoopOarsSpeedUpSound(true);
				PlayLoopOarsSound(false);
				// Hiding before showing restarts the speed-up effect, even when it is still
				// showing from earlier.
				EffectManager.HideHolders(_speedUpEffectObj.name, _speedUpEffectObj);
                EffectManager.ShowHolders(_speedUpEffectObj.name, _speedUpEffectObj);
                _isSpeedUping = true;

                if (_currentRoundCount < RoundCount)
                {
                    // Moves 4 units forward in 3 s.
                    _duobaoBoatTran.DOLocalMoveX(_duobaoBoatTran.localPosition.x + _moveDistance, 3f).SetEase(Ease.OutQuad)
                        .OnComplete(() =>
                        {
							PlayLoopOarsSound(true);
							PlayLoopOarsSpeedUpSound(false);
							EffectManager.HideHolders(_speedUpEffectObj.name, _speedUpEffectObj);
                            _isSpeedUping = false;

                            // Moves back by the same 4 units, so every round starts from the same
                            // x.
                            _duobaoBoatTran.DOLocalMoveX(_duobaoBoatTran.localPosition.x - _moveDistance, 2f)
                                .SetEase(Ease.InQuad).OnComplete(() =>
                                {
                                    base.OnAnswerRight(item);
                                }).SetLink(_duobaoBoatTran.gameObject);
                        })
                                                            .SetLink(_duobaoBoatTran.gameObject);
                }
                else
                {
                    // Parenting the camera to the boat makes it follow the boat to the end point.
                    _targetCamera.transform.SetParent(_duobaoBoatTran);
                    _duobaoBoatTran.DOLocalMoveX(_duobaoBoatTran.localPosition.x + _moveDistance, 2f).SetEase(Ease.Linear)
                        .OnComplete(() =>
                        {
                            // The other boat falls 6 units behind while the player's boat runs to
                            // the end point.
                            _animalBoatTran.DOLocalMoveX(_animalBoatTran.localPosition.x - 6f, 3f).SetEase(Ease.InQuad)
                                           .SetLink(_animalBoatTran.gameObject);
                            _duobaoBoatTran.DOMove(_endPoint.position, 3f)
                                .OnComplete(() =>
                                {
                                    base.OnAnswerRight(item);
                                }).SetLink(_duobaoBoatTran.gameObject);
                        }).SetLink(_duobaoBoatTran.gameObject);
                }
                
                
            }).SetLink(_itemEffectTarget.gameObject);
        }
    }
}
