/*
 * Widget for a holiday entrance in the homeland main scene, shared by the dragon boat and swimming
 * game entrances. InitEntrance must run first: it stores the objects and the count, then sets up
 * either the normal entrance (count 0, with a reward popup fed by the subclass's SetVoiceKey) or
 * the building entrance that shows the count, and records which object takes taps. AddInteractive
 * then binds pointer handlers to that object's collider. A tap on the normal entrance checks
 * whether the holiday segments need downloading; if not, it locks the UI, and after a delay it
 * calls the subclass's EnterHolidayScene, whose failure callback restores the UI and taps.
 */
using ILRuntime.Redstone;
using ILRuntime.Redstone.UGUIProxies;
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;
using XPI;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.Homeland
{
    public partial class HlHolidayEntranceBase : BaseWidget
    {
        /// <summary>
        /// Zero marks the normal entrance; any other value is written into the building's text and
        /// picks the tap voice in subclasses.
        /// </summary>
        public int TypeIndex => _typeIndex;

        private int _typeIndex;
        private HolidayType _holidayType;
        //入口建筑模型
        protected GameObject _buildingObj;
        //点击折叠入口
        protected GameObject _normalEntranceObj;
        private HomelandProxy _homelandProxy;

        //建造动效模型
        private GameObject _buildingEffect;
        private Animator _buildingAnimator;

        //是否已经显示出来
        private bool _hasInteractive;

        /// <summary>
        /// Set by InitEntrance to either the building or the normal entrance object; AddInteractive
        /// requires it to be set and to carry a BoxCollider.
        /// </summary>
        private GameObject _currentInteractiveObj;
        private BoxCollider _clickBoxCollider;
        /// <summary>
        /// These two handler objects are kept so RemoveInteractive can unbind exactly what
        /// AddInteractive bound.
        /// </summary>
        private UGUIEventHandleData _clickDownData;
        private UGUIEventHandleData _clickUpData;

        //按下的点位置
        private Vector3 _downPos;

        //是否已经按了入口
        private bool _isClicking;

        //语音
        protected string[] _voiceKeys;
        //弹窗点击组件
        private HlNormalClickBaseWidget _popClick;
        //是否已经抖动了
        private bool _isShaking;
        /// <summary>
        /// The 建筑 child under the interactive object; a press scales it to 1.05 and a release
        /// scales it back to 1.
        /// </summary>
        private Transform _scaleBuilding;

        protected HlHolidayEntranceBase(Transform transform) : base(transform)
        {
        }

        public void InitEntrance(int durationTime, bool isNeedPlay, bool isLastDay, HolidayType holiday, GameObject buildingObj, GameObject normalEntranceObj)
        {
            _homelandProxy = AppCore.Facade.GetProxy<HomelandProxy>("HomelandProxy");
            // durationTime doubles as the entrance kind: 0 selects the normal entrance, and
            // anything else selects the building entrance.
            _typeIndex = durationTime;
            _holidayType = holiday;
            _buildingObj = buildingObj;
            _normalEntranceObj = normalEntranceObj;

            if (_typeIndex == 0)
            {
                InitNormalEntrance(isNeedPlay, isLastDay);
            }
            else
            {
                InitBuildingEntrance(isNeedPlay, isLastDay);
            }

            // Runs for both kinds of entrance, and does nothing when buildingObj is null.
            CheckIsPlayBuildingEffect();
        }

        private void InitBuildingEntrance(bool isNeedPlay, bool isLastDay)
        {
            // The text is written before the visibility choice, so it is already correct when
            // ShowObj later activates the building.
            BaseView.FindObject("天数浮想窗/天数Text (TMP)", _buildingObj.transform).GetComponent<TMPro.TMP_Text>().text = _typeIndex.ToString();

            if (isNeedPlay)
            {
                // With isNeedPlay the building stays hidden until ShowObj reveals it.
                _buildingObj.SetActive(false);
            }
            else
            {
                _buildingObj.SetActive(true);
            }

            //绑定交互按钮
            _currentInteractiveObj = _buildingObj;

            _scaleBuilding = BaseView.FindObject("建筑", _currentInteractiveObj.transform).transform;
        }

        private void InitNormalEntrance(bool isNeedPlay, bool isLastDay)
        {
            if (isNeedPlay)
            {
                // With isNeedPlay the building is shown with its text popup hidden, while the
                // normal entrance stays off until ShowObj swaps the two.
                BaseView.FindObject("天数浮想窗/天数Text (TMP)", _buildingObj.transform).GetComponent<TMPro.TMP_Text>().text = _typeIndex.ToString();
                //先关闭浮想框 等有显示出来的时候 再显示
                BaseView.FindObject("天数浮想窗", _buildingObj.transform).SetActive(false);
                _buildingObj.SetActive(true);
                _normalEntranceObj.SetActive(false);
            }
            else
            {
                _normalEntranceObj.SetActive(true);
            }

            //绑定交互按钮
            _currentInteractiveObj = _normalEntranceObj;

            _scaleBuilding = BaseView.FindObject("建筑", _currentInteractiveObj.transform).transform;

            //根据配置表设置语音和加载道具图片
            SetVoiceKey(isLastDay);

            // A null _voiceKeys means the subclass found nothing to announce, so no popup widget
            // is created and _popClick stays null.
            if (_voiceKeys == null)
            {
                //没有要显示的语音 道具全部获得了
                Log.Info("道具全获得了 不显示浮想框了");
                return;
            }

            _popClick = AddWidget<HlNormalClickBaseWidget>(BaseView.FindObject("奖励浮想框", _normalEntranceObj.transform).transform);
            // Popup taps stay disabled until AddInteractive enables them.
            _popClick.SetIsCanClick(false);

            _popClick.SetClickCallback(() =>
            {
                // The lambda reads the field when the popup is tapped, so it plays whatever array
                // _voiceKeys holds at that moment.
                _homelandProxy.PlayCombineVoice(_voiceKeys);
            });

            // During the boss进攻 attack type the popup is built but not activated;
            // ShowBuildingEffect can activate it later.
            if (AppCore.Facade.GetProxy<HlMainLandProxy>("HlMainLandProxy").bossAttackType == BossAttackType.boss进攻)
            {
                return;
            }
            _popClick.gameObject.SetActive(true);
        }

        //根据入口状态显示建造效果
        private void CheckIsPlayBuildingEffect()
        {
            if (_buildingObj == null)
            {
                return;
            }


            // The effect is shown when the guide check passes or the attack type is not 主动防御, and
            // in both cases only when the attack type is not boss进攻; otherwise nothing changes.
            if (AppCore.Facade.GetProxy<GameProxy>("GameProxy").HLHasBossDefenceGuide() || AppCore.Facade.GetProxy<HlMainLandProxy>("HlMainLandProxy").bossAttackType != BossAttackType.主动防御)
            {
                if (AppCore.Facade.GetProxy<HlMainLandProxy>("HlMainLandProxy").bossAttackType != BossAttackType.boss进攻)
                {
                    ShowBuildingEffect();
                }
            }
        }

        protected virtual void SetVoiceKey(bool isLastDay)
        {
        }

        protected virtual string GetToolTypeVoice(int finishCount)
        {
            return null;
        }

        /// <summary>
        /// Follows the same choice as InitEntrance, so it returns the position of the object that
        /// takes taps.
        /// </summary>
        public Vector3 GetCurrentObjPos()
        {
            if (_typeIndex == 0)
            {
                return _normalEntranceObj.transform.position;
            }

            return _buildingObj.transform.position;
        }


        /// <summary>
        /// Reveals an entrance set up with isNeedPlay. The normal kind swaps the building out for
        /// the normal entrance, and any other kind just turns the building on.
        /// </summary>
        public void ShowObj()
        {
            Audio.Sound.Play("homelandmainland.seg/audio/sound/sfxcgjld03027.ogg");
            BaseView.FindObject("EffectPlayer", transform).GetComponent<App.Main.Effects.EffectPlayer>().Play("入口解锁特效");
            //入口解锁特效点位
            Transform effectPos = BaseView.FindObject("特效点位", transform).transform;
            if (_typeIndex == 0)
            {
                _buildingObj.SetActive(false);
                _normalEntranceObj.SetActive(true);
                return;
            }
            _buildingObj.SetActive(true);
        }

        //把节日入口的交互件绑上
        public void AddInteractive()
        {
            // This guard stops a second call from binding the handlers twice.
            if (_hasInteractive)
            {
                return;
            }

            _hasInteractive = true;
            _clickBoxCollider = _currentInteractiveObj.GetComponent<BoxCollider>();
            _clickBoxCollider.enabled = true;
            // A tap is detected from pointer down and up events, so a pointer-up distance check tells
            // taps apart from swipes.
            _clickDownData = new UGUIEventHandleData(UGUIEventName.PointerDown, ClickDown);
            _clickUpData = new UGUIEventHandleData(UGUIEventName.PointerUp, ClickUp);
            _clickBoxCollider.gameObject.HandleUGUIEvent(_clickDownData);
            _clickBoxCollider.gameObject.HandleUGUIEvent(_clickUpData);
            if (_popClick != null)
            {
                _popClick.SetIsCanClick(true);
            }
        }

        private void RemoveInteractive()
        {
            // Does nothing when the handlers were never bound, so OnDispose and a scene switch can
            // call it whether or not AddInteractive ran.
            if (!_hasInteractive || _clickBoxCollider == null)
            {
                return;
            }

            // _hasInteractive is reset here, so AddInteractive can rebind after this.
            _hasInteractive = false;
            _clickBoxCollider.gameObject.UnHandleUGUIEvent(_clickDownData);
            _clickBoxCollider.gameObject.UnHandleUGUIEvent(_clickUpData);
            if (_popClick != null)
            {
                _popClick.SetIsCanClick(false);
            }
        }

        protected virtual void ClickDown(PointerEventData data)
        {
            // The press position is kept for the distance test in CheckIsIgnoreClick.
            _downPos = data.position;
            _isClicking = true;
            _scaleBuilding.DOScale(1.05f, 0.125f).SetLink(_scaleBuilding.gameObject);
        }

        protected virtual void ClickUp(PointerEventData data)
        {
            // The scale is restored before any early return, so a rejected release still undoes
            // the press scale.
            _scaleBuilding.DOScale(1, 0.125f).SetLink(_scaleBuilding.gameObject);

            // _isClicking is set by ClickDown and never cleared, so this only rejects a release
            // that came before any press on this entrance.
            if (!_isClicking || CheckIsIgnoreClick(data.position))
            {
                return;
            }

            if (_typeIndex == 0)
            {
                //判断下载状态
                Log.Info("入口 判断 是否下载", Color.yellow);
                CheckHolidayIsNeedDownload();
            }
            else
            {
                // The building entrance shakes its text popup and plays a subclass clip; the
                // returned clip length is not used here.
                PlayShakePop();
                PlayVoiceSound();
            }
        }

        public void SetSpritePos(Transform sprite)
        {
            Transform pos = BaseView.FindObject("精灵点位", transform).transform;
            sprite.position = pos.position;
        }

        /// <summary>
        /// If any holiday entrance segment needs updating, it clears the temporary sprite id and
        /// requests the building download, leaving taps bound. Otherwise it unbinds taps before
        /// switching, so a second tap cannot start another switch.
        /// </summary>
        public void CheckHolidayIsNeedDownload()
        {
            var segs = AppCore.Facade.GetProxy<SegmentProxy>("SegmentProxy").GetTargetBuildingSegments(HlBuildingType.节日入口);
            bool isNeed = AppCore.Facade.GetProxy<Download.SegmentDownloadProxy>("SegmentDownloadProxy").CheckNeedUpdateSegmentAll(segs, false);
            if (isNeed)
            {
                AppCore.Facade.GetProxy<HomelandProxy>("HomelandProxy").RemoveTempSpriteId();
                AppCore.Facade.SendNotification("homelandmainlandcmds_start_download_building", HlBuildingType.节日入口);
                return;
            }
            RemoveInteractive();
            ChangeSceneToHolidayScene();
        }

        private void ChangeSceneToHolidayScene()
        {
            // Shows a click mask, disables the day night button, hides FrmBack and stops all
            // voices, so the entry voice plays alone before the timed scene load.
            AppCore.Facade.SendNotification("homelandmainlandcmds_show_mask_click");
            AppCore.Facade.SendNotification("homelandcmds_day_night_duration_set_btn_is_can_click", false);
            AppCore.UI.Hide(Main.UIs.FrmBack);
            _homelandProxy.StopCombineVoice();
            Audio.Voice.StopAll(false, true);
            // This value is passed to AddTimeout as the delay before EnterHolidayScene runs; the
            // entry voice plays during it.
            var closeTime = 2;
            PlayEnterHolidaySceneVoice();
            SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, () =>
            {
                AppCore.Facade.GetProxy<HomelandCommonProxy>("HomelandCommonProxy").SetTempIsFormMapToHomeland(0);
                EnterHolidayScene();
            }, closeTime, true);
        }

        protected virtual void PlayEnterHolidaySceneVoice()
        {

        }

        protected virtual async void LoadToolImage(int finishCount)
        {

        }

        protected virtual void EnterHolidayScene()
        {
        }

        protected void LoadSuccess()
        {
            Log.Info("切换场景成功", Color.green);
        }

        /// <summary>
        /// Undoes the lock from ChangeSceneToHolidayScene by hiding the mask and showing FrmBack,
        /// then rebinds the taps that CheckHolidayIsNeedDownload removed.
        /// </summary>
        protected void LoadFail()
        {
            Log.Info("切换场景失败了", Color.green);
            AppCore.Facade.SendNotification("homelandmainlandcmds_hide_mask_click");
            AppCore.UI.Show(Main.UIs.FrmBack);
            AddInteractive();
        }

        private bool CheckIsIgnoreClick(Vector3 currentPos)
        {
            // Distance is measured in PointerEventData.position units. For example, a press at
            // (100, 100) and a release at (120, 125) are about 32 apart, which is over 30, so the
            // release is ignored. A release at (110, 110) is about 14 away and counts as a tap.
            if (Vector3.Distance(currentPos, _downPos) > 30)
            {
                //距离附超出 不算点击
                return true;
            }

            return false;
        }

        /// <summary>
        /// 更新节日入口的模型效果显示建造效果
        /// </summary>
        public void ShowBuildingEffect()
        {
            if (_buildingObj != null)
            {
                //兼容 在打开入口后 才更新的情况
                if (_buildingEffect == null)
                {
                    // The lookup is lazy and repeated in HideBuildingEffect, so either method may
                    // be called first.
                    _buildingEffect = BaseView.FindObject("建筑/汉字@活动入口_主场景_建造_NOani_0/建筑建造效果Holder", _buildingObj.transform);
                    _buildingAnimator = BaseView.FindObject("建筑/汉字@活动入口_主场景_建造_NOani_0", _buildingObj.transform).GetComponent<Animator>();
                    App.Main.EffectManager.ShowHolders(_buildingEffect.name, _buildingEffect);
                }
                _buildingEffect.SetActive(true);
                _buildingAnimator.enabled = true;
            }

            // This also activates a popup that InitNormalEntrance left inactive during the boss进攻
            // attack type.
            if (_popClick != null)
            {
                _popClick.gameObject.SetActive(true);
            }
        }

        public void HideBuildingEffect()
        {
            if (_buildingObj != null)
            {
                //兼容 在打开入口后 才更新的情况
                if (_buildingEffect == null)
                {
                    _buildingEffect = BaseView.FindObject("建筑/汉字@活动入口_主场景_建造_NOani_0/建筑建造效果Holder", _buildingObj.transform);
                    _buildingAnimator = BaseView.FindObject("建筑/汉字@活动入口_主场景_建造_NOani_0", _buildingObj.transform).GetComponent<Animator>();
                    App.Main.EffectManager.ShowHolders(_buildingEffect.name, _buildingEffect);
                }
                _buildingEffect.SetActive(false);
                _buildingAnimator.enabled = false;
            }
            if (_popClick != null)
            {
                _popClick.gameObject.SetActive(false);
            }

            // Also stops any popup voice that is still playing.
            _homelandProxy.StopCombineVoice();

        }

        protected override void OnDispose()
        {
            base.OnDispose();
            // Unbinds the pointer handlers when the widget is disposed.
            RemoveInteractive();
        }

        private void PlayShakePop()
        {
            // The flag stops repeated taps from stacking shakes; it clears when the shake
            // completes, and SetLink ties the tween to this widget's gameObject.
            if (_isShaking)
            {
                return;
            }
            _isShaking = true;

            BaseView.FindObject("天数浮想窗", _buildingObj.transform).transform.DOShakeRotation(0.8f, 20f, 10, 90f).SetEase(Ease.InQuad).SetLink(gameObject).OnComplete(() =>
            {
                _isShaking = false;
            });
        }

        /// <summary>
        /// Default clip length for subclasses that play nothing.
        /// </summary>
        protected virtual float PlayVoiceSound()
        {
            return 2;
        }
    }
}
