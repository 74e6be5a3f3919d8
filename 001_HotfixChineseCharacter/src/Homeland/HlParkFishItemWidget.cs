/*
 * Runs one draggable fish in the park fishing scene. When shown, the fish flies onto one of the
 * put-position slots under the fish area, where fish stack upward at a fixed spacing. DestroyFish
 * keeps each stack at three fish or fewer, and UpdateFishPos then lays the stack out again. When
 * the fish is dragged and dropped, a raycast picks where it goes: the reborn area sends it back
 * into the water with a splash, a free sprite receives it through a notification, and a grill
 * hands it to the BBQ widget. Any other drop returns it to its original stack.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.EventSystems;
using App.Main.Effects;


namespace Hotfix.ChineseCharacter.Homeland
{
    /// <summary>
    /// 鱼
    /// </summary>
    public class HlParkFishItemWidget : HlParkFishingItemBaseWidget
    {
        /// <summary>
        /// Vertical gap between stacked fish in the slot's local space: the fish at child index i
        /// sits at y = i * 0.15.
        /// </summary>
        float _fishHight = 0.15f;
        /// <summary>
        /// Holds every hit of the latest drop raycast. The hits are not sorted by distance, so the
        /// first matching name wins.
        /// </summary>
        RaycastHit[] _results;
        Transform _fishsPutPos;
        /// <summary>
        /// Number of put-position slots. FlyToPos uses it as the modulus for its fallback slot.
        /// </summary>
        int _fishPosNum;
        /// <summary>
        /// Set when a drop ray hits a grill collider and never cleared in this class. Once it is
        /// true, SetDragState skips the voice and the restacking.
        /// </summary>
        bool _isBBQ = false;
        Animator _fishAnimator;

        protected HlParkFishItemWidget(Transform transform) : base(transform)
        {
        }

        public override void InitObj(HlParkNormalFishingWidget fishingWidget, NormalFishingGoodsType goodsType, Transform fishArea, int index)
        {
            base.InitObj(fishingWidget, goodsType, fishArea, index);
            // Holds the dragged fish 0.3 units to the left of the pointer.
            _dragOffset = new Vector3(-0.3f, 0, 0);
            _fishsPutPos = _fishArea.Find("FishPutPos");
            _fishPosNum = _fishsPutPos.childCount;
            // The animator is found by its child object's name. PlayAnimationReaction and
            // StopAnimationReaction toggle its struggle flag on it.
            _fishAnimator = BaseView.FindObject("汉字@鱼_NOani_0 (1)", transform).GetComponent<Animator>();
        }

        public override float ShowThisItem()
        {
            // The tool tip appears slightly above and in front of the fish in every case. Only the
            // voice line below depends on the question state.
            ParkProxy.ShowToolPop(HlToolDes.公园_普通钓鱼_鱼.ToString(), transform.position + Vector3.up * 0.2f + Vector3.forward * 0.1f, true, 1.1f);
            if (ParkProxy.isInAnswerQuestion)
            {
                return base.ShowThisItem();
            }
            Audio.Voice.Play("homelandaudio.seg/homelandpark/audio/voice/vjld06002.ogg", false);
            return base.ShowThisItem();
        }

        public override void PlayAnimationReaction()
        {
            base.PlayAnimationReaction();
            _fishAnimator.SetBool("挣扎", true);
        }

        public override void StopAnimationReaction()
        {
            base.StopAnimationReaction();
            _fishAnimator.SetBool("挣扎", false);
        }

        /// <summary>
        /// 移动到位置
        /// </summary>
        public override float FlyToPos()
        {
            // Stops the struggle animation before the fish starts moving.
            StopAnimationReaction();
            //转移到碰撞器上的粒子创建在handle上，隐藏
            App.Main.EffectManager.HideHolders(_showEffect.name, _showEffect);
            int areaIndex = _index % _fishPosNum;
            Transform putParent = null;
            // Picks the first slot holding strictly fewer than three fish, preferring the
            // emptiest. For example, counts [2,1,1] select slot 1, because a later equal count
            // does not replace it.
            int num = 3;
            for (int i = 0; i < _fishsPutPos.childCount; i++)
            {
                if (_fishsPutPos.GetChild(i).childCount < num)
                {
                    num = _fishsPutPos.GetChild(i).childCount;
                    putParent = _fishsPutPos.GetChild(i);
                }
            }
            if (putParent == null)
            {
                // All slots hold three or more fish, so the item's index chooses the slot. For
                // example, index 5 with 3 slots gives slot 2, and DestroyFish trims that stack
                // after arrival.
                putParent = _fishsPutPos.GetChild(areaIndex);
            }
            var paths = new Vector3[3];
            paths[0] = transform.position;
            // Local target on top of the chosen stack: with two fish already there, y = 2 * 0.15 =
            // 0.30.
            paths[2] = new Vector3(0f, putParent.childCount * _fishHight, 0f);
            paths[1] = paths[0] + (paths[2] - paths[0]) + Vector3.up * 1f;
            Quaternion rotate = Quaternion.Euler(new Vector3(-80, 0, 0));
            // Tilts the fish by -80 degrees about X relative to the slot so it lies flat on the
            // stack.
            Quaternion newRotate = putParent.rotation * rotate;
            Vector3 movePos = putParent.TransformPoint(paths[2]);
            // The 0.3 s delay plus 0.2 s rotation ends together with the 0.5 s move, which is also
            // the value returned to the caller.
            transform.DORotateQuaternion(newRotate, 0.2f).SetDelay(0.3f).SetLink(gameObject);
            transform.DOMove(movePos, 0.5f).SetLink(gameObject).OnComplete(() =>
            {
                // Reparenting first makes the stack count include this fish. DestroyFish then
                // drops the oldest fish if the stack now holds four, and UpdateFishPos closes the
                // gap.
                transform.SetParent(putParent);
                ChineseCharacterUtility.ChangeLayer(transform, 0);
                ReinitInGround();
                DestroyFish(putParent);
                UpdateFishPos(putParent);
            });
            return 0.5f;
        }

        /// <summary>
        /// Slides each child to y = index * 0.15 and restores its original scale, killing any
        /// running tweens first. The fishing widget is told about each child after its 0.125 s
        /// move.
        /// </summary>
        void UpdateFishPos(Transform putParent)
        {
            DestroyFish(putParent);
            for (int i = 0; i < putParent.childCount; i++)
            {
                var tf = putParent.GetChild(i);
                if (tf != null)
                {
                    tf.DOKill();
                    tf.DOScale(_oriScale, 0.125f).SetLink(tf.gameObject);
                    tf.DOLocalMove(new Vector3(0, i * _fishHight, 0), 0.125f).SetLink(tf.gameObject).SetEase(Ease.Linear).OnComplete(() =>
                    {
                        _fishingWidget.UpdateFishingItem(tf.transform);
                    });
                }
            }
        }

        void DestroyFish(Transform putParent)
        {
            // Removes at most one fish per call, always child 0, the bottom and oldest fish. It
            // moves that fish out of the slot at once so later counts exclude it, hides it, and
            // destroys it after one second.
            if (putParent.childCount > 3)
            {
                var childTf = putParent.GetChild(0);
                _fishingWidget.RemoveFishingItem(childTf.gameObject);
                childTf.SetParent(_fishingWidget.FishArea);
                childTf.gameObject.SetActive(false);
                GameObject.Destroy(childTf.gameObject, 1);
            }

        }

        protected override void SetDragState()
        {
            _dragTrans.DOKill();
            base.SetDragState();
            if (!_isBBQ)
            {
                Audio.Voice.Play("homelandaudio.seg/homelandpark/audio/voice/vjld06002.ogg", false);
                // Moving the dragged fish into FishArea takes it out of its stack, so the restack
                // below closes the gap it left.
                _dragTrans.SetParent(_fishingWidget.FishArea);
                
                UpdateFishPos(_oriParent);
            }
        }

        protected override void OnClickUp(PointerEventData data)
        {
            var ray = _mainCamera.ScreenPointToRay(data.position);
            _results = Physics.RaycastAll(ray, 500);
            Transform target = null;
            for (int i = 0; i < _results.Length; i++)
            {
                Transform tf = _results[i].collider.transform;
                if (tf.name.Contains("FishRebornArea"))
                {
                    target = tf;
                    RemoveDragToPool();
                    return;
                }
                else if (tf.name.Contains("场景精灵检测"))
                {
                    target = tf;
                    break;
                }
                else if (tf.name.Contains("烧烤架"))
                {
                    _isBBQ = true;
                    break;
                }
            }
            // A sprite receives the fish only if it is neither eating nor in the kite. Otherwise
            // the grill check or the return to the stack follows.
            if (target != null && !ParkProxy.CheckIsSpriteEat(target.name) && !ParkProxy.CheckIsSpriteInKite(target.name))
            {
                AppCore.Facade.SendNotification("hlparkspritecmds_put_fish_to_sprite", new object[] { target.name, transform });
                RemoveDragToSpriteOrBBQ();
            }
            else if (_isBBQ && ParkProxy.buildingBbqWidget != null)
            {
                ParkProxy.buildingBbqWidget.PutFishToCook(transform, BbqType.公园_烧烤区_黄鱼, true, true);
                RemoveDragToSpriteOrBBQ();
            }
            else
            {
                // Puts the fish back into its original slot and lays that stack out again, this
                // fish included.
                transform.SetParent(_oriParent);
                EndInput();
                _dragTrans.DOKill();
                RemoveDragState(false);
                UpdateFishPos(_oriParent);
            }
        }



        /// <summary>
        /// Clears every record of the fish, in the homeland proxy, the fishing widget and the drag
        /// edge callback, and disables dragging. The object itself is left to the sprite or grill
        /// that now owns it.
        /// </summary>
        void RemoveDragToSpriteOrBBQ()
        {
            SetIsCanDrag(false);
            var proxy = AppCore.Facade.GetProxy<HomelandProxy>("HomelandProxy");
            proxy.RemoveFishingGoodsWidgets(GetData());
            _fishingWidget.RemoveFishingItem(gameObject);
            EndInput();
            _dragTrans.DOKill();
            ResetDragLayer();
            ParkProxy.RemoveSceneObjDragEdgeCallback(_inputControl.InputName);
        }

        void RemoveDragToPool()
        {
            SetIsCanDrag(false);
            var proxy = AppCore.Facade.GetProxy<HomelandProxy>("HomelandProxy");
            proxy.RemoveFishingGoodsWidgets(GetData());

            GameObject go = gameObject;
            _fishingWidget.RemoveFishingItem(gameObject);
            EndInput();
            _dragTrans.DOKill();
            ResetDragLayer();
            ParkProxy.RemoveSceneObjDragEdgeCallback(_inputControl.InputName);
            // The object reference is taken before the bookkeeping so the sink animation can run
            // on it afterwards.
            MoveToWater(go.transform);
        }

        /// <summary>
        /// Clamps local X to [0.26, 2.2] and Z to [1, 2.95]; for example, x = 2.5 moves to 2.2. The
        /// fish then rises 0.2, tilts, and after 0.13 s sinks one unit, while the splash fires at
        /// 0.17 s. At the end the fish is hidden and a temporary shadow appears 0.25 to its right.
        /// </summary>
        void MoveToWater(Transform trans)
        {
            if (trans.localPosition.x > 2.2f)
            {
                trans.DOLocalMoveX(2.2f, 0.15f).SetLink(trans.gameObject);
            }
            else if (trans.localPosition.x < 0.26f)
            {
                trans.DOLocalMoveX(0.26f, 0.15f).SetLink(trans.gameObject);
            }
            if (trans.localPosition.z > 2.95f)
            {
                trans.DOLocalMoveZ(2.95f, 0.15f).SetLink(trans.gameObject);
            }
            else if (trans.localPosition.z < 1)
            {
                trans.DOLocalMoveZ(1, 0.15f).SetLink(trans.gameObject);
            }
            trans.DOLocalMoveY(0.2f, 0.15f).SetRelative().SetLink(trans.gameObject);
            _shadow.SetActive(false);

            trans.DOLocalRotate(new Vector3(9.8f, -4.36f, -36.02f), 0.15f).SetLink(gameObject);
            // The final true makes the delay ignore Time.timeScale.
            DOVirtual.DelayedCall(0.17f, PlayEffect, true);
            trans.DOLocalMoveY(-1f, 0.5f).SetRelative().SetDelay(0.13f).SetLink(trans.gameObject).OnComplete(() =>
            {
                trans.gameObject.SetActive(false);
                _fishingWidget.ShowTempFishShadow(trans.position + new Vector3(0.25f, 0, 0));


            });
        }


        void PlayEffect()
        {
            // Guards the delayed call in case the fish object was destroyed before the splash
            // time.
            if (gameObject == null)
            {
                return;
            }
            EffectPlayer effectPlayer = BaseView.FindObject("EffectPlayer", transform).GetComponent<App.Main.Effects.EffectPlayer>();
            // Moves the effect five ancestors up so it stays visible after the fish is hidden. It
            // is then placed at ground height next to the fish and destroyed after three seconds.
            effectPlayer.transform.SetParent(transform.parent.parent.parent.parent.parent);
            effectPlayer.transform.localEulerAngles = Vector3.zero;
            effectPlayer.transform.position = new Vector3(transform.position.x + 0.2f, 0, transform.position.z - 0.3f);
            effectPlayer.Play("通用水花效果01");
            Audio.Sound.Play("homelandaudio.seg/homelandpark/audio/sound/sfxcgjld06034.ogg", false);
            GameObject.Destroy(effectPlayer.gameObject, 3);
        }

    }
}
