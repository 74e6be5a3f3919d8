/*
 * Drives a cart along a recorded path, one leg per right answer. Each answer sends the item effect
 * from the chosen item to the _compass transform, spins the compass and aims it, then moves the
 * path root along a curved three-point route to the next recorded waypoint. The camera follows and
 * the fog thins step by step. InitGameData records the waypoints and camera offset and sets the
 * starting fog. OnAnswerRight chains tween callbacks into CompassMove, which starts the path
 * tween, fog tweens and PointDirecter updates. Only after the leg does it advance
 * _currentRoundCount and call the base handler.
 */
namespace Hotfix.ChineseCharacter.History
{
    using System.Collections;
    using System.Collections.Generic;
    using Cysharp.Threading.Tasks;
    using DG.Tweening;
    using ILRuntime.Redstone;
    using UnityEngine;
    using DG.Tweening.Plugins.Options;
    using static Hotfix.Audio;
    public class HsHuangDi0304Block : HsGameBaseBlock
    {
        #region 变量声明
        /// <summary>
        /// The camera position minus the path root position, taken once so that PointDirecter keeps
        /// the camera at this same offset while the path root moves.
        /// </summary>
        private Vector3 _cameraOffset;
        private readonly Color _fogStartColor = new Color32(229, 229, 229, 255);
        private readonly Color _fogEndColor = Color.white;
        private readonly Vector2 _startDistanceRange = new Vector2(3f, 6f); //雾的最近距离
        private readonly Vector2 _endDistanceRange = new Vector2(15f, 24f);

        private readonly float _offsetDistance = 0.32f; //指南针偏移仙法线的位置的距离
        private List<Vector3> _wayPoints = new List<Vector3>();   //正常路径点
        private float _pathInterval = 3f; //两点之间的路径时间

        /// <summary>
        /// Index of the first waypoint used as a target. Round n aims at waypoint 6 + n, so the
        /// path needs at least 6 + RoundCount points.
        /// </summary>
        private int _beginIndex = 6;

        private DOTweenPath _pathTween; //路径动画

        private Vector3 _lookAtPos; //底盘朝向的点

        private float _fogSDFactor; //雾系数
        private float _fogEDFactor;
        private Color _fogColorFactor;

        private Transform _itemEffect;

        public const string NAME = "HsHuangDi0304Block";
        #endregion

        #region 方法
        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = "historystory.seg/effect/汉字魔法特效/汉字魔法特效.prefab";
            _itemEffectNum = 1;
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            _itemEffect = _itemEffectTrans[0];
            _wayPoints = _path.GetComponent<DOTweenPath>().wps; //记录路径点
            _cameraOffset = _sceneCameraTransform.position - _path.position;
            RenderSettings.fog = true;
            RenderSettings.fogColor = _fogStartColor;
            RenderSettings.fogStartDistance = _startDistanceRange.x; // 雾效起始距离
            RenderSettings.fogEndDistance = _endDistanceRange.x; // 雾效结束距离
            // Each range is split into twelve per-answer steps. The start distance rises by
            // (6-3)/12 = 0.25 and the end distance by (24-15)/12 = 0.75. Each color channel rises
            // by (255-229)/255/12, about 0.0085.
            _fogSDFactor = (_startDistanceRange.y - _startDistanceRange.x) / 12f;
            _fogEDFactor = (_endDistanceRange.y - _endDistanceRange.x) / 12f;
            _fogColorFactor = (_fogEndColor - _fogStartColor) / 12f;
            // The cart animation stays frozen except while CompassMove drives it at speed 1.5.
            _carAnim.speed = 0f;
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            PlayItemEffectRightSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            PlayItemColorEffectFlySound();
            // The target is the point 0.3 units above the compass along its up axis, mapped by
            // OnSetPos through the scene camera. Its z is then fixed at -50.
            var trans = OnSetPos(_compass.position + (_compass.up * 0.3f), _sceneCamera); //罗盘反射了指南车的光
            trans.z = -50;
            _itemEffect.position = item.transform.position; //方便做特效移动
            // Turning the effect off and on again restarts it for every answer before it flies.
            _itemEffect.gameObject.SetActive(false);
            _itemEffect.gameObject.SetActive(true);
            _itemEffect.DOMove(trans, 1f).SetLink(_itemEffect.gameObject).OnComplete(() =>
             {
                 AddTimeOut(() =>
                 {
                     Sound.PlayAsync("hscharacterhuangdi.seg/audio/sound/hdhd0304001.ogg", Token);
                 }, 0.3f);
                 // FastBeyond360 lets the 720-degree turn play as two full spins instead of
                 // collapsing to no net rotation.
                 _compass.DOBlendableLocalRotateBy(Vector3.up * 720, 0.8f, RotateMode.FastBeyond360).SetEase(Ease.InBack)
                 .SetLink(_compass.gameObject).OnComplete(() =>
                 {
                     // The target waypoint is flattened to the compass height, so DOLookAt turns
                     // the compass about the vertical only.
                     _lookAtPos = _wayPoints[_beginIndex + _currentRoundCount]; //底盘朝向的点
                     _lookAtPos.y = _compass.position.y;
                     _compass.DOLookAt(_lookAtPos, 0.3f).SetEase(Ease.InOutBack)
                     .SetLink(_compass.gameObject).OnComplete(() =>
                     {
                         AddCoroutine(CompassMove(item));
                     });
                 });
             });
        }

