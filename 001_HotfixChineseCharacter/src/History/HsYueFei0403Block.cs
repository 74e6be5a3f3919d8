/*
 * On a right answer, sends a spear from the item's place on screen to a point beside the current
 * horse, thrusts it along an eased path and plays the horse's death. Horses are taken in order by
 * _index, and each half of the rounds reuses them: after the first RoundCount / 2 rounds all
 * horses are shown again and tweened back to their recorded start positions. InitGameData reads
 * _spear, set in AddItemWidget, and the fields set in FindGameObject, so both must run before it.
 * The last round stops the scrolling background and moves the camera before the base answer
 * handling.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using XPI;
using static XPI.Aud;
using static XPI.Res;
using Random = UnityEngine.Random;


namespace Hotfix.ChineseCharacter.History
{
    public class HsYueFei0403Block : HsGameBaseBlock
    {
        public const string NAME = "HsYueFei0403Block";

        private List<Vector3> _horsePos = new List<Vector3>();

        private Camera _targetCamera;

        private Transform _spear;

        private Transform _horseParent;

        private Transform _spearPos;

        private Transform _spearHitPos;

        private Transform _cameraEndPoint;

        private ZhanGuoChunQiu_Prairie1Widget _sceneWidget;

        private Animator[] _horseAnims;

        private AnimationCurve _spearCurve;

        /// <summary>
        /// Spear position relative to the first horse, reapplied to whichever horse is current.
        /// </summary>
        private Vector3 _offset;

        private Vector3 _spearOriEuler;

        private Vector3 _spearOriScale;

        /// <summary>
        /// Spear depth along the camera's forward axis minus the near clip distance, so a ray from
        /// a screen point can be extended back to about that depth.
        /// </summary>
        private float _distance;

        /// <summary>
        /// Index of the horse for the current round; runs from 0 up to RoundCount / 2 in each half.
        /// </summary>
        private int _index;

        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = GetCommonPursueItemEffectPath();
            _itemEffectNum = 1;
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            _sceneWidget = AddWidget<ZhanGuoChunQiu_Prairie1Widget>(_sceneObj.transform);
            _sceneWidget.InitBackgroundAutoMove();
            var horseNum = _horseParent.childCount;
            _horseAnims = new Animator[horseNum];
            for (int i = 0; i < horseNum; i++)
            {
                var horse = _horseParent.GetChild(i);
                _horseAnims[i] = horse.GetComponent<Animator>();
                // World start positions are kept so the horses can be returned after the first
                // half.
                _horsePos.Add(horse.position);
            }
            _spearOriEuler = _spear.eulerAngles;
            _spearOriScale = _spear.localScale;
            _offset = _spearPos.position - _horseAnims[0].transform.position;
            var trans = _targetCamera.transform;
            _distance = Vector3.Dot(_spear.position - trans.position, trans.forward) - _targetCamera.nearClipPlane;
            if (AppCore.ComplexData != null)
                _spearCurve = AppCore.ComplexData.GetCurve("岳飞_关卡4-3");
            else
                _spearCurve = UnityEngine.AnimationCurve.Constant(0,1,0);
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            // The scene spear is looked up on every call and stays the one that flies; each item
            // gets its own copy to display.
            _spear = FindObjectInGame<Transform>("木枪");

            var widget = AddWidget<HsYueFei0403ItemWidget>(tran);
            widget.SetSpear(UnityEngine.Object.Instantiate(_spear));
            Items[index] = widget;
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            item.SpecialHide();
            var itemT = (HsYueFei0403ItemWidget)item;
            // The count includes this answer before any animation, so the checks after the thrust
            // compare against the updated total.
            _currentRoundCount++;
            // Moves the spear target next to the current horse using the offset taken from the
            // first horse.
            _spearPos.position = _horseAnims[_index].transform.position + _offset; 
            _spear.position = AppCore.UI.UICamera.WorldToScreenPoint(itemT.Spear.position);
            _spear.position = _targetCamera.ScreenPointToRay(_spear.position).GetPoint(_distance);
            _spear.eulerAngles = _spearOriEuler;
            _spear.localScale = _spearOriScale;
            _spear.gameObject.SetActive(true);
            itemT.Spear.gameObject.SetActive(false);
            _spear.DOScale(_spearPos.lossyScale, 1).SetLink(_spear.gameObject);
            _spear.DORotate(_spearPos.eulerAngles, 1).SetLink(_spear.gameObject);
            _spear.DOMove(_spearPos.position, 1).SetLink(_spear.gameObject).OnComplete(() =>
            {
                Audio.Sound.PlayAsync("hscharacteryuefei.seg/audio/sound/yf0403001.ogg",Token);
                // The death sound and trigger come 0.3 seconds after the spear arrives, during the
                // 0.5 second thrust.
                AddTimeOut(() =>
                {
                    Audio.Sound.PlayAsync("hscharacteryuefei.seg/audio/sound/yf0403002.ogg",Token);
                    _horseAnims[_index].SetTrigger("Die");
                },0.3f);
                _spear.DOMove(_spearHitPos.position, 0.5f).SetEase(_spearCurve).SetLink(_spear.gameObject).OnComplete(() =>
                {
                    _spear.gameObject.SetActive(false);
                    // On the final round the background scroll stops over 2 seconds; otherwise the
                    // struck horse is tweened to world x -18.
                    if (_currentRoundCount == RoundCount)
                        _sceneWidget.backgroundAutoMoveCtrl.OnStop(null, 2f);
                    else
                        _horseAnims[_index].transform.DOMoveX(-18f, 2f).SetLink(_horseAnims[_index].gameObject);
                    AddTimeOut(() =>
                    {
                        _index++;
                        // With RoundCount 6, rounds 1 to 3 use horses 0 to 2. After round 3,
                        // _index is 3 and the count is 3, so the horses reset and _index returns
                        // to 0. After round 6, _index is 3 and the count is 6, so the camera
                        // branch runs.
                        if (_index == RoundCount / 2 && _currentRoundCount == RoundCount / 2)
                        {
                            _horseAnims[_index - 1].gameObject.SetActive(false);
                            _horseAnims[_index - 1].transform.SetParent(_horseParent);
                            _index = 0;
                            for (int i = 0; i < _horseAnims.Length; i++)
                            {
                                _horseAnims[i].gameObject.SetActive(true);
                                _horseAnims[i].transform.DOMove(_horsePos[i], 0.8f);
                            }
                            base.OnAnswerRight(item);
                        }
                        else if (_index == RoundCount / 2 && _currentRoundCount == RoundCount)
                        {
                            _targetCamera.transform.DOMove(_cameraEndPoint.position, 1f).OnComplete(() =>
                            {
                                base.OnAnswerRight(item);
                            }).SetLink(_targetCamera.gameObject);
                        }
                        else
                        {
                            // Other rounds hide the struck horse and put it back under the horse
                            // parent.
                            _horseAnims[_index - 1].gameObject.SetActive(false);
                            _horseAnims[_index - 1].transform.SetParent(_horseParent);
                            base.OnAnswerRight(item);
                        }
                    },2);
                }).SetLink(_spear.gameObject);
            }).SetLink(_spear.gameObject);
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _targetCamera = FindObjectInGame<Camera>("Camera");
            _horseParent = FindObjectInGame<Transform>("马");
            _spearPos = FindObjectInGame<Transform>("枪的位置");
            _spearHitPos = FindObjectInGame<Transform>("枪的位置/攻击位置");
            _cameraEndPoint = FindObjectInGame<Transform>("CameraEndPoint");
        }
    }
}
