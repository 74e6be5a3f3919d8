/*
 * Runs a stone-throwing round. Load fetches a stone prefab, and AddItemWidget puts a copy of it
 * under each answer item. When an answer is right, OnAnswerRight takes the item's on-screen
 * position and moves it into the scene camera's world. The scene stone then flies in an arc from
 * that point to its starting spot. Every round but the last plays a hit reaction and hands
 * straight back to the base class. The last round plays a collapse sequence and moves the camera
 * first, then hands back.
 */
using System;
using App.Main;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Cysharp.Threading.Tasks;

namespace Hotfix.ChineseCharacter.History
{
    /// <summary>
    /// 石头
    /// </summary>
    public class HsXuXiaKe0404Block : HsGameBaseBlock
    {
        public const string NAME = "HsXuXiaKe0404Block";

        private Camera _sceneCamera;

        private Animator _anim;

        private Transform _stone;

        private Transform _tiredPoint;

        private Transform _cameraEndPoint;

        private GameObject _itemPre;

        /// <summary>
        /// Set from OnSetPos in InitGameData; nothing in this class reads it.
        /// </summary>
        private Vector3 _fixedPos;
        /// <summary>
        /// The stone's scene position captured in InitGameData, used as the arc's end point in
        /// every round.
        /// </summary>
        private Vector3 _tigerPoint;

        private readonly float _high = 1f;

        private readonly float _scale = 0.5f;

        private AnimationCurve _stoneCurve;

        /// <summary>
        /// A single reused buffer; each GetPath call overwrites all three points.
        /// </summary>
        private Vector3[] _paths = new Vector3[3];

        private GameObject _hitEffect;

        /// <summary>结束场景深度, 小方块最终位置是摄像机的位置 + _relativeDep。</summary>
        private readonly float _relativeDep = 20f;

        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false; // 多个特效资源故不自动加载停驻特效
        }

        protected override async UniTask Load()
        {
            var res = await AppCore.Res.LoadAsync<GameObject>(
                "hscharacterxuxiake.seg/prefab/item/石头.prefab",
                Token);
            // Returning here skips base.Load when the block was torn down during the await.
            if (Destroyed) return;
            if (res != null && res.Result != null)
                _itemPre = res.Result;
            await base.Load().SuppressCancellationThrow();
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _anim = FindObjectInGame<Animator>("寅虎/寅虎_NOani_0");

            _stone = FindObjectInGame<Transform>("新汉字-石头 (5)");
            _tiredPoint = FindObjectInGame<Transform>("累趴点");
            _cameraEndPoint = FindObjectInGame<Transform>("CEP");
            _hitEffect = FindObjectInGame("寅虎/马鞭抽马特效");
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = AddWidget<HsXuXiaKe0404ItemWidget>(tran);
            if (_itemPre != null)
            {
                // Runs only when the prefab loaded; otherwise the widget has no Effect transform.
                var effect = GameObject.Instantiate(_itemPre, tran);
                ((HsXuXiaKe0404ItemWidget)Items[index]).SetItem(effect.transform);
            }
        }


        protected override void InitGameData()
        {
            base.InitGameData();
            AddWidget<XinShiQi_Forest1Widget>(_sceneObj.transform).HideHole();
            // Falls back to a linear 0-to-1 ease when no curve data is available.
            if (AppCore.ComplexData != null)
                _stoneCurve = AppCore.ComplexData.GetCurve("拼东西运动");
            else
                _stoneCurve = AnimationCurve.Linear(0, 0, 1, 1);

            _fixedPos = OnSetPos(_anim.transform.parent.position, _sceneCamera);
            _tigerPoint = _stone.position;
        }