        private IEnumerator CompassMove(HsGameItemBaseWidget item)
        {
            yield return Coro.Wait(0.3f);
            Vector3[] wps = new Vector3[3];  //曲线路径点
            wps[0] = _path.position;
            wps[2] = _wayPoints[_beginIndex + _currentRoundCount];
            // offset equals (x0-x2, y0-y2, z2-z0), which is the span negated in x and y with z
            // kept. For example, from (0,0,0) to (4,0,4) it is (-4,0,4).
            Vector3 offset = new Vector3(wps[0].x, wps[0].y, wps[2].z) - new Vector3(wps[2].x, wps[2].y, wps[0].z);
            // The middle point is the midpoint pushed along offset by a random factor in [-0.32,
            // 0.32], so each leg bends by a different amount.
            wps[1] = wps[0] + ((wps[2] - wps[0]) * 0.5f) + (offset * Random.Range(-_offsetDistance, _offsetDistance));
            // The root turns toward the midpoint over 0.3 s, and the coroutine waits that long
            // before the path tween starts.
            _path.DOLookAt(wps[1], 0.3f).OnUpdate(PointDirecter).SetLink(_path.gameObject);
            yield return Coro.Wait(0.3f);
            // The leg takes 0.4 s per unit of polyline length, so legs of 5 and 5 units give 4 s.
            // The same value times the fog tweens and the wait below.
            _pathInterval = (Vector3.Distance(wps[0], wps[1]) + Vector3.Distance(wps[1], wps[2])) * 0.4f; //计算两点之间的时间
            // A CatmullRom curve runs through the three points, and SetLookAt(0.01f) keeps the
            // root facing slightly ahead along it. PointDirecter runs on every update.
            _path.DOPath(wps, _pathInterval, PathType.CatmullRom, PathMode.Full3D, 10).OnUpdate(PointDirecter).SetLookAt(0.01f).
            SetLink(_path.gameObject);
            _characterAnima.SetTrigger("Shocked");
            Sound.PlayAsync("hscharacterhuangdi.seg/audio/sound/hdhd0304002.ogg", Token, true);
            _carAnim.speed = 1.5f;
            ControlFog();
            yield return Coro.Wait(_pathInterval);
            _carAnim.speed = 0f;
            ((XPI.Aud.IAudioControl)Sound.GetInfo("hscharacterhuangdi.seg/audio/sound/hdhd0304002.ogg"))?.Stop(true, true);
            yield return Coro.Wait(0.1f);
            // The counter advances only after the drive, so the waypoint lookups above used the
            // index from before the increment.
            _currentRoundCount++;
            base.OnAnswerRight(item);
        }

        /// <summary>
        /// Runs on every update of the path-root tweens. It re-aims the compass at _lookAtPos only
        /// while it is at least 0.5 units away. It also puts the camera back at the path root plus
        /// the offset stored in InitGameData.
        /// </summary>
        public void PointDirecter()
        {
            if (Vector3.Distance(_compass.position, _lookAtPos) >= 0.5f)
            {
                _compass.DOLookAt(_lookAtPos, 0.1f).SetLink(_compass.gameObject);
            }
            _sceneCameraTransform.position = _path.position + _cameraOffset;
        }

        /// <summary>
        /// Tweens the fog one step over _pathInterval, starting from the current RenderSettings
        /// values, so the steps build on each other across answers.
        /// </summary>
        private void ControlFog()
        {
            float currentNum = RenderSettings.fogStartDistance;
            DOTween.To(() => currentNum, (x) => RenderSettings.fogStartDistance = x, currentNum + _fogSDFactor, _pathInterval)
                .SetLink(_view.GamePrefab);
            float currentNum2 = RenderSettings.fogEndDistance;
            // _currentRoundCount has not been incremented yet, so this branch is the last answer,
            // and the end distance opens to 90 instead of taking one more step.
            if (_currentRoundCount >= RoundCount - 1)
            {
                DOTween.To(() => currentNum2, (x) => RenderSettings.fogEndDistance = x, 90f, _pathInterval)
                .SetLink(_view.GamePrefab);
            }
            else
            {
                DOTween.To(() => currentNum2, (x) => RenderSettings.fogEndDistance = x, currentNum2 + _fogEDFactor, _pathInterval)
                .SetLink(_view.GamePrefab);
            }

            // The color is tweened as a Vector3 of RGB. The setter rebuilds the fog color with the
            // three-argument Color constructor, so alpha comes out as 1.
            Vector3 currentColor = new Vector3(RenderSettings.fogColor.r, RenderSettings.fogColor.g, RenderSettings.fogColor.b);
            DOTween.To(() => currentColor, (color) => { currentColor = color; RenderSettings.fogColor = new Color(currentColor.x, currentColor.y, currentColor.z); }, currentColor + new Vector3(_fogColorFactor.r, _fogColorFactor.g, _fogColorFactor.b), _pathInterval)
                .SetLink(_view.GamePrefab);
        }
        #endregion

        #region Find
        private Transform _sceneCameraTransform;
        private Camera _sceneCamera;
        private Animator _characterAnima;
        private Animator _carAnim;
        private Transform _compass;
        private Transform _path;

        protected override void FindGameObject()
        {
            base.FindGameObject();
            // The parent transform is what PointDirecter moves, while its child camera is used by
            // OnSetPos for mapping positions.
            _sceneCameraTransform = FindObjectInGame<Transform>("Camera");
            _sceneCamera = FindObjectInGame<Camera>("Camera/Camera");
            _characterAnima = FindObjectInGame<Animator>("路径/车/汉字@指南车_互动_前进/多宝");
            _carAnim = FindObjectInGame<Animator>("路径/车/汉字@指南车_互动_前进");
            _compass = FindObjectInGame<Transform>("路径/指南小人");
            _path = FindObjectInGame<Transform>("路径");
        }
        #endregion
    }
}
