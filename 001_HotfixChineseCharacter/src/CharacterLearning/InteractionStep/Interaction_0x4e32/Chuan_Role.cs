/*
 * Drives a character that slides in and out along its local Y axis and switches Animator states by
 * trigger. The Animator is fetched in InitFinder, so the trigger methods rely on that having run
 * first.
 */
using App.Main;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4e32
{
    public class Chuan_Role : BaseWidgetWithSObject
    {
        #region OpCode
        public Animator RoleAnimater { get; private set; }

        public void Show()
        {
            gameObject.SetActive(true);
            // Rises to local Y 0.424 over 0.5 seconds. On arrival it sends the finish-effect
            // notification, then waits the length of the voice clip it has just started before
            // triggering Happy.
            transform.DOLocalMoveY(0.424f, 0.5f).SetLink(gameObject).OnComplete(()=>
            {
                // 停稳后，开始说话这一段
                Speak();
                AppCore.Facade.SendNotification("characterlearningcmds_show_finish_effect");
                ChineseCharacterUtility.Invoke(RefSObject, ()=> Happy(),Audio.Voice.Play("z_0x4e32.seg/audio/voice/vxzchuan009.ogg").Length);
            });
        }

        public void Hide()
        {
            
            // Deactivation waits for the 0.5-second drop to -1.2 to complete.
            transform.DOLocalMoveY(-1.2f, 0.5f).OnComplete(() =>
            {
                gameObject.SetActive(false);
            }).SetLink(gameObject);
        }

        public void Speak()
        {
            RoleAnimater.SetTrigger("Speak");
        }

        public void Idle()
        {
            RoleAnimater.SetTrigger("Idle");
        }
        public void Happy()
        {
            RoleAnimater.SetTrigger("Happy");
        }

        #endregion
        #region Initialization
        protected Chuan_Role(Transform transform) : base(transform)
        {}

        protected override void InitFinder()
        {
            base.InitFinder();
            RoleAnimater = gameObject.GetComponent<Animator>();
        }
		#endregion

        #region CallMethod

        #endregion

        #region Callback

        #endregion

        #region OtherMethod
        public void FindOutside(Transform outParent)
        {
        }
        #endregion
    }
}
