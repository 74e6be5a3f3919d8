/*
 * Runs the feeding step, in which grill items are dragged into a character's mouth. FindOutside
 * locates the scene objects, Init takes the grill controller and a finish callback, and StartEat
 * runs GetReady, which moves the camera, clears the skewers away and makes each item draggable
 * with OnDownItem and OnUpItem as callbacks. Dropping an item over an object whose name contains
 * Eat starts PlayEat, which plays the eating reaction, grows the character and, for one kind of
 * item, plays a fire reaction that blocks feeding. When every item is eaten, Finish plays the
 * ending and calls the finish callback.
 */
using Babybus.Evo.ScreenAdapter;
using Babybus.Evo.RemoteControl;
using DG.Tweening;
using ILRuntime.Redstone;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4e00
{
    public class EatBBQControl : BaseWidgetWithSObject
    {
        public Transform Tray { get; private set; }
        public Transform CameraPoint { get; private set; }
        public Transform EatMan { get; private set; }
        public Animator EatManAnim { get; private set; }
        public Transform EatPoint { get; private set; }
        public GameObject EatEffect { get; private set; }
        public GameObject CharacterEffect { get; private set; } 
        public Transform CharacterEffectPoint { get; private set; }
        public GameObject fireEffect;
        public BBQControl bBQ;

        /// <summary>
        /// These are target scales for the character, indexed by the eaten count after it has been
        /// incremented: the first eaten item grows the character to 2.1, the second to 2.6 and the
        /// third to 3.1.
        /// </summary>
        private float[] _eatManScales;
        private Camera _cam;
        private Action _finish;
        /// <summary>
        /// This is non-null while a PlayEat coroutine is running; OnDownItem and OnUpItem use it to
        /// tell whether an eat is in progress.
        /// </summary>
        private ILRSCoroutine.CoroutineID _eatCore;
        private bool _isShowGuide = false;
        private bool _isHasDown = false;
        private int _eatCount = 0;
        /// <summary>
        /// This is true while an item is held, and PlayEat skips disabling drags and rebinding the
        /// TV button while it is set.
        /// </summary>
        private bool _isSelectItem = false;
        private AudioHintManagerWidget _audioHintManager;
        /// <summary>
        /// This is set for the length of the fire reaction; releases during that time send the item
        /// home instead of feeding it.
        /// </summary>
        private bool _isPlayingFire = false;
        /// <summary>
        /// This is set in PlayEat by an item whose name contains the second name check, and it is
        /// cleared when the fire reaction ends.
        /// </summary>
        private bool _isNeedFeedback = false;

        private List<BbqItem> _eatItemObjList = null;

        protected EatBBQControl(Transform transform) : base(transform) { }

        protected override void InitFinder()
        {
            base.InitFinder();
            CameraPoint = FindObject("吃镜头", transform).transform;
            CharacterEffectPoint = FindObject("字特效点", transform).transform;
        }

        public void FindOutside(Transform outParent)
        {
            Tray = FindObject("PageItems/新字教学-第35课场景-汉字串-烤架", outParent).transform;
            EatMan = FindObject("PageItems/太一_NOani_0", outParent).transform;
            EatManAnim = FindObject("PageItems/太一_NOani_0", outParent).GetComponent<Animator>();
            EatPoint = FindObject("PageItems/太一_NOani_0/Rectangle001/Rectangle002/XiaoDiDa_pt/ribcage/Head/Head_Down/Jaw_01", outParent).transform;
            EatEffect = FindObject("PageItems/太一_NOani_0/Rectangle001/Rectangle002/XiaoDiDa_pt/ribcage/Head/Head_Down/Jaw_01/Jaw_02/Zui_Down/吃东西特效", outParent);
            fireEffect = FindObject("PageItems/太一_NOani_0/Rectangle001/Rectangle002/XiaoDiDa_pt/ribcage/Head/Head_Down/Jaw_01/Jaw_02/Zui_Down/喷火特效", outParent);
        }

        public void Init(BBQControl bbq, Action finish)
        {
            bBQ = bbq;

                _eatManScales = new float[] { 1.6f, 2.1f, 2.6f, 3.1f };
            _eatCount = 0;

            // The character effect is borrowed from the grill controller and moved to this step's
            // effect point at 1.5 times its scale.
            CharacterEffect = bbq.CharacterEffect2;
            CharacterEffect.SetActive(false);
            bbq.ResetCharacterEffect();
            CharacterEffect.transform.localScale = Vector3.one * 1.5f;
            CharacterEffect.transform.position = CharacterEffectPoint.position;
            _finish = finish;
        }

        public void StartEat()
        {
            _eatItemObjList = new List<BbqItem>();
            // The eaten-item record is recreated here, so StartEat resets it. The prop camera is
            // enabled here and disabled again in Finish and OnDispose.
            _cam = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy").SceneCamera;
            ChineseCharacterUtility.StartCor(RefSObject, GetReady());
            AppCore.Facade.SendNotification("scenecameracmds_enable_prop_camera");
        }

        IEnumerator GetReady()
        {
            float audioLen = Audio.Voice.Play("z_0x4e00.seg/audio/voice/vxzyi002.ogg").Length;

            // Items go under the tray before the skewers are moved 8 units along x and hidden;
            // SetParent keeps their world positions.
            for(int i = 0; i < bBQ.itemList.Count; i++)
            {
                bBQ.itemList[i].Item.SetParent(Tray);
            }
            AppCore.Facade.SendNotification("scenecameracmds_move_to_point", CameraPoint);
            yield return Coro.Wait(0.5f);

            for (int i = 0; i < bBQ.stickList.Count; i++)
            {
                bBQ.stickList[i].DOBlendableMoveBy(new Vector3(8, 0, 0), 0.3f).SetLink(bBQ.stickList[i].gameObject);
            }
            yield return Coro.Wait(0.3f);
            for (int i = 0; i < bBQ.stickList.Count; i++)
            {
                bBQ.stickList[i].gameObject.SetActive(false);
            }
            for (int i = 0; i < bBQ.itemList.Count; i++)
            {
                // Each item's home position for MoveBack is recorded here, at its place on the
                // tray.
                bBQ.itemList[i].InitDrag(_cam, OnDownItem, OnUpItem);
            }

            if (!bBQ.isTV)
            {
                _audioHintManager = this.AddWidget<AudioHintManagerWidget>(transform);
                _audioHintManager.SetHintCallback(ShowGuide, false);
            }

            // Together with the 0.8 s already waited, this ends about 0.3 s after the intro voice;
            // for example, a 4 s clip waits 3.5 s here.
            yield return Coro.Wait(audioLen - 0.8f + 0.3f);
            if (!_isHasDown)
            {
                if (!bBQ.isTV)
                {
                    ShowGuide();
                    _audioHintManager.StartHint("z_0x4e00.seg/audio/voice/vxzyi009.ogg", Audio.Voice.Play("z_0x4e00.seg/audio/voice/vxzyi004.ogg").Length);
                }
                // With nothing eaten yet, Count - _eatCount - 1 is the last item, for example
                // index 3 of 4. This binding happens in both TV and touch mode.
                bBQ.BindTVButton(bBQ.itemList[(bBQ.itemList.Count - _eatCount - 1)].gameObject);
                bBQ.SetDefaultButton(bBQ.itemList[(bBQ.itemList.Count - _eatCount - 1)].gameObject);
            }
        }

        void ShowGuide()
        {
            if(!_isShowGuide)
            {
                // The loop keeps overwriting temp, so the guide points from the last uneaten item.
                // If all items are eaten, no guide is shown and the flag stays false.
                BbqItem temp = null;
                for(int i = 0; i < bBQ.itemList.Count; i++)
                {
                    if(!bBQ.itemList[i].isGetEaten)
                    {
                        temp = bBQ.itemList[i];
                    }
                }
                if(null != temp)
                {
                    AppCore.Facade.SendNotification("guidecmds_show_drag_guide", temp.ScalePoint.position + Vector3.right * 0.8f, EatMan.transform.position + Vector3.up * 0.8f);
                    _isShowGuide = true;
                }
            }
        }

        void HideGuide()
        {
            AppCore.Facade.SendNotification("guidecmds_hide_guide");
            _isShowGuide = false;
        }

        void OnDownItem(BbqItem item)
        {
            // The first press records that an item has been picked up, which stops GetReady from
            // showing its delayed guide.
            if (!_isHasDown)
            {
                _isHasDown = true;
                if (!bBQ.isTV)
                {
                    _audioHintManager.StartHint(null, 0);
                }
            }

            // The character's animation is reset only when no eat is playing, so an eating
            // animation is not cut off by picking up the next item.
            if (null == _eatCore)
            {
                EatManAnim.SetTrigger("OpenIdle");
                EatEffect.SetActive(false);
            }

            if(!bBQ.isTV)
            {
                _audioHintManager.StopHint();
            }
            HideGuide();
            _isSelectItem = true;
        }

        void OnUpItem(BbqItem item)
        {
            _isSelectItem = false;
            // During the fire reaction, drops are refused and the item returns home.
            if (_isPlayingFire)
            {
                item.MoveBack();
                if(!bBQ.isTV)
                {
                    _audioHintManager.StartHint(null, 0);
                }
                return;
            }

            // The ray looks from the released item's position along the camera's forward axis, up
            // to 50 units, for a collider whose name contains Eat.
            RaycastHit[] hits = Physics.RaycastAll(new Ray(item.Item.position, _cam.transform.forward), 50);
            for (int i = 0; i < hits.Length; i++)
            {
                if (hits[i].transform.name.Contains("Eat"))
                {
                    // A new drop cancels the running eat. Because the cancelled coroutine never
                    // reaches its own cleanup, items already marked eaten are hidden here.
                    if (null != _eatCore)
                    {
                        ChineseCharacterUtility.RemoveCor(_eatCore);
                        for (int j = 0; j < bBQ.itemList.Count; j++)
                        {
                            if (bBQ.itemList[j].isGetEaten)
                            {
                                bBQ.itemList[j].gameObject.SetActive(false);
                            }
                        }
                    }

                    if(bBQ.isTV)
                    {
                        // In TV mode, the eaten item loses its collider and its remote binding so
                        // it cannot be chosen again.
                        item.Coll.enabled = false;
                        bBQ.UnbindTVButton(item.gameObject);
                    }
                    _eatCore = ChineseCharacterUtility.StartCor(RefSObject, PlayEat(item));
                    return;
                }
            }
            item.MoveBack();
            EatManAnim.SetTrigger("Idle");
            if (!bBQ.isTV)
            {
                _audioHintManager.StartHint(null, 0);
            }
        }

        IEnumerator PlayEat(BbqItem item)
        {
            // _eatCount is incremented before use, so the scale lookup below reads index 1 for the
            // first item. In TV mode, the cursor is hidden once the count reaches the total number
            // of items.
            _eatItemObjList.Add(item);
            _eatCount++;
            if (bBQ.isTV)
            {
                if(_eatCount >= bBQ.itemList.Count)
                {
                    RemoteControlManager.IsShowCursor = false;
                }
            }
            item.isGetEaten = true;
            CharacterEffect.SetActive(false);
            CharacterEffect.SetActive(true);
            // The item shrinks to 0.3 while moving to the mouth point over 0.3 s, and its drag is
            // switched off so it cannot be grabbed mid-flight.
            item.Item.DOScale(Vector3.one * 0.3f, 0.3f);
            item.Item.DOMove(EatPoint.position, 0.3f);
            item.drag.enabled = false;
            EatManAnim.SetTrigger("Eat");

            Audio.Sound.GetInfo("z_0x4e00.seg/audio/sound/sfxcgxzyi00403.ogg")?.Stop(false, true);

            EatEffect.SetActive(false);
            EatEffect.SetActive(true);

            if(item.gameObject.name.Contains("玉米"))
            {
                Audio.Voice.Play("z_0x4e00.seg/audio/voice/vxzyi005.ogg");
            }
            else if(item.gameObject.name.Contains("辣椒"))
            {
                _isNeedFeedback = true;
                Audio.Voice.Play("z_0x4e00.seg/audio/voice/vxzyi006.ogg");
            }
            else
            {
                Audio.Voice.Play("z_0x4e00.seg/audio/voice/vxzyi007.ogg");
            }

            Audio.Sound.Play("z_0x4e00.seg/audio/sound/sfxcgxzyi00403.ogg");
            // Both branches wait 2 s in total, but the fire-reaction item is hidden after 0.3 s
            // instead of in the cleanup loop.
            if(_isNeedFeedback)
            {
                yield return Coro.Wait(0.3f);
                item.gameObject.SetActive(false);
                yield return Coro.Wait(1.7f);
            }
            else
            {
                yield return Coro.Wait(2f);
            }


            // This is evaluated before the scale tween so the finishing sound can play as the last
            // growth starts.
            bool isAllEat = IsAllEat();
            EatMan.DOScale(_eatManScales[_eatCount], 0.3f)
                .SetEase(Ease.OutBack, 4.8f, -1)
                .SetLink(EatMan.gameObject)
                .OnStart(() => {
                    if (isAllEat)
                    {
                        Audio.Sound.Play("z_0x4e00.seg/audio/sound/sfxcgxzyi00410.ogg");
                    }
                });

            // The fire sequence adds 2.9 s of waiting. Drags are disabled only if no item is held,
            // and a held item dropped meanwhile is sent back by OnUpItem. fireEffect stays on
            // until Finish turns it off.
            if (_isNeedFeedback)
            {
                _isPlayingFire = true;
                if(!_isSelectItem)
                {
                    for(int i = 0; i < bBQ.itemList.Count; i++)
                    {
                        bBQ.itemList[i].drag.enabled = false;
                    }
                }
                yield return Coro.Wait(0.2f);
                EatManAnim.SetTrigger("Fire");
                fireEffect.SetActive(true);
                yield return Coro.Wait(0.7f);
                Audio.Sound.Play("z_0x4e00.seg/audio/sound/sfxcgxzyi00405.ogg");
                yield return Coro.Wait(2f);
                _isPlayingFire = false;
                _isNeedFeedback = false;
            }

            // Eaten items are hidden and uneaten ones become draggable again, which undoes the
            // drag lock set during the fire reaction.
            for (int i = 0; i < bBQ.itemList.Count; i++)
            {
                if(bBQ.itemList[i].isGetEaten)
                {
                    bBQ.itemList[i].gameObject.SetActive(false);
                }
                else
                {
                    bBQ.itemList[i].drag.enabled = true;
                }
            }

            if(isAllEat)
            {
                bBQ.UnbindTVButton();
                ChineseCharacterUtility.StartCor(RefSObject, Finish());
            }
            else
            {
                if(!_isSelectItem)
                {
                    if(!bBQ.isTV)
                    {
                        _audioHintManager.StartHint(null, 0);
                    }
                    // The search runs from the end for the first item not yet eaten, matching the
                    // last-item choice in GetReady, and makes that item the TV default.
                    for (int i = bBQ.itemList.Count - 1; i >= 0; i--)
                    {
                        if (!_eatItemObjList.Contains(bBQ.itemList[i]))
                        {
                            GameObject temp = bBQ.itemList[i].gameObject;
                            bBQ.BindTVButton(temp);
                            bBQ.SetDefaultButton(temp);
                            break;
                        }
                    }
                }
            }
            
            // This line is not reached when OnUpItem cancels the coroutine; in that case _eatCore
            // is overwritten by the new coroutine right away.
            _eatCore = null;
        }

        bool IsAllEat()
        {
            for (int i = 0; i < bBQ.itemList.Count; i++)
            {
                if (!bBQ.itemList[i].isGetEaten)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// The ending waits 3.6 s in total before the finish callback runs.
        /// </summary>
        IEnumerator Finish()
        {
            EatManAnim.SetTrigger("Hiccup");
            yield return Coro.Wait(1);
            Audio.Voice.Play("z_0x4e00.seg/audio/voice/vxzyi008.ogg");
            yield return Coro.Wait(0.5f);
            Audio.Sound.Play("z_0x4e00.seg/audio/sound/sfxcgxzyi00404.ogg");
            yield return Coro.Wait(2.1f);
            fireEffect.SetActive(false);
            _finish?.Invoke();
            AppCore.Facade.SendNotification("scenecameracmds_disable_prop_camera");
        }

        /// <summary>
        /// Hide shrinks the character away over 0.3 s as well as hiding the tray, while ForceHide
        /// only hides the tray.
        /// </summary>
        public void Hide()
        {
            EatMan.DOScale(0, 0.3f).SetLink(EatMan.gameObject);
            Tray.gameObject.SetActive(false);
        }

        public void ForceHide()
        {
            Tray.gameObject.SetActive(false);
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            // The notification is sent again here so the prop camera is turned off even if the
            // step is disposed before Finish.
            AppCore.Facade.SendNotification("scenecameracmds_disable_prop_camera");
        }
    }
}
