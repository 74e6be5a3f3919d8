/*
 * Drives the gift box creature in the splice-card opening: its rise into view, its reaction to
 * each hit, and the final knockout. InitFinder resolves the child objects and Initialize hooks
 * LateUpdate. Init must run before the other calls, because it creates the shared
 * GiftBoxCommonShowWidget and the fixed target positions. Each GetAttack picks move targets from
 * the hit count stored by the previous hit, then starts AfterAttack. AfterAttack compares the
 * proxy's current count with its target count to choose an idle, angry, flustered or dead
 * reaction. Tweens move the helper transforms _tempVec and _tempLastPos, and once the count
 * reaches the target, LateUpdate copies _tempLastPos onto Head.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using Object = UnityEngine.Object;



namespace Hotfix.ChineseCharacter.OpenGift
{
    public class SCGiftBoxControllerWidget : BaseWidget
    {
        public Transform Head { get; private set; }
        public Transform Tou { get; private set; }

        public GameObject CommonPartRef { get; private set; }
        public GameObject Anger0Obj { get; private set; }
        public GameObject Anger1Obj { get; private set; }
        public GameObject Anger2Obj { get; private set; }
        public GameObject AngerEfObj { get; private set; }
        public GameObject AttackEfObj { get; private set; }
        
        private Animator _boxAnim;
        private OpenGiftSceneCamWidget _mainCamW;
        private Transform _stage;
        private Transform _shadowTrans;
        private Transform _shadowBoxParent;
        private Transform _tempVec;
        private Transform _tempLastPos;
        private ParticleSystem _anger0;
        private ParticleSystem _anger1;
        private ParticleSystem _anger2;
        private ParticleSystem _angerSmokeEF;
        private ParticleSystem _attackEF;
        private float _time;
        private GiftBoxCommonShowWidget _boxCommonBase;
        /// <summary>
        /// Hit count stored by the last AfterAttack branch; GetAttack uses it to pick targets and
        /// LateUpdate uses it to detect the dead state.
        /// </summary>
        private int _attackTimes;
        private bool _isJumbDown;

        /// <summary>
        /// Set in Init: the MPos values are the first move targets of a hit, and the Pos values are
        /// where the box comes to rest.
        /// </summary>
        private Vector3 _firstPos;
        private Vector3 _fsMPos;
        private Vector3 _secondPos;
        private Vector3 _stMPos;
        private Vector3 _thirdPosWorld;
        private Vector3 _lastPos;
        private Vector3 _tempPos;
        private Vector3 _tempFinPos;
        /// <summary>
        /// Coroutine of the latest AfterAttack; _attackSerial numbers each run so that only the
        /// newest run clears this ID.
        /// </summary>
        private ILRSCoroutine.CoroutineID _getAttackCor;
        private int _attackSerial;
        private ILRSCoroutine.CoroutineID _moveUpId;
        private OpenGiftProxy _openGiftProxy;

        protected SCGiftBoxControllerWidget(Transform transform) : base(transform)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();
            _openGiftProxy = AppCore.Facade.GetProxy<OpenGiftProxy>("OpenGiftProxy");
            _boxAnim = gameObject.GetComponent<Animator>();
            // The grandparent of this widget; BMoveUp tweens its Y to lift the whole box.
            _stage = transform.parent.parent;
            // OnDispose removes this hook.
            gameObject.HandleLateUpdateEvent(LateUpdate);
        }

        public void SetUseSomeTrans(OpenGiftSceneCamWidget mainW, GameObject shadowTrans, GameObject shadowBoxParent, GameObject tempVec, GameObject tempLastPos)
        {
            _shadowTrans = shadowTrans.transform;
            _shadowBoxParent = shadowBoxParent.transform;
            _tempVec = tempVec.transform;
            _tempLastPos = tempLastPos.transform;
            _mainCamW = mainW;
            _shadowTrans.GetChild(0).GetChild(0).position = new Vector3(-0.024f, 2.9f, -0.83f);
        }

        public void SetCommonUI(Transform pr, Transform sr)
        {
            // Needs Init first, because _boxCommonBase is created there.
            _boxCommonBase.SetCommonUI(pr, sr);
        }

        public void Init(OpenGiftProxy proxy, Camera camera, System.Action showGiftOverShow)
        {
            // CommonPartRef, Tou and the effect objects come from InitFinder, so this must run
            // after it.
            _boxCommonBase = AddWidget<GiftBoxCommonShowWidget>(CommonPartRef.transform);
            _boxCommonBase.InitGiftBox(proxy, camera, showGiftOverShow);
            
            Anger0Obj.SetActive(false);
            Anger1Obj.SetActive(false);
            Anger2Obj.SetActive(false);
            // AngerEfObj is left as it is here; AfterAttack hides and shows it.
            AttackEfObj.SetActive(false);

            _anger0 = Anger0Obj.GetComponent<ParticleSystem>();
            _anger1 = Anger1Obj.GetComponent<ParticleSystem>();
            _anger2 = Anger2Obj.GetComponent<ParticleSystem>();
            _angerSmokeEF = AngerEfObj.GetComponent<ParticleSystem>();
            _attackEF = AttackEfObj.GetComponent<ParticleSystem>();

            // Both rest positions keep Tou's local x (shifted by -0.15) and z and differ only in
            // height: -0.63 before the halfway hit and -0.235 at it.
            _firstPos = new Vector3(Tou.localPosition.x - .15f, -.63f, Tou.localPosition.z);
            _fsMPos = new Vector3(.016f, .9f, -.5f);
            _secondPos = new Vector3(Tou.localPosition.x - .15f, -0.235f, Tou.localPosition.z);
            _stMPos = new Vector3(.016f, .9f, -0.7f);
            _thirdPosWorld = new Vector3(0.016f, 0.5f, 1);
            _lastPos = new Vector3(.016f, -.15f, 1.83f);
        }

        public void OpenBox()
        {
            _boxCommonBase.PrepareAndShowGiftBox(.5f, 0, null, null);
        }


        public void BoxMoveUp(System.Action callback)
        {
            // The ID is kept so that OnDispose can stop the rise.
            _moveUpId = ChineseCharacterUtility.StartCor(BMoveUp(callback));
        }

        private IEnumerator BMoveUp(System.Action callback)
        {
            // The shadow is moved under the animated box's parent and onto the shadow anchor
            // before the rise starts.
            _shadowTrans.parent = _boxAnim.gameObject.transform.parent;
            _shadowTrans.position = _shadowBoxParent.position;
            _shadowTrans.GetChild(0).GetChild(0).position = new Vector3(0, 3.027f , -.54f);
            yield return Coro.Wait(.15f);
            
            Audio.Sound.PlayAsync("opengiftsplicecard.seg/audio/sound/sfxcggg01031.ogg", Token);
           // The 1 s stage tween starts at the 0.15 s mark, so it is still running when JumpOut
           // fires and the callback is invoked at about 0.95 s.
           _stage.DOMoveY(-0.0148f, 1f).SetEase(Ease.Linear).SetLink(_stage.gameObject);

            transform.DOScale(Vector3.one, 0.2f).SetLink(gameObject);

            yield return Coro.Wait(0.8f);
            Audio.Sound.PlayAsync("opengiftsplicecard.seg/audio/sound/sfxcggg01031_1.ogg", Token);
            JumpOut();
            callback?.Invoke();
        }

        public void JumpOut()
        {
           _boxAnim.SetTrigger("JumpOut");
        }

        public void GetAttack(System.Action callback = null)
        {
            // Anger effects left from the halfway reaction are hidden before the new hit plays.
            if (Anger0Obj.activeSelf)
            {
                Anger0Obj.SetActive(false);
            }

            if (Anger1Obj.activeSelf)
            {
                Anger1Obj.SetActive(false);
            }

            if (Anger2Obj.activeSelf) {
                Anger2Obj.SetActive(false);
            }

            
            // Both targets default to Head's local position, so they stay there when no branch
            // below matches.
            _tempVec.localPosition = Head.localPosition;
            _tempPos = _tempVec.localPosition;
            _tempFinPos = _tempVec.localPosition;
            var tarC = _openGiftProxy.GetTargetCount();
            // Uses the count from the previous hit. With a target of 6: counts 0–2 take the first
            // pair, 3 takes the second, 4 and 5 keep the defaults, and 6 or more changes only the
            // final target. With an odd target such as 5 the half is 2.5, which an integer never
            // equals, so the second pair is not chosen.
            if (_attackTimes < (tarC / 2f)) {
                _tempPos = _fsMPos;
                _tempFinPos = _firstPos;
            }
            else if (_attackTimes == tarC / 2f) {
                _tempPos = _stMPos;
                _tempFinPos = _secondPos;
            }
            else if (_attackTimes >= tarC) { 
                _tempFinPos = _thirdPosWorld;
            }
          
            // World-space move that starts after 0.35 s and reaches _tempPos at 0.5 s, close to
            // the camera shake at 0.45 s in AfterAttack.
            _tempVec.DOMove(_tempPos, 0.15f).SetEase(Ease.Linear).SetDelay(0.35f).SetLink(_tempVec.gameObject);
            // An earlier AfterAttack is not stopped here, so rapid hits run side by side; the
            // serial check at the end of AfterAttack sorts out which run clears the ID.
            _getAttackCor = ChineseCharacterUtility.StartCor(AfterAttack(callback));
        }
        private IEnumerator AfterAttack(System.Action callback)
        {
            // The serial is taken before any wait, so a later call bumps it and marks this run as
            // stale.
            var serial = ++_attackSerial;
            yield return Coro.Wait(.3f);
            AppCore.Facade.SendNotification("opengiftcommoncmds_up_progress_bar");
            Audio.Sound.PlayAsync("opengiftsplicecard.seg/audio/sound/sfxcggg01109.ogg", Token);

            _boxAnim.SetTrigger("GetAttack");
            AngerEfObj.SetActive(false);
            if (!AttackEfObj.activeSelf)
            {
                AttackEfObj.SetActive(true);
            }

            // Stop then Play restarts the burst from its beginning even if it is still playing.
            _attackEF.Stop();
            _attackEF.Play();
            yield return Coro.Wait(0.15f);
            _mainCamW.ShakePosition(new Vector3(0.6f, 0.1f, 0.6f));
            // The branch is chosen from the count after this hit, but _tempFinPos was chosen in
            // GetAttack from the count before it. For example, with target 6, previous 2 and
            // current 3, this takes the angry branch yet moves to _firstPos.
            var count = _openGiftProxy.GetCurrentCount();
            var tarC = _openGiftProxy.GetTargetCount();
            if (count < (tarC / 2f))
            {
                _isJumbDown = true;
                _boxAnim.SetTrigger("Idle");
                _attackTimes = count;
                yield return Coro.Wait(.2f);
                
                // Local move to the rest target; _isJumbDown is cleared only when the tween
                // completes.
                _tempVec.DOLocalMove(_tempFinPos, 0.2f).SetEase(Ease.Linear).OnComplete(() =>
                {
                    _isJumbDown = false;
                }).SetLink(_tempVec.gameObject);
            }
            else if (count == tarC / 2f)
            {
                _isJumbDown = true;
                _time = 0;
                _boxAnim.SetTrigger("Angry");
                yield return Coro.Wait(.2f);
                _tempVec.DOLocalMove(_tempFinPos, 0.15f).SetEase(Ease.Linear).OnComplete(() =>
                {
                    _isJumbDown = false;
                }).SetLink(_tempVec.gameObject);
                _attackTimes = count;
                Audio.Sound.PlayAsync("opengiftsplicecard.seg/audio/sound/sfxcggg01108.ogg", Token);
                Audio.Sound.PlayAsync("opengiftsplicecard.seg/audio/sound/sfxcggg01110.ogg", Token);

                // The anger effects appear 0.28 s after the move starts, and the smoke follows
                // 1.42 s after that.
                yield return Coro.Wait(0.28f);
                if (!Anger0Obj.activeSelf)
                {
                    Anger0Obj.SetActive(true);
                }
                
                if (!Anger1Obj.activeSelf)
                {
                    Anger1Obj.SetActive(true);
                }
                
                if (!Anger2Obj.activeSelf)
                {
                    Anger2Obj.SetActive(true);
                }
                
                _anger0.Stop();
                _anger1.Stop();
                _anger2.Stop();

                _anger0.Play();
                _anger1.Play();
                _anger2.Play();

                yield return Coro.Wait(1.42f);
                if (!AngerEfObj.activeSelf)
                {
                    AngerEfObj.SetActive(true);
                }

                _angerSmokeEF.Stop();
                _angerSmokeEF.Play();
                // The callback is invoked only in this halfway branch; the other reactions end
                // without calling it.
                callback?.Invoke();
                // This wait keeps _getAttackCor set for another 3 s before the serial check below.
                yield return Coro.Wait(3f);
            }
            
            else if (count >= tarC)
            {
                // Storing a count at or above the target switches on the LateUpdate copy, so Head
                // follows _tempLastPos from here on.
                _attackTimes = count;
                // _tempLastPos is placed at _thirdPosWorld in world space and flipped before the
                // knockout path starts.
                _tempLastPos.position = _thirdPosWorld;
                _tempLastPos.eulerAngles = new Vector3(0,-90,180);
                _boxAnim.SetTrigger("Dead");
                Audio.Sound.PlayAsync("opengiftsplicecard.seg/audio/sound/sfxcggg01105.ogg", Token);
                
                // Three-point Catmull-Rom path over 1 s, running through the midpoint lifted by
                // 0.5. From (0.016, 0.5, 1) to (0.016, -0.15, 1.83) the middle point is (0.016,
                // 0.675, 1.415).
                _tempLastPos.DOLocalPath(new[] { _tempLastPos.position, (_lastPos - _tempLastPos.position) / 2 + Vector3.up * .5f + _tempLastPos.position, _lastPos }, 1, PathType.CatmullRom, PathMode.Full3D, 10).SetEase(Ease.Linear).SetLink(_tempLastPos.gameObject);
                _tempLastPos.DORotate(new Vector3(0, -90, 90), 1).SetEase(Ease.Linear).SetLink(_tempLastPos.gameObject);
            }
            else
            {
                // Counts between the half and the target, such as 4 or 5 of 6, give the flustered
                // reaction.
                yield return Coro.Wait(0.05f);
                _isJumbDown = true;
                yield return Coro.Wait(.2f);

                // This branch moves in world space with DOMove, while the first two branches use
                // local moves.
                _tempVec.DOMove(_tempFinPos, 0.15f).SetEase(Ease.Linear).OnComplete(() => {
                    _isJumbDown = false;
                }).SetLink(_tempVec.gameObject);
                _attackTimes = count;
                _boxAnim.SetTrigger("Flustered");
                Audio.Sound.PlayAsync("opengiftsplicecard.seg/audio/sound/sfxcggg01034.ogg", Token);
            }

            yield return Coro.Wait(.15f);
            // Only the newest run clears _getAttackCor, so an older run that finishes later leaves
            // the newer ID in place.
            if (serial == _attackSerial)
            {
                if (_getAttackCor != null)
                {
                    ChineseCharacterUtility.RemoveCor(_getAttackCor);
                }

                _getAttackCor = null;
            }
        }

        private void LateUpdate()
        {
            // The zero check keeps Head free before the first hit, even with a target of 0, where
            // 0 >= 0 would hold.
            if (_attackTimes != 0)
            {
                var tarC = _openGiftProxy.GetTargetCount();
                if (_attackTimes >= tarC)
                {
                    // Copies the world pose every late update, so Head tracks the knockout path
                    // and rotation tweened on _tempLastPos.
                    Head.position = _tempLastPos.position;
                    Head.eulerAngles = _tempLastPos.eulerAngles;
                }
            }
        }
        

        protected override void InitFinder()
        {
            base.InitFinder();
            // Paths are relative to this widget. Anger0Obj is searched under Head, so it sits in
            // Head's hierarchy, while the other effects are searched from the root.
            Head = BaseView.FindObject("tuntunguai_1/tuntunguai_2/tuntunguai_3/tuntunguai_4", transform).transform;
            Tou = BaseView.FindObject("tuntunguai_1/tuntunguai_2/tuntunguai_3/GameObject", transform).transform;
            CommonPartRef = BaseView.FindObject("GiftBoxCommonShow", transform);
            Anger0Obj = BaseView.FindObject("礼物盒生气特效-警号", Head.transform);
            Anger1Obj = BaseView.FindObject("礼物盒生气特效-冒火", transform);
            Anger2Obj = BaseView.FindObject("礼物盒生气特效-冒烟", transform);
            AngerEfObj = BaseView.FindObject("礼物盒喷烟雾特效", transform);
            AttackEfObj = BaseView.FindObject("礼物盒受击特效2", transform);
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            // Unhooks LateUpdate only while the GameObject still exists.
            if (null != gameObject)
            {
                gameObject.UnHandleLateUpdateEvent(LateUpdate);
            }
            // Stopping both coroutines keeps them from driving transforms and effects after
            // disposal.
            if (_moveUpId != null)
            {
                ChineseCharacterUtility.RemoveCor(_moveUpId);
            }

            if (_getAttackCor != null)
            {
                ChineseCharacterUtility.RemoveCor(_getAttackCor);
            }
        }
    }
}
