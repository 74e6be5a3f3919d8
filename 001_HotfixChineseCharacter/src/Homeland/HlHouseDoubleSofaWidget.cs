using UnityEngine;
using ILRuntime.Redstone;
using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlHouseDoubleSofaWidget : HlHouseFurnitureBaseWidget
    {
        /// <summary>
        /// Seat anchors indexed by posState; a seated sprite becomes child 0 of its anchor. Both
        /// anchors are looked up on the first normal-state initialisation.
        /// </summary>
        private Transform[] _spriteSitParent;
        /// <summary>
        /// Ground points with the same index as the seats; a displaced sprite is sent to its seat's
        /// point, which also sets the tooltip position.
        /// </summary>
        private Transform[] _spriteFallPoint;
        /// <summary>
        /// Number of occupied seats; it rises only when a sprite takes an empty seat and falls when
        /// a seated sprite is dragged off.
        /// </summary>
        private int _currentSitCount;

        protected HlHouseDoubleSofaWidget(Transform transform) : base(transform)
        {
        }

        public override async UniTask InitFurniture(List<string> newShowUnlockTool, List<string> unlockTool)
        {
            // The tag is found before base initialisation so that AddTagInteractive and later
            // ShowTag calls have an object to work on.
            _tag = FindObject("标签", transform);
            AddTagInteractive();

            await base.InitFurniture(newShowUnlockTool, unlockTool).SuppressCancellationThrow();
        }

        public override async UniTask SetNormalState()
        {
            // The first pass finds the seat and ground-point children once; later passes reset the
            // count to zero and show the tag instead.
            if (IsNeedInitNormal())
            {
                _tag.transform.localPosition = new Vector3(0.09f, 0.718f, -0.261f);

                _normalCheckObj = FindObject("正常/检测区", this.transform);
                _spriteSitParent = new Transform[2];
                _spriteSitParent[0] = FindObject("正常/客厅_家具_双人沙发|精灵点位_0", this.transform).transform;
                _spriteSitParent[1] = FindObject("正常/客厅_家具_双人沙发|精灵点位_1", this.transform).transform;
                _spriteFallPoint = new Transform[2];
                _spriteFallPoint[0] = FindObject("正常/客厅_家具_双人沙发_落地点位_0", this.transform).transform;
                _spriteFallPoint[1] = FindObject("正常/客厅_家具_双人沙发_落地点位_1", this.transform).transform;
            }
            else
            {
                _currentSitCount = 0;
                ShowTag();
            }

            await base.SetNormalState().SuppressCancellationThrow();
        }

        public override void PutSprite(HlHouseSpriteWidget sprite, int posState)
        {
            base.PutSprite(sprite, posState);

            ReadToolName();
            // An empty seat raises the count, but a taken seat leaves it unchanged because a
            // notification asks for the current child 0 to be reverted to this seat's ground
            // point. For example, with a count of 1 and seat 0 taken, the old sprite is reverted
            // and the count stays 1.
            if (_spriteSitParent[posState].childCount == 0)
            {
                _currentSitCount++;
            }
            else
            {
                AppCore.Facade.SendNotification("hlhousespritecmds_revert_sprite_by_force", _spriteSitParent[posState].GetChild(0).name, _spriteFallPoint[posState].position,
                    false);
            }

            HouseProxy.SetToolTipPosByName(_spriteSitParent[posState].name, _spriteFallPoint[posState].position);
            // Reparenting with a zero local position and rotation and a unit scale places the
            // sprite exactly on the anchor.
            sprite.transform.SetParent(_spriteSitParent[posState]);
            sprite.transform.localPosition = Vector3.zero;
            sprite.transform.localEulerAngles = Vector3.zero;
            sprite.transform.localScale = Vector3.one;
        }

        public override void RevertSpriteByDrag(string spriteParentName)
        {
            base.RevertSpriteByDrag(spriteParentName);
            for (int i = 0; i < _spriteSitParent.Length; i++)
            {
                // The childCount check stops a drag from an empty seat from lowering the count,
                // and the method returns after the first matching seat.
                if (_spriteSitParent[i].childCount != 0 && _spriteSitParent[i].name == spriteParentName)
                {
                    _currentSitCount--;
                    return;
                }
            }
        }

        public override float ShowNew()
        {
            base.ShowNew();

            if (gameObject.GetComponent<BoxCollider>() != null)
            {
                UnityEngine.Object.Destroy(gameObject.GetComponent<BoxCollider>());
            }

            ShowNewEffect(transform.position, 2);

            // SetNewState runs after a 0.1 second timeout on the current scene's timer. Callers
            // receive 0.6 rather than the base result.
            SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, () =>
            {
                SetNewState();
            }, 0.1f, true);

            return 0.6f;
        }
    }
}