        private Vector3[] GetPath(Vector3 startPos, Vector3 endPos)
        {
            _paths[0] = startPos;
            // The middle waypoint sits halfway along the line and is raised by _high. Example:
            // start (0,0,0) and end (4,0,0) give center (2,0,0) and waypoint (2,1,0).
            var center = (endPos - startPos) * _scale + startPos;
            _paths[1] = center + Vector3.up * _high;
            _paths[2] = endPos;
            return _paths;
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            var item = (HsXuXiaKe0404ItemWidget)itemBase;
            // Converts the item's UI-camera position into a screen point. Its z is then replaced
            // so ScreenToWorldPoint places the stone at a fixed depth in front of the scene
            // camera.
            var p = AppCore.UI.UICamera.WorldToScreenPoint(item.Effect.position);
            p.z = _sceneCamera.transform.position.z + _relativeDep;
            p = _sceneCamera.ScreenToWorldPoint(p);

            const float duration = 0.7f;
            const float doScale = 0.9f;
            item.Effect.gameObject.SetActive(false);
            GetPath(p, _tigerPoint);
            _stone.position = p;
            _stone.gameObject.SetActive(true);

            // From() makes the stone grow from 0.9 up to its current scale over 0.8s, running
            // alongside the 0.7s path tween.
            _stone.DOScale(doScale, 0.8f).From()
                .SetLink(_stone.gameObject);

            Audio.Sound.PlayAsync("hscharacterxuxiake.seg/audio/sound/xxk0404001.ogg", Token);

            _stone.DOPath(_paths, duration, PathType.CatmullRom)
                .SetEase(_stoneCurve)
                .SetLink(_stone.gameObject)
                .OnComplete(() =>
                {
                    App.Main.EffectManager.PlayHolders(_hitEffect.name, _hitEffect);
                    _stone.gameObject.SetActive(false);
                    // The round is counted here, so the last-round check below sees the updated
                    // total.
                    _currentRoundCount++;
                    if (_currentRoundCount == RoundCount) //最后一关播放累趴 动画
                    {
                        _anim.SetTrigger("Die");
                        // Waits 0.6s after the Die trigger, then snaps the tiger's parent to the
                        // collapse point before playing the collapse trigger.
                        AddTimeOut(() =>
                        {
                            _anim.transform.parent.position = _tiredPoint.position;
                            _anim.transform.parent.rotation = _tiredPoint.rotation;
                            _anim.SetTrigger("累趴");
                            _sceneCamera.transform.DORotate(_cameraEndPoint.eulerAngles, 0.8f)
                                .SetDelay(0.3f)
                                .SetLink(_sceneCamera.gameObject);
                            // Both camera tweens run with the same 0.3s delay and 0.8s length, so
                            // completing the move also means the rotation is done.
                            _sceneCamera.transform.DOMove(_cameraEndPoint.position, 0.8f)
                                .SetDelay(0.3f)
                                .SetLink(_sceneCamera.gameObject)
                                .OnComplete(() =>
                                {
                                    // The base right-answer handling is delayed to about 0.5s
                                    // after the camera arrives, so the round ends only after the
                                    // whole sequence.
                                    AddTimeOut(() => { base.OnAnswerRight(item); }, 0.5f);
                                });
                        }, 0.6f);
                    }
                    else
                    {
                        _anim.SetTrigger("Attacked");
                        base.OnAnswerRight(item);
                    }
                });
        }
    }

    public class HsXuXiaKe0404ItemWidget : HsGameItemBaseWidget
    {
        public Transform Effect { get; private set; }
        private Vector3 _oriLoEffectPos;

        protected HsXuXiaKe0404ItemWidget(Transform transform) : base(transform)
        {
        }

        /// <summary>
        /// Puts the prefab copy at a fixed local offset, rotation and scale (350). It then stores
        /// that position so ShowItem can restore it after a throw, and makes the copy the transform
        /// the base class shakes.
        /// </summary>
        public void SetItem(Transform item)
        {
            Effect = item;
            item.localPosition = new Vector3(0, 8f, 0);
            item.localEulerAngles = Vector3.zero;
            item.localScale = Vector3.one * 350f;
            _oriLoEffectPos = Effect.localPosition;
            _shakeTran = item;
        }

        public override void ShowItem()
        {
            // Restores the stored position and reactivates the effect that OnAnswerRight hid,
            // before the base shows the item.
            Effect.localPosition = _oriLoEffectPos;
            Effect.gameObject.SetActive(true);
            base.ShowItem();
        }
    }
}
