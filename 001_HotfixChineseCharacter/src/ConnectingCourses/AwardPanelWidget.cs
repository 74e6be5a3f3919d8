/*
 * Drives the award panel of the connecting-courses screen. It holds a puzzle board whose child
 * slots show collected fragments, a row of reward slots, and a finish marker. InitFinder resolves
 * the child objects, Initialize fetches the two proxies and hooks the board click, and InitData
 * then fills the view from the storage proxy. FragmentPos and SetFragmentLight each act on one
 * fragment slot, using the count cached by InitData and the proxy's live count. The breathing and
 * click-pulse tweens are kept in fields so OnDispose can kill them.
 */
using System;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using Sprite = UnityEngine.Sprite;
using Random = UnityEngine.Random;
using Babybus.Evo.Gestures;

namespace Hotfix.ChineseCharacter.ConnectingCourses
{
    public class AwardPanelWidget : BaseWidget
    {
		public const string AB = "connectingcourses.seg/prefab/table/awardpanel.prefab";

        ConnectingCoursesProxy _coursesProxy;
        
        public UnityEngine.UI.Image Self_Image { get; private set; }
        public UnityEngine.Animator Self_Animator { get; private set; }

        public AwardPanelWidget(UnityEngine.Transform transform) : base (transform) {}
        protected AwardPanelWidget(UnityEngine.Transform transform, object parent) : base(transform, parent) { }

        /// <summary>
        /// 拼图底板
        /// </summary>
        public UnityEngine.GameObject Fragmentlist { get; private set; }
        public UnityEngine.UI.Image Fragmentlist_Image { get; private set; }
        
        /// <summary>
        /// 获得所有奖励
        /// </summary>
        public UnityEngine.GameObject Finish { get; private set; }
        public UnityEngine.UI.Image Finish_Image { get; private set; }
        
        /// <summary>
        /// Awardlist
        /// </summary>
        public UnityEngine.GameObject Awardlist { get; private set; }
        
        /// <summary>
        /// Fragmentlist and Finish are dereferenced straight after lookup, so the prefab must
        /// contain 拼图底板 and 获得所有奖励 under this transform.
        /// </summary>
        protected override void InitFinder() 
        {
            base.InitFinder();
            Self_Image = transform.GetComponent<UnityEngine.UI.Image>();
            Self_Animator = transform.GetComponent<UnityEngine.Animator>();
            Fragmentlist = BaseView.FindObject("拼图底板", transform);
            Fragmentlist_Image = Fragmentlist.GetComponent<UnityEngine.UI.Image>();
            Finish = BaseView.FindObject("获得所有奖励", transform);
            Finish_Image = Finish.GetComponent<UnityEngine.UI.Image>();
            Awardlist = BaseView.FindObject("Awardlist", transform);
        }

        /// <summary>
        /// 初始化
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();
            // Both proxies are looked up by registered name. InitData, SetFragmentLight and
            // SetAwardlist read dataProxy, so Initialize must run before them.
            _coursesProxy = AppCore.Facade.GetProxy<ConnectingCoursesProxy>("ConnectingCoursesProxy");
            dataProxy = AppCore.Facade.GetProxy<StorageCCoursesDataProxy>("StorageCCoursesDataProxy");
           
            Fragmentlist.OnClick(OnClickCrad);
        }

        StorageCCoursesDataProxy dataProxy;

        /// <summary>
        /// 数据
        /// </summary>
        public async UniTask InitData()
        {
            if (dataProxy.DisplayCertificate)
            {
                Finish.SetActive(true);
            }

            // The count is cached here. FragmentPos keeps pointing at the first hidden slot even
            // after the proxy's count changes.
            _fragmentCount = dataProxy.FragmentCount;
            SetFragment(_fragmentCount);
            // Reward icons load asynchronously and are not awaited, so InitData returns before the
            // award list is filled.
            SetAwardlist().Forget();
        }

        /// <summary>
        /// Hides slot _fragmentCount, the first slot not shown by InitData, and returns its world
        /// position. It needs _fragmentCount below the board's child count. Example: with 3
        /// fragments cached, slot 3 is hidden and its position is returned.
        /// </summary>
        public Vector3 FragmentPos()
        {
            Fragmentlist.transform.GetChild(_fragmentCount).gameObject.SetActive(false);
            return Fragmentlist.transform.GetChild(_fragmentCount).position;
        }

        /// <summary>
        /// Reveals slot FragmentCount - 1 using the proxy's current count, so that count must be at
        /// least 1. If the proxy went from 3 to 4 after InitData, slot 3 is shown, the same slot
        /// FragmentPos used. The voice and breathing play only when the board started empty and no
        /// reward has been obtained.
        /// </summary>
        public void SetFragmentLight()
        {
            if (_fragmentCount == 0 && dataProxy.ObtainedRewards.Count == 0)
            {
                Audio.Voice.Play("connectingcourses.seg/audio/voice/vyxxj01008.ogg");
                BreathScale();
            }

            Fragmentlist.transform.GetChild(dataProxy.FragmentCount - 1).gameObject.SetActive(true);
        }
        
        
       
        
        Sequence _breathScaleT;
        int _fragmentCount;

