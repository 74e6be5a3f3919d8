/*
 * Animates one word card through a round of the lesson. Init reparents the card under the given
 * transform, records its local rest position, hides it below at local Y -4 and stores the
 * write-finish callback, so it must run before any other method. MoveToScreenCenter first runs
 * ShowCard (rise, then flip), then flies the card along a curve to the target while rotating and
 * scaling it. When that ends it sends the card's number in a notification, hides the card and, on
 * TV, waits for Enter to request auto-writing. MoveBack returns the card to its rest pose and then
 * fires the stored callback.
 */
using System;
using UnityEngine;
using DG.Tweening;
using Babybus.Evo.RemoteControl;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5199
{
    public class CardController038 : BaseWidgetWithSObject
    {
        /// <summary>
        /// Switched on when the MoveBack tweens finish.
        /// </summary>
        public GameObject LightingEffect { get; private set; }//卡牌加强光效反馈
        public GameObject ShowEffect { get; private set; }//卡牌加强光效反馈
        public GameObject TailEffect { get; private set; }//卡牌加强光效拖尾
        /// <summary>
        /// MoveBack recolours the first material of this renderer.
        /// </summary>
        public MeshRenderer StrokeMeshRenderer { get; private set; }
        /// <summary>
        /// Sent as the payload of the card notification so the receiver can tell which card
        /// arrived.
        /// </summary>
        public int wordNum;
        /// <summary>
        /// 汉字书写完毕后回调
        /// </summary>
        private Action _writeFinishCallBack;
        private Transform _thisTrans;
        /// <summary>
        /// Captured after SetParent, so it is relative to the parent passed to Init; MoveBack
        /// tweens back to it.
        /// </summary>
        private Vector3 _oriPos;
        /// <summary>
        /// Cached in Init; decides whether the Enter handler is bound and unbound.
        /// </summary>
        private bool _isTv;
        /// <summary>
        /// Intermediate world Euler angles for the first 0.4 s step of MoveToScreenCenter's
        /// rotation sequence.
        /// </summary>
        public Vector3 tempVec3 = new Vector3(8.3f, 167.5f, 357.3f);

        protected CardController038(Transform transform)
            : base(transform)
        {

        }

        protected override void InitFinder()
        {
            base.InitFinder();
            LightingEffect = BaseView.FindObject("卡牌加强发光效果", transform);
            ShowEffect = BaseView.FindObject("卡牌上升飞出效果-反馈", transform);
            TailEffect = BaseView.FindObject("卡牌上升飞出效果-拖尾", transform);
            StrokeMeshRenderer = BaseView.FindObject("wordMesh", transform).GetComponent<MeshRenderer>();
        }
        /// <summary>
        /// Reparenting happens before the local position is read, so _oriPos is measured in the new
        /// parent's space.
        /// </summary>
        public void Init(int num, Transform magicTrans, Action writeFinishCallBack)
        {
            _isTv = ChineseCharacterUtility.IsTV();
            wordNum = num;
            _thisTrans = transform;
            _thisTrans.SetParent(magicTrans);
            _oriPos = _thisTrans.localPosition;
            // Start below the rest area; ShowCard raises the card to local Y -1.7.
            _thisTrans.localPosition = new Vector3(0, -4, 0);
            gameObject.SetActive(true);
            _writeFinishCallBack = writeFinishCallBack;
        }
        /// <summary>
        /// Timeline: a 0.4 s linear rise with the trail on, then a 0.6 s 180° turn about local Y.
        /// The show effect starts 0.2 s into the turn, and the callback runs 0.5 s after the turn
        /// ends, about 1.5 s in all.
        /// </summary>
        public void ShowCard(Action callBack)
        {
            Audio.Sound.Play("z_0x5199.seg/audio/sound/sfxcgxzxie14402.ogg", false);
            TailEffect.SetActive(true);
            _thisTrans.DOLocalMoveY(-1.7f, 0.4f).SetEase(Ease.Linear).SetLink(_thisTrans.gameObject)
                .OnComplete(() =>
            {
                TailEffect.SetActive(false);
                ChineseCharacterUtility.Invoke(RefSObject, 0.2f, () => { ShowEffect.SetActive(true); });
                _thisTrans.DOLocalRotate(new Vector3(0, 180, 0), 0.6f, RotateMode.LocalAxisAdd).SetEase(Ease.InOutQuart).SetLink(_thisTrans.gameObject)
                    .OnComplete(() =>
                {
                    ChineseCharacterUtility.Invoke(RefSObject, 0.5f, () => { callBack?.Invoke(); });
                });
            });
        }
        public void MoveToScreenCenter(Transform targetTrans)
        {
            ShowCard(() =>
            {
                // The card flies on layer 12; MoveBack puts it back on layer 0.
                ChineseCharacterUtility.ChangeLayer(transform, 12);
                // The midpoint is lowered by one unit so the path sags. Example: from (0,0,0) to
                // (4,2,0) the midpoint (2,1,0) becomes (2,0,0).
                Vector3 controlPoint = _thisTrans.position + (targetTrans.position - _thisTrans.position) * 0.5f - new Vector3(0, 1, 0);
                //卡牌移动动画
                _thisTrans.DOPath(new Vector3[] { controlPoint, targetTrans.position }, 0.9f, PathType.CatmullRom, PathMode.Full3D).SetEase(Ease.InOutCubic).SetLink(_thisTrans.gameObject);
                // The 0.4 s and 0.6 s rotations add up to the 1 s scale tween; the path takes 0.9
                // s. After the rotations the card hides, and the TV binding follows 0.2 s later.
                DOTween.Sequence().SetLink(gameObject)
                //扇子格式动画
                    .Append(_thisTrans.DORotate(tempVec3, 0.4f).SetLink(gameObject))
                    .Append(_thisTrans.DORotate(targetTrans.eulerAngles, 0.6f).SetLink(gameObject))
                    .AppendCallback(() =>
                    {
                        AppCore.Facade.SendNotification("interaction_0x5199_init_ui_card", wordNum);
                        gameObject.SetActive(false);
                    }).AppendInterval(0.2f).AppendCallback(() => { if (_isTv) { BindTvButton(); } }).SetEase(Ease.InOutCubic);
                _thisTrans.DOScale(targetTrans.localScale, 1).SetEase(Ease.InOutCubic).SetLink(_thisTrans.gameObject);
            });
        }
        /// <summary>
        /// All three tweens last 1 s, so the callback on the scale tween marks the end of the whole
        /// return.
        /// </summary>
        public void MoveBack()
        {
            StrokeMeshRenderer.materials[0].color = new Color(0.34117648f, 0.101960786f, 0.46666667f);
            gameObject.SetActive(true);
            Audio.Sound.Play("z_0x5199.seg/audio/sound/sfxcgxzxie14401.ogg", false);
            _thisTrans.DOLocalMove(_oriPos, 1).SetEase(Ease.Linear).SetLink(_thisTrans.gameObject);
            // Without LocalAxisAdd this is an absolute local rotation target.
            _thisTrans.DOLocalRotate(new Vector3(210f, -180, 180), 1).SetEase(Ease.Linear).SetLink(_thisTrans.gameObject);
            _thisTrans.DOScale(0.4f, 1).SetEase(Ease.Linear).SetLink(_thisTrans.gameObject)
            .OnComplete(() =>
            {
                LightingEffect.SetActive(true);
                ChineseCharacterUtility.ChangeLayer(transform, 0);
                _writeFinishCallBack?.Invoke();
            });
        }
        /// <summary>
        /// Adds 1800° (five full turns) about local Y over 1 s while rising 0.8 world units, then
        /// hides the card when the spin ends.
        /// </summary>
        public void ShowDis()
        {
            _thisTrans.DOLocalRotate(new Vector3(0, 1800, 0), 1, RotateMode.LocalAxisAdd).SetEase(Ease.InOutCubic).SetLink(_thisTrans.gameObject)
                .OnComplete(() =>
            { gameObject.SetActive(false); });
            _thisTrans.DOMoveY(_thisTrans.position.y + 0.8f, 1).SetEase(Ease.InOutCubic).SetLink(_thisTrans.gameObject);
        }

        #region TV按键
        private void BindTvButton()
        {
            RemoteControlManager.Caster.Add("HandlePress", OnEnterButtonPress);
        }
        private void UnBindTvButton()
        {
            RemoteControlManager.Caster.Remove("HandlePress", OnEnterButtonPress);
        }
        /// <summary>
        /// Ignores presses unless the default manifest is active and the button is Enter. It
        /// unbinds afterwards, so one press sends one auto-write request.
        /// </summary>
        private void OnEnterButtonPress(object o)
        {
            if (RemoteControlManager.CurrentManifest.key != TVRemoteProxy.DefaultManifestName)
            {
                return;
            }
            if ((RemoteControlButton)o != RemoteControlButton.Enter) return;

            AppCore.Facade.SendNotification("interaction_0x5199_auto_write");
            if (_isTv)
                UnBindTvButton();

        }
        #endregion
        /// <summary>
        /// Also removes the Enter handler in case no press came after binding.
        /// </summary>
        protected override void OnDispose()
        {
            base.OnDispose();
            if (_isTv) UnBindTvButton();
        }
    }
}
