/*
 * Implements a hammer that shows one character and acts as an answer button in the bridge gift
 * game. InitHammer hides it, detaches its spawn effect and registers pointer handlers. ResetHammer
 * reuses it for a new word, and ShowHammer grows it in and enables input. A press compares its
 * text with the mediator's current correct text: a match reports ClickTrue, while a miss marks the
 * round wrong, records the word, reports ClickFalse and shakes the hammer away. _isCanOperater
 * gates both pointer handlers.
 */
using DG.Tweening;
using ILRuntime.Redstone.UGUIProxies;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Hotfix.ChineseCharacter.OpenGift
{
    public class BBHammerItemWidget : BaseWidget
    {
        protected BBHammerItemWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            // The text sits deep in the hammer's bone hierarchy, so this path must match the
            // prefab's bone names.
            showWordTextRef = BaseView.FindObject("汉字@桥_锤子_NOani_0/chuizi_bone_00/chuizi_bone_01/chuizi_bone_02/chuizi_bone_03/chuizi_zi_bone/Text (TMP)", transform).GetComponent<TMP_Text>();
        }

        #region 变量
        
        public TMP_Text showWordTextRef;
        private bool _isTrue;
        private bool _isCanOperater;
        private Transform _hammerTF;
        private GameObject _spawnHammerEF;
        private OpenGiftBuildBridgeSceneMediator _gameManager;
        private UGUIEventHandleData _clickData;
        private UGUIEventHandleData _upData;
        private Vector3 _spawnEFScale;
        private Vector3 _spawnEFPos;

        #endregion

        public void InitHammer(OpenGiftBuildBridgeSceneMediator gm)
        {
            this._gameManager = gm;
            _hammerTF = transform;
            // The spawn effect is child 1. It is moved to the hammer's parent so the hammer's zero
            // scale while hidden does not shrink it as well.
            _spawnHammerEF = _hammerTF.GetChild(1).gameObject;
            _spawnHammerEF.transform.SetParent(transform.parent);
            _spawnEFScale = _spawnHammerEF.transform.localScale;
            // Scale and world offset are recorded after reparenting, so IsShowSpawnEF can place
            // the effect relative to wherever the hammer is put later.
            _spawnEFPos = _spawnHammerEF.transform.position - transform.position;
            _hammerTF.localScale = Vector3.zero;
            // Called with false, it only positions the effect.
            IsShowSpawnEF(false);

            _clickData = new UGUIEventHandleData(UGUIEventName.PointerDown, OnPointerDown);
            _upData = new UGUIEventHandleData(UGUIEventName.PointerUp, OnPointerUp);
            gameObject.HandleUGUIEvent(_clickData);
            gameObject.HandleUGUIEvent(_upData);
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            // Unhooks the pointer handlers only while the GameObject still exists.
            if (null != gameObject)
            {
                this.gameObject.UnHandleUGUIEvent(_clickData);
                this.gameObject.UnHandleUGUIEvent(_upData);
            }
        }


        #region 功能函数

        public void OnPointerDown(PointerEventData eventData)
        {
            if (!_isCanOperater) return;
            // Both branches clear _isCanOperater, so a press is handled once, and the release that
            // follows does not send the tip.
            if (showWordTextRef.text.Equals(_gameManager.GetCurTureText()))
            {
                _isCanOperater = false;
                  _gameManager.ClickTrue();
            }
            else
            {
                    // A wrong press marks the whole gift round as not all right. It records the
                    // correct text as the wrong word, not the text that was pressed.
                    AppCore.Facade.GetProxy<OpenGiftProxy>("OpenGiftProxy").isAllRight = false;
                    ShakeAndHideHammer();
                    _gameManager.ClickFalse(gameObject);
                    AppCore.Facade.GetProxy<StorageLearningDataProxy>("StorageLearningDataProxy").SetCourseWrongWord(_gameManager.GetCurTureText());
            }
        }

        /// <summary>
        /// The tip is sent only for a release while the hammer still accepts input.
        /// </summary>
        public void OnPointerUp(PointerEventData eventData)
        {
            if (!_isCanOperater) return;
            AppCore.Facade.SendNotification("opengiftcommoncmds_invoke_tip");
        }

        /// <summary>
        /// Takes the parent's world position and rotation without reparenting. The hammer stays
        /// hidden at zero scale until ShowHammer, and _isCanOperater is left unchanged.
        /// </summary>
        public void ResetHammer(string word, Transform parent,
            OpenGiftBuildBridgeSceneMediator gameManager)
        {
            _gameManager = gameManager;
            this.showWordTextRef.text = word;
            _hammerTF.position = parent.position;
            _hammerTF.eulerAngles = parent.eulerAngles;
            _hammerTF.localScale = Vector3.zero;
        }

        /// <summary>
        /// Input is enabled only after the 0.3 s grow to 1.1 finishes and after callback has run.
        /// </summary>
        public void ShowHammer(TweenCallback callback = null)
        {
            IsShowSpawnEF(true);
            _hammerTF.DOScale(Vector3.one * 1.1f, 0.3f).OnComplete(() =>
            {
                callback?.Invoke();
                _isCanOperater = true;
            }).SetLink(_hammerTF.gameObject);
        }

        /// <summary>
        /// Input is disabled at once, even when the shrink is animated.
        /// </summary>
        public void HideHammer(bool isScale = false)
        {
            _isCanOperater = false;
            if (isScale)
                _hammerTF.DOScale(Vector3.zero, 0.3f).SetLink(_hammerTF.gameObject);
            else
                _hammerTF.localScale = Vector3.zero;
        }

        public void ShakeAndHideHammer()
        {
            _isCanOperater = false;
            StartShakeHammer(() => { HideHammer(true); });
        }
        #region 特效显示和隐藏

        /// <summary>
        /// The effect is repositioned even on low performance settings, where the rest is skipped.
        /// When shown, its holders are hidden again after 1.4 s.
        /// </summary>
        public void IsShowSpawnEF(bool isShow = false)
        {
            var vTF = _spawnHammerEF.transform;
            vTF.position = transform.position + _spawnEFPos;
            vTF.eulerAngles = transform.eulerAngles;
            vTF.localScale = _spawnEFScale;
            if (XPI.Sys.Perf.Overall == XPI.Sys.PerfLevel.Low)
                return;
            if (isShow)
            {
                App.Main.EffectManager.ShowHolders(_spawnHammerEF.name, _spawnHammerEF);
                DOTween.Sequence().AppendInterval(1.40f).AppendCallback(() =>
                {
                    App.Main.EffectManager.HideHolders(_spawnHammerEF.name, _spawnHammerEF);
                }).SetLink(_spawnHammerEF);
            }
        }

        #endregion

        #region 抖动

        bool _isShaking;

        /// <summary>
        /// A call made while a shake is running is ignored, including its action.
        /// </summary>
        public void StartShakeHammer(System.Action action)
        {
            if (!_isShaking)
            {
                _isShaking = true;
                Shake(_hammerTF, 8, () =>
                {
                    action?.Invoke();
                    _isShaking = false;
                });
            }
        }

        /// <summary>
        /// Adds rotations about local z of +strength, -2×, +2× and -strength, which with 8 gives 8,
        /// -16, 16 and -8 degrees. The hammer ends where it started after 0.18 s, and only then
        /// does callback run.
        /// </summary>
        private void Shake(Transform decoration, float strength, System.Action callback)
        {
            DOTween.Sequence().Append((decoration.DOBlendableLocalRotateBy(Vector3.forward * strength, 0.03f)
                .SetEase(Ease.InSine)).SetLink(decoration.gameObject)).Append((decoration
                .DOBlendableLocalRotateBy(Vector3.forward * -2 * strength, 0.06f).SetEase(Ease.InSine)).SetLink(decoration.gameObject))
                .Append(
                    (decoration.DOBlendableLocalRotateBy(Vector3.forward * 2 * strength, 0.06f)
                        .SetEase(Ease.InSine)).SetLink(decoration.gameObject))
                .Append(
                    (decoration.DOBlendableLocalRotateBy(Vector3.forward * -strength, 0.03f)
                        .SetEase(Ease.InSine)).SetLink(decoration.gameObject))
                .AppendCallback(() => { callback?.Invoke(); }).SetTarget(decoration).SetLink(decoration.gameObject);
        }

        #endregion

        #endregion
    }
}
