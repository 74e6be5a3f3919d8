/*
 * Each correct answer moves the sun along a curve to its target point, restarts the sun and grass
 * effects, and blends the grass renderers toward a second look by tweening "_Transitions" through
 * one shared MaterialPropertyBlock. The blend advances by 0.083 per round and jumps to 1 on the
 * last round. After 2.5s the sun snaps back, and the base answer handling runs; on the last round
 * the camera also moves to its end point. Renderers are collected from the children of "水草倒下".
 */
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsBoLe0403Block : HsGameBaseBlock
    {
        public new const string NAME = "HsBoLe0403Block";
        private AnimationCurve _showCurve;
        private Transform _sunTran;
        private Vector3 _sunOriPos;
        private Camera _targetCamera;
        private Transform _sunPos;
        private GameObject _sunEffectObj1;
        private GameObject _sunEffectObj2;
        private Transform _cameraEndPoint;
        private GameObject _strawEffectObj;
        /// <summary>
        /// The blend value carries over between rounds and starts at 0, so each tween continues
        /// from where the previous one ended.
        /// </summary>
        private float _mixValue;
        private Renderer[] _strawRender;
        private MaterialPropertyBlock _materialBlock;

        protected override void InitGameData()
        {
            base.InitGameData();
            if (AppCore.ComplexData != null)
            {
                _showCurve = AppCore.ComplexData.GetCurve("伯乐_关卡4-3");
            }
            else
            {
                // Without ComplexData the easing curve is a flat 0 over time 0..1.
                _showCurve = AnimationCurve.Constant(0, 1, 0);
            }
            _sunOriPos = _sunTran.position;
            // A single block is reused, so the same "_Transitions" value goes to every grass
            // renderer.
            _materialBlock = new MaterialPropertyBlock();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            item.SpecialHide();
            _currentRoundCount++;
            Audio.Sound.PlayAsync("hscharacterbole.seg/audio/sound/bl0403001.ogg", Token, false);
            // The ease curve shapes the 1s move, and effects only restart once the sun has
            // arrived.
            _sunTran.DOMove(_sunPos.position, 1f).SetEase(_showCurve).SetLink(_sunTran.gameObject).OnComplete(() =>
            {
                //播放特效
                _sunEffectObj1.SetActive(false);
                // Turning each object off and back on makes the effect start again on every round,
                // not only the first.
                _sunEffectObj1.SetActive(true);
                _sunEffectObj2.SetActive(false);
                _sunEffectObj2.SetActive(true);
                _strawEffectObj.SetActive(false);
                _strawEffectObj.SetActive(true);
                // Example: after round 3 of a game with more rounds the target is 0.083 × 3 =
                // 0.249. The tween is tied to the game prefab, so it ends with that object.
                DOTween.To(() => _mixValue, x => _mixValue = x, _currentRoundCount == RoundCount ? 1f : 0.083f * _currentRoundCount, 2.5f).OnUpdate(() =>
                {
                    _materialBlock.SetFloat("_Transitions", _mixValue);
                    foreach (var render in _strawRender)
                        render.SetPropertyBlock(_materialBlock);
                }).SetLink(_view.GamePrefab);
                // The 2.5s wait matches the blend tween, so the sun resets and the next round
                // begins after the grass has finished changing.
                AddTimeOut(() =>
                {
                    _sunTran.position = _sunOriPos;
                    if (_currentRoundCount == RoundCount)
                    {
                        _targetCamera.transform.DOMove(_cameraEndPoint.position, 1.2f).SetLink(_targetCamera.gameObject);
                    }
                    base.OnAnswerRight(item);
                }, 2.5f);
            });
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _targetCamera = FindObjectInGame<Camera>("Camera");
            _sunTran = FindObjectInGame<Transform>("太阳/太阳位置/新汉字-后羿关卡-太阳互动-太阳 (1)");
            _sunPos = FindObjectInGame<Transform>("太阳/太阳位置");
            _sunEffectObj1 = FindObjectInGame("太阳/太阳位置/太阳照特效");
            _sunEffectObj2 = FindObjectInGame("太阳/太阳位置/太阳闪耀");
            _strawEffectObj = FindObjectInGame("太阳/草被照");
            _cameraEndPoint = FindObjectInGame<Transform>("CameraEndPoint");
            Transform strawFather = FindObjectInGame<Transform>("水草倒下");
            // One entry per child of "水草倒下", in hierarchy order.
            _strawRender = new Renderer[strawFather.childCount];
            for (int i = 0; i < strawFather.childCount; i++)
            {
                _strawRender[i] = strawFather.GetChild(i).GetComponent<Renderer>();
            }
        }
    }
}
