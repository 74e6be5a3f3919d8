/*
 * Builds and drives the map for the gift-opening game: Init stores the three cameras and three
 * animators, wraps six child pillars in typed pillar widgets, zooms the camera onto the gift box,
 * marks the last pillar, puts the character on the first pillar's start point and then loads a
 * light texture. PlayStartAnimation runs the intro as a scene coroutine that plays voice lines,
 * pans the cameras and shows each pillar's organ before it invokes the callback. CheckType,
 * PlayAnimation and SetLight index into the pillar array that Init fills, so Init must run first.
 * SetLight passes a null texture until the asynchronous load in Init has finished.
 */
using System;
using System.Collections;
using static Hotfix.AppCore;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.OpenGift
{
    /// <summary>
    /// 开礼物地图整体
    /// 飞机 和 柱子动画等
    /// </summary>

    public class MapBaseWidget : BaseWidget
    {
        Animator _duoBaoAni, _duoBaoHeadAni, _giftBoxAni;
        Texture _lightTexture;
        Camera _mainCamera, _propCamera, _highestCamera;

        /// <summary>
        /// Filled by Init. Index order follows child order under this transform, so index 0 is
        /// where the character starts and index 5 is the last pillar.
        /// </summary>
        PillarWidget[] _pillarCtrls;

        public GameObject EndPoint { get; private set; }

        public GameObject GiftBoxTalkCamPoint { get; private set; }
        public GameObject GiftBoxPosition { get; private set; }

        /// <summary>
        /// Owner handed to the scene coroutine runner and disposed in OnDispose.
        /// </summary>
        ISObject _refSObject;

        protected MapBaseWidget(Transform transform) : base(transform)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();
            _refSObject = new SObjectInternal();
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            EndPoint = BaseView.FindObject("汉字主版本-开礼物6-粉红柱子/EndPoint", transform);
            GiftBoxTalkCamPoint = BaseView.FindObject("汉字主版本-开礼物6-粉红柱子/GiftBoxTalkCamPoint", transform);
            GiftBoxPosition = BaseView.FindObject("汉字主版本-开礼物6-粉红柱子/GiftBoxPosition", transform);
        }

        protected override void OnDispose()
        {
            base.OnDispose();

            (_refSObject as IDisposable)?.Dispose();
        }

        /// <summary>
        /// The method is async void, so callers cannot await it. Everything before the await at the
        /// end runs synchronously, so the pillars and the character's position are ready when the
        /// call returns.
        /// </summary>
        public async void Init(Camera camera, Camera propCamera, Camera highestCamera, int mapIndex,
            Animator duoBaoAni,
            Animator duoBaoHeadAni, Animator giftBoxAni)
        {
            _mainCamera = camera;
            _propCamera = propCamera;
            _highestCamera = highestCamera;

            _duoBaoHeadAni = duoBaoHeadAni;
            _duoBaoAni = duoBaoAni;
            _giftBoxAni = giftBoxAni;

            _giftBoxAni.transform.position = GiftBoxPosition.transform.position;

            // 飞机初始位置显示的柱子
            int max = 6;
            
            _pillarCtrls = new PillarWidget[max];
            // Reads children 0 to 5 by sibling order. The switch picks the widget subclass and the
            // PillarType from the child's name.
            for (var i = 0; i < max; i++)
            {

                var child = transform.GetChild(i);

                switch (child.name)
                {
                    case "PillarTrain":
                        _pillarCtrls[i] = AddWidget<PillarTrainWidget>(child);
                        _pillarCtrls[i].PillarType = PillarType.火车;
                        break;
                    case "PillarBridgeCtrl":
                        _pillarCtrls[i] = AddWidget<PillarBridgeWidget>(child);
                        _pillarCtrls[i].PillarType = PillarType.桥;
                        break;
                    case "PillarAirXonix":
                        _pillarCtrls[i] = AddWidget<PillarAirXonixWidget>(child);
                        _pillarCtrls[i].PillarType = PillarType.飞行球;
                        break;
                    case "PillarSlide":
                        _pillarCtrls[i] = AddWidget<PillarSlideWidget>(child);
                        _pillarCtrls[i].PillarType = PillarType.滑冰;
                        break;
                    case "PillarPrizeClaw":
                        _pillarCtrls[i] = AddWidget<PillarPrizeClawWidget>(child);
                        _pillarCtrls[i].PillarType = PillarType.机械手;
                        break;
                    case "PillarSurfing":
                        _pillarCtrls[i] = AddWidget<PillarSurfingWidget>(child);
                        _pillarCtrls[i].PillarType = PillarType.冲浪;
                        break;
                }
                _pillarCtrls[i].Init(mapIndex);
            }

            //礼物盒对话的时候把相机尽量放大，以方便看整体
            CameraMove(GiftBoxTalkCamPoint.transform.position , 3);
            //最后一根柱子显示礼物盒子
            _pillarCtrls[^1].SetLastPillar();
            SetDuoBaoPos();

            // SuppressCancellationThrow turns cancellation through Token into a (cancelled,
            // result) tuple, so Item2 is the texture, or null if the load was cancelled.
            var task = LoadTexture("opengiftmap.seg/texture/lighttexture.png").SuppressCancellationThrow();
            _lightTexture = (await task).Item2;
        }

        /// <summary>
        /// Loads the asset with this widget's Token and unwraps the result. Init is the only caller
        /// here.
        /// </summary>
        public async UniTask<Texture> LoadTexture(string assestsName)
        {
            var result = await AppCore.Res.LoadAsync<Texture>(assestsName, Token);
            return result.Result;
        }

        public PillarType CheckType(int index)
        {
            return _pillarCtrls[index].PillarType;
        }

        /// <summary>
        /// count is a pillar index from 0 to 5. The pillar gets both character animators and all
        /// three cameras so it can run its own sequence and then call callback.
        /// </summary>
        public void PlayAnimation(int count, Action callback)
        {
            _pillarCtrls[count].PlayAnimation(_duoBaoAni, _duoBaoHeadAni, _mainCamera, _propCamera, _highestCamera,
                callback);
        }

        public void SetLight(int count)
        {
            _pillarCtrls[count].SetLight(_lightTexture);
        }

        /// <summary>
        /// Moves only the main camera but sets the orthographic size on all three cameras with the
        /// same linear timing, so the layers stay matched. SetLink ties each tween to its camera's
        /// GameObject. It returns the main camera's zoom tween.
        /// </summary>
        Tween CameraMove(Vector3 position, float orthographicSize = 3f, float duration = 0.5f)
        {
            //防止适配问题不方便看，视野放大点
            var screen = (float)Screen.width / Screen.height;
            // This adds 2 to the size when width/height is below 1.05. For example, 1024×1000
            // gives 1.024, so a requested size of 3 becomes 5, while 1920×1080 (1.78) keeps 3.
            if (screen - 0.05f < 1f)
            {
                //给个阈值
                orthographicSize += 2f;
            }

            _mainCamera.transform.DOMove(position, duration)
                .SetEase(Ease.Linear).SetLink(_mainCamera.gameObject);
            _propCamera.DOOrthoSize(orthographicSize, duration)
                .SetEase(Ease.Linear).SetLink(_propCamera.gameObject);
            _highestCamera.DOOrthoSize(orthographicSize, duration)
                .SetEase(Ease.Linear).SetLink(_highestCamera.gameObject);

            return _mainCamera.DOOrthoSize(orthographicSize, duration)
                .SetEase(Ease.Linear).SetLink(_mainCamera.gameObject);
        }

        public void PlayStartAnimation(Action callback)
        {
            // When there is no current scene, the coroutine never starts and callback is never
            // called.
            ILRSTunnel.CurrentScene?.Coroutine.Add(_refSObject, DoPlayStartAnimation(callback));
        }

        IEnumerator DoPlayStartAnimation(Action callback)
        {
            var duobaoTf = _duoBaoAni.transform;
            // Stores the local rotation before the temporary pose so the DOLocalRotate near the
            // end can turn the character back.
            var oriRot=duobaoTf.localEulerAngles;
            duobaoTf.localEulerAngles = new Vector3(-5f, 180, 0);

            SetDuoBaoPos();
            yield return Coro.Wait(0.5f);

            // Waits as long as the voice clip, so the gift box's Talk trigger lasts exactly one
            // line.
            var waitTime = Audio.Voice.Play("opengiftmap.seg/audio/voice/vgg08001.ogg").Length;

            _giftBoxAni.SetTrigger("Talk");
            yield return Coro.Wait(waitTime);

            _giftBoxAni.SetTrigger("Idle");
            
            var camPosition = GiftBoxTalkCamPoint.transform.position;
            
            // Lifts the target 3 units and zooms out to 6 over 0.3 s, then starts a slower 3 s pan
            // to the first pillar's talk point.
            camPosition.y += 3;
            CameraMove(camPosition,6,0.3f);

            yield return Coro.Wait(0.3f);
            CameraMove(_pillarCtrls[0].GetTalkCamPoint().position,6, 3f);

            // Goes from the last pillar to the first, 0.6 s apart. With six pillars that takes 3.6
            // s, which covers the 3 s pan.
            for (var i = _pillarCtrls.Length - 1; i >= 0; i--)
            {
                _pillarCtrls[i].ShowOrgan();
                yield return Coro.Wait(0.6f);
            }


            // Zooms back to size 3 on the first pillar before the character's own voice line.
            CameraMove(_pillarCtrls[0].GetTalkCamPoint().position,3, 0.5f);
            yield return Coro.Wait(0.5f);
            _duoBaoAni.SetTrigger("Talk");
            _duoBaoHeadAni.SetTrigger("Talk");

            waitTime = Audio.Voice.Play("opengiftmap.seg/audio/voice/vgg08002.ogg").Length;
            yield return Coro.Wait(waitTime);
            _duoBaoAni.SetTrigger("Idle");
            _duoBaoHeadAni.SetTrigger("Idle");


            duobaoTf.DOLocalRotate(oriRot, 0.3f).SetEase(Ease.Linear).SetLink(duobaoTf.gameObject);
            
            
            
            
            
            yield return Coro.Wait(0.5f);

            // Clears the organ effects on every pillar only after the character has turned back.
            for (var i = _pillarCtrls.Length - 1; i >= 0; i--)
            {
                _pillarCtrls[i].HideOrganEffect();
            }

            callback?.Invoke();
        }

        /// <summary>
        /// Puts the character at pillar 0's start point. For a 火车 pillar it uses a fixed yaw of 180
        /// instead of the start point's rotation.
        /// </summary>
        void SetDuoBaoPos()
        {
            var position = _pillarCtrls[0].GetStartPoint();

            if (_pillarCtrls[0].PillarType == PillarType.火车)
            {
                _duoBaoAni.transform.eulerAngles = new Vector3(0f, 180, 0);
            }
            else
            {
                _duoBaoAni.transform.eulerAngles = position.eulerAngles;
            }

            _duoBaoAni.transform.position = position.position;
        }
    }
}
