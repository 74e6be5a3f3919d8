using UnityEngine;
using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using Hotfix.ChineseCharacter.Main;
using Babybus.CodingTools;
using DG.Tweening;

namespace Hotfix.ChineseCharacter.RecoverSprite
{
    /// <summary>
    /// Widget that plays a flower reward animation: a big flower grows, spins and bursts into small
    /// flowers, which then fly one by one to the player-info widget and add to its flower count.
    /// </summary>
    public class ShowFlowerWidget : BaseWidget
    {
        /// <summary>
        /// Used as the owner key when FlowerShowMethod is added to the scene coroutine list, and
        /// disposed when the widget is disposed.
        /// </summary>
        ILRuntime.Redstone.ISObject _refObj;
        Transform[] _flowers;
        RecoverSpriteProxy _recoverSpriteProxy;
        public const string AB = "recoversprite.seg/prefab/showflower.prefab";
        protected override void Initialize()
        {
            _refObj = new ILRuntime.Redstone.SObjectInternal();

            var lVfTransform = this.LittleFlowerParent.transform;
            _flowers = new Transform[lVfTransform.childCount];
            for (int i = 0; i < _flowers.Length; i++)
            {
                _flowers[i] = lVfTransform.GetChild(i);
            }

        }

        protected override void OnDispose()
        {
            _refObj?.Dispose();
        }

        /// <summary>
        /// The player-info window is awaited first, and the proxy is fetched before the coroutine
        /// starts, because FlowerShowMethod reads _recoverSpriteProxy.PlayerInfoWidget to find
        /// where the small flowers must fly.
        /// </summary>
        public async void MoveFlowers(Action callback)
        {
            await AppCore.UI.ShowAsync(UIs.WndPlayerInfo);

            AppCore.Facade.SendNotification("_segmentcmds_show_player_info");
            AppCore.Facade.SendNotification("_segmentcmds_request_player_info_widget");

            _recoverSpriteProxy = AppCore.Facade.GetProxy<RecoverSpriteProxy>("RecoverSpriteProxy");

            ILRuntime.Redstone.ILRSTunnel.CurrentScene.Coroutine.Add(_refObj, FlowerShowMethod(callback));
        }

        /// <summary>
        /// Each wait matches the tween it follows, e.g. three 0.3 s spin loops take 0.9 s. With
        /// five small flowers, flights start at 0, 0.15, … 0.6 s, and the last one ends at 1.2 s,
        /// before the 0.8 s wait after the loop (ending at 1.55 s) finishes.
        /// </summary>
        System.Collections.IEnumerator FlowerShowMethod(Action callback)
        {
            // The mask is switched on for the whole sequence and switched off only after the final
            // wait, just before the callback runs.
            AppCore.Facade.SendNotification("recoverspritecmds_mask_switch", true);

            BigFlower.transform.DOScale(2.5f, 0.3f).SetLink(BigFlower);

            yield return ILRuntime.Redstone.Coro.Wait(0.3f);

            Audio.Sound.PlayAsync("recoversprite.seg/audio/sound/sfxcggg01029_1.ogg", Token);

            // Each loop adds 360° around the local Y axis, so the spin ends at its starting angle.
            BigFlower.transform.GetChild(0).DOLocalRotate(new Vector3(0, 360, 0), 0.3f, RotateMode.LocalAxisAdd).SetLoops(3, LoopType.Restart).SetEase(Ease.Linear).SetLink(BigFlower);

            yield return ILRuntime.Redstone.Coro.Wait(0.9f);

            BigFlowerDisEffect.SetActive(true);

            BigFlower.transform.GetChild(0).DOScale(Vector3.zero, 0.2f).SetEase(Ease.Linear).SetLink(BigFlower);

            // Every small flower jumps to the big flower's world position and arcs back to its own
            // resting place.
            for (int i = 0; i < _flowers.Length; i++)
            {
                FlowerShowAndDisapper(_flowers[i], BigFlower.transform.position, 0.6f);
            }


            yield return ILRuntime.Redstone.Coro.Wait(2);

            // The flower point is turned into a screen point with the UI camera, then back into a
            // world point on a plane three units in front of the big flower along -Z.
            var v3Point = ScreenPos2WorldPos((BigFlower.transform.position + Vector3.back * 3), RectTransformUtility.WorldToScreenPoint(AppCore.UI.UICamera, _recoverSpriteProxy.PlayerInfoWidget.GetFlowerPointPosition()));
            for (int i = 0; i < _flowers.Length; i++)
            {
                MoveToUserInfo(_flowers[i], v3Point);
                yield return ILRuntime.Redstone.Coro.Wait(0.15f);
            }

            yield return ILRuntime.Redstone.Coro.Wait(0.8f);

            AppCore.Facade.SendNotification("recoverspritecmds_mask_switch", false);

            callback?.Invoke();
        }




