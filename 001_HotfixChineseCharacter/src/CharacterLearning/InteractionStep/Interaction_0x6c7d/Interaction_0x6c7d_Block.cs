/*
 * Runs a car-decorating interaction step. The block builds a car widget and a decorator widget
 * from the interaction prefab and plays an opening voice line on the car. It then hands the car
 * and a completion callback to the decorator, which loads three option prefabs into the shared
 * common option bar. When released, the ear-cover option broadcasts the decorate notice with its
 * type, and the block shows that decoration. Once three notices have arrived, the block asks the
 * decorator to confirm, which after 0.6 s calls back into the block to play the closing line and
 * finish.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using static Hotfix.AppCore;
using DG.Tweening;
using Cysharp.Threading.Tasks;
using ILRuntime.Redstone;
using static ILRuntime.Redstone.ILRSCoroutine;
using UnityEngine;
using XPI;
using static XPI.Res;
using static Hotfix.Audio;
using Babybus.Evo.Caching;
using Babybus.Evo.Gestures;
using Object = UnityEngine.Object;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x6c7d
{
    // 此功能的block
    public class Interaction_0x6c7d_Block : InteractionBaseBlock
    {
        public const string NAME = "Interaction_0x6c7d_Block";
        /// <summary>
        /// Holds only the latest coroutine the block started (StartTalk, then EndTalk), and
        /// ForceFinish removes just this one.
        /// </summary>
        private CoroutineID _curCor;
        public CarControl car;
        public DecorateCarControl interactionControl;
        /// <summary>
        /// Counts decorate notices, not distinct types, so pressing the same option three times
        /// also reaches the limit checked in ShowDecorate.
        /// </summary>
        private int _showDecorationCount;
        #region 初始化过程相关

        public Interaction_0x6c7d_Block(string mediatorName) : base(mediatorName)
        {
        }

        public Interaction_0x6c7d_Block(string mediatorName, BaseView view) : base(mediatorName,view)
        {
        }

        #endregion

        #region 消息通知

        /// <summary>
        /// Extends the list filled by the base call, so the decorate notice reaches HandleNotices
        /// alongside the base notices.
        /// </summary>
        public override List<string> ListenNotices()
		{
			base.ListenNotices();
            _listenNotices.Add("interaction_0x6c7dcmds_show_decorate");

			return _listenNotices;
		}

		public override void HandleNotices(string name, object[] args)
		{
			base.HandleNotices(name, args);

			if (name == "interaction_0x6c7dcmds_show_decorate")
			{
                // The payload must be a boxed DecorateCarType in args[0]; any other first argument
                // makes this cast throw.
                ShowDecorate((DecorateCarControl.DecorateCarType)args[0]);
			}
		}

        #endregion
        
        #region 序章    stepnum = 1
        
        /// <summary>
        /// The enum value indexes CarControl.decorations directly: EarCover (2) activates
        /// decorations[2], which Initialize took from child 10 of the hat parent. On the first and
        /// second notice the option hint is restarted. The third notice (count 3) calls the
        /// decorator's confirm, which hides the bar and finishes after a delay.
        /// </summary>
        private void ShowDecorate(DecorateCarControl.DecorateCarType decorateCarTyep)
        {
            car.ShowDecoration((int)decorateCarTyep);
            car.PlayPutOthers();
            _showDecorationCount++;
            if (_showDecorationCount>=3)
            {
                interactionControl.OnClickConfirm();
            }
            else
            {
                AppCore.Facade.SendNotification("interactionstepcmds_start_hint_common_option");
            }
        }
        
        #endregion

        #region 交互部分 stepnum = 2
        
        protected override void SetInteractionInfo()
        {
            _interactionPrefabPath = "z_0x6c7d.seg/prefab/interaction_0x6c7d.prefab";
            _bookPageTexturePath = "z_0x6c7d.seg/texture/bookpage.png";
        }

        protected override void InitWidget()
        {
            base.InitWidget();
            // The widget has to exist first, since the car and the decorator are both built on
            // transforms it found.
            _interactionWidget = (Interaction_0x6c7d_Widget)this.AddWidget<Interaction_0x6c7d_Widget>(_interactionTrans);
            Interaction_0x6c7d_Widget view = _interactionWidget as Interaction_0x6c7d_Widget;
            car = this.AddWidget<CarControl>(view.Che.transform);
            // The chassis is not under the car, so it is looked up from the whole interaction
            // widget.
            car.FindOutside(view.transform);
            interactionControl = this.AddWidget<DecorateCarControl>(view.DecorateChe.transform);
        }

        protected override void InitPageItem()
        {
            base.InitPageItem();
            // A new PageItemInfo_0x6c7d is built here, and its constructor fills the dictionary
            // sent along with the widget's page items.
            SendNotification("interactionstepcmds_page_items_configuration_complete",new Interaction_0x6c7d.PageItemInfo_0x6c7d().pageItemInfoDic, _interactionWidget.PageItems);
        }

        protected override void GetAudioReady()
        {
            // Assigned before the base call so the value is in place when the base method runs.
            _audioType = typeof(R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x6c7d.z_0x6c7d_seg.audio);
            base.GetAudioReady();
        }
        
        protected override void InitInteraction()
        {
            base.InitInteraction();
            _isNeedInteractionCharacter = true;
        }

        protected override void StartInteraction()
        {
            base.StartInteraction();
            SendNotification("scenecameracmds_enable_prop_camera");
            // The talk coroutine and the option loading below run at the same time;
            // DecorateCarControl.StartInteraction later waits until loading has ended.
            _curCor = RefSObject.StartCor( StartTalk());
            interactionControl.InitOptions();
        }

        private IEnumerator StartTalk()
        {
            car.Show();
            // 0.6 s lets the 0.5 s scale-in from CarControl.Show complete before the talk
            // animation starts.
            yield return Coro.Wait(0.6f);
            car.PlayTalk();
            // Waits for the clip's full length so the idle trigger comes after the line is spoken.
            yield return Coro.Wait(Audio.Voice.Play("z_0x6c7d.seg/audio/voice/vxzche001.ogg").Length);
            car.PlayIdle();
            StartChangeToDoctor();
        }

        private void StartChangeToDoctor()
        {
            // Init must come first, because StartInteraction rotates through the car reference
            // Init stores, and OnFinish is the callback the decorator's confirm eventually
            // invokes.
            interactionControl.Init(car, OnFinish);
            interactionControl.StartInteraction();
        }

        private void OnFinish()
        {
            // Overwrites _curCor, so from here on ForceFinish targets EndTalk rather than
            // StartTalk.
            _curCor = RefSObject.StartCor( EndTalk());
        }

        private IEnumerator EndTalk()
        {
            // The 0.7 s wait covers the 0.3 s rotation before talking. After the voice the order
            // is: finish effect, idle, 0.3 s, hide, 0.8 s, then Finish.
            car.RotateToStraight();
            yield return Coro.Wait(0.7f);
            car.PlayTalk();
            yield return Coro.Wait(Audio.Voice.Play("z_0x6c7d.seg/audio/voice/vxzche002.ogg").Length);
            SendNotification("characterlearningcmds_show_finish_effect");
            car.PlayIdle();
            yield return Coro.Wait(0.3f);
            car.Hide();
            yield return Coro.Wait(0.8f);
            Finish();
        }

        public override void Finish()
        {
            // The option bar is closed only if it is showing, and before the base finish runs.
            if (AppCore.UI.IsShowing(UIs.WndCommonOptionBar))
            {
                AppCore.UI.Close(UIs.WndCommonOptionBar);
            }
            base.Finish();
        }
        
        public override void ForceFinish()
        {
            // Only the coroutine in _curCor is removed; delayed actions started by the decorator
            // run on its own RefSObject and are cleared in its OnDispose.
            if (_curCor!=null)
            {
                ChineseCharacterUtility.RemoveCor(_curCor);
            }
            if (AppCore.UI.IsShowing(UIs.WndCommonOptionBar))
            {
                AppCore.UI.Close(UIs.WndCommonOptionBar);
            }
            base.ForceFinish();
        }

        protected override void CommonFinish()
        {
            base.CommonFinish();
        }

        #endregion

        
    }




    /// <summary>
    /// Drives the car model: Animator triggers, hat and decoration objects, and 0.3 s local
    /// rotation tweens to fixed angles.
    /// </summary>
    public class CarControl : BaseWidgetWithSObject
    {
        /// <summary>
        /// Filled in Initialize with children 7 and 8 of the hat parent.
        /// </summary>
        public GameObject[] hats;
        /// <summary>
        /// Indices match DecorateCarType: 0 reuses hats[0] (child 7), while 1 and 2 are children 9
        /// and 10; child 8 appears only in hats.
        /// </summary>
        public GameObject[] decorations;
        public Transform Car { get; private set; }
        public Animator Anim { get; private set; }
        public Transform Turntable { get; private set; }
        public DragEvent3D _dragEvent;
        private Vector3[] _oriHatScale;
        private Vector3[] _oriHatPos;
        private Transform _oriTurnTableParent;
        /// <summary>
        /// Target local Euler angles for the rotation tweens below.
        /// </summary>
        public Vector3 setHatRot = new Vector3(0f, 238f, 0f);
        public Vector3 decorateRot = new Vector3(0f, 300, 0f);
        public float rotateFactor = -1f;
        private int _currentIndex = -1;

        protected CarControl(Transform transform) : base(transform)
        {
        }


        protected override void InitFinder()
        {
            base.InitFinder();
            // Car is the widget's own transform; the Animator sits on a named child, which Hide
            // later deactivates.
            Car = transform;
            Anim = FindObject("汉字新字教学@车_汉字-车_NOani_0", transform).GetComponent<Animator>();
        }

        public void FindOutside(Transform outParent)
        {
            // Searched under the outer parent passed in, because the chassis is a page item rather
            // than a child of the car.
            Turntable = FindObject("PageItems/新汉字-新字教学-第7课场景-汉字车-底盘",outParent).transform;
        }

        protected override void Initialize()
        {
            base.Initialize();
            
            // Requires the hat parent to have at least 11 children, since indices 7 to 10 are
            // read.
            hats = new GameObject[2]; 
            Transform hatsTrans = transform.Find("汉字新字教学@车_汉字-车_NOani_0/警车拟人_1/警车拟人_2/警车拟人_3");
            for (int i = 0; i < 2; i++)
            {
                hats[i] = hatsTrans.GetChild(i + 7).gameObject;
            }

            decorations = new GameObject[3];
            for (int i = 0; i < 3; i++)
            {
                if (i==0)
                {
                    decorations[i] = hats[i];
                }
                else
                {
                    decorations[i] = hatsTrans.GetChild(i + 8).gameObject; 
                }
                
            }
        }

        public void Show()
        {
            // OutBack overshoots slightly before settling at 0.85; SetLink ties the tween to the
            // GameObject so destroying it kills the tween.
            transform.DOScale(0.85f, 0.5f).SetLink(gameObject).SetEase(Ease.OutBack);
        }

        public void InitCar(Camera cam)
        {
            _dragEvent = this.AddWidget<DragEvent3DWidget>(transform).SetDrag(cam, OnDown, OnDrag, OnUp);
            _oriTurnTableParent = Turntable.parent;
            // Reparenting under the car makes the chassis follow the car's rotations; the old
            // parent is saved for Hide.
            Turntable.SetParent(Car);
        }

        public void SetDragable(bool isDragable)
        {
            // Requires InitCar first, because _dragEvent is only assigned there.
            _dragEvent.enabled = isDragable;
        }

        private void OnDown(DragEvent3D dragEvent3D)
        {
            DoBlandRotate(dragEvent3D.PointerEventData.delta.x);
        }

        private void OnDrag(DragEvent3D dragEvent3D)
        {
            DoBlandRotate(dragEvent3D.PointerEventData.delta.x);
        }

        private void OnUp(DragEvent3D dragEvent3D)
        {
            DoBlandRotate(dragEvent3D.PointerEventData.delta.x);
        }

        private void DoBlandRotate(float delta)
        {
        }

        public void RotateToSetHat()
        {
            Car.DOLocalRotate(setHatRot, 0.3f, RotateMode.FastBeyond360).SetLink(Car.gameObject);
        }

        public void RotateToDecerate()
        {
            Car.DOLocalRotate(decorateRot, 0.3f, RotateMode.FastBeyond360).SetLink(Car.gameObject);
        }
        
        public void RotateToStraight()
        {
            // Y 180 is the pose EndTalk turns to before the closing line.
            Car.DOLocalRotate(new Vector3(0,180,0), 0.3f, RotateMode.FastBeyond360).SetLink(Car.gameObject);
        }

        public void ShowHat(int index)
        {
            PlayIdle();
            if (_currentIndex >= 0)
            {
                hats[_currentIndex].SetActive(false);
            }
            _currentIndex = index;
            hats[_currentIndex].SetActive(true);
            hats[_currentIndex].transform.localPosition = _oriHatPos[_currentIndex];
            hats[_currentIndex].transform.localScale = Vector3.zero;
            hats[_currentIndex].transform.Translate(Vector3.up*0.5f, Space.World);
            hats[_currentIndex].transform.DOScale(_oriHatScale[_currentIndex], 0.3f).SetLink(hats[_currentIndex]).SetEase(Ease.OutBack).OnComplete(()=>
            {
                hats[_currentIndex].transform.DOLocalMove(_oriHatPos[_currentIndex], 0.08f).SetLink(hats[_currentIndex]).SetEase(Ease.Flash);
                hats[_currentIndex].transform.GetChild(0).DOScale(new Vector3(1.15f, 0.85f, 1.15f), 0.06f).SetDelay(0.08f).SetLink(hats[_currentIndex].transform.GetChild(0).gameObject).OnComplete(()=>
                {
                    hats[_currentIndex].transform.GetChild(0).DOScale(new Vector3(1f, 1f, 1f), 0.04f).SetLink(hats[_currentIndex].transform.GetChild(0).gameObject).SetEase(Ease.OutFlash);
                });
            });
        }

        public void ShowDecoration(int index)
        {
            // Only activates and nothing here deactivates, so decorations accumulate and a
            // repeated index has no further effect. Values above 2 throw.
            decorations[index].SetActive(true);
        }

        public void Hide()
        {
            // Restores the parent that InitCar saved, when InitCar has run.
            if (_oriTurnTableParent != null)
            {
                Turntable.SetParent(_oriTurnTableParent);
            }
            // Deactivates the animated child rather than the widget's own GameObject.
            Anim.gameObject.SetActive(false);
        }

        public void PlayIdle()
        {
            // Each trigger name must match a parameter of the Animator's controller.
            Anim.SetTrigger("Idle");
        }

        public void PlayTalk()
        {
            Anim.SetTrigger("Talk");
        }

        public void PlayPutHat()
        {
            Anim.SetTrigger("PutHat");
        }

        public void PlayPutOthers()
        {
            Anim.SetTrigger("PutOther");
        }

    }

    public class DecorateCarControl : BaseWidgetWithSObject
    {
        /// <summary>
        /// Values 0 to 2 also serve as indices into CarControl.decorations.
        /// </summary>
        public enum DecorateCarType : int
        {
            Hat,
            Present,
            EarCover
        }
        public Transform[] decorationOptions;
        private CarControl _car;
        public Transform CameraPoint { get; private set; }
        public GameObject HatPutEffectObj { get; private set; }
        /// <summary>
        /// Set only after the option bar is shown; StartInteraction polls it.
        /// </summary>
        private bool _isLoadEnd = false;
        /// <summary>
        /// Callback supplied by the block through Init and invoked by Finish.
        /// </summary>
        private Action _finish;

        protected DecorateCarControl(Transform transform) : base(transform)
        {
        }
        protected override void InitFinder()
        {
            base.InitFinder();
        }

        public void FindOutside(Transform outParent)
        {
            HatPutEffectObj = FindObject("车/汉字新字教学@车_汉字-车_NOani_0/警车拟人/警车拟人_1/警车拟人_2/警车拟人_3/放置特效02 (2)",outParent);
        }

        public void Init(CarControl car, Action finish)
        {
            _car = car;
            _finish = finish;
        }

        /// <summary>
        /// Loads the three option prefabs one after another. Each instance is parented under this
        /// widget and kept inactive, then all are shown in the common option bar in the order hat,
        /// present, ear cover. If the widget is disposed or a load returns null, the method returns
        /// early and _isLoadEnd stays false.
        /// </summary>
        public async void InitOptions()
        {
            OptionItemObjBaseWidget[] options = new OptionItemObjBaseWidget[3];
            var loadRes = AppCore.Res.LoadAsync<GameObject>("z_0x6c7d.seg/prefab/optionitem_hat6c7d.prefab", Token);
            IRes<GameObject> res = await loadRes;
            if (IsDisposed || res == null)
            {
                return;
            }

            GameObject obj = Object.Instantiate(res.Result, transform);
            obj.SetActive(false);
            options[0] = this.AddWidget<OptionItem_Hat6c7dWidget>(obj.transform);
            loadRes = AppCore.Res.LoadAsync<GameObject>("z_0x6c7d.seg/prefab/optionitem_present6c7d.prefab", Token);
            res = await loadRes;
            if (IsDisposed || res == null)
            {
                return;
            }

            obj = Object.Instantiate(res.Result, transform);
            obj.SetActive(false);
            options[1] = this.AddWidget<OptionItem_Present6c7dWidget>(obj.transform);
            loadRes = AppCore.Res.LoadAsync<GameObject>("z_0x6c7d.seg/prefab/optionitem_earcover6c7d.prefab", Token);
            res = await loadRes;
            if (IsDisposed || res == null)
            {
                return;
            }

            obj = Object.Instantiate(res.Result, transform);
            obj.SetActive(false);
            options[2] = this.AddWidget<OptionItem_EarCover6c7dWidget>(obj.transform);
            OptionItemObjBaseWidget[] array = new OptionItemObjBaseWidget[3];
            for (int i = 0; i < 3; i++)
            {
                array[i] = options[i];
            }

            await AppCore.UI.ShowAsync(UIs.WndCommonOptionBar, array, 1.3f);
            _isLoadEnd = true;
        }

        public async void StartInteraction()
        {
            // Rotation starts before the wait so the car turns while options are still loading.
            _car.RotateToSetHat();
            while (!_isLoadEnd)
            {
                // Polls every 500 ms; SuppressCancellationThrow turns a cancelled delay into a
                // normal return instead of an exception.
                await UniTask.Delay(TimeSpan.FromMilliseconds(500)).SuppressCancellationThrow();
            }

            // Needed because the widget may have been disposed during the polling wait.
            if (IsDisposed)
            {
                return;
            }

            AppCore.Facade.SendNotification("interactionstepcmds_set_common_option_bar", OptionUsedType.消失);
            AppCore.Facade.SendNotification("interactionstepcmds_show_common_option_bar");
            // The hint starts 0.3 s after the bar is shown.
            WaitToFireAciton(0.3f,()=>
            {
                AppCore.Facade.SendNotification("interactionstepcmds_start_hint_common_option");
            });
        }

        public void OnClickConfirm()
        {
            AppCore.Facade.SendNotification("interactionstepcmds_hide_common_option_bar");
            // 0.6 s after the bar is hidden, Finish runs the block's callback, which starts
            // EndTalk.
            WaitToFireAciton(0.6f, Finish);
        }

        private void StartNextStep()
        {
            _car.RotateToDecerate();
            for (int i = 0; i < decorationOptions.Length; i++)
            {
                decorationOptions[i].gameObject.SetActive(true);
            }

            _car.SetDragable(true);
        }

        private void Finish()
        {
            // Null-conditional, so a confirm before Init does nothing.
            _finish?.Invoke();
        }
        
        private CoroutineID WaitToFireAciton(float d, Action ac)
        {
            // Started on this widget's RefSObject, so RemoveAllCor in OnDispose also cancels any
            // pending delayed action.
            return RefSObject.StartCor(WaitToActon(d, ac));
        }

        private IEnumerator WaitToActon(float d, Action ac)
        {
            yield return Coro.Wait(d);
            ac?.Invoke();
        }
        
        protected override void OnDispose()
        {
            // Closes the bar without checking whether it is showing, unlike the block's Finish.
            AppCore.UI.Close(UIs.WndCommonOptionBar);
            base.OnDispose();
            ChineseCharacterUtility.RemoveAllCor(RefSObject);
        }
    }

    public class Interaction_0x6c7d_Widget : InteractionBaseWidget
    {
        public const string AB = null;

        public GameObject DecorateChe { get; private set; }
        public GameObject Che { get; private set; }

        protected Interaction_0x6c7d_Widget(Transform transform) : base(transform)
        {

        }

        protected override void InitFinder()
        {
            base.InitFinder();
            // Both are looked up by name under this widget; InitWidget builds DecorateCarControl
            // and CarControl on them.
            DecorateChe = FindObject("[装饰车]", transform);
            Che = FindObject("车", transform);
        }
    }

    public class OptionItem_EarCover6c7dWidget : OptionItemObjBaseWidget
    {
        private Transform _child;
        private bool _isSettingPos;
        private Vector3 _oriPos;
        private Vector3 _outPos;
        private DecorateCarControl.DecorateCarType _decorateCarType = DecorateCarControl.DecorateCarType.EarCover;
        public const string AB = "z_0x6c7d.seg/prefab/optionitem_earcover6c7d.prefab";
        protected override void Initialize()
        {
            base.Initialize();
             // The first child is the visual that is pushed forward while pressed.
             this._child = this.transform.GetChild(0);
        }

        public override void DownMethod()
        {
            // The original position is captured once, on the first press, so every release returns
            // to the same spot. For example, a child at local z 5 moves to z -95 while held.
            if (!_isSettingPos)
            {
                _oriPos = _child.localPosition;
                _outPos = _oriPos;
                _outPos.z -= 100;
                _isSettingPos = true;
            }

            base.DownMethod();
            _child.localPosition = _outPos;
            // The hint stops while the option is pressed, and UpMethod restarts it.
            AppCore.Facade.SendNotification("interactionstepcmds_stop_hint_common_option");
        }

        public override void UpMethod()
        {
            base.UpMethod();
            _child.localPosition = _oriPos;
            Audio.Sound.Play("z_0x6c7d.seg/audio/sound/sfxcgxzche01902.ogg");
            AppCore.Facade.SendNotification("interactionstepcmds_play_interaction_character");
            AppCore.Facade.SendNotification("interactionstepcmds_start_hint_common_option");
            // Sent last and handled by ShowDecorate in the block. On the third notice it hides the
            // bar right after the hint restart above.
            AppCore.Facade.SendNotification("interaction_0x6c7dcmds_show_decorate", _decorateCarType);
        }
        protected OptionItem_EarCover6c7dWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
         }
    }
    
    
}
