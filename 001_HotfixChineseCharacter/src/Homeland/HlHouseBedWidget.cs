/*
 * Drives a bed furniture piece in the homeland house, which starts as a locked variant bought with
 * flowers and, once unlocked, lets up to two sprites sleep on it. Unlocking runs from ClickUp
 * through PlayFlowerEnough and ReduceFlowerCallBack, which switches to the normal state.
 * SetNormalState builds the sit points, progress bars and bell. PutSprite then seats a sprite and
 * starts a progress bar whose completion calls SitEnd to drop the sprite back out. The seat count,
 * the per-slot sprite array and the sit collider are shared state that these methods keep in step.
 */
using App.Main;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using XPI;
using ILRuntime.Redstone;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlHouseBedWidget : HlHouseFurnitureBaseWidget
    {
        #region private

        /// <summary>
        /// Created on every SetNormalState call; the bell calls UpdateProgress as its tool callback
        /// and is told whether any sprite is seated.
        /// </summary>
        private HlHouseNormalBellWidget _bellWidget;

        private GameObject _sitBoxCollider;

        private GameObject _sleepEffect;

        /// <summary>
        /// Indexed like _spriteSitParent; a slot is cleared in SitEnd as soon as its progress
        /// finishes.
        /// </summary>
        private HlHouseSpriteWidget[] _currentSleepSpriteArr;
        private Transform[] _spriteSitParent;
        private Transform _spriteFallPoint;
        private HlHouseProgressWidget[] _progressWidget;

        /// <summary>
        /// Counts seated sprites, including one still parented during SitEnd's half-second delay;
        /// when it equals the number of sit points, the sit collider is hidden so nothing more can
        /// be dropped.
        /// </summary>
        private int _currentSitCount;

        #endregion

        #region protected

        protected HlHouseBedWidget(Transform transform) : base(transform)
        {
        }

        #endregion

        #region public

        public override async UniTask InitFurniture(List<string> newShowUnlockTool, List<string> unlockTool)
        {
            // The tag is located and made interactive before base initialisation.
            _tag = BaseView.FindObject("标签", transform);
            AddTagInteractive();
            //基础初始化
            await base.InitFurniture(newShowUnlockTool, unlockTool).SuppressCancellationThrow();
            // The widget can be disposed while the base initialisation is awaited, so nothing
            // below may touch scene objects in that case.
            if (IsDisposed)
            {
                return;
            }

            HouseProxy.AddToolMissionFurniture(this);
            _checkBoxCollider = BaseView.FindObject("正常/检测区/视界检查区", transform).GetComponent<BoxCollider>();

            HouseProxy.SetSpriteSleepEffectStr(BaseView.FindObject("正常/SpriteSleepEffect", transform)
                .GetComponent<EffectHolder>().Address);
            HouseProxy.LoadSleepEffect();
        }

        protected override async UniTask SetFlowerState(int price)
        {
            await base.SetFlowerState(price).SuppressCancellationThrow();
            if (IsDisposed)
            {
                return;
            }
                
            // The locked variant gets a runtime collider with a fixed box in front of the bed so
            // it can be clicked to buy.
            var sleepObj = gameObject.AddComponent<BoxCollider>();
            sleepObj.center = new Vector3(0, 0.5f, -1.2f);
            sleepObj.size = new Vector3(2.67f, 3f, 0.5f);
            SetInteractiveState(gameObject);
            SetIsCanClick(true);
            
            BaseView.FindObject("正常", transform).SetActive(false);
            BaseView.FindObject("破损", transform).SetActive(true);
        }

        protected override void ChangeColor(Color color)
        {
            base.ChangeColor(color);
            // A property block sets _Color on this one renderer without creating a per-renderer
            // material copy.
            var materialProperty = new MaterialPropertyBlock();
            materialProperty.SetColor("_Color", color);
            var renderer = BaseView.FindObject("破损/汉字主版本-精灵之家-卧室-睡觉区域-床破损", transform)
                .GetComponent<MeshRenderer>();
            renderer.SetPropertyBlock(materialProperty);
        }

        public override async UniTask SetNormalState()
        {
            // Lookups and arrays are built only the first time; the bell below is recreated on
            // each call.
            if (IsNeedInitNormal())
            {
                _normalCheckObj = BaseView.FindObject("正常/检测区", transform);
                _sitBoxCollider = BaseView.FindObject("正常/检测区/坐检测区_卧室_家具_床", transform);
                _sitBoxCollider.SetActive(true);
                _currentSleepSpriteArr = new HlHouseSpriteWidget[2];
                var sitPoint = BaseView.FindObject("正常/睡觉区_家具_床|精灵点位", transform).transform;
                var progressTransform = BaseView.FindObject("正常/进度条父物体", transform).transform;
                _spriteSitParent = new Transform[sitPoint.childCount];
                // The loop fills this by sit-point count, so the progress parent must have at
                // least as many children as there are sit points.
                _progressWidget = new HlHouseProgressWidget[progressTransform.childCount];
                for (var i = 0; i < sitPoint.childCount; i++)
                {
                    _spriteSitParent[i] = sitPoint.GetChild(i).transform;
                    _progressWidget[i] = AddWidget<HlHouseProgressWidget>(progressTransform.GetChild(i));
                }

                _spriteFallPoint = BaseView.FindObject("正常/睡觉区_家具_床_落地点位", transform).transform;
            }

            // The bell is assigned before the first await, so a caller that does not await this
            // method can use _bellWidget right away.
            _bellWidget = AddWidget<HlHouseNormalBellWidget>(BaseView.FindObject("正常/摇铃", transform).transform);
            _bellWidget.InitTool(UpdateProgress);
            _bellWidget.SetIsCanDrag(true);

            await base.SetNormalState().SuppressCancellationThrow();
            
            SetNormalColor();
        }

        private void UpdateProgress()
        {
            // Each bell use advances every progress bar, occupied or not.
            for (var i = 0; i < _progressWidget.Length; i++)
            {
                _progressWidget[i].UpdateProgress();
            }
        }

        public override void PutSprite(HlHouseSpriteWidget sprite, int posState)
        {
            base.PutSprite(sprite, posState);
            // 睡觉 第0个 是离摇铃近 小号的  第一个是大号的
            ReadToolName();
            
            // Slot choice assumes exactly two sit points. With the bed empty, the nearer point
            // wins and a tie goes to slot 0. Otherwise slot 1 is used if slot 0 holds a child, and
            // slot 0 if it does not.
            var index = 0;
            if (_currentSitCount == 0)
            {
                var distance = Vector3.Distance(sprite.transform.position, _spriteSitParent[0].position);
                var distance1 = Vector3.Distance(sprite.transform.position, _spriteSitParent[1].position);
                if (distance > distance1)
                {
                    // 离第二个近 放在第二个上
                    index = 1;
                }
            }
            else
            {
                // 他们中一个开始有人了 判断是不是同一侧 同一侧就正常放置 反之就是到达了动画的帧事件 播放被挤下的动画
                if (_spriteSitParent[0].childCount > 0)
                {
                    // 第一个有人
                    if (_spriteSitParent[1].childCount == 0)
                    {
                        // Occupancy is read from the sit point's children, so a sprite still
                        // waiting out SitEnd's delay counts as present.
                        index = 1;
                    }
                    else
                    {
                        // 预防手速过快 都有人
                        XPI.Log.Info("还是判断到了putsprite需要处理", Color.red);
                        return;
                    }
                }
            }

            _bellWidget.SetHasSprite(true);

            _currentSitCount++;
            if (_currentSitCount == _spriteSitParent.Length)
            {
                _sitBoxCollider.SetActive(false);
            }

            // The sprite is reparented and its local transform reset so it sits exactly on the
            // chosen point.
            _currentSleepSpriteArr[index] = sprite;
            sprite.transform.SetParent(_spriteSitParent[index]);
            sprite.transform.localPosition = Vector3.zero;
            sprite.transform.localEulerAngles = Vector3.zero;
            sprite.transform.localScale = Vector3.one;
            // When the progress ends, SitEnd receives the slot index passed here.
            _progressWidget[index].StartProgressWithSlow(SitEnd,
                AppCore.Facade.GetProxy<TableDataProxy>("TableDataProxy").ToolGetProgressTime(toolName), index, 1f, 1.5f);
        }


        private void SitEnd(int index)
        {
            // The sprite reference is released at once, but the sprite object stays under the sit
            // point until the timeout below.
            _currentSleepSpriteArr[index].HideSleepEffect();
            _currentSleepSpriteArr[index] = null;

            // After 0.5 seconds the first child of the sit point is sent back by force to the fall
            // point. The collider is re-enabled, the seat count drops, and the bell is told it has
            // no sprite once the count reaches zero.
            SGlobal.CurrentScene.Time.AddTimeout((SGlobal.CurrentScene), () =>
            {
                AppCore.Facade.SendNotification("hlhousespritecmds_revert_sprite_by_force",
                    _spriteSitParent[index].GetChild(0).name, _spriteFallPoint.position, true);
                _sitBoxCollider.SetActive(true);

                _currentSitCount--;
                if (_currentSitCount == 0)
                {
                    _bellWidget.SetHasSprite(false);
                }
            }, 0.5f, true);
        }


        protected override void ClickDown(PointerEventData data)
        {
            if (!CheckIsCanInteractive())
            {
                return;
            }

            base.ClickDown(data);

            // The press enlarges the bed to 1.1 times its original scale over 0.125 seconds;
            // SetLink kills the tween if the object is destroyed.
            transform.DOScale(_oriScale * 1.1f, 0.125f).SetEase(Ease.Linear).SetLink(gameObject);
        }

        protected override void ClickUp(PointerEventData data)
        {
            // ClickUp checks _isCanClick, while ClickDown checks CheckIsCanInteractive.
            if (!_isCanClick)
            {
                return;
            }

            base.ClickUp(data);

            if (CheckIsIgnoreClick(data.position))
            {
                return;
            }

            CheckFlowerUnlock(true);
        }

        protected override void PlayFlowerEnough()
        {
            base.PlayFlowerEnough();
            AppCore.Facade.SendNotification("homelandcmds_reduce_flower_title_flower_count", _flowerTagBaseWight.price);
            // The flower bar position, nudged slightly left and up, goes from the main camera's
            // screen space into UI camera world space. Z is then flattened to 0 so the cost trail
            // starts on the UI plane.
            var flyStartPosition = _flowerTagBaseWight.MainCamera.WorldToScreenPoint(_flowerTagBaseWight.flowerBar.position + new Vector3(-0.16f, 0.05f, 0));
            flyStartPosition = AppCore.UI.UICamera.ScreenToWorldPoint(flyStartPosition);
            flyStartPosition.z = 0;
            AppCore.Facade.SendNotification("homelandcmds_play_cost_and_trail_effect", _flowerTagBaseWight.price, flyStartPosition, "精灵之家道具", _flowerTagBaseWight);
            SetUnInteractive();
        }

        protected override void ReduceFlowerCallBack()
        {
            base.ReduceFlowerCallBack();

            _flowerTagBaseWight.IsEnableFlowerBar(false);
            // The unlock is recorded both locally and in the game proxy before the visual switch.
            _isLock = false;
            AppCore.Facade.GetProxy<GameProxy>("GameProxy").AddUnlockToolData(toolName, HlToolType.精灵之家道具, true, false, false);

            ShowNewEffect(transform.position + Vector3.down * 0.3f, 2.5f);

            // After 0.1 seconds the bed switches to its normal child root. It then builds its
            // normal state without awaiting it, which is enough for the bell to exist before
            // AutoRotate is called.
            SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, () =>
            {
                BaseView.FindObject("正常", transform).SetActive(true);
                BaseView.FindObject("破损", transform).SetActive(false);
                SetNormalState();
                SetNormalColor();
                ReadTag();
                _bellWidget.AutoRotate();
            }, 0.1f, true);
        }

        public override void SetIsCanInteractive(bool isCanInteractive)
        {
            base.SetIsCanInteractive(isCanInteractive);

            // The sit collider exists only after the normal state is built and matters only when
            // the bed is unlocked; the bell may also not exist yet.
            if (!_isLock && _sitBoxCollider != null)
            {
                _sitBoxCollider.SetActive(isCanInteractive);
            }

            if (_bellWidget != null)
            {
                _bellWidget.SetIsCanInteractive(isCanInteractive);
            }
        }

        public override void ForceRemoveSprite(string spriteParentName)
        {
            base.ForceRemoveSprite(spriteParentName);
            // Only the first occupied slot whose name matches is ended; the sit collider is
            // re-enabled straight away rather than after SitEnd's delay.
            for (int i = 0; i < _spriteSitParent.Length; i++)
            {
                // The slot is matched by the sit point's name, not by the sprite itself.
                // Ending the progress early is expected to go through SitEnd to release the
                // sprite.
                if (_spriteSitParent[i].childCount != 0 && _spriteSitParent[i].name == spriteParentName)
                {
                    _progressWidget[i].ForceEndProgress();
                    _sitBoxCollider.SetActive(true);
                    return;
                }
            }
        }

        #endregion
    }
}