        /// <summary>
        /// Scales the board to 1.1 and back, 0.5 s each way, for three loops, about 3 s in all.
        /// SetLink ties the sequence to the board's lifetime.
        /// </summary>
        void BreathScale()
        {
            _breathScaleT = DOTween.Sequence();
            _breathScaleT.Append(Fragmentlist.transform.DOScale(1.1f, 0.5f).SetEase(Ease.Linear).SetLink(Fragmentlist))
                .Append(Fragmentlist.transform.DOScale(1, 0.5f).SetEase(Ease.Linear).SetLink(Fragmentlist))
                .SetLoops(3).SetLink(Fragmentlist);
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            _breathScaleT?.Kill();
            _clickTweener?.Kill();
        }
        
        Tweener _clickTweener;
        /// <summary>
        /// Ignores taps while the previous pulse or an award playback is running.
        /// </summary>
        void OnClickCrad()
        {
            if (_clickTweener != null && _clickTweener.IsPlaying())
            {
                return;
            }

            if (_coursesProxy.isPlayingAward)
            {
                return;
            }
            XPI.Log.Info("每天学1课就能获得魔力字卡",Color.green);
            AppCore.Facade.GetProxy<SharjahEventProxy>("SharjahEventProxy")
                .SendSchoolClick(SharjahEventProxy.SchoolClickModule.奖励);
            // Kills tweens targeting the board's transform before the click pulse takes over its
            // scale.
            Fragmentlist.transform.DOKill();
            // Starts the clip with Interrupt only when GetInfo returns null for it.
            if (Audio.Voice.GetInfo("connectingcourses.seg/audio/voice/vyxxj01009.ogg") == null)
            {
                Audio.Voice.Play("connectingcourses.seg/audio/voice/vyxxj01009.ogg", XPI.Aud.PlayPolicy.Interrupt);
            }
            // Scales to 1.05 in 0.12 s, then back to 1 in 0.12 s. The return tween is also stored
            // in _clickTweener, so the guard above covers both halves.
            _clickTweener = Fragmentlist.transform.DOScale(Vector3.one * 1.05f, 0.12f).SetLink(gameObject).OnComplete(
                    () =>
                    {
                        _clickTweener = Fragmentlist.transform.DOScale(Vector3.one, 0.12f).SetLink(gameObject);
                    });
        }
        
        /// <summary>
        /// Slot i is active exactly when i &lt; haveFragment. With 5 slots and 3 fragments, slots
        /// 0-2 show and slots 3-4 hide; 0 hides all slots.
        /// </summary>
        public void SetFragment(int haveFragment)
        {
            for (int i = 0; i < Fragmentlist.transform.childCount; i++)
            {
                if (i < haveFragment)
                {
                    Fragmentlist.transform.GetChild(i).gameObject.SetActive(true); 
                }
                else
                {
                    Fragmentlist.transform.GetChild(i).gameObject.SetActive(false);
                }
            }
        }
        

        


        /// <summary>
        /// With got obtained rewards, slots before got get the icon named by rewardItemList[i] and
        /// the non-current backing. Slot got gets the current backing, and later slots are left as
        /// they are. Example: got = 2 fills slots 0 and 1 and marks slot 2 current. A cancelled
        /// Token stops the loop and can leave slots partly filled.
        /// </summary>
        private async UniTaskVoid SetAwardlist()
        {
            int got = dataProxy.ObtainedRewards.Count;
            string spriteNo = "connectingcourses.seg/ui/reward/当前状态奖励底板.png";
            var (isCanceled, resNo) = await AppCore.Res.LoadAsync<Sprite>(spriteNo, Token).AsUniTask().SuppressCancellationThrow();
            if (isCanceled) return;
            for (int i = 0; i < Awardlist.transform.childCount; i++)
            {
                Transform taregt = Awardlist.transform.GetChild(i);
                if (i == got)
                {
                    if (resNo != null && resNo.Result != null)
                        taregt.GetComponent<UnityEngine.UI.Image>().sprite = resNo.Result;
                    continue;
                }

                //直到获得的那一个拼图，将拼图赋值
                if (i <= got)
                {
                    string spriteYes = "connectingcourses.seg/ui/reward/" + dataProxy.rewardItemList[i] + ".png";
                    var (isCanceledY, resYes) = await AppCore.Res.LoadAsync<Sprite>(spriteYes, Token).AsUniTask().SuppressCancellationThrow();
                    if (isCanceledY) return;
                    var icon = taregt.GetChild(0).GetComponent<UnityEngine.UI.Image>();
                    if (resYes != null && resYes.Result != null)
                        icon.sprite = resYes.Result;
                    icon.SetNativeSize();
                    spriteNo = "connectingcourses.seg/ui/reward/非当前状态奖励底板.png";
                    var (isCanceledY2, resNo2) = await AppCore.Res.LoadAsync<Sprite>(spriteNo, Token).AsUniTask().SuppressCancellationThrow();
                    if (isCanceledY2) return;
                    if (resNo2 != null && resNo2.Result != null)
                        taregt.GetComponent<UnityEngine.UI.Image>().sprite = resNo2.Result;
                }
                
            }
        }
    }
}
