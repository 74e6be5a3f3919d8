/*
 * Runs a round-based assembly stage where each right answer flies a magic effect from the chosen
 * item to one scattered part, then moves, rotates and scales that part onto its slot in the
 * complete model with a trail effect following. Parts and slots are paired by child order in
 * FindGameObject and indexed by _currentRoundCount, so both groups need at least RoundCount
 * children. The counter is raised only after the part's move ends. After the last part the whole
 * assembly gets a curved tilt and the camera moves to its end point. The trail prefab loads in the
 * background from InitGameData.
 */
using System;
using App.Main;
using DG.Tweening;
using UnityEngine;
using XPI;

namespace Hotfix.ChineseCharacter.History
{
    public class HsYueFei0104Block : HsGameBaseBlock
    {
        public const string NAME = "HsYueFei0104Block";

        /// <summary>
        /// 缓动曲线
        /// </summary>
        private AnimationCurve _moveCurve;

        /// <summary>
        /// 目标摄像机
        /// </summary>
        private Camera _targetCamera;

        /// <summary>
        /// 枪散乱
        /// </summary>
        private Transform[] _parts;

        /// <summary>
        /// 枪完整
        /// </summary>
        private Transform[] _partsPos;

        /// <summary>
        /// 摄像机终点
        /// </summary>
        private Transform _cameraEndPoint;

        /// <summary>
        /// 道具特效
        /// </summary>
        private Transform _itemEffectTran;

        private GameObject _dragEffect;

        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = "historystory.seg/effect/汉字魔法特效/汉字魔法特效.prefab";
            _itemEffectNum = 1;
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            _itemEffectTran = _itemEffectTrans[0];
            // Without ComplexData the curve is a constant zero, so the final tilt's eased progress
            // stays at zero and the assembly does not visibly rotate.
            if (AppCore.ComplexData != null) _moveCurve = AppCore.ComplexData.GetCurve("拼东西运动");
            else _moveCurve = AnimationCurve.Constant(0,1,0);
            LoadDragEffect();
        }

        /// <summary>
        /// Fire-and-forget: InitGameData does not wait for it, so an answer given before loading
        /// finishes moves the trail holder with nothing in it. The Destroyed check after the await
        /// keeps it from touching a torn-down block.
        /// </summary>
        private async void LoadDragEffect()
        {
            var effectRes = await AppCore.Res.LoadAsync<GameObject>("historystory.seg/effect/物件拖尾/物件拖尾.prefab",Token);
            if (Destroyed) return;
            if (effectRes != null && effectRes.Result != null)
            {
                UnityEngine.Object.Instantiate(effectRes.Result,_dragEffect.transform);
                _dragEffect.SetLayer(2, true);
            }
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            _itemEffectTrans[0].gameObject.SetActive(false);
            PlayItemEffectRightSound();
        }
        

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            // Target point for the effect flight, taken from the current part's position through
            // OnSetPos with the stage camera.
            Vector3 lastParentPos = OnSetPos(_parts[_currentRoundCount].position, _targetCamera);
            PlayItemColorEffectFlySound();
            _itemEffectTran.position = item.transform.position;
            _itemEffectTran.gameObject.SetActive(true);
            _itemEffectTran.DOMove(lastParentPos, 1.0f).SetLink(_itemEffectTran.gameObject).OnComplete(() =>
            {
                Transform part = _parts[_currentRoundCount];
                Audio.Sound.PlayAsync("historystory.seg/audio/sound/hdty0000017.ogg", Token, false);
                // The trail holder is snapped onto the part, toggled off and on to re-run whatever
                // starts on enable, then moved back under the game root; SetParent keeps its world
                // position, so it starts at the part but is not carried by the part's own rotation
                // and scale.
                _dragEffect.transform.SetParent(part);
                _dragEffect.transform.localPosition = Vector3.zero;
                _dragEffect.transform.localScale = Vector3.one * 0.5f;
                _dragEffect.gameObject.SetActive(false);
                _dragEffect.gameObject.SetActive(true);
                _dragEffect.transform.SetParent(_view.GamePrefab.transform);
                // Trail and part move linearly to the same slot over the same 1 s, so the trail
                // stays on the part.
                _dragEffect.transform.DOMove(_partsPos[_currentRoundCount].position,1f).SetLink(_dragEffect.transform.gameObject).SetEase(Ease.Linear);
                part.DORotateQuaternion(_partsPos[_currentRoundCount].rotation, 1.0f).SetLink(part.gameObject);
                part.DOScale(_partsPos[_currentRoundCount].localScale, 1.0f).SetLink(part.gameObject);
                part.DOMove(_partsPos[_currentRoundCount].position, 1.0f).SetLink(part.gameObject).SetEase(Ease.Linear)
                    .OnComplete(() =>
                    {
                        // The index reads above all happen before this increment, so every tween
                        // of this answer uses the same slot; the 0.2 s pause follows before the
                        // end check.
                        _currentRoundCount++;
                        AddTimeOut(() =>
                        {
                            if (_currentRoundCount == RoundCount)
                            {
                                // Tilts the part's parent by 5 degrees about z relative to its
                                // current rotation, starting 0.5 s later.
                                part.parent.DOLocalRotate(new Vector3(0,0,5),0.8f).SetLink(part.gameObject)
                                    .SetRelative()
                                    .SetEase(_moveCurve)
                                    .SetDelay(0.5f);
                                _targetCamera.transform.DOMove(_cameraEndPoint.position, 1.2f).SetLink(_targetCamera.gameObject);
                            }

                            base.OnAnswerRight(item);
                        },0.2f);
                    });
            });
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _targetCamera = FindObjectInGame<Camera>("Camera");
            Transform partTran = FindObjectInGame<Transform>("新汉字-戚继光-木枪散乱");
            _parts = new Transform[partTran.childCount];
            for (int i = 0; i < partTran.childCount; i++)
            {
                _parts[i] = partTran.GetChild(i);
            }
            partTran = FindObjectInGame<Transform>("新汉字-戚继光-木枪完整");
            _partsPos = new Transform[partTran.childCount];
            for (int i = 0; i < partTran.childCount; i++)
            {
                _partsPos[i] = partTran.GetChild(i);
            }
            _cameraEndPoint= FindObjectInGame<Transform>("CameraEndPoint");
            _dragEffect = FindObjectInGame("拖尾特效");
        }
    }
}