        void FlowerShowAndDisapper(Transform tf, Vector3 pos, float time = 1f)
        {
            // Saved before the position is overwritten, since it is the spot the flower returns
            // to.
            Vector3 originLocalPos = tf.localPosition;

            tf.position = pos;

            tf.gameObject.SetActive(true);

            // The first grandchild is hidden and shown again after 0.25 s, partway through the 0.5
            // s return path.
            GameObject go = tf.GetChild(0).GetChild(0).gameObject;

            go.SetActive(false);

            DOTween.Sequence().AppendInterval(0.25f).AppendCallback(() =>
            {
                go.SetActive(true);
            }).SetLink(go);

            DoPathToTargetPos(tf, originLocalPos, 0.3f, 1.5f, 0.5f, Ease.OutBack, PathType.CatmullRom, true);
        }

        void MoveToUserInfo(Transform tf, Vector3 targetPos)
        {
            Audio.Sound.PlayAsync("recoversprite.seg/audio/sound/sfxcggg01029_2.ogg", Token);
            CurveMover.Move(tf.gameObject, targetPos, Vector3.up, 0.6f, null, 0.5f, Ease.OutCubic);
            // The shrink runs alongside the 0.6 s curved move, and each flower adds exactly one to
            // the widget when its shrink completes.
            tf.DOScale(Vector3.zero, 0.6f).SetEase(Ease.Linear).OnComplete(() =>
            {
                _recoverSpriteProxy.PlayerInfoWidget.AddFlower(1);
            }).SetLink(tf.gameObject);
        }

        void DoPathToTargetPos(Transform tf, Vector3 endPos, float rate = 0.3f, float upHeight = 1.5f, float time = 0.5f,
          Ease ease = Ease.OutBack, PathType pathType = PathType.CatmullRom, bool isLocalDoPath = true)
        {
            var startPos = tf.position;
            // Control point at `rate` of the way from start to end, raised by upHeight; e.g. start
            // (0,0,0), end (10,0,0), rate 0.3, upHeight 1.5 gives (3,1.5,0).
            var v1Pos = (endPos - startPos) * rate + startPos + Vector3.up * upHeight;

            Vector3[] ways = new Vector3[3] { startPos, v1Pos, endPos };
            if (isLocalDoPath)
            {
                tf.DOLocalPath(ways, time, pathType).SetEase(ease).SetLink(tf.gameObject);
            }
            else
            {
                tf.DOPath(ways, time, pathType).SetEase(ease).SetLink(tf.gameObject);
            }
        }

        private Vector3 ScreenPos2WorldPos(Vector3 planePos, Vector3 screenPos)
        {
            //转换屏幕坐标到世界坐标
            //假设世界坐标处于同一水平面上Z轴一定，利用Plane类计算出与屏幕射线相交的点，该点即为转换后坐标
            var plane = new Plane(Vector3.forward, planePos);
            var ray = _recoverSpriteProxy.PropCamera.ScreenPointToRay(screenPos);
            // Since the plane normal is Vector3.forward, the returned point shares the Z of
            // planePos.
            plane.Raycast(ray, out var enter);
            return ray.GetPoint(enter);
        }


        public GameObject BigFlower { get; private set; }
        public GameObject BigFlowerDisEffect { get; private set; }
        public GameObject LittleFlowerParent { get; private set; }


        protected ShowFlowerWidget(Transform transform) : base(transform)
        {
        }

        /// <summary>
        /// Objects are looked up by their hierarchy names under this widget's transform; the effect
        /// object is a child of the big flower.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
            BigFlower = BaseView.FindObject("大红花", transform);
            BigFlowerDisEffect = BaseView.FindObject("大红花/通用变身效果01_场景层", transform);
            LittleFlowerParent = BaseView.FindObject("小红花们", transform);


        }

    }
}
