/*
 * A slingshot widget for a word-shooting gift game. Tapping the launcher plays the current word's
 * audio with a blinking speaker. Clicking a target starts a coroutine that hides the target, turns
 * the launcher toward it, shows a growing aim arrow for half a second, then launches the bullet
 * with a DOTween jump and a trail effect. Hit() or the miss path then resets the bullet and makes
 * the launcher usable again. Init must supply the scene camera before any target is clicked,
 * because the arrow's aim is worked out through that camera.
 */
using App.Main;
using Babybus.Evo.RemoteControl;
using DG.Tweening;
using ILRuntime.Redstone;
using static ILRuntime.Redstone.ILRSCoroutine;
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

namespace Hotfix.ChineseCharacter.OpenGift
{
    public class SlingshotCtrlWidget : BaseWidget
    {
        public GameObject ArrowObj { get; private set; }                      
        public GameObject Bullet { get; private set; }                        
        public GameObject SpeakerParent { get; private set; }                 
        public GameObject TermParent { get; private set; }                    
        public GameObject Trailing { get; private set; }                      
        public GameObject HintStartPoint { get; private set; }
        public GameObject HitNoneEffectParent { get; private set; }
        public GameObject Tong_yong_dao_ju_tuo_wei02 { get; private set; }
        public GameObject Catapult { get; private set; }
        /// <summary>
        /// Fixed poses: the arrow's rest rotation, the trailing part's pulled-back position while
        /// aiming, and the bullet's rest position and launch rotation.
        /// </summary>
        private readonly Vector3 _arrowShootRot = new Vector3(20, -180, 0);
        private readonly Vector3 _trailingShootPos = new Vector3(0, 1, 3.5f);
        private readonly Vector3 _oriBulletPos = new Vector3(0, .55f, -0.35f);
        /// <summary>
        /// Landing offsets added to the target point: 4 units up for the miss jump and 0.8 up for
        /// the jump that reaches the target.
        /// </summary>
        private readonly Vector3 _hitOffset = new Vector3(0, 4, 0);
        private readonly Vector3 _hitOffsetTwo = new Vector3(0, 0.8f, 0);
        private readonly Vector3 _oriBulletRot = new Vector3(-90, 0, 0);

        private Transform _trailingTrans;
        private TrailRenderer _trailRenderer;
        private Transform _bulletTrans;
        private Transform _hitNoneEffectParent;
        private Transform _hintStartPoint;
        private Transform _arrowParent;
        private Vector3 _arrowRotateOffset;
        private GameObject[] _speakerObjs;
        private string _word;
        private TextMeshPro _pinyinText;
        private TextMeshPro _termText;
        private SpriteRenderer[] _arrowRenderers;
        private BoxCollider _bulletBoxCollider;
        private BoxCollider _trailingBoxCollider;
        private OpenGiftProxy _giftProxy;
        /// <summary>
        /// Cycles 1, 2, 0 on each call to ShowHitNoneEffect; it is only counted here.
        /// </summary>
        private int _hitNoneEffectCount;
        /// <summary>
        /// Gate for input. Start and ReSetBullet set it; ClickPoloItem clears it, so a second click
        /// cannot start another shot while one is in flight.
        /// </summary>
        private bool _isCanControl;
        private bool _isMouseDown;
        private float _speed;
        private float _axisX;
        private float _parentY;
        /// <summary>
        /// Set by ClickPoloItem and read once by LaunchBullet, which clears it again. It chooses
        /// between the jump that reaches the target and the miss path.
        /// </summary>
        private bool _isHitPolo = false;
        private Camera _sceneCamera;
        private ISObject _refSObject;
        private Action _startGuideCallBack;
        private Action _stopGuideCallBack;
        private Vector3 _hitPoint;

        private CoroutineID _showArrowCor;
        private CoroutineID _clickShootCor;
        private Tween _bulletRotateTween;
        private Tween _bulletMoveTween;
        private Vector3 _startP;
        private Vector3 _endP;
        private Vector3 _dir;
        private Vector3 _rayStartPos;
        private Vector3 _rayDir;
        private Vector3 _viewStartP;
        private Vector3 _vieEndP;
        private Tween _speakerTween;

