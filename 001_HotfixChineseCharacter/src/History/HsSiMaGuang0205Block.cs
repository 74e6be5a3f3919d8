/*
 * Runs a round sequence in which each correct answer throws a 3D stone from the clicked UI item
 * into the vat. The parallel lists _poses, _isWaterOuts, _isVatRotates and _waterOutTimes act as
 * queues. Each answer reads entry 0 and removes it, and the next round sees the following step. On
 * water-out steps, _waterIndex picks the next preset for the flow effect, the ground water and the
 * water surface. InitItems rotates the vat when the front step asks for it. After the final round
 * the camera moves to _cameraEndPoint.
 */
using System.Collections.Generic;
using App.Main;
using static Hotfix.AppCore;
using static Hotfix.Audio;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.History
{
    public class HsSiMaGuang0205Block : HsGameBaseBlock
    {
        /// <summary>
        /// Height added to the midpoint of the throw curve.
        /// </summary>
        private readonly float _high = 0.5f;

        public const string NAME = "HsSiMaGuang0205Block";
        private GameObject _itemPre;
        public AnimationCurve _curve;

        private Vector3[] _paths = new Vector3[3];

        private Camera _targetCamera;
        private Transform _cameraEndPoint;
        private Transform _vat;
        private Transform _stone;
        private Transform _waterSurface;
        private Transform _water;
        private Transform _waterEffectObj;
        private Transform _hitEffect;

        private Transform _everyParent;
        private Transform[] _waterSurfacePos;
        private Transform[] _waterScale;
        private Transform[] _vatRotate;
        private Transform[] _waterEffectPos;

        private List<Transform> _poses;
        private List<bool> _isWaterOuts;
        private List<bool> _isVatRotates;
        private List<float> _waterOutTimes;

        private float _distance;
        private Vector3 _oriStoneEuler;
        private Vector3 _oriWaterCollisionPos;

        private int _vatRotateIndex = 0;
        private int _waterIndex = 0;

        /// <summary>
        /// Set before any loading or item setup that the base block does later.
        /// </summary>
        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();

            _targetCamera = FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("cep");
            _vat = FindObjectInGame<Transform>("缸");
            _stone = FindObjectInGame<Transform>("新汉字-石头 (1)");
            _waterSurface = FindObjectInGame<Transform>("水面");
            _water = FindObjectInGame<Transform>("水地上");
            _waterEffectObj = FindObjectInGame<Transform>("流水特效");
            _hitEffect = FindObjectInGame<Transform>("击中特效");

            // Holds the same object that is looked up again for _poses below.
            _everyParent = FindObjectInGame<Transform>("缸/新汉字-司马光关卡-缸");

            Transform water = FindObjectInGame<Transform>("水");
            _waterSurfacePos = new Transform[water.childCount];
            for (int i = 0; i < water.childCount; i++)
            {
                _waterSurfacePos[i] = water.GetChild(i);
            }

            water = FindObjectInGame<Transform>("地上的水");
            _waterScale = new Transform[water.childCount];
            for (int i = 0; i < water.childCount; i++)
            {
                _waterScale[i] = water.GetChild(i);
            }

            Transform vatRotate = FindObjectInGame<Transform>("水缸旋转");
            _vatRotate = new Transform[vatRotate.childCount];
            for (int i = 0; i < vatRotate.childCount; i++)
            {
                _vatRotate[i] = vatRotate.GetChild(i);
            }

            Transform effectPos = FindObjectInGame<Transform>("缸/流水位置");
            _waterEffectPos = new Transform[effectPos.childCount];
            for (int i = 0; i < effectPos.childCount; i++)
            {
                _waterEffectPos[i] = effectPos.GetChild(i);
            }

            Transform poses = FindObjectInGame<Transform>("缸/新汉字-司马光关卡-缸");
            _poses = new List<Transform>();
            for (int i = 0; i < poses.childCount; i++)
            {
                _poses.Add(poses.GetChild(i));
            }

            // One entry per step, 12 in all. The true entries (steps 1–3, 5 and 7–11, nine in
            // total) each advance _waterIndex. The water, surface and effect preset parents
            // therefore need at least nine children.
            _isWaterOuts = new List<bool>
            {
                false,
                true,true,true,
                false,true,
                false,true,true,true,true,true
            };

            // Only the front entry is read, in InitItems. Its five true entries (steps 6–10) each
            // advance _vatRotateIndex, so the rotation parent needs at least five children.
            _isVatRotates = new List<bool>
            {
                false,false,false,false,false,false,
                true,true,true,true,true,false
            };

            // Durations in seconds for the water tweens. They are non-zero exactly where
            // _isWaterOuts is true and are read only on those steps.
            _waterOutTimes = new List<float>
            {
                0,
                1.2f,1.2f,1.2f,
                0,
                2.4f,
                0,
                1.2f,2.4f,1.2f,2.4f,1.2f
            };
        }

        protected override async UniTask Load()
        {
            // The stone prefab is loaded before base.Load. If it fails, _itemPre stays null and
            // AddItemWidget adds widgets with no stone, so SetItem is never called.
            var res = await AppCore.Res.LoadAsync<GameObject>("hscharactersimaguang.seg/prefab/item/石头.prefab", Token, ReleasePolicy.Scene);

            if (Destroyed)
                return;

            if (res != null && res.Result != null)
            {
                _itemPre = res.Result;
            }

            // A cancelled base load ends quietly here instead of throwing out of Load.
            await base.Load().SuppressCancellationThrow();
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = AddWidget<HsSiMaGuang0205ItemWidget>(tran);

            if (_itemPre != null)
            {
                // The stone instance is parented under the widget's transform, so it follows the
                // UI item.
                GameObject obj = GameObject.Instantiate(_itemPre, tran);
                ((HsSiMaGuang0205ItemWidget)Items[index]).SetItem(obj.transform);
            }
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            if (AppCore.ComplexData != null)
            {
                _curve = AppCore.ComplexData.GetCurve("司马光_关卡2-5");
            }
            else
            {
                // Fallback ease when no curve data exists: a constant 0 over the range 0 to 1.
                _curve = AnimationCurve.Constant(0, 1, 0);
            }
            _oriStoneEuler = _stone.eulerAngles;
            // Depth of the scene stone in front of the camera, measured from the near clip plane.
            // Example: stone 10 units ahead with a near plane of 0.3 gives 9.7. ScreenPointToRay
            // starts on the near plane, and GetPoint in OnAnswerRight adds this distance along the
            // ray.
            _distance = Vector3.Dot(_stone.position - _targetCamera.transform.position, _targetCamera.transform.forward) - _targetCamera.nearClipPlane;
        }

        protected override void InitItems(List<string> words)
        {
            base.InitItems(words);

            // Reads the front step, which reflects the removals made by earlier answers.
            if (_isVatRotates[0] == true)
            {
                _vat.DORotate(_vatRotate[_vatRotateIndex].eulerAngles, 1).SetLink(_vat.gameObject).OnComplete(() =>
                {
                    _vatRotateIndex++;
                });
            }
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            HsSiMaGuang0205ItemWidget item = (HsSiMaGuang0205ItemWidget)itemBase;
            _hitEffect.position = _poses[0].transform.position;
            // UI position to screen point via the UI camera, then back into the 3D scene through
            // _targetCamera. The thrown stone therefore starts where the clicked UI stone appears.
            _stone.position = AppCore.UI.UICamera.WorldToScreenPoint(item.Stone.position);
            _stone.position = _targetCamera.ScreenPointToRay(_stone.position).GetPoint(_distance);
            // Resets the rotation, because the relative 180° spin below adds to whatever angle the
            // previous throw left.
            _stone.eulerAngles = _oriStoneEuler;
            GetStonePath();
            _stone.gameObject.SetActive(true);
            item.Stone.gameObject.SetActive(false);

            Sound.PlayAsync("hscharactersimaguang.seg/audio/sound/smg0205001.ogg", Token, false);

            _stone.DOLocalRotate(new Vector3(180, 0, 0), 0.6f).SetRelative(true).SetLink(_stone.gameObject);
            _stone.DOPath(_paths, 0.6f, PathType.CatmullRom, PathMode.Full3D).SetEase(_curve).SetLink(_stone.gameObject).OnComplete(() =>
            {
                _currentRoundCount++;
                _stone.gameObject.SetActive(false);
                _poses[0].gameObject.SetActive(false);

                EffectManager.HideHolders(_hitEffect.name, _hitEffect.gameObject);
                // Hiding first restarts the hit effect when it is still playing from the previous
                // throw.
                EffectManager.PlayHolders(_hitEffect.name, _hitEffect.gameObject);

                // _currentRoundCount is incremented on impact, so the last-round check in both
                // branches below already counts this throw.
                if (_isWaterOuts[0] == true)
                {
                    _waterEffectObj.position = _waterEffectPos[_waterIndex].position;
                    _waterEffectObj.eulerAngles = _waterEffectPos[_waterIndex].eulerAngles;

                    EffectManager.PlayHolders(_waterEffectObj.name, _waterEffectObj.gameObject);

                    Sound.PlayAsync("hscharactersimaguang.seg/audio/sound/smg0205002.ogg", Token, false);

                    // Ground water and the water surface grow toward the preset for this water
                    // step over that step's duration.
                    _water.DOScale(_waterScale[_waterIndex].localScale, _waterOutTimes[0]).SetLink(_water.gameObject);
                    _waterSurface.DOScale(_waterSurfacePos[_waterIndex].localScale, _waterOutTimes[0]).SetLink(_waterSurface.gameObject);
                    _waterSurface.DOMove(_waterSurfacePos[_waterIndex].position, _waterOutTimes[0]).SetLink(_waterSurface.gameObject).OnComplete(() =>
                    {
                        EffectManager.HideHolders(_waterEffectObj.name, _waterEffectObj.gameObject);
                        _waterIndex++;

                        // Pops the front step from all four queues together, keeping them aligned
                        // for the next answer.
                        _poses.RemoveAt(0);

                        _isWaterOuts.RemoveAt(0);
                        _isVatRotates.RemoveAt(0);
                        _waterOutTimes.RemoveAt(0);
                        if (_currentRoundCount == RoundCount)
                        {
                            _targetCamera.transform.DOMove(_cameraEndPoint.position, 1.2f).SetLink(_targetCamera.gameObject);
                        }
                        base.OnAnswerRight(item);
                    });
                    return;
                }
                // Steps with no water flow still wait 0.6 s before popping the queues and handing
                // over to the base handler.
                AddTimeOut(() =>
                {
                    _poses.RemoveAt(0);

                    _isWaterOuts.RemoveAt(0);
                    _isVatRotates.RemoveAt(0);
                    _waterOutTimes.RemoveAt(0);
                    if (_currentRoundCount == RoundCount)
                    {
                        _targetCamera.transform.DOMove(_cameraEndPoint.position, 1.2f).SetLink(_targetCamera.gameObject);
                    }
                    base.OnAnswerRight(item);
                }, 0.6f);
            });
        }

        /// <summary>
        /// Builds a three-point arc from the stone's current position to the target _poses[0]. The
        /// middle point is the midpoint of the two, raised by _high. Example: start (0,0,0) and end
        /// (2,1,0) give a midpoint of (1,0.5,0), lifted to (1,1,0).
        /// </summary>
        private void GetStonePath()
        {
            _paths[0] = _stone.position;
            _paths[2] = _poses[0].position;
            _paths[1] = (_paths[0] + _paths[2]) * 0.5f;
            _paths[1].y += _high;
        }
    }
}
