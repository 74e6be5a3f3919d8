/*
 * Sets up one wash room. It adds door and sprite widgets, passes the room number to the sprite,
 * wires the door to scare and idle the sprite, and pops the room in by scale. TickEndInteraction
 * then plays a timed ending: the door closes and reopens, the sprite celebrates and turns back,
 * and finally the end callback given to Init runs. _character and washRoomNum must be set before
 * Init, which copies them into the door text and the sprite.
 */
using UnityEngine;
using UnityEngine.UI;
using App.Main;
using Babybus.Evo.DrawMask;
using DG.Tweening;
using TMPro;
using UnityEngine.EventSystems;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x98ce
{
    public class WashRoomCtrl_Widget : BaseWidgetWithSObject
    {
        public DoorCtrl_Widget doorController;
        public SpriteCtrl_Widget spriteController;
        /// <summary>
        /// Copied into the sprite's spriteNum. Value 1 also selects the talking ending in
        /// TickEndInteraction.
        /// </summary>
        public int washRoomNum = 0;
        public string _character;
        #region 属性对象

        public Transform Door { get; private set; }

        public TextMeshPro TextMeshPro { get; private set; }

        public Transform Sprite { get; private set; }

        #endregion

        private System.Action _endInteractionCallBack = null;

        protected WashRoomCtrl_Widget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();

            Door = FindObject("汉字新字教学@厕所_NOani_0", transform).transform;
            Sprite = FindObject("汉字新字教学@春分_汉字风_NOani_0", transform).transform;
            // The character label is looked up under Door, so Door must be found first.
            TextMeshPro = FindObject("厕所门04_1/厕所门04_2/厕所门04_3/开门节点/字", Door).GetComponent<TextMeshPro>();

        }
        public void Init(System.Action endInteractionCallBack,System.Action successCallBack)
        {
            doorController = AddWidget<DoorCtrl_Widget>(Door);
            spriteController = AddWidget<SpriteCtrl_Widget>(Sprite);
            spriteController.spriteNum = washRoomNum;
            // The door receives successCallBack plus the private scare and idle wrappers below.
            doorController.Init(successCallBack, ScareSprite, IdleSprite);
            // Starts at zero, then after 0.5 seconds grows over 0.4 seconds to (0.96, 0.96, 0.57).
            // Only the Z axis eases OutBack.
            transform.localScale = Vector3.zero;
            transform.DOScaleX(0.96f,0.4f).SetDelay(0.5f).SetLink(gameObject);
            transform.DOScaleY(0.96f,0.4f).SetDelay(0.5f).SetLink(gameObject);
            transform.DOScaleZ(0.57f,0.4f).SetDelay(0.5f).SetLink(gameObject).SetEase(Ease.OutBack);
            _endInteractionCallBack = endInteractionCallBack;
            TextMeshPro.text = _character;
            // Opaque white face colour.
            TextMeshPro.faceColor = new Color(1,1,1,1);
        }
        public void StopRotateDoor(bool isContinue)
        {
            // false stops the door's rotation, true resumes it.
            if(!isContinue)
            {
                doorController.StopRotate();
            }
            else
            {
                doorController.ContinueRotate();
            }
        }


        public void RotateDoor(bool isOpen,Ease easetype = Ease.InQuart)
        {
            doorController.RotateTheDoor(isOpen,easetype);
        }

        private void ScareSprite()
        {
            spriteController.ScareSprite();
        }
        private void IdleSprite()
        {
            spriteController.PlayIdle();
        }

        public void TickEndInteraction()
        {
            // Timeline from the call: at 0 s the door closes; at 0.3 s it reopens linearly and
            // success plays; at 1.011 s the shadow and happy reaction start; at 3.211 s the sprite
            // turns back; at 4.211 s the end callback runs.
            DOTween.Sequence()
                .AppendCallback(() =>{
                    // Lowers the door speed and kills running door tweens, so the close does not
                    // compete with an earlier rotation.
                    doorController.windPartDataIns.OpenDoorSpeed = 0.3f;
                    doorController.Door.transform.DOKill();
                    spriteController.PlayIdle();
                    RotateDoor(false);
                })
                .AppendInterval(0.3f)
                .AppendCallback(() =>{
                    RotateDoor(true,Ease.Linear);                    
                    doorController.isFinish = true;
                })
                .AppendCallback(() =>
                {
                    spriteController.PlaySuccess();
                    
                })
                .AppendInterval(0.711f)
                .AppendCallback(() =>{

                    spriteController.ShowShadow();
                    if(washRoomNum == 1)
                    {
                        spriteController.PlayTalk();
                        // Zero duration snaps the sprite to 172 degrees at once.
                        spriteController.transform.DOLocalRotate(new Vector3(0, 172, 0), 0).SetLink(spriteController.gameObject);
                        // The happy sound and animation wait for the voice clip's length in
                        // seconds.
                        ChineseCharacterUtility.Invoke(RefSObject, () =>
                        {
                            Audio.Sound.Play("globalassets.seg/audio/sound/sfxcgxzty017.ogg", false);
                            spriteController.PlayHappy();
                        },Audio.Voice.Play("z_0x98ce.seg/audio/voice/vxzfeng003.ogg", false).Length);
                    }
                    else
                    {
                        Audio.Sound.Play("globalassets.seg/audio/sound/sfxcgxzty017.ogg", false);
                        spriteController.PlayHappy();
                    }
                })
                .AppendInterval(2.2f)
                .AppendCallback(() =>{
                    // Turns the sprite to 180 degrees over 0.5 seconds.
                    spriteController.transform.DOLocalRotate(new Vector3(0, 180, 0), 0.5f).SetLink(spriteController.gameObject);                 
                    spriteController.PlayIdle();
                })
                .AppendInterval(1f)
                .AppendCallback(() => {
                    // The sequence is linked to this room's GameObject, so destroying the room
                    // kills it before the callback runs.
                    _endInteractionCallBack?.Invoke();
                }).SetLink(gameObject);
        }

        public void FindOutside(Transform outParent)
        {
        }
    }
}
