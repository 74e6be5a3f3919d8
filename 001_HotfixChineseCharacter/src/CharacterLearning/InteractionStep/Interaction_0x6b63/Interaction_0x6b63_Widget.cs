/*
 * Runs a photo mini-game built from three child figures, a row of lights and a dedicated camera
 * that renders into a temporary RenderTexture. SetWord builds the children and the texture and
 * drops the camera object; InitGame bounces the lights in, shows the children and raises the
 * camera back. StartGame turns on live rendering and opens the camera frame, whose click starts a
 * round through SetClickChild. Each round turns some children away and counts them back as
 * RemoveTurnChild and CheckAllChildTurnState are called. It then captures a photo and raises
 * level, until level reaches 5 and finishAction runs. A timed guide points at the next child still
 * to be returned, and OnDestroy releases the texture.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Animancer;
using static Hotfix.Audio;
using DG.Tweening;
using Hotfix.ChineseCharacter;
using ILRuntime.Redstone;
using UnityEngine;
using Animator = UnityEngine.Animator;
using Random = UnityEngine.Random;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x6b63
{
    /// <summary>
    /// Every object below is found in InitFinder by path under this widget's transform, so later
    /// methods assume each of those paths exists.
    /// </summary>
    public class Interaction_0x6b63_Widget : InteractionBaseWidget
    {
        public const string AB = null;

        public GameObject BollObjTF { get; private set; }
        public GameObject ZheZhengChildItems0 { get; private set; }
        public GameObject ZheZhengChildItems1 { get; private set; }
        public GameObject Render { get; private set; }
        public SkinnedMeshRenderer Render_SkinnedMeshRenderer { get; private set; }
        public GameObject ZheZhengChildItems2 { get; private set; }
        public GameObject RenderCam { get; private set; }
        public Camera RenderCam_Camera { get; private set; }
        public GameObject LightTFs { get; private set; }
        public GameObject CameraObj { get; private set; }
        public GameObject TakePhotoEF { get; private set; }
        public GameObject ZheShowPoseEF { get; private set; }

        protected Interaction_0x6b63_Widget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            BollObjTF = BaseView.FindObject("PageItems/中景球", transform);
            ZheZhengChildItems0 = BaseView.FindObject("正_小游戏/小男孩", transform);
            ZheZhengChildItems1 = BaseView.FindObject("正_小游戏/小女孩", transform);
            Render = BaseView.FindObject("正_小游戏/小女孩/汉字新字教学@新公主2_NOani_0/公主2_裙子", transform);
            // Taken from Render and handed only to the second child item, the one built on
            // ZheZhengChildItems1.
            Render_SkinnedMeshRenderer = Render.GetComponent<SkinnedMeshRenderer>();
            ZheZhengChildItems2 = BaseView.FindObject("正_小游戏/小男孩1", transform);
            RenderCam = BaseView.FindObject("正_小游戏/PropCamera", transform);
            RenderCam_Camera = RenderCam.GetComponent<Camera>();
            LightTFs = BaseView.FindObject("正_小游戏/灯", transform);
            CameraObj = BaseView.FindObject("正_小游戏/新字教学-第39课场景-汉字正-相机", transform);
            TakePhotoEF = BaseView.FindObject("正_小游戏/新字教学-第39课场景-汉字正-相机/新字教学-第39课场景-汉字正-相机/拍照闪光灯特效", transform);
            ZheShowPoseEF = BaseView.FindObject("正_小游戏/拍照效果特效", transform);
        }

        //=====================================================================================================
        //Base

        #region
        private int _resolution = 768;
        /// <summary>
        /// Chooses how CreateCameraTexture sizes the square capture texture; _resolution is read
        /// only by its default branch.
        /// </summary>
        private ZhengCaptureSize _captureSize = ZhengCaptureSize.FixedSize;
        public Vector2 pixelSize = new Vector2(0, 0);
        public Action finishAction;
        public ZhengUIControl zhengUIControl;
        /// <summary>
        /// Turn delays indexed by level band in GetInteralTurnTime; InitializeWord replaces these
        /// with 1.5, 1 and 1 seconds.
        /// </summary>
        public float[] interalTurnTime = { 0.5f, 0.25f, 0.1f };

        Vector3 _cameraObjPos;
        RenderTexture _rt;
        public ZhengChildItem[] zhengChildItems;
        /// <summary>
        /// Children that must be turned back this round; RemoveTurnChild removes each as it
        /// returns, and GuideTip and TVScreenDown act on the first remaining entry.
        /// </summary>
        private List<ZhengChildItem> _curNeedTurnItems = new List<ZhengChildItem>();
        private List<ZhengChildItem> _noNeedTurnItems = new List<ZhengChildItem>();
        /// <summary>
        /// Stretch, squash and rest scales for ShowLightDuang, all multiplied by 0.75, so a light
        /// settles at 0.75 of unit scale.
        /// </summary>
        private Vector3 _duangPressSVec = new Vector3(1.2f, 0.9f, 1) * 0.75f;
        private Vector3 _duangStretchSVec = new Vector3(0.9f, 1.2f, 1) * 0.75f;
        private Vector3 _duangLastScaleVec = Vector3.one * 0.75f;
        private Vector3 _duanPosMove = Vector3.up;
        public int level;
        /// <summary>
        /// Number of children turned this round, fixed in SetClickChild; _curTurnNum counts
        /// completions against it and _lastTurnNum holds the previous round's GetTurnNum result.
        /// </summary>
        private int _levelTurnNum;
        private int _curTurnNum = 0;
        private int _lastTurnNum = 0;
        /// <summary>
        /// Pool of children not chosen since the last reset; while the turn count stays the same,
        /// pool members are picked before any child is reused.
        /// </summary>
        private List<ZhengChildItem> _lastTurnOtherItems = new List<ZhengChildItem>();

        private bool _isTV = false;
        private bool _isBindTVButton = false;

        public void SetWord(string word)
        {
            InitializeWord(word);
        }

        protected void InitializeWord(string word)
        {
            _isTV = ChineseCharacterUtility.IsTV();
            if (_isTV)
            {
                AppCore.UI.Show(UIs.FrmScreenDownCheck);
                AppCore.Facade.SendNotification("screendowncmds_register_down_screen_event");
                AppCore.Facade.SendNotification("screendowncmds_register_down_screen_event_tv_enter");
            }
            // The widget is sent with this notification before the children or texture exist;
            // CreateCameraTexture below dereferences zhengUIControl, so it must be assigned by
            // then.
            AppCore.Facade.SendNotification("z_0x6b63cmds_set_uicaontrol", this);
            // Order matters: index 1 is the child the guided first round always picks in
            // SetNeedTurnChildItem.
            zhengChildItems = new ZhengChildItem[3]
            {
                AddWidget<ZhengChildItem>(ZheZhengChildItems0.transform).SetRender(word),
                AddWidget<ZhengChildItem>(ZheZhengChildItems1.transform).SetRender(word, Render_SkinnedMeshRenderer),
                AddWidget<ZhengChildItem>(ZheZhengChildItems2.transform).SetRender(word)
            };
            interalTurnTime = new float[3] { 1.5f, 1f, 1f };
            
            // Ties OnDestroy to the GameObject's destruction so the temporary texture from
            // CreateCameraTexture is released.
            GameObjectExtensions.HandleOnDestroyEvent(gameObject, OnDestroy);
            CreateCameraTexture();
            // The rest position is saved before the object is dropped 3 units, so
            // ShowBackObjAndChilds can tween it back up.
            _cameraObjPos = CameraObj.transform.position;
            CameraObj.transform.position = _cameraObjPos - Vector3.up * 3f;
        }

        /// <summary>
        /// Allocates a square render target for RenderCam_Camera and hands it to the UI as a
        /// preview. The camera is left disabled; StartGame enables it and GetRenderTexturePixels
        /// renders it on demand. Example: with FixedSize and a camera 1080 pixels high, the texture
        /// is 1080 by 1080 with a 24-bit depth buffer. pixelSize keeps the screen resolution, but
        /// every switch branch overwrites captureViewPort.
        /// </summary>
        void CreateCameraTexture()
        {
            pixelSize = new Vector2(Screen.currentResolution.width,
            Screen.currentResolution.height);
            Vector2 captureViewPort = pixelSize;
            switch (_captureSize)
            {
                case ZhengCaptureSize.FixedSize:
                    captureViewPort = new Vector2(RenderCam_Camera.pixelHeight, RenderCam_Camera.pixelHeight);
                    break;
                case ZhengCaptureSize.ScreenResolution:
                    captureViewPort = new Vector2(Screen.currentResolution.height, Screen.currentResolution.height);
                    break;
                default:
                    captureViewPort = new Vector2(_resolution, _resolution);
                    break;
            }
            //视口设置成采样图片的大小
            _rt = RenderTexture.GetTemporary((int)captureViewPort.x, (int)captureViewPort.y, 24);
            _rt.name = "正互动rt";
            _rt.autoGenerateMips = false;
            RenderCam_Camera.targetTexture = _rt;
            RenderCam_Camera.enabled = false;
            zhengUIControl.SetRawImage(_rt);
        }

        /// <summary>
        /// Plays the intro sound, drops each light 0.1 s apart, shows each child item 0.1 s apart,
        /// then tweens the camera object back to the position saved in InitializeWord.
        /// </summary>
        private IEnumerator ShowBackObjAndChilds()
        {
            Sound.Play("z_0x6b63.seg/audio/sound/sfxcgxzzheng14601.ogg", false);
            
            for (int i = 0; i < LightTFs.transform.childCount; i++)
            {
                ShowLightDuang(LightTFs.transform.GetChild(i));
                yield return Coro.Wait(0.1f);
            }
            
            yield return Coro.Wait(0.1f);
            for (int i = 0; i < zhengChildItems.Length; i++)
            {
                zhengChildItems[i].ShowChild(this);
                yield return Coro.Wait(0.1f);
            }

            // 相机移动
            CameraObj.transform.DOMove(_cameraObjPos, 0.5f)
                .SetEase(Ease.OutBack)
                .SetLink(CameraObj);
        }

        /// <summary>
        /// InitializeWord must have run first, since the coroutine uses zhengChildItems and
        /// _cameraObjPos.
        /// </summary>
        public void InitGame()
        {
            // 显示 铁匣子和 小男孩小女孩
            ChineseCharacterUtility.StartCor(RefSObject, ShowBackObjAndChilds());
        }
        #endregion


        /// <summary>
        /// Drops a transform from 2 units above its current local position with a squash and
        /// stretch. Over 0.2 s it falls to 0.3 below while stretching, over 0.15 s it bounces to
        /// 0.15 above while squashing, and over 0.15 s it settles at the start position and
        /// _duangLastScaleVec. Then callback runs, 0.5 s in total. Each tween is linked to this
        /// widget's GameObject, so destroying it kills the sequence.
        /// </summary>
        public void ShowLightDuang(Transform tf,TweenCallback callback = null)
        {
            tf.gameObject.SetActive(true);
            Vector3 pos = tf.localPosition;
            // 缩放动画
            tf.localPosition = pos + Vector3.up * 2f;
            DOTween.Sequence()
                .SetLink(this.gameObject)
                .Append(
                    tf.DOScale(_duangStretchSVec, 0.2f)
                    .SetEase(Ease.Linear)
                    .SetLink(this.gameObject))
                .Join(
                    tf.DOLocalMove(pos - (Vector3.up * 0.3f), 0.2f)
                    .SetEase(Ease.Linear)
                    .SetLink(this.gameObject))
                .Append(
                    tf.DOScale(_duangPressSVec, 0.15f)
                    .SetEase(Ease.OutQuad)
                    .SetLink(this.gameObject))
                .Join(
                    tf.DOLocalMove(pos + (Vector3.up * 0.15f), 0.15f)
                    .SetEase(Ease.OutQuad)
                    .SetLink(this.gameObject))
                .Append(
                    tf.DOScale(_duangLastScaleVec, 0.15f)
                    .SetLink(this.gameObject)
                    .SetEase(Ease.OutBack))
                .Join(
                    tf.DOLocalMove(pos, 0.15f)
                    .SetLink(this.gameObject)
                    .SetEase(Ease.OutBack))
                .AppendCallback(()=> 
                {
                    callback?.Invoke();
                });
        }


        #region Interactive
        public void StartGame(string word)
        {
            // 显示 RT相机和截图条
            ChineseCharacterUtility.ChangeLayer(CameraObj.transform, 13);
            // Moves the camera object's hierarchy to layer 13 and turns on live rendering; the
            // first round starts only when the camera frame calls back into SetClickChild.
            RenderCam_Camera.enabled = true;
            AppCore.Facade.SendNotification("interactionstepcmds_show_progress_bar");
            zhengUIControl.IsShowCameraFrame(true, SetClickChild);
        }

        /// <summary>
        /// 点击
        /// </summary>
        public void SetClickChild()
        {
            // Starts a round. It chooses the children to turn, records how many must return, idles
            // all the others and runs ChildTurnBack. It is reached from the camera frame callback,
            // both after StartGame and after each photo.
            SetNeedTurnChildItem();
            // Fixed before any RemoveTurnChild call shrinks the list, so CheckAllChildTurnState
            // compares against the round's full count.
            _levelTurnNum = _curNeedTurnItems.Count;
            _curTurnNum = 0;
            _noNeedTurnItems.Clear();
            foreach (var t in zhengChildItems)
            {
                if (!_curNeedTurnItems.Contains(t))
                {
                    _noNeedTurnItems.Add(t);
                }
            }

            for (int i = 0; i < _noNeedTurnItems.Count; i++)
            {
                _noNeedTurnItems[i].PoseTurnToIdle();
            }

            ChineseCharacterUtility.StartCor(RefSObject, ChildTurnBack());
        }

        private void ResetChildItems()
        {
            _lastTurnOtherItems.Clear();
            _lastTurnOtherItems.AddRange(zhengChildItems);
        }

        /// <summary>
        /// Fills _curNeedTurnItems. Before the guide is over it picks only the child at index 1.
        /// Afterwards it draws from the pool first, tops up from children outside it when the pool
        /// is too small, and rebuilds the pool from the children not chosen. Example: at level 3
        /// the count is 2 and level 2 left one child in the pool. That child is taken plus one
        /// random child from the other two, and the pool becomes the third.
        /// </summary>
        void SetNeedTurnChildItem()
        {
            _curNeedTurnItems.Clear();
            int num = GetTurnNum();
            // A new count refills the pool with all three children; the first call always does,
            // since _lastTurnNum starts at 0 and GetTurnNum returns at least 1.
            if (_lastTurnNum != num)
            {
                _lastTurnNum = num;
                ResetChildItems();
            }

            if (_isGuideOver)
            {
                if (_lastTurnOtherItems.Count >= num)
                {
                    // num never exceeds the pool size here, so the indexes are distinct.
                    List<int> ints = NoRepeatSelectEvent(_lastTurnOtherItems.Count, num);
                    for (int i = 0; i < ints.Count; i++)
                    {
                        _curNeedTurnItems.Add(_lastTurnOtherItems[ints[i]]);
                    }

                    // Builds a fresh list so the pool loses exactly the chosen children.
                    List<ZhengChildItem> previousItems = _lastTurnOtherItems;
                    _lastTurnOtherItems = new List<ZhengChildItem>();
                    foreach (var s in previousItems)
                    {
                        if (!_curNeedTurnItems.Contains(s))
                        {
                            _lastTurnOtherItems.Add(s);
                        }
                    }
                }
                else
                {
                    // The whole pool is used, and lastNeedNum more children are drawn from those
                    // outside it.
                    int lastNeedNum = num-_lastTurnOtherItems.Count;
                    List<ZhengChildItem> restTurnItems = new List<ZhengChildItem>();
                    List<int> restInts = new List<int>();
                    if (lastNeedNum != 0)
                    {
                        foreach (var f in zhengChildItems)
                        {
                            if (!_lastTurnOtherItems.Contains(f))
                            {
                                restTurnItems.Add(f);
                            }
                        }
                        restInts = NoRepeatSelectEvent(restTurnItems.Count, lastNeedNum);
                    }
                    else
                    {
                        _lastTurnOtherItems.Clear();
                        restTurnItems.Clear();
                        restTurnItems.AddRange(zhengChildItems);
                        restInts = NoRepeatSelectEvent(restTurnItems.Count, num);
                    }

                    for (int i = 0; i < _lastTurnOtherItems.Count; i++)
                    {
                        _curNeedTurnItems.Add(_lastTurnOtherItems[i]);
                    }

                    for (int i = 0; i < restInts.Count; i++)
                    {
                        _curNeedTurnItems.Add(restTurnItems[restInts[i]]);
                    }

                    _lastTurnOtherItems = new List<ZhengChildItem>();
                    foreach (var a in zhengChildItems)
                    {
                        if (!_curNeedTurnItems.Contains(a))
                        {
                            _lastTurnOtherItems.Add(a);
                        }
                    }
                }
            }
            else
            {
                // Guided first round: the child at index 1 turns alone and leaves the pool, so
                // later rounds favour the other two.
                _curNeedTurnItems.Add(zhengChildItems[1]);
                _lastTurnOtherItems.Remove(zhengChildItems[1]);
            }
        }

        /// <summary>
        /// Returns num random indexes from 0 to maxNum - 1, or null when maxNum is 0. If num
        /// exceeds maxNum, it first appends num / maxNum full shuffles of all indexes, then num %
        /// maxNum distinct indexes; otherwise num distinct indexes. Example: maxNum 3, num 5 gives
        /// one shuffle such as 2, 0, 1, then two distinct indexes such as 1, 2.
        /// </summary>
        public List<int> NoRepeatSelectEvent(int maxNum,int num)
        {
            if(maxNum == 0)
                return null;
            List<int> ints = new List<int>();
            int a = 0;
            for (int i = 0; i < maxNum; i++)
            {
                ints.Add(i);
            }

            List<int> temp = new List<int>();
            List<int> last = new List<int>();
            if (num > ints.Count)
            {
                int times = num / ints.Count;
                a = num - ints.Count * times;
                for (int i = 0; i < times; i++)
                {
                    List<int> ints2 = new List<int>();
                    ints2.Clear();
                    for (int k = 0; k < ints.Count; k++)
                    {
                        ints2.Add(k);
                    }

                    while (ints2.Count > 0)
                    {
                        int l = ints2[Random.Range(0, ints2.Count)];
                        last.Add(l);
                        ints2.Remove(l);
                    }
                }

            }
            else
            {
                a = num;
            }
            // Redraws until a distinct indexes are collected; a never exceeds maxNum, so the loop
            // ends.
            while (temp.Count < a)
            {
                int randomInt = Random.Range(0, ints.Count);
                if (temp.Count == 0)
                {
                    temp.Add(randomInt);
                    continue;
                }
                
                if(temp.Contains(randomInt))
                    continue;
                
                temp.Add(randomInt);
            }
            
            last.AddRange(temp);
            return last;
        }

        /// <summary>
        /// Levels below 2 turn one child, levels 2 and 3 turn two, level 4 and above turn three.
        /// </summary>
        private int GetTurnNum()
        {
            int num = 1;
            if (level >= 2 && level < 4)
                num = 2;
            else if (level >= 4)
                num = 3;
            return num;
        }

        /// <summary>
        /// Works on a copy of _curNeedTurnItems, because RemoveTurnChild can remove entries while
        /// this coroutine waits. After the guide, turns are spaced by GetInteralTurnTime and the
        /// tip follows after 5 s. In the guided round the single child turns at once and the tip
        /// comes after 1.5 s.
        /// </summary>
        private IEnumerator ChildTurnBack()
        {
            List<ZhengChildItem> needTurnItems = new List<ZhengChildItem>();
            needTurnItems.Clear();
            needTurnItems.AddRange(_curNeedTurnItems);
            for (int i = 0; i < _levelTurnNum; i++)
            {
                if (_isGuideOver)
                {
                    needTurnItems[i].TurnBackCamera();
                    yield return Coro.Wait(GetInteralTurnTime());
                }
                else
                {
                    needTurnItems[i].TurnBackCamera();
                }
            }

            if (_isGuideOver)
            {
                InvokeTip();
            }
            else
            {
                InvokeTip(1.5f);
            }
        }

        /// <summary>
        /// Level below 2 reads index 0, levels 2 and 3 index 1, above 3 index 2; with
        /// InitializeWord's values that is 1.5, 1 and 1 seconds.
        /// </summary>
        float GetInteralTurnTime()
        {
            float time = interalTurnTime[1];
            if (level < 2)
            {
                time = interalTurnTime[0];
            }else if (level > 3)
            {
                time = interalTurnTime[2];
            }
            return time;
        }

        /// <summary>
        /// The first call ends the guided phase, so later rounds use random selection and spaced
        /// turns; removal moves the guide target to the next entry.
        /// </summary>
        public void RemoveTurnChild(ZhengChildItem childItem)
        {
            if (!_isGuideOver)
            {
                _isGuideOver = true;
            }
            _curNeedTurnItems.Remove(childItem);
            CancelTip();
        }

        /// <summary>
        /// When the count reaches the round total, every child poses, tips stop and the photo
        /// starts; otherwise the tip timer restarts at 5 s.
        /// </summary>
        public void CheckAllChildTurnState()
        {
            _curTurnNum += 1;
            if (_curTurnNum >= _levelTurnNum)
            {
                Sound.Play("z_0x6b63.seg/audio/sound/sfxcgxzzheng14603.ogg", false);
                for (int i = 0; i < zhengChildItems.Length; i++)
                {
                    zhengChildItems[i].IdleToPose();
                }
                CancelTip();
                ChineseCharacterUtility.StartCor(RefSObject, TakePhoto());
                return;
            }

            InvokeTip();
        }

        /// <summary>
        /// 0.5 s in, the pose effect shows; 0.9 s later the shutter sound and flash play; 0.3 s
        /// after that the render is captured and handed to the UI to fly. The pose effect hides 0.5
        /// s after that call, without waiting for its callbacks.
        /// </summary>
        IEnumerator TakePhoto()
        {
            yield return Coro.Wait(0.5f);
            
            // 播放动画
            PlayPoseEF();
            
            yield return Coro.Wait(0.9f);
            Sound.Play("z_0x6b63.seg/audio/sound/sfxcgxzzheng14606.ogg", false);
            
            // 闪光灯
            if (TakePhotoEF.activeInHierarchy)
            {
                // Deactivating first makes the activation restart a flash still showing from the
                // previous photo.
                TakePhotoEF.SetActive(false);
            }
            TakePhotoEF.SetActive(true);

            yield return Coro.Wait(0.3f);
            // The first callback raises level: reaching 5 ends the game, otherwise the frame is
            // shown again and its click starts the next round. The second callback returns every
            // child to idle.
            zhengUIControl.SetPhotoImageAndFly(GetRenderTexturePixels(), level, CameraObj, () =>
            {
                level += 1;
                if (level >= 5)
                {
                    // 相机移动
                    CancelTip();
                    zhengUIControl.CamPhoto.gameObject.SetActive(false);
                    // Leaves layer 13 before the camera object slides 2 units down from where it
                    // is.
                    ChineseCharacterUtility.ChangeLayer(CameraObj.transform, 0);
                    CameraObj.transform.DOLocalMoveY(-2f, 0.3f)
                     .SetRelative()
                     .SetLink(CameraObj);
                    AppCore.Facade.SendNotification("interactionstepcmds_hide_progress_bar");
                    finishAction?.Invoke();
                }
                else
                {
                    // 相机重置
                    ChineseCharacterUtility.ChangeLayer(CameraObj.transform, 13);
                    zhengUIControl.IsShowCameraFrame(true, () =>
                    {
                        SetClickChild();
                    });
                }
            }, 
            () =>
            {
                for (int i = 0; i < zhengChildItems.Length; i++)
                {
                    zhengChildItems[i].PoseTurnToIdle();
                }
            });
            yield return Coro.Wait(0.5f);
            // 特效消失
            ZheShowPoseEF.SetActive(false);
        }

        void PlayPoseEF()
        {
            ZheShowPoseEF.SetActive(true);
        }

        public void ShowHappy()
        {
            Sound.Play("z_0x6b63.seg/audio/sound/sfxcgxzzheng14604.ogg", false);
            for (int i = 0; i < zhengChildItems.Length; i++)
            {
                zhengChildItems[i].ShowHappy();
            }
        }

        public void HideAllChild()
        {
            for (int i = 0; i < zhengChildItems.Length; i++)
            {
                zhengChildItems[i].HideChild();
            }
        }

        #endregion
        
        Texture2D GetRenderTexturePixels()
        {
            // Renders once into _rt and makes it active so ReadPixels copies from it into a new
            // RGB24 texture of equal size. Active is reset to null so later reads do not come from
            // _rt. Each call allocates a Texture2D that this class keeps no reference to.
            RenderCam_Camera.Render();
            // 切换RenderTexture
            RenderTexture.active = _rt;
            // 初始化
            var renderTexture2D = new Texture2D(_rt.width, _rt.height, TextureFormat.RGB24, false);
            // 渲染到UnityEngine.Texture2D
            renderTexture2D.ReadPixels(new Rect(0, 0, _rt.width, _rt.height), 0, 0);
            renderTexture2D.Apply();
            // 切换RenderTexture为null
            RenderTexture.active = null;

            return renderTexture2D;
        }

        #region 提示引导
        /// <summary>
        /// Handles from the last InvokeTip; CancelTip stops both the voice and the pointer timers
        /// through them.
        /// </summary>
        private List<ITimeHandler> _playGuideTimeHandler = new List<ITimeHandler>();
        /// <summary>
        /// Stays false until the first RemoveTurnChild call.
        /// </summary>
        bool _isGuideOver = false;
        ZhengChildItem _curGuide = null;
        ITimeHandler _guideTimeHandler = null;
        /// <summary>
        /// Cancels first so only one set of timers is pending: GuideTip runs once after time
        /// seconds, and PlayGuideTip runs after time seconds and then every 7 s.
        /// </summary>
        public void InvokeTip(float time = 5f)
        {
            CancelTip();
            _guideTimeHandler = ChineseCharacterUtility.Invoke(RefSObject, GuideTip, time);
            _playGuideTimeHandler = ChineseCharacterUtility.InvokeRepeating(RefSObject, PlayGuideTip, time, 7f);
        }
        
        void GuideTip()
        {
            // Nothing to point at once every child of the round has returned.
            if (_curNeedTurnItems.Count == 0)
            {
                return;
            }
            _curGuide = _curNeedTurnItems[0];
            // The item's fourth child transform gives the target; its world position goes through
            // the render camera to viewport space, then to a point on the on-screen frame.
            Vector3 viewPos = RenderCam_Camera.WorldToViewportPoint(_curGuide.transform.GetChild(3).position);
            Vector3 tipPos = zhengUIControl.GetCameraFramePos(viewPos);
            AppCore.Facade.SendNotification("guidecmds_show_click_guide", tipPos, true);
        }

        public void CancelTip()
        {
            ChineseCharacterUtility.CancelInvoke(_guideTimeHandler);
            ChineseCharacterUtility.CancelInvokeRepeating(_playGuideTimeHandler);
            AppCore.Facade.SendNotification("guidecmds_hide_guide");
        }

        public void PlayGuideTip()
        {
            Voice.Play("z_0x6b63.seg/audio/voice/vxzzheng001.ogg", false);
        }
        #endregion

        /// <summary>
        /// Registered in InitializeWord; releases the temporary texture if one was allocated.
        /// </summary>
        void OnDestroy()
        {
            if (_rt != null)
            {
                RenderTexture.ReleaseTemporary(_rt);
            }
        }

        /// <summary>
        /// Taps the child the guide points to, the first still to be returned; with none left
        /// nothing happens.
        /// </summary>
        public void TVScreenDown()
        {
            if (_curNeedTurnItems == null)
                return;
            if (_curNeedTurnItems.Count > 0)
            {
                _curNeedTurnItems[0].ClickDownEvent();
            }
        }
    }
}
