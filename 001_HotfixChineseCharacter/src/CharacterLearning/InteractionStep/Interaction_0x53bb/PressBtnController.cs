/*
 * Drives a push button that fires on touch down or, on TV, on the remote's Enter key. Every frame,
 * Update casts a short ray and lights PressEffect while an object named "水果人" is on it.
 * OnPointerDown plays a sound, runs the click callback, plays the press animation, and hits the
 * first detected figure through goGameTick.fruitControllerDic, removing its entry. FindOutside
 * must run before anything uses the found objects, and Init must run before BeginBindTv, because
 * Init sets _isTv.
 */
using System;
using Babybus.Evo.Gestures;
using static Hotfix.Audio;
using TMPro;
using UnityEngine;
using Component = UnityEngine.Component;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x53bb
{
    public class PressBtnController : BaseWidgetWithSObject
    {
        public Animator Anim { get; private set; }
        
        public Transform RayTrans { get; private set; }
        
        public GameObject PressEffect { get; private set; }
        
        public Transform CharacterTmp { get; private set; }

        private Action _clickCallBack;
        
        /// <summary>
        /// Must be assigned from outside before a press; its dictionary maps a collider's
        /// GameObject to the fruit controller that owns it.
        /// </summary>
        public Go_GameTick goGameTick;

        /// <summary>
        /// Set in Init; it decides both whether BeginBindTv binds and whether OnDispose unbinds.
        /// </summary>
        private bool _isTv;

        protected PressBtnController(Transform transform) : base(transform)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();
            // Registers the per-frame raycast and the touch-down handler.
            gameObject.HandleUpdateEvent(Update);
            gameObject.OnDown(OnPointerDown);
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }

        public void FindOutside(Transform outParent)
        {
            Anim = BaseView.FindObject("汉字新字教学@推板_NOani_0", outParent).GetComponent<Animator>();
            RayTrans = BaseView.FindObject(
                "汉字新字教学@推板_NOani_0/推板_1/推板_2/推板_5/推板_7/推板_8", outParent).transform;
            PressEffect = BaseView.FindObject(
                "汉字新字教学@推板_NOani_0/推板_1/推板_2/推板_3/按钮节点/按钮亮起", outParent);
            CharacterTmp = BaseView.FindObject("汉字新字教学@推板_NOani_0/推板/Text (TMP)", outParent)
                .transform;
        }

        public void InitText(string character)
        {
            CharacterTmp.GetComponent<TextMeshPro>().text = character;
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            // If the object is already gone, unhooking and unbinding are skipped.
            if (null == gameObject) return;

            gameObject.UnHandleUpdateEvent(Update);
            if (_isTv)
            {
                UnBindTvButton();
            }
        }

        public void Init(Action clickCallBack)
        {
            _clickCallBack = clickCallBack;
            _isTv = ChineseCharacterUtility.IsTV();
        }

        public void BeginBindTv()
        {
            if (_isTv)
            {
                BindTvButton();
            }
        }

        private void BindTvButton()
        {
            Babybus.Evo.RemoteControl.RemoteControlManager.Caster.Add("HandlePress", OnEnterButtonPress);
        }

        public void UnBindTvButton()
        {
            Babybus.Evo.RemoteControl.RemoteControlManager.Caster.Remove("HandlePress", OnEnterButtonPress);
        }

        private void OnEnterButtonPress(object o)
        {
            // Presses arrive only while the current remote manifest is the default one; any other
            // manifest is ignored.
            if (Babybus.Evo.RemoteControl.RemoteControlManager.CurrentManifest.key != TVRemoteProxy.DefaultManifestName)
            {
                return;
            }
            // The cast assumes the payload is a RemoteControlButton.
            var key = (Babybus.Evo.RemoteControl.RemoteControlButton)o;
            if (key == Babybus.Evo.RemoteControl.RemoteControlButton.Enter)
            {
                // Hides the guide, then takes the same path as a touch press.
                AppCore.Facade.SendNotification("guidecmds_hide_guide");
                OnPointerDown();
            }
        }

        public void PlayAnim()
        {
            // Restarts the press state from normalized time 0 at normal speed, so repeated presses
            // replay it from the start.
            Anim.Play("推板_汉字-去_按下", 0, 0f);
            Anim.speed = 1f;
        }

        public void OnPointerDown()
        {
            Sound.PlayAsync("_segment#characterlearningmanager/audio/sound/sfxcgty01001.ogg", Token);
            _clickCallBack?.Invoke();
            PlayAnim();

            CheckCol(trans =>
            {
                PressEffect.SetActive(false);
                // The key is the GameObject the ray hit. Removing it after Hit means a later press
                // finds nothing for that figure, even if its collider were still on.
                if (goGameTick.fruitControllerDic.ContainsKey(trans.gameObject))
                {
                    goGameTick.fruitControllerDic[trans.gameObject]?.Hit();
                    goGameTick.fruitControllerDic.Remove(trans.gameObject);
                }
            });
        }

        /// <summary>
        /// Casts one unit from the fixed world point (1.5, 1.3, -2.7) along -RayTrans.forward, so
        /// only the direction follows the button. RaycastAll results are not sorted by distance, so
        /// "first" means the first match in array order, and the loop stops there.
        /// </summary>
        public bool CheckCol(Action<Transform> hitCallBack = null)
        {
            bool isCol = false;
            RaycastHit[] hit = Physics.RaycastAll(
                new Ray(new Vector3(1.5f, 1.3f, -2.7f), -RayTrans.forward),
                1f);
            for (int i = 0; i < hit.Length; i++)
            {
                if (hit[i].transform.gameObject.name.Contains("水果人"))
                {
                    if (hitCallBack !=  null)
                    {
                        hitCallBack(hit[i].transform);
                    }

                    isCol = true;
                    break;
                }
            }

            return isCol;
        }

        /// <summary>
        /// Updates the highlight every frame from CheckCol with no callback, so it only shows and
        /// never hits.
        /// </summary>
        private void Update()
        {
            if (CheckCol())
            {
                PressEffect.SetActive(true);
            }
            else
            {
                PressEffect.SetActive(false);
            }
        }
    }
}