        protected SlingshotCtrlWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();

            ArrowObj = BaseView.FindObject("提示箭头", transform);
            Catapult = BaseView.FindObject("汉字@汉字水球发射器_NOani_0", transform);
            Bullet = BaseView.FindObject("汉字@汉字水球发射器_NOani_0/FSQ_1/cx_1子弹", transform);
            SpeakerParent = BaseView.FindObject("汉字@汉字水球发射器_NOani_0/FSQ_1/cx_1子弹/喇叭", transform);
            TermParent = BaseView.FindObject("汉字@汉字水球发射器_NOani_0/FSQ_1/cx_1子弹/组词", transform);
            Trailing = BaseView.FindObject("汉字@汉字水球发射器_NOani_0/FSQ_1/FSQ_2/cx_2", transform);
            HintStartPoint = BaseView.FindObject("HintStartPoint", transform);
            HitNoneEffectParent = BaseView.FindObject("HitNoneEffectParent", transform);
            Tong_yong_dao_ju_tuo_wei02 = BaseView.FindObject("通用道具拖尾02", Bullet.transform);
        }

        /// <summary>
        /// Caches components and wires the hierarchy. It must run after InitFinder, because every
        /// cached transform comes from the objects found there.
        /// </summary>
        protected override void Initialize()
        {
            _giftProxy = AppCore.Facade.GetProxy<OpenGiftProxy>(nameof(OpenGiftProxy));
            // x is forced onto the arrow's pitch and z scales its roll in SetArrowObjRotate.
            _arrowRotateOffset = new Vector3(20, 0, 0.68f);
            _speed = 3;
            _refSObject = new SObjectInternal();
            _trailingTrans = Trailing.transform;
            _bulletTrans = Bullet.transform;
            _arrowParent = ArrowObj.transform.GetChild(0);
            _hitNoneEffectParent = HitNoneEffectParent.transform;
            _hintStartPoint = HintStartPoint.transform;
            // Parenting the bullet under the trailing part makes it follow the trailing part's
            // pull-back and release moves.
            _bulletTrans.SetParent(_trailingTrans);
            _trailingBoxCollider = transform.GetChild(1).GetComponent<BoxCollider>();
            _bulletBoxCollider = _bulletTrans.GetComponent<BoxCollider>();
            _bulletBoxCollider.enabled = false;

            // Resting Y of the arrow strip. ShowArrowRenderers slides up from here and
            // HideArrowRenderers snaps back to it.
            _parentY = _arrowParent.localPosition.y;

            _speakerObjs = new GameObject[2];
            Transform speakerTran = SpeakerParent.transform;
            for (int i = 0; i < _speakerObjs.Length; i++)
            {
                // Takes children 1 and 2 and skips child 0, so the speaker parent needs at least
                // three children.
                _speakerObjs[i] = speakerTran.GetChild(i + 1).gameObject;
            }
            _pinyinText = BaseView.FindObject("Pinyin", TermParent.transform).GetComponent<TextMeshPro>();
            _termText = BaseView.FindObject("Term", TermParent.transform).GetComponent<TextMeshPro>();
            GetArrowChildRenderer();

            // The holder is shown and hidden once before the lookup below, whose path starts at a
            // "(Clone)" child of it. This leaves the trail effect present but hidden.
            App.Main.EffectManager.ShowHolders(Tong_yong_dao_ju_tuo_wei02.name, Tong_yong_dao_ju_tuo_wei02);
            App.Main.EffectManager.HideHolders(Tong_yong_dao_ju_tuo_wei02.name, Tong_yong_dao_ju_tuo_wei02);
            _trailRenderer = BaseView.FindObject("通用道具拖尾02(Clone)/Eff_tuowei/Eff_trails01", Tong_yong_dao_ju_tuo_wei02.transform).GetComponent<TrailRenderer>(); 
            AddRemoteControlItemConfig();
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            _refSObject?.Dispose();
            RemoveRemoteControlItemConfig();
            if (_clickShootCor != null)
            {
                // Stops a pending shot so its callbacks do not run on a disposed widget.
                ILRSTunnel.CurrentScene?.Coroutine.Remove(_clickShootCor);
            }
        }

