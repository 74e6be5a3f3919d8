/*
 * Runs the door-making sequence as four steps in a fixed order: saw, lock, nail, decoration.
 * FindOutside must come before Init because it stores the outside parent and finds the door parts
 * and show effect. Init creates the steps, gives them one shared scale widget, readies step 0 and
 * starts loading the show effect. StartInteraction starts the current step and readies the next,
 * while the select, drop and hit calls go to the current step. Each step's finish callback
 * advances the index, and after the last step the finished door animation plays before the outer
 * callback.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x95e8
{
    public class MakeDoorControl : BaseWidgetWithSObject
    {
        /// <summary>
        /// 门把手
        /// </summary>
        public GameObject Doorknob { get; private set; }
        /// <summary>
        /// 开门子节点
        /// </summary>
        public Transform OpenDoorTrans { get; private set; }
        /// <summary>
        /// 装饰门
        /// </summary>
        public Animator ShowAnim { get; private set; }

        /// <summary>
        /// 原始门片（模型门片）
        /// </summary>
        public GameObject OriDoorBoard { get; private set; }

        public SkinnedMeshRenderer AnimDoorBoardRd { get; private set; }

        public GameObject ShowEffect { get; private set; }

        protected MakeDoorControl(Transform transform) : base(transform) { }

        protected override void InitFinder()
        {
            base.InitFinder();
        }

        Transform _outParent;

        public List<MakeDoorStepBaseWidget> stepList;

        Transform _door;
        Camera _uiCam;
        /// <summary>
        /// Index into stepList of the running step; only OnCompleteStep advances it.
        /// </summary>
        int _currentIndex = 0;

        System.Action _finish;
        public void Init(Transform door, Camera uiCam, System.Action finish)
        {
            _door = door;
            _uiCam = uiCam;
            _finish = finish;
            // One PlaceScaleWidget on the door's first child is shared by every step through its
            // scale field.
            var scale = AddWidget<PlaceScaleWidget>(_door.GetChild(0));
            stepList = new List<MakeDoorStepBaseWidget>();
            // Step i is built on child i, and the list order is the play order.
            stepList.Add(AddWidget<SawStep>(transform.GetChild(0)));
            stepList.Add(AddWidget<LockStep>(transform.GetChild(1)));
            stepList.Add(AddWidget<NailStep>(transform.GetChild(2)));
            stepList.Add(AddWidget<DecorationStep>(transform.GetChild(3)));
            for (int i = 0; i < stepList.Count; i++)
            {
                stepList[i].scale = scale;
                // _outParent is whatever FindOutside stored; it is null if FindOutside has not run
                // before Init.
                stepList[i].FindOutside(_outParent);
            }
            // Only step 0 is readied here; StartInteraction readies each later step one ahead, so
            // its options load while the previous step is still running.
            stepList[0].GetReady();

            var effectHolder = ShowEffect.GetComponent<App.Main.EffectHolder>();
            App.Main.EffectManager.LoadAsync(effectHolder.Address, effectHolder.transform);
        }

        public void StartInteraction()
        {
            // OnCompleteStep becomes the step's finish callback, chaining the steps together.
            stepList[_currentIndex].Init(_door, _uiCam, OnCompleteStep);
            stepList[_currentIndex].StartStep();
            if (_currentIndex + 1 < stepList.Count)
            {
                stepList[_currentIndex + 1].GetReady();
            }
        }

        public void OnSelect()
        {
            stepList[_currentIndex].OnSelect();
        }

        public void OnDrop()
        {
            stepList[_currentIndex].OnDrop();
        }

        public void OnHit(int index)
        {
            stepList[_currentIndex].OnHit(index);
        }

        void OnCompleteStep()
        {
            _currentIndex++;
            if (_currentIndex >= stepList.Count)
            {
                ShowAllSets();
                return;
            }
            // The next step starts after twice the current frame time (about 0.033 s at 60 fps),
            // not inside the finishing step's call.
            ChineseCharacterUtility.Invoke(RefSObject, StartInteraction, Time.deltaTime * 2);
        }

        public void FindOutside(Transform outParent)
        {
            Doorknob = BaseView.FindObject("门/门缩放/新字教学-第6课道具门-门把", outParent);
            OpenDoorTrans = BaseView.FindObject("门/门缩放/门轴", outParent).transform;
            ShowAnim = BaseView.FindObject("门/门缩放/汉字新字教学@门_NOani_0", outParent).GetComponent<Animator>();
            OriDoorBoard = BaseView.FindObject("门/门缩放/锯门锁/新汉字-新字教学-第6课道具-门不完整", outParent);
            AnimDoorBoardRd = BaseView.FindObject("门/门缩放/汉字新字教学@门_NOani_0/新汉字-新字教学-第6课道具-门完整001", outParent).GetComponent<SkinnedMeshRenderer>();
            ShowEffect = BaseView.FindObject("门展示效果", outParent);
            _outParent = outParent;
        }

        public void ShowAllSets()
        {
            // Swaps the incomplete model door board for the animated complete one before the show
            // animation.
            AnimDoorBoardRd.enabled = true;
            OriDoorBoard.SetActive(false);
            ChineseCharacterUtility.StartCor(RefSObject, ShowDoor());
        }


        IEnumerator ShowDoor()
        {
            Audio.Sound.Play("z_0x95e8.seg/audio/sound/sfxcgxzmen01306.ogg", false);
            ShowAnim.enabled = true;
            ShowEffect.SetActive(true);
            // Waits 1.44 s and then another 1 s, 2.44 s in total, before calling the outer finish
            // callback.
            yield return Coro.Wait(1f + 0.44f);
            yield return Coro.Wait(1f);
            _finish?.Invoke();
        }
    }
}
