/*
 * Drives the gift box model through Animator triggers, timed sounds and particle objects, and
 * hands the shared gift reveal to a GiftBoxCommonShowWidget. Init must run first: it creates that
 * common widget and hides the effect objects, and both SetCommonUI and Open rely on the widget.
 * OpenBox runs the Open sequence as a coroutine on RefSObject and keeps its handle, so OnDispose
 * can stop a sequence that is still running.
 */
using DG.Tweening;
using ILRuntime.Redstone;
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Video;
using static UnityEngine.ParticleSystem;

namespace Hotfix.ChineseCharacter.OpenGift
{
    public class GiftBoxControllerWidget : BaseWidgetWithSObject
    {
        ParticleSystem _jimuEF;
        public Animator boxAnim;
        public GameObject commonPartRef;
        public GameObject showEFObj;
        public GameObject JimuEFObj { get; protected set; }
        public GameObject JimuEFObj2 { get; protected set; }

        public void Init(OpenGiftProxy proxy, Camera camera, System.Action showGiftOverShow)
        {
            _boxCommonBase = this.AddWidget<GiftBoxCommonShowWidget>(this.commonPartRef.transform);
            this._boxCommonBase.InitGiftBox(proxy, camera, showGiftOverShow);
            // Both block effects and the top effect start hidden; ShowBlocks turns the block
            // effects on.
            JimuEFObj2.SetActive(false);
            JimuEFObj.SetActive(false);
            showEFObj.SetActive(false);
        }

        public void SetCommonUI(Transform playerRt, Transform spriteRt)
        {
            this._boxCommonBase.SetCommonUI(playerRt, spriteRt);
        }

        public void OpenBox()
        {
            // Calling this again overwrites the handle, so OnDispose can stop only the most recent
            // sequence.
            this._openHandler = ChineseCharacterUtility.StartCor(RefSObject, Open());
        }

        GiftBoxCommonShowWidget _boxCommonBase;
        ILRSCoroutine.CoroutineID _openHandler;

        public void JumpOut()
        {
            Audio.Sound.PlayAsync("opengiftmoveblocks.seg/audio/sound/sfxcggg01101_1.ogg", Token);
            boxAnim.SetTrigger("Jump");
        }
        public void ShowBlocks()
        {
            JimuEFObj.SetActive(true);
            JimuEFObj2.SetActive(true);
            boxAnim.SetTrigger("Jimu");
            // The sound follows the "Jimu" trigger 1.1 s later.
            ChineseCharacterUtility.Invoke(() => {
                Audio.Sound.PlayAsync("opengiftmoveblocks.seg/audio/sound/sfxcggg01100.ogg", Token);
            }, 1.1f);

        }
        public IEnumerator Open()
        {
            // The opening sound is stopped explicitly after 2.5 s. The next cue plays, and 0.2 s
            // later the common widget shows the gift, about 2.7 s after the trigger.
            boxAnim.SetTrigger("Open");
            Audio.Sound.PlayAsync("opengiftmoveblocks.seg/audio/sound/sfxcggg01022.ogg", Token, true);
            yield return Coro.Wait(2.5f);
            Audio.Sound.GetInfo("opengiftmoveblocks.seg/audio/sound/sfxcggg01022.ogg")?.Stop(false, true);
            Audio.Sound.PlayAsync("opengiftcommon.seg/audio/sound/sfxcggg01030.ogg", Token);
            yield return Coro.Wait(0.2f);
            this._boxCommonBase.PrepareAndShowGiftBox();

        }
        public void Close()
        {

            boxAnim.SetTrigger("Close");
            ChineseCharacterUtility.Invoke(() => {
                Audio.Sound.PlayAsync("opengiftmoveblocks.seg/audio/sound/sfxcggg01021.ogg", Token);
            }, 0.2f);

        }
        protected override void OnDispose()
        {
            base.OnDispose();
            // Only a sequence that OpenBox actually started is removed.
            if (_openHandler != null)
                ChineseCharacterUtility.RemoveCor(_openHandler);
        }
        protected GiftBoxControllerWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            this.boxAnim = this.transform.GetComponent<Animator>();
            this.commonPartRef = BaseView.FindObject("GiftBoxCommonShow", this.transform);
            this.showEFObj = BaseView.FindObject("礼物盒顶端展示特效", this.transform);
            // Both block effects are looked up under this object, so it must exist before the next
            // two lookups run.
            GameObject lizi = BaseView.FindObject("tuntunguai_1/", this.transform);

            this.JimuEFObj2 = BaseView.FindObject("GameObject/汉字@拟人礼物盒_开礼物4_变出积木_dj/方块出现特效", lizi.transform);
            this.JimuEFObj = BaseView.FindObject("方块出现特效_1", lizi.transform);

        }
    }
}
