/*
 * Controls the holiday bath furniture into which a sprite can be placed. InitFurniture marks it as
 * a holiday tool and, when unlocked, uses the sit detection area as its check collider.
 * SetNormalState looks up the tag, the sprite anchor, the sit trigger and the landing point
 * whenever IsNeedInitNormal asks for it. PutSprite plays a voice line chosen by whether the bath
 * was already used today, sends any sprite already at the anchor to the landing point, and parents
 * the new one there. RevertSpriteByDrag sets the tracked sprite idle and forgets it.
 */
using UnityEngine;
using Cysharp.Threading.Tasks;
using ILRuntime.Redstone;
using App.Main;


namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlHouseMulanWidget : HlHouseFurnitureBaseWidget
    {
        Transform _spritePoint;
        /// <summary>
        /// 精灵掉下的点位
        /// </summary>
        Transform _spriteFallPoint;
        GameObject _sitTriggerObj;
        HlHouseSpriteWidget _currentSprite;

        public override async UniTask InitFurniture(System.Collections.Generic.List<string> newShowUnlockTool, System.Collections.Generic.List<string> unlockTool)
        {
            // The flag is set before the base init is awaited, so it already holds during that
            // call.
            _isHolidayTool = true;
            // SuppressCancellationThrow turns a cancelled base init into a normal completion, so
            // the lock check below still runs.
            await base.InitFurniture(newShowUnlockTool, unlockTool).SuppressCancellationThrow();
            if (!_isLock)
            {
                _checkBoxCollider = BaseView.FindObject("正常/检测区/坐检测区_卫生间_洗澡道具_端午限定_沐兰汤_无进度条", transform).GetComponent<BoxCollider>();
            }
        }

        public override void SetIsCanInteractive(bool isCanInteractive)
        {
            base.SetIsCanInteractive(isCanInteractive);
            // The trigger is found only in SetNormalState, so before that only the base flag
            // changes.
            if (_sitTriggerObj != null)
            {
                _sitTriggerObj.SetActive(isCanInteractive);
            }
        }

        public override async UniTask SetNormalState()
        {
            if (IsNeedInitNormal())
            {
                _tag = BaseView.FindObject("标签", transform);
                AddTagInteractive();
                _spritePoint = BaseView.FindObject("正常/卫生间_洗澡道具_端午限定_沐兰汤|精灵点位", transform).transform;
                _sitTriggerObj = BaseView.FindObject("正常/检测区/坐检测区_卫生间_洗澡道具_端午限定_沐兰汤_无进度条", transform);
                _spriteFallPoint = BaseView.FindObject("正常/卫生间_洗澡道具_端午限定_沐兰汤_落地点位", transform).transform;
            }
            await base.SetNormalState().SuppressCancellationThrow();
        }

        public override void PutSprite(HlHouseSpriteWidget sprite, int posState)
        {
            base.PutSprite(sprite, posState);
            ReadName();
            // Registers the landing point with the house proxy under the anchor's name.
            HouseProxy.SetToolTipPosByName(_spritePoint.name, _spriteFallPoint.position);
            // The check runs before the new sprite is parented, so child 0 is the earlier
            // occupant. The notification carries its name, the landing point and false.
            if (_spritePoint.childCount > 0)
            {
                AppCore.Facade.SendNotification("hlhousespritecmds_revert_sprite_by_force", new object[]{_spritePoint.GetChild(0).name, _spriteFallPoint.position,false});
            }
            _currentSprite = sprite;
            _currentSprite.transform.SetParent(_spritePoint);
            _currentSprite.transform.LocalIdentity();
        }

        long _useMulanTime = -1;
        private void ReadName()
        {
            // The value -1 marks the time as unread, so the proxy is asked once per widget and
            // later calls reuse the cached value.
            if (_useMulanTime == -1)
            {
                _useMulanTime = AppCore.Facade.GetProxy<HomelandProxy>("HomelandProxy").GetUseMulanTime();
            }
            
            // If the cached use time is today, one voice line plays. Otherwise the current time is
            // cached, saved through the proxy and the other line plays, so later placements that
            // day take the first branch.
            if (ChineseCharacterUtility.IsToday(_useMulanTime))
            {
                Audio.Voice.Play("homelandaudio.seg/homelandspritehouse/audio/voice/vjld01268.ogg");
            }
            else
            {
                _useMulanTime = ChineseCharacterUtility.GetCurrentDateTimeInt();
                AppCore.Facade.GetProxy<HomelandProxy>("HomelandProxy").UpdateUseMulanTime(_useMulanTime);
                Audio.Voice.Play("homelandaudio.seg/homelandspritehouse/audio/voice/vjld01267.ogg");
            }
        }

        public override void RevertSpriteByDrag(string spriteParentName)
        {
            base.RevertSpriteByDrag(spriteParentName);
            if (_currentSprite != null)
            {
                // Only the sprite tracked by PutSprite returns to idle, after the base revert has
                // run.
                _currentSprite.PlayIdle(0f);
                _currentSprite = null;
            }
        }

        public override float ShowNew()
        {
            base.ShowNew();
            ShowNewEffect(transform.position, 2f);
            SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, SetNewState, 0.1f);  //延迟设置是为了掩盖底图切换
            // Returns a fixed 0.6 and discards the base result.
            return 0.6f;
        }

        protected HlHouseMulanWidget(Transform transform) : base(transform)
        {
        }
    }
}