        private void AddRemoteControlItemConfig()
        {
            // Only TV builds register the launcher, anchored on the bullet, with the
            // remote-control manifest. RemoveRemoteControlItemConfig uses the same check, so the
            // add and remove calls stay paired.
            if (!ChineseCharacterUtility.IsTV()) return;
            var config = gameObject.AddComponent<RemoteControlItemConfig>();
            var configInfo = new RemoteControlItemConfigInfo
            {
                item = Catapult,
                anchor = Bullet
            };
            config.configs.Add(configInfo);
            AppCore.Facade.SendNotification("tvremotecontrollercmds_add_item_config",
                TVRemoteProxy.DefaultManifestName,
                config);
        }

        private void RemoveRemoteControlItemConfig()
        {
            if (!ChineseCharacterUtility.IsTV()) return;
            AppCore.Facade.SendNotification("tvremotecontrollercmds_remove_item_config",
                TVRemoteProxy.DefaultManifestName);
        }
        
        public void Start()
        {
            _isCanControl = true;
        }

        public void OnPointerDown(object eventData)
        {
            if (_isCanControl)
            {
                PlaySpeakerAnimation();
            }
        }

        public void SetWord(string word)
        {
            _word = word;
            AppCore.Facade.SendNotification("opengiftshootingpolocmds_show_quest_board", word);
        }

        public void GetArrowChildRenderer()
        {
            // Sizes the array from the strip's child count and hides every sprite. Each child must
            // carry a SpriteRenderer.
            _arrowRenderers = new SpriteRenderer[_arrowParent.childCount];
            for (int i = 0; i < _arrowRenderers.Length; i++)
            {
                _arrowRenderers[i] = _arrowParent.GetChild(i).GetComponent<SpriteRenderer>();
                _arrowRenderers[i].enabled = false;
            }
        }

        public void SetArrowRenderersColor(Color color)
        {
            for (int i = 0; i < _arrowRenderers.Length; i++)
            {
                _arrowRenderers[i].color = color;
            }
        }

        public IEnumerator ShowArrowRenderers(float interval = .021f)
        {
            int i = 1;
            _arrowRenderers[0].enabled = true;
            // Splits the distance back to Y=0 into equal steps and reveals one sprite per step.
            // For example, with 5 sprites and _parentY = -1, moveY is 0.2 and the strip moves to
            // -0.8, -0.6, -0.4 and -0.2.
            float moveY = Mathf.Abs(_parentY) / _arrowRenderers.Length;
            while (i < _arrowRenderers.Length)
            {
                _arrowRenderers[i].enabled = true;
                _arrowParent.DOLocalMoveY(_parentY + (moveY * i), 0.02f).SetEase(Ease.Linear).SetLink(_arrowParent.gameObject);
                yield return Coro.Wait(interval);
                i++;
            }
        }

        public void HideArrowRenderers()
        {
            // A zero-duration tween snaps the strip back to its rest height through DOTween.
            _arrowParent.DOLocalMoveY(_parentY, 0).SetLink(_arrowParent.gameObject);
            for (int i = 0; i < _arrowRenderers.Length; i++)
            {
                _arrowRenderers[i].enabled = false;
            }
        }

        public void Init(Camera sceneCamera, Action startGuideCallBack, Action stopGuideCallBack)
        {
            _sceneCamera = sceneCamera;
            _startGuideCallBack = startGuideCallBack;
            _stopGuideCallBack = stopGuideCallBack;
        }

