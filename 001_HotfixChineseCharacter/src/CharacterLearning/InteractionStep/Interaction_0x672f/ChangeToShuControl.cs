/*
 * Drives a tap-to-throw mini game: a rocker arm swings a pooled dot item, each tap throws it, and
 * a throw that lands in the right area counts toward targetCount, while a miss flings the item
 * away and offers another. InitFinder and FindOutside locate the scene objects, Init fills the
 * type order and path waypoints, and StartInteraction moves the camera and enables touch after 0.5
 * seconds. Taps arrive through OnTouch, which locks input with _isCanTouch until PlayFeedback or
 * the miss timer opens it again. PlayFeedback plays a hat sequence chosen by item type, and after
 * the last counted throw it calls the finish callback given to Init.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using static ILRuntime.Redstone.ILRSCoroutine;
using UnityEngine;
using App.Main;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x672f
{
    public class ChangeToShuControl : BaseWidgetWithSObject
    {
        #region 组件

        /// <summary>
        /// muSprite, rockerArm, hatOutEffects and dotItemPool are public fields set from outside
        /// rather than found in InitFinder, so they must be assigned before Init and
        /// StartInteraction run.
        /// </summary>
        public MuChangeToShuSprite muSprite;

        public RockerArmControl rockerArm;
        /// <summary>
        /// PlayFeedback reads indexes 0 to 3, so at least four entries are needed before a throw
        /// lands.
        /// </summary>
        public EffectHolder[] hatOutEffects;

        public ItemPoolWidget dotItemPool;

        /// <summary>
        /// HatAnim, RabbitPoint, BirdPoint and HatItemPoint are set only by FindOutside, and
        /// PlayFeedback needs them by the first hit.
        /// </summary>
        public Animator HatAnim { get; private set; }

        public Transform Rabbit { get; private set; }
        public Animator RabbitAnim { get; private set; }
        public Transform RabbitPoint { get; private set; }
        public Transform RabbitPathParent { get; private set; }

        public Transform Bird { get; private set; }
        public Animator BirdAnim { get; private set; }
        public Transform BirdPoint { get; private set; }
        public Transform BirdPathParent { get; private set; }

        public Transform HatItemPoint { get; private set; }

        public Transform CameraPoint { get; private set; }

        public GameObject CharacterEffect { get; private set; }

        #endregion

        /// <summary>
        /// Number of hits before the finish callback runs; the last hit skips the hat sequence.
        /// </summary>
        public int targetCount = 5;
        /// <summary>
        /// While true, the first accepted tap also hides the guide, clears the rocker arm's guide
        /// flag, resumes its rotation and stops the guide voice.
        /// </summary>
        public bool isNeedGuide = true;

        /// <summary>
        /// Speed given to a missed item along its direction away from the rotate point.
        /// </summary>
        public float speed = 8f;
        
        /// <summary>
        /// Hits handled so far; PlayFeedback compares it to targetCount.
        /// </summary>
        int _currentCount = 0;

        /// <summary>
        /// Starting at 0, so the first SetDotObjectItem offers the first of the shuffled four.
        /// </summary>
        int _typeIndex = 0;
        /// <summary>
        /// Holds types 0-3 in the order OutOfOrder leaves them, then 4, which is appended after the
        /// call and so always sits last.
        /// </summary>
        List<int> _typeOrderList = new List<int>();

        /// <summary>
        /// Item most recently thrown; PlayFeedback moves it, then recycles it or reparents it.
        /// </summary>
        DotObjextItem _currentItem;
        Action _finish;

        /// <summary>
        /// World positions captured once in Init, so later moves of the path objects do not change
        /// the rabbit's route.
        /// </summary>
        Vector3[] _rabbitWps;
        Vector3[] _birdWps;

        /// <summary>
        /// Consecutive misses and consecutive hits; each resets the other, and reaching 2 toggles
        /// the rocker arm's needSlow.
        /// </summary>
        int _wrongTimes;
        int _rightTime;

        /// <summary>
        /// Handle of the pending 5-second hint, cancelled by StopHint.
        /// </summary>
        ITimeHandler _hintCor;

        /// <summary>
        /// Input gate: cleared on each accepted tap and set again only when a new item is ready or
        /// the guide shows, so taps during feedback are ignored.
        /// </summary>
        bool _isCanTouch;

        protected ChangeToShuControl(Transform transform) : base(transform)
        {
        }

        /// <summary>
        /// Resolves objects under this widget's own transform; Init reads RabbitPathParent and
        /// BirdPathParent, so these lookups must have run first.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
            Rabbit = BaseView.FindObject("兔子", transform).transform;

            RabbitAnim = BaseView.FindObject("兔子/汉字新字教学@兔_NOani_0", transform).GetComponent<Animator>();

            RabbitPathParent = BaseView.FindObject("兔子路径点", transform).transform;
            
            Bird = BaseView.FindObject("燕子", transform).transform;

            BirdAnim = BaseView.FindObject("燕子/燕子_NOani_0", transform).GetComponent<Animator>();

            BirdPathParent = BaseView.FindObject("燕子路径点", transform).transform;

            CameraPoint = BaseView.FindObject("相机点", transform).transform;

            CharacterEffect = BaseView.FindObject("CharacterEffect", transform);
        }

        /// <summary>
        /// The hat objects live under outParent rather than this widget; RabbitPoint and BirdPoint
        /// both resolve to the same spawn object.
        /// </summary>
        public void FindOutside(Transform outParent)
        {
            HatAnim = BaseView.FindObject("PageItems/汉字新字教学@兔子_魔法帽_NOani_0", outParent).GetComponent<Animator>();
            RabbitPoint = BaseView.FindObject("PageItems/汉字新字教学@兔子_魔法帽_NOani_0/生出点", outParent).transform;
            BirdPoint = BaseView.FindObject("PageItems/汉字新字教学@兔子_魔法帽_NOani_0/生出点", outParent).transform;
            HatItemPoint = BaseView.FindObject("PageItems/汉字新字教学@兔子_魔法帽_NOani_0/掉落点", outParent).transform;
        }

        /// <summary>
        /// Passes OnNeedGuide to the arm as its guide callback, builds the type order and copies
        /// the waypoint positions. Each call appends five more entries to _typeOrderList, so it is
        /// meant to run once.
        /// </summary>
        public void Init(Action finish)
        {
            muSprite.InitSprite();
            rockerArm.Init(OnNeedGuide);
            
            for (int i = 0; i < 4; i++)
            {
                _typeOrderList.Add(i);
            }
            
            _typeOrderList.OutOfOrder();
            _typeOrderList.Add(4);
            
            
            _finish = finish;
            
            // Waypoints follow the sibling order of the path parent's children.
            _rabbitWps = new Vector3[RabbitPathParent.childCount];
            for (int i = 0; i < RabbitPathParent.childCount; i++)
            {
                _rabbitWps[i] = RabbitPathParent.GetChild(i).position;
            }
            
            _birdWps = new Vector3[BirdPathParent.childCount];
            for (int i = 0; i < BirdPathParent.childCount; i++)
            {
                _birdWps[i] = BirdPathParent.GetChild(i).position;
            }
        }

        /// <summary>
        /// The delayed block matches the 0.5-second camera move; touch opens only after the first
        /// item is on the arm and the down-screen event is registered.
        /// </summary>
        public void StartInteraction()
        {
            AppCore.UI.Show(UIs.FrmScreenDownCheck);
            AppCore.Facade.SendNotification("scenecameracmds_move_to_point", CameraPoint, 0.5f);
            ChineseCharacterUtility.Invoke(RefSObject, 0.5f, () =>
            {
                SetDotObjectItem();
                rockerArm.StartRotate();
                rockerArm.ShowPointer();
                AppCore.UI.Show(UIs.FrmScreenDownCheck);
                _isCanTouch = true;
               
                AppCore.Facade.SendNotification("screendowncmds_register_down_screen_event");
            });
           
        }

        /// <summary>
        /// Wraps _typeIndex once it passes the end, so with five entries index 5 goes back to 0. A
        /// miss leaves _typeIndex unchanged, so the same type comes back on a fresh pooled item.
        /// </summary>
        private void SetDotObjectItem()
        {
            if (_typeIndex >= _typeOrderList.Count)
            {
                _typeIndex = 0;
            }
            
            var item = dotItemPool.GetItemByType<DotObjextItem>();
            item.SetType((DotObjectType)_typeOrderList[_typeIndex]);
            rockerArm.SetObject(item);
        }

        /// <summary>
        /// Called by the rocker arm: it pauses rotation and points the click guide just right of
        /// and below the dot point, at offset (0.1, -0.16). Touch is enabled so the guided tap is
        /// accepted.
        /// </summary>
        private void OnNeedGuide()
        {
            AppCore.Facade.SendNotification("guidecmds_show_click_guide", muSprite.DotPoint.position + new Vector3(0.1f, -0.16f, 0f));
            rockerArm.PauseRot();
            Audio.Voice.Play("z_0x672f.seg/audio/voice/vxzshu002.ogg");
            AppCore.UI.Show(UIs.FrmScreenDownCheck);
            _isCanTouch = true;
        }

        /// <summary>
        /// Handles both screen taps and the TV OK button. The item is thrown first and
        /// IsInRightArea is checked afterward, which chooses between PlayFeedback and the miss
        /// path.
        /// </summary>
        public void OnTouch()
        {
            if (!_isCanTouch)
            {
                return;
            }
            if (isNeedGuide)
            {
                isNeedGuide = false;
                AppCore.Facade.SendNotification("guidecmds_hide_guide");
                rockerArm.isNeedGuide = false;
                rockerArm.UnpauseRot();
                Audio.Voice.GetInfo("z_0x672f.seg/audio/voice/vxzshu002.ogg")?.Stop(false, true);
            }
            AppCore.UI.Hide(UIs.FrmScreenDownCheck);
            _isCanTouch = false;
            
            // Any pending hint is cancelled before the throw so it cannot appear during feedback.
            StopHint();
            rockerArm.HidePointer();
            _currentItem = rockerArm.ThrowAwayObject(dotItemPool.transform);
            if (rockerArm.IsInRightArea())
            {
                //进正确逻辑
                _typeIndex++;
                // Only a hit advances _typeIndex. Example: miss, miss sets needSlow; then hit
                // gives _rightTime 1 and keeps it slow; a second hit clears it.
                ChineseCharacterUtility.StartCor(RefSObject,PlayFeedback());
                _rightTime++;
                _wrongTimes = 0;
                if (_rightTime >= 2)
                {
                    rockerArm.needSlow = false;
                }
            }
            else
            {
                //进错误逻辑
                var dir = _currentItem.ItemTrans.position - rockerArm.RotatePoint.position;
                // Direction from the arm's pivot to the item, flattened to the XY plane so the
                // item flies outward; with speed 8 the velocity has length 8.
                dir.z = 0;
                _currentItem.SetFree(dir.normalized * speed);
                // After 0.8 seconds the miss is reset: a new item, the pointer, the screen-down
                // UI, touch and a fresh hint.
                WaitToFireAciton(0.8f, () =>
                {
                    SetDotObjectItem();
                    rockerArm.ShowPointer();
                    AppCore.UI.Show(UIs.FrmScreenDownCheck);
                    _isCanTouch = true;
                    StartHint();
                });
                // Capped at 2; since any hit resets it to 0, the cap only stops the counter from
                // growing.
                _wrongTimes++;
                _rightTime = 0;
                if (_wrongTimes >= 2)
                {
                    rockerArm.needSlow = true;
                    _wrongTimes = 2;
                }
            }
            // The throw sound plays for both hits and misses.
            Audio.Sound.Play("z_0x672f.seg/audio/sound/sfxcgxzshu05401.ogg");
        }

        /// <summary>
        /// Also hides any guide that is showing, including the one from OnNeedGuide.
        /// </summary>
        private void StopHint()
        {
            if (_hintCor != null)
            {
                ChineseCharacterUtility.CancelInvoke(_hintCor);
            }

            AppCore.Facade.SendNotification("guidecmds_hide_guide");
        }

        /// <summary>
        /// Restarts the 5-second timer. If no tap comes, the click guide appears at the same offset
        /// as in OnNeedGuide, but rotation keeps going.
        /// </summary>
        private void StartHint()
        {
            StopHint();
            _hintCor = ChineseCharacterUtility.Invoke(RefSObject, 5f, () =>
            {
                AppCore.Facade.SendNotification("guidecmds_show_click_guide", muSprite.DotPoint.position + new Vector3(0.1f, -0.16f, 0f));
            });
        }

        /// <summary>
        /// Timeline of a hit: the item moves to the dot point over 0.2s, the effect and
        /// pronunciation start at 0.6s, and the effect turns off at 1.6s. With targetCount 5,
        /// counts 0 to 3 then get the hat sequence; at count 4 it is skipped, the count becomes 5
        /// and the game finishes.
        /// </summary>
        IEnumerator PlayFeedback()
        {
            _currentItem.MoveToPoint(muSprite.DotPoint.position,0.2f);
            yield return Coro.Wait(0.2f);
            Audio.Sound.Play("z_0x672f.seg/audio/sound/sfxcgxzshu05402.ogg");
            yield return Coro.Wait(0.4f);
            // Deactivating before activating replays the effect even if it is still on.
            CharacterEffect.SetActive(false);
            CharacterEffect.SetActive(true);
            AppCore.Facade.SendNotification("characterlearningcmds_play_character_pronunciation");
            yield return Coro.Wait(1.0f);
            CharacterEffect.SetActive(false);
            if (_currentCount < targetCount - 1)
            {
                muSprite.PlayThrow();
                yield return Coro.Wait(0.15f);
                _currentItem.MoveToPoint(HatItemPoint.position,0.3f);
                yield return Coro.Wait(0.3f);
                HatAnim.SetTrigger("Play");
                // The cases cover the five DotObjectType values cast from the order list; a type
                // with no case is simply recycled.
                switch (_currentItem.type)
                {
                    case DotObjectType.IceCube:
                        //雪花
                        hatOutEffects[0].Play();
                        Audio.Sound.Play("z_0x672f.seg/audio/sound/sfxcgxzshu05404.ogg");
                        yield return Coro.Wait(0.2f);
                        muSprite.PlayGetSnow();
                        yield return Coro.Wait(1.5f);
                        break;
                    case DotObjectType.Candy:
                        //糖果
                        hatOutEffects[1].Play();
                        Audio.Sound.Play("z_0x672f.seg/audio/sound/sfxcgxzshu05405.ogg");
                        muSprite.PlayShock();
                        yield return Coro.Wait(0.5f);
                        muSprite.PlayIdle();
                        break;
                    case DotObjectType.Orange:
                        //橙子
                        hatOutEffects[2].Play();
                        Audio.Sound.Play("z_0x672f.seg/audio/sound/sfxcgxzshu05403.ogg");
                        yield return Coro.Wait(0.2f);
                        muSprite.PlayGetOrange();
                        yield return Coro.Wait(1.5f);
                        break;
                    case DotObjectType.Carrot:
                        //兔子
                        Audio.Sound.Play("z_0x672f.seg/audio/sound/sfxcgxzshu05406.ogg");
                        hatOutEffects[3].Play();
                        // The rabbit starts 0.5 below the spawn point at zero scale and grows to
                        // full size between 0.12s and 0.42s.
                        Rabbit.position = RabbitPoint.position + new Vector3(0, -0.5f, 0);
                        RabbitAnim.SetTrigger("Out");
                        Rabbit.localScale = Vector3.zero;
                        Rabbit.DOScale(Vector3.one, 0.3f).SetDelay(0.12f).SetLink(gameObject);
                        Rabbit.gameObject.SetActive(true);
                        var outWp = new Vector3[3];
                        outWp[0] = Rabbit.position;
                        outWp[2] = _rabbitWps[0];
                        // A control point 40% of the way to the first waypoint and 0.3 higher
                        // gives an arc; from (0,0,0) toward (1,0,0) it is (0.4,0.3,0).
                        outWp[1] = outWp[0] + (outWp[2] - outWp[0]) * 0.4f + Vector3.up * 0.3f;
                        Rabbit.DOPath(outWp, 0.6f,PathType.CatmullRom,PathMode.Full3D).SetEase(Ease.Linear).SetLink(gameObject);
                        muSprite.PlayShock();
                        yield return Coro.Wait(0.6f);
                        RabbitAnim.SetTrigger("Run");
                        // The run starts after the 0.6s hop, and the rabbit is hidden 1.2s later.
                        Rabbit.DOPath(_rabbitWps,2.2f,PathType.CatmullRom,PathMode.Full3D).SetDelay(0.12f).SetEase(Ease.Linear).SetLink(gameObject);
                        yield return Coro.Wait(0.8f);
                        muSprite.PlayIdle();
                        yield return Coro.Wait(0.4f);
                        Rabbit.gameObject.SetActive(false);
                        break;
                    case DotObjectType.Feather:
                        //燕子
                        hatOutEffects[3].Play();
                        Bird.gameObject.SetActive(true);
                        Audio.Sound.Play("z_0x672f.seg/audio/sound/sfxcgxzshu05407.ogg");
                        yield return Coro.Wait(0.8f);
                        muSprite.PlayIdle();
                        yield return Coro.Wait(0.4f);
                        break;
                }

                // Only items that are not the last go back to the pool.
                _currentItem.Recycle();
            }

            _currentCount++;
            
            if (_currentCount >= targetCount)
            {
                // The final item is kept and reparented beside the sprite's orange renderer
                // instead of being recycled.
                _currentItem.ItemTrans.SetParent(muSprite.ShowOrangeRenderer.transform.parent);
                // Finish runs before the arm stops and the bird hides; the callback only starts
                // the block's closing coroutine.
                Finish();
                rockerArm.StopRotate();
                Bird.gameObject.SetActive(false);
            }
            else
            { 
                // Same reset as after a miss, but immediate and with the advanced _typeIndex.
                SetDotObjectItem();
                rockerArm.ShowPointer();
                AppCore.UI.Show(UIs.FrmScreenDownCheck);
                _isCanTouch = true;
                StartHint();
            }
        }

        void Finish()
        {
            _finish?.Invoke();
        }

        /// <summary>
        /// Replays the character effect, pronunciation and sound without touching the game state.
        /// </summary>
        public void ShowCharecter()
        {
            CharacterEffect.SetActive(false);
            CharacterEffect.SetActive(true);
            AppCore.Facade.SendNotification("characterlearningcmds_play_character_pronunciation");
            Audio.Sound.Play("z_0x672f.seg/audio/sound/sfxcgxzshu05402.ogg");
        }
        
        /// <summary>
        /// Runs ac after d seconds on a coroutine tied to RefSObject and returns the id from
        /// StartCor.
        /// </summary>
        CoroutineID WaitToFireAciton(float d, Action ac)
        {
            return ChineseCharacterUtility.StartCor(RefSObject,WaitToActon(d, ac));
        }

        IEnumerator WaitToActon(float d, Action ac)
        {
            yield return Coro.Wait(d);
            ac?.Invoke();
        }
        
        /// <summary>
        /// async void, so callers do not wait. Raises the effect parent 100 units and activates it
        /// while the prefab loads and is set up, then after 0.2s hides it and restores the
        /// position. Returns early if the widget was disposed or the load failed.
        /// </summary>
        public async void LoadCharacterEffect(string character)
        {
            Transform parent = CharacterEffect.transform;
            var beginPos = parent.position;
            parent.position = beginPos + Vector3.up * 100f;
            CharacterEffect.SetActive(true);
            var res = await AppCore.Res.LoadAsync<GameObject>("_segment#interaction/prefab/charactereffect.prefab",Token);
            if (IsDisposed || !res.IsLoaded)
            {
                return;
            }
            // The effect is parented under CharacterEffect, so later SetActive toggles on
            // CharacterEffect show or hide it.
            var obj = GameObject.Instantiate(res.Result, parent);

            var effect = AddWidget<CharacterEffectWidget>(obj.transform);
            effect.GetCharacterEffect(character, CharacterEffectType.叠字);
            effect.SetFaceColor(ColorType.橙色);
            effect.SetOutLineColor(Color.white);
            // Waits 0.2s before hiding and restoring; disposal during the wait is checked next.
            await UniTask.DelaySeconds(0.2f).SuppressCancellationThrow();
            if (IsDisposed)
            {
                return;
            }
            CharacterEffect.SetActive(false);
            parent.position = beginPos;
        }
    }
}
