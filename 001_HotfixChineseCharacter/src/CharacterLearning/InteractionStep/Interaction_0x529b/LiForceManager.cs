/*
 * Runs a tug-of-war scene in which two monkeys on the left and a horse and a deer on the right
 * pull a rope that LiRopeController drives. Each of the four characters is wrapped as a
 * LiCharacterItem. FindOutside has to run before Init, because Init wraps the objects FindOutside
 * looks up. StartGame moves the camera, then after a short delay binds the TV remote, starts the
 * rope and schedules idle tips. The animation methods split the items into a left half and a right
 * half and play matching clips and effects, while _isMonkeyUseForce decides whether the left-side
 * rope calls may change the rope's motion flag.
 */
using System;
using System.Collections.Generic;
using App.Main;
using Babybus.Evo.RemoteControl;
using ILRuntime.Redstone;
using UnityEngine;
using static XPI.Aud;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x529b
{
    public class LiForceManager : BaseWidgetWithSObject
    {
        /// <summary>
        /// Fixed order: indices 0 and 1 are the monkeys (left side), 2 is the horse and 3 is the
        /// deer (right side). SetLeftRoleAnim, SetRightRoleAnim and InitAnimationEvent all rely on
        /// this layout.
        /// </summary>
        public LiCharacterItem[] characterItems;
        public LiRopeController liRopeController;

        public Action finishAction;

        /// <summary>
        /// True while the left side holds the force or a round has just been decided.
        /// SetLeftUFRopeMove and ResetLeftUFRopeMove only touch the rope's motion flag while this
        /// is true.
        /// </summary>
        private bool _isMonkeyUseForce = false;
        private Camera _camera;
        /// <summary>
        /// Handle kept for a looping effect sound so that StopLoopEff can stop it later, matched by
        /// its Key.
        /// </summary>
        private IAudioPlaybackInfo _loop01EffAudio;
        private IAudioPlaybackInfo _loop02EffAudio;
        private bool _isTV;
        private bool _isBindTVButton;
        /// <summary>
        /// Pending tip timers; null means nothing is scheduled.
        /// </summary>
        private ITimeHandler _tipInvoke;
        private List<ITimeHandler> _tipSoundInvoke;
        public Transform CameraPosTF { get; private set; }
        public GameObject ChangeFruitEF { get; private set; }
        public GameObject Monkey1 { get; private set; }
        public GameObject Monkey2 { get; private set; }
        public GameObject Horse { get; private set; }
        public GameObject Deer { get; private set; }
        public GameObject Rope { get; private set; }
        public GameObject[] DisappearEFs { get; private set; }
        public GameObject GuideStart { get; private set; }
        public GameObject GuideEnd { get; private set; }
        /// <summary>
        /// Chooses which voice line PlayTipSound plays.
        /// </summary>
        public bool isGuideOver = true;

        protected LiForceManager(Transform transform) : base(transform)
        {
        }

        /// <summary>
        /// Builds the four character widgets in the fixed left/right order and hands each one this
        /// manager. It then registers clip events, hides the disappear effects and creates the rope
        /// controller with the character string.
        /// </summary>
        public void Init(Camera cam, string character)
        {
            characterItems = new LiCharacterItem[4];

            characterItems[0] = AddWidget<LiCharacterItem>(Monkey1.transform);
            characterItems[1] = AddWidget<LiCharacterItem>(Monkey2.transform);
            characterItems[2] = AddWidget<LiCharacterItem>(Horse.transform);
            characterItems[3] = AddWidget<LiCharacterItem>(Deer.transform);
            for (int i = 0; i < characterItems.Length; i++)
            {
                characterItems[i].Init(this);
            }

            // Must follow the array fill, because it indexes characterItems[0..3] and reads their
            // animators.
            InitAnimationEvent();

            // The disappear effects stay hidden until HideAllCharacter turns them on.
            for (int i = 0; i < DisappearEFs.Length; i++)
            {
                DisappearEFs[i].SetActive(false);
            }

            liRopeController = AddWidget<LiRopeController>(Rope.transform);
            // The rope widget looks up its own outside objects under this manager's parent before
            // it is initialised.
            liRopeController.FindOutside(transform.parent);
            liRopeController.Init(this, character);
            _camera = cam;
            _isTV = ChineseCharacterUtility.IsTV();
            // On TV, input comes from the remote, so the pointer cursor is hidden.
            if (_isTV)
            {
                RemoteControlManager.IsShowCursor = false;
            }
        }

        /// <summary>
        /// Index 2 (the horse) acts as the main role for talk and idle.
        /// </summary>
        public void PlayMainRoleTalk()
        {
            characterItems[2].PlayTalk();
        }

        public void PlayMainRoleIdle()
        {
            characterItems[2].PlayIdle();
        }

        /// <summary>
        /// Plays a sound, then restarts the fruit effect by switching it off and on, and sets its
        /// first child's offset and scale to 1.2. The basket appears 0.1 s later, and the effect is
        /// hidden again after 2 s.
        /// </summary>
        public void ShowFruitChangeEF()
        {
            Audio.Sound.Play("z_0x529b.seg/audio/sound/sfxcgxzli02306.ogg");
            ChangeFruitEF.SetActive(false);
            ChangeFruitEF.SetActive(true);
            EffectManager.ShowHolders(ChangeFruitEF.name, ChangeFruitEF);
            var parentTransform = ChangeFruitEF.transform.GetChild(0);
            parentTransform.localPosition = new Vector3(-0.03f, -0.559f, 0.065f);
            parentTransform.localScale = Vector3.one * 1.2f;

            ChineseCharacterUtility.Invoke(RefSObject, () =>
            {
                liRopeController.ShowBasket();
            }, 0.1f);
            
            ChineseCharacterUtility.Invoke(RefSObject, () =>
            {
                EffectManager.HideHolders(ChangeFruitEF.name, ChangeFruitEF);
                ChangeFruitEF.SetActive(false);
            }, 2);
        }

        /// <summary>
        /// Sends the camera to CameraPosTF first; the input and rope setup waits 0.1 s after that.
        /// </summary>
        public void StartGame()
        {
            AppCore.Facade.SendNotification("scenecameracmds_move_to_point",CameraPosTF,0.1f);
            
            ChineseCharacterUtility.Invoke(RefSObject, () =>
            {
                BindTVButton();
                liRopeController.SetStartMoveRope();
                // A zero delay makes the drag guide appear as soon as play begins.
                InvokeNoOperateTip(0);
                AppCore.Facade.SendNotification("screendowncmds_register_drag_screen_event_2d");
            }, 0.1f);
        }

        /// <summary>
        /// Shows the finish effect and plays the win or lose voice depending on the rope's result.
        /// It returns that clip's length so the caller can wait for it to finish.
        /// </summary>
        public float GameOverVoiceMethod()
        {
            float time = 0;
            bool isWin = liRopeController.isCurLevelWin;
            AppCore.Facade.SendNotification("characterlearningcmds_show_finish_effect");
            if (isWin)
            {
                time = Audio.Voice.Play("z_0x529b.seg/audio/voice/vxzli006.ogg").Length;
            }
            else
            {
                time = Audio.Voice.Play("z_0x529b.seg/audio/voice/vxzli007.ogg").Length;
            }

            return time;
        }

        /// <summary>
        /// Turns on both disappear effects and hides each character's parent container, not only
        /// the item itself.
        /// </summary>
        public void HideAllCharacter()
        {
            for (int i = 0; i < DisappearEFs.Length; i++)
            {
                DisappearEFs[i].SetActive(true);
            }
            
            for (int i = 0; i < characterItems.Length; i++)
            {
                characterItems[i].transform.parent.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Puts each character container back under this manager, undoing ChangeCharacterParent.
        /// </summary>
        public void ResetParent()
        {
            for (int i = 0; i < characterItems.Length; i++)
            {
                characterItems[i].transform.parent.SetParent(transform);
            }
        }

        public void SetAllIdleAnim()
        {
            SetHideDragEF();
            SetLeftRoleAnim("Idle");
            SetRightRoleAnim("Idle");
        }

        /// <summary>
        /// Left side walks backward while the right side walks forward. Drag effects are cleared
        /// first.
        /// </summary>
        public void IsRightWalkAnim()
        {
            SetHideDragEF();
            SetLeftRoleAnim("WalkBack");
            SetRightRoleAnim("Walk");
        }

        /// <summary>
        /// When isRight is true, the right side gets the force: any loop sound stops, a one-shot
        /// sound plays, the left side pulls with drag effects shown, and the monkeys lose the force
        /// flag. Otherwise the monkeys use force with a looping sound.
        /// </summary>
        public void IsRightUseForceAnim(bool isRight = true)
        {
            if (isRight)
            {
                StopLoopEff(null);
                Audio.Sound.Play("z_0x529b.seg/audio/sound/sfxcgxzli02302.ogg");
                SetLeftRoleAnim("Pull");
                SetRightRoleAnim("UseForce");
                _isMonkeyUseForce = false;
            }
            else
            {
                // Stops any loop with this key before starting a new one, so repeated calls don't
                // stack two copies of the same loop.
                StopLoopEff("z_0x529b.seg/audio/sound/sfxcgxzli02301.ogg");
                _loop01EffAudio = Audio.Sound.Play("z_0x529b.seg/audio/sound/sfxcgxzli02301.ogg", true);
                SetLeftRoleAnim("UseForce");
                SetRightRoleAnim("Pull");
                _isMonkeyUseForce = true;
            }
        }

        /// <summary>
        /// Halts the rope only while the monkeys hold the force; ResetLeftUFRopeMove is its
        /// counterpart.
        /// </summary>
        public void SetLeftUFRopeMove()
        {
            if (_isMonkeyUseForce)
            {
                if (liRopeController.isRopeMove)
                {
                    liRopeController.isRopeMove = false;
                }
            }
        }

        public void ResetLeftUFRopeMove()
        {
            if (_isMonkeyUseForce)
            {
                if (!liRopeController.isRopeMove)
                {
                    liRopeController.isRopeMove = true;
                }
            }
        }

        /// <summary>
        /// Plays the round result and returns how long to wait: 2.6 s for the final round
        /// (Failed/Vectory clips) and 2 s for a round's feedback clips. The winning side's sound is
        /// chosen by isRight.
        /// </summary>
        public float IsRightWinAnim(bool isRight = true, bool isLast = false)
        {
            _isMonkeyUseForce = true;
            StopLoopEff("z_0x529b.seg/audio/sound/sfxcgxzli02301.ogg");
            SetHideDragEF();
            float time = 0;
            if (isRight)
            {
                Audio.Sound.Play("z_0x529b.seg/audio/sound/sfxcgxzli02304.ogg");
                if (isLast)
                {
                    SetLeftRoleAnim("Failed");
                    SetRightRoleAnim("Vectory");
                    time = 2.6f;
                }
                else
                {
                    SetLeftRoleAnim("FailedFeedBack");
                    SetRightRoleAnim("VectoryFeedBack");
                    time = 2;
                }
            }
            else
            {
                Audio.Sound.Play("z_0x529b.seg/audio/sound/sfxcgxzli02303.ogg");
                if (isLast)
                {
                    SetLeftRoleAnim("Vectory");
                    SetRightRoleAnim("Failed");
                    time = 2.6f;
                }
                else
                {
                    SetLeftRoleAnim("VectoryFeedBack");
                    SetRightRoleAnim("FailedFeedBack");
                    time = 2;
                }
            }

            return time;
        }

        
        /// <summary>
        /// Walks both sides back after a round. The direction of each side depends on which side
        /// won.
        /// </summary>
        public void IsWinBackOrgPosAnim(bool isRight = true)
        {
            _isMonkeyUseForce = true;
            SetHideDragEF();
            
            if (isRight)
            {
                SetLeftRoleAnim("WalkBack");
                SetRightRoleAnim("Walk");
            }
            else
            {
                SetLeftRoleAnim("Walk");
                SetRightRoleAnim("WalkBack");
            }
            
        }

        /// <summary>
        /// Clears the drag effect on all four characters.
        /// </summary>
        private void SetHideDragEF()
        {
            for (int i = 0; i < characterItems.Length; i++)
            {
                characterItems[i].ShowDragEF(false);
            }
        }

        /// <summary>
        /// Resets every character's animation state.
        /// </summary>
        public void ResetAnim()
        {
            for (int i = 0; i < characterItems.Length; i++)
            {
                characterItems[i].ResetAllAnim();
            }
        }

        /// <summary>
        /// Applies the clip to indices 0 to Length-3, which are the two monkeys. The substring
        /// checks mean "FailedFeedBack" also shows the depressed effect, while the happy effect
        /// only shows for "VectoryFeedBack" and not for the final "Vectory". "Pull" turns the drag
        /// effect on and "UseForce" turns it off.
        /// </summary>
        private void SetLeftRoleAnim(string animName)
        {
            for (int i = 0; i < characterItems.Length - 2; i++)
            {
                characterItems[i].SetAnim(animName);
                if (animName.Contains("Failed"))
                {
                    characterItems[i].ShowDepressedEF();
                }
                if(animName.Contains("Pull"))
                {
                    characterItems[i].ShowDragEF(true);
                }
                if (animName.Contains("VectoryFeedBack"))
                {
                    characterItems[i].ShowHappyEF();
                }
                if (animName.Contains("UseForce"))
                {
                    characterItems[i].ShowDragEF(false);
                }
            }
        }

        /// <summary>
        /// Same rules as SetLeftRoleAnim, applied from index 2 on (horse and deer).
        /// </summary>
        private void SetRightRoleAnim(string animName)
        {
            for (int i = 2; i < characterItems.Length; i++)
            {
                characterItems[i].SetAnim(animName);
                if (animName.Contains("Failed"))
                {
                    characterItems[i].ShowDepressedEF();
                }
                if (animName.Contains("Pull"))
                {
                    characterItems[i].ShowDragEF(true);
                }
                if (animName.Contains("VectoryFeedBack"))
                {
                    characterItems[i].ShowHappyEF();
                }
                if (animName.Contains("UseForce"))
                {
                    characterItems[i].ShowDragEF(false);
                }
            }
        }

        /// <summary>
        /// Moves each character container under the rope controller's parent. ResetParent reverses
        /// this.
        /// </summary>
        public void ChangeCharacterParent()
        {
            for (int i = 0; i < characterItems.Length; i++)
            {
                characterItems[i].transform.parent.SetParent(liRopeController.transform.parent);
            }
        }
        
        /// <summary>
        /// Cancels first, so only one gesture timer and one repeating sound timer are ever pending.
        /// Both start after the given delay.
        /// </summary>
        public void InvokeNoOperateTip(float time = 5f)
        {
            CancleNoOperateTip();
            _tipInvoke = ChineseCharacterUtility.Invoke(RefSObject, GestureTip, time);
            _tipSoundInvoke = ChineseCharacterUtility.InvokeRepeating(RefSObject, PlayTipSound, time, 5, 0);
        }

        /// <summary>
        /// Clears both timers if set, and always hides any guide currently shown.
        /// </summary>
        public void CancleNoOperateTip()
        {
            if (_tipInvoke != null)
            {
                ChineseCharacterUtility.CancelInvoke(_tipInvoke);
                _tipInvoke = null;
            }
            if (_tipSoundInvoke != null)
            {
                ChineseCharacterUtility.CancelInvokeRepeating(_tipSoundInvoke);
                _tipSoundInvoke = null;
            }
            AppCore.Facade.SendNotification("guidecmds_hide_guide");
        }

        /// <summary>
        /// Shows the drag guide from GuideStart to GuideEnd. It is skipped on TV and once the game
        /// is over, and the handle is cleared after it is shown.
        /// </summary>
        private void GestureTip()
        {
            if (_isTV)
            {
                return;
            }

            if (liRopeController.isGameOver)
            {
                return;
            }
            AppCore.Facade.SendNotification("guidecmds_show_drag_guide", GuideStart.transform.position, GuideEnd.transform.position);
            _tipInvoke = null;
        }
        
        /// <summary>
        /// Does nothing once the game is over. Otherwise it plays one of two voice lines chosen by
        /// isGuideOver.
        /// </summary>
        private void PlayTipSound()
        {
            if (liRopeController.isGameOver)
            {
                return;
            }

            if (isGuideOver)
            {
                Audio.Voice.Play("z_0x529b.seg/audio/voice/vtvli001.ogg");
            }
            else
            {
                Audio.Voice.Play("z_0x529b.seg/audio/voice/vxzli002.ogg");

            }
        }

        /// <summary>
        /// Unbinds the remote before base disposal. If the game object is gone after that, it
        /// returns without stopping the loop sounds.
        /// </summary>
        protected override void OnDispose()
        {
            if (_isTV)
            {
                UnbindTVButton();
            }
            
            base.OnDispose();
            if (null == gameObject)
            {
                return;
            }
            StopLoopEff(null);
        }

        /// <summary>
        /// Finds the camera target and the two guide markers among this widget's own children.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
            CameraPosTF = BaseView.FindObject("CameraPos", transform).transform;
            GuideStart = BaseView.FindObject("GuideStart", transform);
            GuideEnd = BaseView.FindObject("GuideEnd", transform);
        }

        /// <summary>
        /// Looks up the rope, the four characters, the fruit effect and the two disappear effects
        /// by fixed paths under outParent. These paths have to match the scene hierarchy.
        /// </summary>
        public void FindOutside(Transform outParent)
        {
            ChangeFruitEF = BaseView.FindObject("PageItems/Rope/新汉字-新字教学-第32课道具-拔河绳_NOani_0/绳子/绳子01/绳子08/篮子控制器/果篮出现特效", outParent);
            Monkey1 = BaseView.FindObject("PageItems/Rope/新汉字-新字教学-第32课道具-拔河绳_NOani_0/绳子/程序用左3/猴子1/汉字新字教学@新猴子_NOani_0", outParent);
            Monkey2 = BaseView.FindObject("PageItems/Rope/新汉字-新字教学-第32课道具-拔河绳_NOani_0/绳子/程序用左3/猴子3/汉字新字教学@新猴子_NOani_0", outParent);
            Horse = BaseView.FindObject("PageItems/Rope/新汉字-新字教学-第32课道具-拔河绳_NOani_0/绳子/程序用右3/午马/汉字新字教学@午马_NOani_0", outParent);
            Deer = BaseView.FindObject("PageItems/Rope/新汉字-新字教学-第32课道具-拔河绳_NOani_0/绳子/程序用右3/张月鹿/汉字新字教学@张月鹿_NOani_0", outParent);
            Rope = BaseView.FindObject("PageItems/Rope", outParent);
            DisappearEFs = new GameObject[2];
            DisappearEFs[0] = BaseView.FindObject("PageItems/Rope/新汉字-新字教学-第32课道具-拔河绳_NOani_0/绳子/程序用右3/牛消失特效 (2)", outParent);
            DisappearEFs[1] = BaseView.FindObject("PageItems/Rope/新汉字-新字教学-第32课道具-拔河绳_NOani_0/绳子/程序用左3/牛消失特效 (3)", outParent);
        }

        /// <summary>
        /// Hooks callbacks at fixed points in the force clips. The horse and deer show sweat. Each
        /// monkey sets its rope-move flag at the clip's start, shows sweat midway and clears the
        /// flag near the end.
        /// </summary>
        private void InitAnimationEvent()
        {
            AnimatorExtension.AddAnimationEvent(characterItems[2].anim, "丑牛_力_发力2", 0.2141562f,
                characterItems[2].ShowSweatEF
            );
            AnimatorExtension.AddAnimationEvent(characterItems[3].anim, "丑牛_力_发力2", 0.2141562f,
                characterItems[3].ShowSweatEF
            );

            AnimatorExtension.AddAnimationEvent(characterItems[0].anim, "猴子_力_发力", 0.00516039f,
                characterItems[0].SetIsMoveRopeTrue
            );
            AnimatorExtension.AddAnimationEvent(characterItems[0].anim, "猴子_力_发力", 0.3058129f,
                characterItems[0].ShowSweatEF
            );
            AnimatorExtension.AddAnimationEvent(characterItems[0].anim, "猴子_力_发力", 0.8239716f,
                characterItems[0].SetIsMoveRopeFalse
            );
            AnimatorExtension.AddAnimationEvent(characterItems[1].anim, "猴子_力_发力", 0.00516039f,
                characterItems[1].SetIsMoveRopeTrue
            );
            AnimatorExtension.AddAnimationEvent(characterItems[1].anim, "猴子_力_发力", 0.3058129f,
                characterItems[1].ShowSweatEF
            );
            AnimatorExtension.AddAnimationEvent(characterItems[1].anim, "猴子_力_发力", 0.8239716f,
                characterItems[1].SetIsMoveRopeFalse
            );
        }

        /// <summary>
        /// A null key stops every active loop; otherwise only loops whose Key equals the key are
        /// stopped. For example, StopLoopEff("…02301.ogg") stops _loop01EffAudio only if it was
        /// started with that path. Each stopped handle is set to null.
        /// </summary>
        private void StopLoopEff(string key)
        {
            bool stopLoop01 = (_loop01EffAudio != null && _loop01EffAudio.Key == key) || (_loop01EffAudio != null && key == null);
            bool stopLoop02 = (_loop02EffAudio != null && _loop02EffAudio.Key == key) || (_loop02EffAudio != null && key == null);
            if (stopLoop01)
            {
                _loop01EffAudio.Stop();
                _loop01EffAudio = null;
            }

            if (stopLoop02)
            {
                _loop02EffAudio.Stop();
                _loop02EffAudio = null;
            }
        }
        
        /// <summary>
        /// Only on TV: marks the binding so it can be undone and listens for remote presses.
        /// </summary>
        private void BindTVButton()
        {
            if (_isTV)
            {
                _isBindTVButton = true;
                RemoteControlManager.Caster.Add("HandlePress", OnEnterTVButton);
                RemoteControlManager.IsShowCursor = false;
            }
        }

        /// <summary>
        /// Ignores presses unless the default remote manifest is active. Button2 or Enter then
        /// makes the rope controller drag automatically.
        /// </summary>
        private void OnEnterTVButton(object buttonObject)
        {
            if (RemoteControlManager.CurrentManifest.key != TVRemoteProxy.DefaultManifestName)
            {
                return;
            }
            RemoteControlButton button = (RemoteControlButton)buttonObject;
            if (button == RemoteControlButton.Button2 || button == RemoteControlButton.Enter)
            {
                liRopeController?.AutoDrag();
            }
        }

        /// <summary>
        /// The flag stops the handler from being removed twice or removed when it was never added.
        /// </summary>
        public void UnbindTVButton()
        {
            if (_isTV && _isBindTVButton)
            {
                _isBindTVButton = false;
                RemoteControlManager.Caster.Remove("HandlePress", OnEnterTVButton);
            }
        }

        /// <summary>
        /// Only on TV, sends a request to make itemObj the default remote-focus item in the default
        /// manifest.
        /// </summary>
        private void SetDefaultButton(GameObject itemObj)
        {
            if (_isTV)
            {
                AppCore.Facade.SendNotification("tvremotecontrollercmds_set_default_item", TVRemoteProxy.DefaultManifestName, itemObj);
            }
        }
    }
}