        /// <summary>
        /// Replays from the start: any running blink is killed first.
        /// </summary>
        public void PlaySpeakerAnimation()
        {
            if (_speakerTween != null)
            {
                _speakerTween.Kill();
            }

            // The first three question types play the single-word audio and blink once. The other
            // three play the combined-term audio and blink twice. Any other type plays nothing and
            // returns before the blink is built.
            int loops = 0;
            switch (_giftProxy.GetCurrentQuestionType())
            {
                case AnswerQuestionType.听音辨字:
                case AnswerQuestionType.看图识字:
                case AnswerQuestionType.象形字:
                    loops = 1;
                    _giftProxy.PlayWordAudio(_word);
                    break;

                case AnswerQuestionType.听音组词:
                case AnswerQuestionType.看图填词:
                case AnswerQuestionType.听音填词:
                    loops = 2;
                    _giftProxy.PlayTermCombineAudio(_word);
                    break;
            }
            if (loops <= 0)
            {
                return;
            }
            // Each loop takes 0.8 s: both icons off, first on at 0.2 s, second on at 0.4 s, both
            // off at 0.6 s, both on at 0.8 s. The last callback clears _speakerTween.
            _speakerTween = DOTween.Sequence()
                .AppendCallback(() => { _speakerObjs[0].SetActive(false); _speakerObjs[1].SetActive(false); })
                .AppendInterval(0.2f)
                .AppendCallback(() => { _speakerObjs[0].SetActive(true); })
                .AppendInterval(0.2f)
                .AppendCallback(() => { _speakerObjs[1].SetActive(true); })
                .AppendInterval(0.2f)
                .AppendCallback(() => { _speakerObjs[0].SetActive(false); _speakerObjs[1].SetActive(false); })
                .AppendInterval(0.2f)
                .AppendCallback(() => { _speakerObjs[0].SetActive(true); _speakerObjs[1].SetActive(true); _speakerTween = null; })
                .SetLoops(loops)
                .SetLink(_speakerObjs[0])
                .SetLink(_speakerObjs[1]);
        }

        /// <summary>
        /// Aims the arrow from the hint point along its forward axis. Six units of that ray go to
        /// viewport space and back to get a direction, and the arrow faces the camera with that
        /// direction as its up vector.
        /// </summary>
        private void SetArrowObjRotate()
        {
            _rayStartPos = _hintStartPoint.position;
            _rayDir = _hintStartPoint.forward;

            _viewStartP = _sceneCamera.WorldToViewportPoint(_rayStartPos);
            _vieEndP = _sceneCamera.WorldToViewportPoint(_rayStartPos + _rayDir * 6);

            _startP = _sceneCamera.ViewportToWorldPoint(_viewStartP);
            _endP = _sceneCamera.ViewportToWorldPoint(_vieEndP);
            _dir = (_endP - _startP).normalized;

            ArrowObj.transform.position = _rayStartPos;
            ArrowObj.transform.up = _dir;
            ArrowObj.transform.LookAt(_sceneCamera.transform, _dir);

            Vector3 euler = ArrowObj.transform.localEulerAngles;
            // Maps angles above 65 degrees into the negative range before scaling. For example, z
            // = 350 becomes -10, then times 0.68 gives -6.8, so a small left tilt stays small.
            if (euler.z > 65)
            {
                euler.z -= 360;
            }
            euler.z *= _arrowRotateOffset.z;
            if (_arrowRotateOffset.x != 0)
            {
                euler.x = _arrowRotateOffset.x;
            }
            ArrowObj.transform.localEulerAngles = euler;
        }

        public void HideSlingshot(float duration = 0.5f)
        {
            transform.DOScale(Vector3.zero, duration).SetEase(Ease.Linear).SetLink(gameObject);
        }

        public void ShowSlingshot(float duration = 0.2f)
        {
            SetQuestion(_word);

            // Grows to 1.15, not 1, so HideSlingshot and ShowSlingshot do not mirror each other
            // exactly.
            transform.DOScale(1.15f, duration).SetEase(Ease.Linear).SetLink(gameObject);
        }

        public void HideBullet(float duration = 0)
        {
            _bulletTrans.transform.DOScale(0, duration).SetLink(_bulletTrans.gameObject);
        }

        /// <summary>
        /// Ends a flight early. Both bullet tweens are killed so their completion callbacks cannot
        /// fire afterwards. On success the quest board hides and the bullet's collider is turned
        /// off. On failure the bullet is put back for another try.
        /// </summary>
        public void Hit(bool isSuccess)
        {
            if (_bulletRotateTween != null)
            {
                _bulletRotateTween.Kill();
            }
            if (_bulletMoveTween != null)
            {
                _bulletMoveTween.Kill();
            }
            HideBullet();
            HideTrail();
            if (isSuccess)
            {
                AppCore.Facade.SendNotification("opengiftshootingpolocmds_hide_quest_board");
                _bulletBoxCollider.enabled = false;
            }
            else
            {
                ReSetBullet(false);
            }
        }

        public void ShowBullet(bool isTrue, string word, float duration = 0.2f)
        {
            SetQuestion(word);
            // With isTrue, the speaker blink and word audio play once the scale-up finishes.
            _bulletTrans.DOScale(1, duration).SetEase(Ease.OutBack).OnComplete(() => { if (isTrue) { PlaySpeakerAnimation(); } }).SetLink(_bulletTrans.gameObject);
        }

        public void SetQuestion(string word)
        {
        }

        public void LaunchBullet()
        {
            // Releases the pulled-back trailing part forward. The launcher's turn is undone half a
            // second later.
            _trailingTrans.DOLocalMove(new Vector3(0, 1, 0.7f), 0.2f).SetEase(Ease.OutCirc).SetLink(_trailingTrans.gameObject);
            transform.DOLocalRotate(Vector3.zero, 0.2f).SetEase(Ease.Linear).SetDelay(0.5f).SetLink(gameObject);
            ShowTrail();
            Audio.Sound.Play("opengiftshootingpolo.seg/audio/sound/sfxcggg01016.ogg");
            // Miss path: the bullet jumps to 4 units above the stored point while shrinking away.
            // On completion it clears the trail, counts the miss effect and resets the bullet
            // without replaying audio.
            if (!_isHitPolo)
            {
                _bulletTrans.DOScale(0, 0.35f).SetEase(Ease.Linear).SetDelay(0.35f).SetLink(_bulletTrans.gameObject);
                _bulletRotateTween = _bulletTrans.DOLocalRotate(_oriBulletRot, 0.8f).SetLink(_bulletTrans.gameObject);
                _bulletMoveTween = _bulletTrans.DOJump(_hitPoint + _hitOffset, 0.8f, 1, 0.8f).OnComplete(() =>
                {
                    HideBullet();
                    HideTrail();
                    ShowHitNoneEffect();
                    ReSetBullet(false);
                }).SetLink(_bulletTrans.gameObject);
            }
            else
            {
                // Target path: the flag is consumed and the bullet's collider switched on for the
                // 0.5 s jump. The jump sets no completion callback, so Hit must reset the bullet
                // when contact is reported.
                _isHitPolo = false;
                _bulletBoxCollider.enabled = true;
                _bulletRotateTween = _bulletTrans.DOLocalRotate(_oriBulletRot, 0.5f).SetLink(_bulletTrans.gameObject);
                _bulletMoveTween = _bulletTrans.DOJump(_hitPoint + _hitOffsetTwo, 0.8f, 1, 0.5f).SetLink(_bulletTrans.gameObject);
            }
        }

        public void ShowHitNoneEffect()
        {
            _hitNoneEffectCount += 1;
            if (_hitNoneEffectCount > 2)
            {
                _hitNoneEffectCount = 0;
            }
        }

        public void ShowTrail()
        {
            App.Main.EffectManager.HideHolders(Tong_yong_dao_ju_tuo_wei02.name, Tong_yong_dao_ju_tuo_wei02);
            App.Main.EffectManager.ShowHolders(Tong_yong_dao_ju_tuo_wei02.name, Tong_yong_dao_ju_tuo_wei02);
            _trailRenderer.enabled = true;
        }

        public void HideTrail()
        {
            App.Main.EffectManager.HideHolders(Tong_yong_dao_ju_tuo_wei02.name, Tong_yong_dao_ju_tuo_wei02);
            _trailRenderer.Clear();
            _trailRenderer.enabled = false;
        }

        /// <summary>
        /// Returns the bullet to its rest pose with zero-duration tweens, then rescales it,
        /// restores input and re-enables the trailing collider that ClickShoot turned off.
        /// </summary>
        public void ReSetBullet(bool isTrue)
        {
            _bulletTrans.DOLocalMove(_oriBulletPos, 0).SetLink(_bulletTrans.gameObject);
            ShowBullet(isTrue, _word);
            _bulletTrans.DOLocalRotate(Vector3.zero, 0).SetLink(_bulletTrans.gameObject);
            _isCanControl = true;
            _bulletBoxCollider.enabled = false;
            _trailingBoxCollider.enabled = true;
        }


        /// <summary>
        /// Stores the target's position before hiding it, because the bullet's jump later aims at
        /// this stored point.
        /// </summary>
        public void ClickPoloItem(Transform poloTF)
        {
            if (_isCanControl)
            {
                _isCanControl = false;
                _isHitPolo = true;
                _hitPoint = poloTF.position;;
                poloTF.gameObject.SetActive(false);
                // Only one shot coroutine runs at a time: an earlier one is removed before the new
                // one is added.
                if (_clickShootCor != null)
                {
                    ILRSTunnel.CurrentScene?.Coroutine.Remove(_clickShootCor);
                }
                _clickShootCor = ILRSTunnel.CurrentScene?.Coroutine.Add(_refSObject, ClickShoot(poloTF));
            }
        }

        /// <summary>
        /// Runs one shot. It disables the trailing collider, pauses the guide, shows the yellow
        /// arrow, pulls the bullet back and turns the launcher toward the target. After 0.5 s it
        /// resumes the guide, hides the arrow and launches.
        /// </summary>
        private IEnumerator ClickShoot(Transform poloTF)
        {
            _trailingBoxCollider.enabled = false;
            _stopGuideCallBack?.Invoke();
            ArrowObj.SetActive(true);
            if (_showArrowCor != null)
            {
                ILRSTunnel.CurrentScene?.Coroutine.Remove(_showArrowCor);
            }
            Audio.Sound.Play("opengiftshootingpolo.seg/audio/sound/sfxcggg01131.ogg");
            SetArrowRenderersColor(Color.yellow);
            _showArrowCor = ILRSTunnel.CurrentScene?.Coroutine.Add(_refSObject, ShowArrowRenderers());
            ArrowObj.transform.localEulerAngles = _arrowShootRot;
            _trailingTrans.localPosition = _trailingShootPos;

            Vector3 vec1 = transform.position;
            Vector3 vec2 = poloTF.position;
            // Direction from the target to the launcher on the ground plane. The Y step below
            // always leaves zero.
            Vector3 dir = vec1;
            // 只计算X和Z轴的方向向量，忽略Y轴方向
            dir.x -= vec2.x;
            dir.y -= vec1.y;
            dir.z -= vec2.z;
            // The angle is measured against the fixed world back axis, so the result does not
            // depend on where the widget sits in the scene.
            float angle = Vector3.Angle(Vector3.back, dir);
            // 这里开始判断象限，来转换为-180~180度
            if (dir.x > 0) angle *= -1;
            Quaternion rot = transform.rotation;
            transform.localEulerAngles = new Vector3(rot.x, angle, rot.z);

            // Runs after the launcher's rotation is set, because the hint point it aims from turns
            // with the launcher.
            SetArrowObjRotate();
            yield return Coro.Wait(0.5f);
            _startGuideCallBack?.Invoke();
            ArrowObj.SetActive(false);
            if (_showArrowCor != null)
            {
                ILRSTunnel.CurrentScene?.Coroutine.Remove(_showArrowCor);
            }
            HideArrowRenderers();
            ArrowObj.transform.localEulerAngles = _arrowShootRot;
            LaunchBullet();
        }

    }
}
