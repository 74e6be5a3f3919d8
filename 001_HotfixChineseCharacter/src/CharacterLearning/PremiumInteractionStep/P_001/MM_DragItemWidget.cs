/*
 * Makes one item draggable in 3D and judges where it is dropped. A drop on a 搅拌桶 collider whose
 * name matches the item's size plays a type-specific animation; any other drop sends the item
 * back. Init wires the drag handlers, screen-ratio position limits and the outcome callbacks, and
 * SetTipGuide adds the guide hooks; every callback is invoked with ?. so any of them may be left
 * null. OnEndDrag turns dragging off, then either commits (sets _isUsed, fires the voice,
 * highlight and success callbacks, plays the animation) or returns the item home, where MoveBack
 * turns dragging back on. Each animation ends by re-enabling the bucket collider, hiding the item
 * and calling the finish check.
 */
using System;
using Babybus.Evo.ScreenAdapter;
using DG.Tweening;
using TMPro;
using UnityEngine;
using static Hotfix.Audio;
using Babybus.Evo.Gestures;
using App.Main.Effects;
using App.Main;

namespace Hotfix.ChineseCharacter.CharacterLearning.PremiumInteractionStep.P_001
{
    /// <summary>
    /// Init must run before any other member, because the drag widget, Animator, raycast buffer and
    /// original transform values are all set there.
    /// </summary>
    public class MM_DragItemWidget : BaseWidget
    {
        private Animator _animator;
        private Ray _ray;
        private RaycastHit[] _hitInfo;
        private DragEvent3DWidget _dragEvent3DWidget;
        /// <summary>
        /// True when the object's name contains 大. It selects offsets, clips and effects, and which
        /// bucket names count as a match.
        /// </summary>
        private bool _isBig;
        /// <summary>
        /// Last value given to DragSwitch. MoveBack reapplies it, so an item switched off during a
        /// return stays undraggable.
        /// </summary>
        private bool _isCanDrag;
        /// <summary>
        /// Set only by OnDrag, so a press released without any movement is sent back even when it
        /// is over a bucket.
        /// </summary>
        private bool _isDrag;
        /// <summary>
        /// Set once on a correct drop and never cleared here.
        /// </summary>
        private bool _isUsed;
        /// <summary>
        /// True between OnBeginDrag and OnEndDrag; read by CheckIsDown.
        /// </summary>
        private bool _isDown;
        /// <summary>
        /// Tween started by DoShake. It is killed before a new shake and before a drop animation so
        /// the two rotations don't fight.
        /// </summary>
        private Tween _shakeTween;
        /// <summary>
        /// World position, Euler angles and scale captured in Init; MoveBack, DoPlay and OnEndDrag
        /// restore them.
        /// </summary>
        private Vector3 _oriPos;
        private Vector3 _oriAngel;
        private System.Action<bool> _checkVoiceCallback;
        private System.Action<bool> _successCallback;
        private System.Action<bool, bool> _errorBucketTips;
        private System.Action _startGuide;
        private System.Action _finishCheck;
        private System.Action _stopGuide;
        private System.Action _errorShowDragGuide;
        private System.Action<bool> _playItemVoiceAction;
        private MatchMaterialGameItemType _itemType;
        private EffectPlayer _effectPlayer;
        private TextMeshPro _bigWordTmp;
        private TextMeshPro _smallWordTmp;
        private Vector3 _oriScale;

        protected MM_DragItemWidget(Transform transform) : base(transform)
        {
        }

        public void Init(Camera camera,EffectPlayer effectPlayer,System.Action<bool> successCallback,System.Action finishCheck,System.Action<bool> checkVoiceCallback,System.Action<bool> playItemVoiceAction)
        {
            _oriPos = transform.position;
            _oriAngel = transform.eulerAngles;
            _oriScale = transform.localScale;
            // Fixed buffer for RaycastNonAlloc in RayTarget: at most five hits are examined per
            // drop and any further hits are ignored.
            _hitInfo = new RaycastHit[5];
            _animator = transform.GetComponent<Animator>();
            _dragEvent3DWidget = AddWidget<DragEvent3DWidget>(transform);
            var dragEvent= _dragEvent3DWidget.SetDrag(camera,OnBeginDrag, OnDrag, OnEndDrag);
            float screenWidth = Screen.width;
            float screenHeight = Screen.height;
            float screenRatio = screenWidth / screenHeight;
            var standardRatio = 4f/3f;
            // A screen close to 4:3 gets 200 as the fourth limit value. For example, 2048x1536
            // gives 1.3333, which differs by less than 0.01. Wider screens such as 1920x1080
            // (1.78) get 150.
            if (Mathf.Abs(screenRatio - standardRatio)<0.01f)
            {
                dragEvent.SetPositionLimit(50, 50, 100, 200);
            }
            else
            {
                dragEvent.SetPositionLimit(50, 50, 100, 150);
            }
            _isBig = gameObject.name.Contains("大");
            _checkVoiceCallback = checkVoiceCallback;
            _successCallback = successCallback;
            _finishCheck = finishCheck;
            _playItemVoiceAction = playItemVoiceAction;
            _isCanDrag = true;
            _effectPlayer = effectPlayer;
            // Runs after _isBig is set, because the 牛奶 branch reads it.
            SetType();
        }

        public void SetTipGuide(Action startGuide,Action stopGuide,Action errorShowDragGuide,Action<bool,bool> errorBucketTips)
        {
            _startGuide = startGuide;
            _stopGuide = stopGuide;
            _errorShowDragGuide = errorShowDragGuide;
            _errorBucketTips = errorBucketTips;
        }

        private void SetType()
        {
            var name = gameObject.name;
            if (name.Contains("牛奶"))
            {
                _itemType = MatchMaterialGameItemType.牛奶;
                if (!_isBig)
                {
                    // Only the small 牛奶 item gets its child renderer's material float _high set to
                    // -0.03.
                    var findObject = FindObject("牛奶", transform);
                    var render = findObject.GetComponent<SkinnedMeshRenderer>();
                    render.material.SetFloat("_high",-0.03f);
                }
            }
            else if (name.Contains("面粉"))
            {
                _itemType = MatchMaterialGameItemType.面粉;
            }
            else if (name.Contains("鸡蛋"))
            {
                _itemType = MatchMaterialGameItemType.鸡蛋;
            }
        }

        /// <summary>
        /// Common start of every correct drop: the layer goes back to 14, any running shake is
        /// stopped and the Init rotation is restored. Each type animation therefore starts from the
        /// same pose.
        /// </summary>
        private void DoPlay(Collider bucketCollider)
        {
            gameObject.SetLayer(14);
            _shakeTween?.Kill();
            transform.eulerAngles = _oriAngel;
            switch (_itemType)
            {
                case MatchMaterialGameItemType.牛奶:
                    PlayMilk(bucketCollider);
                    break;
                case MatchMaterialGameItemType.面粉:
                    PlayFlour(bucketCollider);
                    break;
                case MatchMaterialGameItemType.鸡蛋:
                    PlayEgg(bucketCollider);
                    break;
            }
        }

        /// <summary>
        /// Moves onto the bucket in 0.25 s, turns on the Animator and plays the size's clip, then
        /// waits 2 s. The item is hidden and the finish check runs at about 2.25 s.
        /// </summary>
        private void PlayEgg(Collider bucketCollider)
        {
            var bucketPos = bucketCollider.transform.position;
            var aimPos = Vector3.zero;
            aimPos.y = _isBig?0.8f:0.4f;
            DOTween.Sequence().Append(transform.DOMove(bucketPos+aimPos,0.25f).SetLink(gameObject)).AppendCallback(()=>
            {
                if (_animator != null)
                {
                    _animator.enabled = true;
                }
                var audioClip = _isBig ? "p_001.seg/audio/sound/sfxhzjq05084_5.ogg" :
                    "p_001.seg/audio/sound/sfxhzjq05084_4.ogg";
                Audio.Sound.Play(audioClip);
            }).AppendInterval(2f).OnComplete(()=>
            {
                // Same ending as the other animations: the bucket collider comes back on, the item
                // is hidden, then the finish check runs.
                bucketCollider.enabled = true;
                gameObject.SetActive(false);
                _finishCheck?.Invoke();
            }).SetLink(gameObject);
        }
        
        /// <summary>
        /// Timeline: move to the offset in 0.25 s, tilt to z -100 from 0.25 to 0.5 s, hold 0.6 s,
        /// tilt to -120 by 1.3 s, then slide local X to 5, finishing at about 1.55 s.
        /// </summary>
        private void PlayMilk(Collider bucketCollider)
        {
            var bucketPos = bucketCollider.transform.position;
            var aimPos = Vector3.zero;
            aimPos.y = _isBig?0.8f:0.41f;
            aimPos.x = _isBig?0.4f:0.22f;
            // The effect is triggered at once, before the move starts, not when the tilt begins.
            _effectPlayer?.Play(_isBig?"倒牛奶特效大":"倒牛奶特效小");
            var aimEulerAngle = new Vector3(0,180,-100);
            DOTween.Sequence().Append(transform.DOMove(bucketPos+aimPos,0.25f).SetLink(gameObject)).Append(
                    transform.DORotate(aimEulerAngle, 0.25f).SetLink(gameObject).OnStart(() =>
                    {
                        var audioClip = _isBig ? "p_001.seg/audio/sound/sfxhzjq05082.ogg" :
                            "p_001.seg/audio/sound/sfxhzjq05083.ogg";
                        Audio.Sound.Play(audioClip);
                        // Runs when the first tilt begins. It shows the mesh found at this fixed
                        // path under the bucket and raises it to local Y 0.372 over 0.8 s, which
                        // lasts longer than the tilt.
                        var goldenFlower = bucketCollider.transform.Find("汉字主版本_匹配大小_搅拌_搅拌桶搅拌棍汤汁")
                            .GetComponent<MeshRenderer>();
                        goldenFlower.enabled = true;
                        var tf = goldenFlower.transform;
                        if (tf != null)
                        {
                            tf.DOLocalMoveY(0.372f,0.8f).SetLink(tf.gameObject);
                        }
                    }))
                .AppendInterval(0.6f)
                .Append(transform.DORotate(new Vector3(0,180,-120),0.2f).SetEase(Ease.Linear).SetLink(gameObject))
                .Append(transform.DOLocalMoveX(5f,0.25f).SetEase(Ease.Linear).SetLink(gameObject))
                .OnComplete(()=>
                {
                    bucketCollider.enabled = true;
                    gameObject.SetActive(false);
                    _finishCheck?.Invoke();
                }).SetLink(gameObject);
        }

        /// <summary>
        /// Timeline: move 0.25 s; rotation to z -115 starts at 0.25 s; clip and effect at 0.39 s;
        /// the 面粉山 child scales to one from 0.64 to 1.44 s; the slide-out ends at about 1.69 s.
        /// </summary>
        private void PlayFlour(Collider bucketCollider)
        {
            var bucketPos = bucketCollider.transform.position;
            var aimPos = Vector3.zero;
            aimPos.y = _isBig?0.8f:0.5f;
            aimPos.x = _isBig?0.3f:0.2f;
            var aimEulerAngle = new Vector3(0,180,-115);
            DOTween.Sequence().Append(transform.DOMove(bucketPos+aimPos,0.25f).SetLink(gameObject)).AppendCallback(()=>
                {
                    // Started from a callback, so the rotation runs beside the sequence instead of
                    // inside it. The following 0.14 s interval overlaps the rotation rather than
                    // waiting for it to finish.
                    transform.DORotate(aimEulerAngle, 0.25f).SetLink(gameObject);
                }).AppendInterval(0.14f)
                .AppendCallback(()=>
                {
                    var audioClip = _isBig ? "p_001.seg/audio/sound/sfxhzjq05084_2.ogg" :
                        "p_001.seg/audio/sound/sfxhzjq05084_3.ogg";
                    Audio.Sound.Play(audioClip);
                    _effectPlayer?.Play(_isBig?"面粉特效大":"面粉特效小");
                }).AppendInterval(0.25f).AppendCallback(()=>
                {
                    // The scale step is skipped if the bucket has no child at this path.
                    var tf = bucketCollider.transform.Find("汉字主版本_匹配大小_搅拌_面粉山");
                    if (tf != null)
                    {
                        tf.DOScale(Vector3.one,0.8f).SetLink(tf.gameObject);
                    }

                }).AppendInterval(0.8f)
                .Append(transform.DOLocalMoveX(5f,0.25f).SetEase(Ease.Linear).SetLink(gameObject))
                .OnComplete(()=>
                {
                    bucketCollider.enabled = true;
                    gameObject.SetActive(false);
                    _finishCheck?.Invoke();
                }).SetLink(gameObject);
        }
        

        private void PlayCandy(Collider bucketCollider)
        {
            var bucketPos = bucketCollider.transform.position;
            var aimPos = Vector3.zero;
            int count = transform.childCount;
            Transform[] candys = new Transform[count];
            for (int i = 0; i < count; i++)
            {
                candys[i] = transform.GetChild(i);
            }
            aimPos.y = _isBig?1f:0.5f;
            DOTween.Sequence().Append(transform.DOMove(bucketPos+aimPos,0.25f).SetLink(gameObject))
                .Append(transform.DORotate(new Vector3(0, 180, -180), 0.25f).SetLink(gameObject))
                .AppendCallback(()=>
                {
                    var audioClip = _isBig ? "p_001.seg/audio/sound/sfxhzjq05084.ogg" :
                        "p_001.seg/audio/sound/sfxhzjq05084_1.ogg";
                    Audio.Sound.Play(audioClip);
                    for (int i = 0; i < candys.Length; i++)
                    {
                        var tf = candys[i];
                        tf.DOLocalMove(new Vector3(0,0.5f,0),0.3f).SetDelay(i*0.05f).OnComplete(()=>
                        {
                            tf.gameObject.SetActive(false);
                        }).SetLink(tf.gameObject);
                    }
                }).AppendInterval(0.3f+0.05f*candys.Length)
                .Append(transform.DOLocalMoveX(5f,0.25f).SetEase(Ease.Linear).SetLink(gameObject))
                .OnComplete(()=>
                {
                    bucketCollider.enabled = true;
                    gameObject.SetActive(false);
                    _finishCheck?.Invoke();
                }).SetLink(gameObject);
        }

        /// <summary>
        /// Stops the guide, switches the layer to 12 and reports (_isBig, true) to the bucket tip
        /// hook.
        /// </summary>
        private void OnBeginDrag(DragEvent3D dragEvent3D)
        {
            _isDown = true;
            _isDrag = false;
            _stopGuide?.Invoke();
            gameObject.SetLayer(12);
            _errorBucketTips?.Invoke(_isBig,true);
            // Grows 10% while held. OnEndDrag assigns _oriScale back rather than dividing, so
            // repeated drags can't drift the size.
            transform.localScale*=1.1f;
        }
        private void OnDrag(DragEvent3D dragEvent3D)
        {
            _isDrag = true;
        }

        /// <summary>
        /// Decides the drop outcome. Dragging is turned off first; a correct drop leaves it off,
        /// and both return paths turn it back on through MoveBack.
        /// </summary>
        private void OnEndDrag(DragEvent3D dragEvent3D)
        {
            _isDown = false;
            _errorBucketTips?.Invoke(_isBig,false);
            transform.localScale = _oriScale;
            _dragEvent3DWidget.dragEvent.enabled = false;
            var collider = RayTarget();
            // No bucket under the item, or no movement since the press, returns the item without a
            // shake or a voice check.
            if (collider!=null&&_isDrag)
            {
                // Big items need 大 in the collider name and small items need 小. For example, a
                // small item over a bucket named with 大 fails both tests and shakes back.
                if ((collider.name.Contains("大")&&_isBig)||(collider.name.Contains("小")&&!_isBig))
                {
                    gameObject.SetLayer(14);
                    _isUsed = true;
                    _playItemVoiceAction?.Invoke(_isBig);
                    ShineWord(collider.transform);
                    _successCallback?.Invoke(_isBig);
                    DoPlay(collider);
                }
                else
                {
                    ShakeBack();
                }
            }
            else
            {
                MoveBack();
            }
        }

        /// <summary>
        /// Flashes the text on the bucket's card red, then back to black. The text component is
        /// looked up once per size and cached, so later calls for that size ignore bucketTf.
        /// </summary>
        private void ShineWord(Transform bucketTf)
        {
            TextMeshPro tmp;
            if (_isBig)
            {
                if (_bigWordTmp==null)
                {
                    _bigWordTmp = bucketTf.Find("汉字主版本_P8互动评比_字卡/Text (TMP)").GetComponent<TextMeshPro>();
                }
                tmp = _bigWordTmp;
            }
            else
            {
                if (_smallWordTmp==null)
                {
                    _smallWordTmp = bucketTf.Find("汉字主版本_P8互动评比_字卡/Text (TMP)").GetComponent<TextMeshPro>();
                }
                tmp = _smallWordTmp;
            }
            // Stops earlier colour tweens on this text so quick successive drops don't overlap.
            tmp.DOKill();
            // Red from 0.2 s to 0.4 s after the call, then black from 1.4 s to 1.6 s.
            tmp.DOColor(Color.red,0.2f).SetDelay(0.2f).SetLink(tmp.gameObject);
            tmp.DOColor(Color.black,0.2f).SetDelay(1.4f).SetLink(tmp.gameObject);
        }

        /// <summary>
        /// Casts from the item's current position along world +Z for up to 10 units. Returns the
        /// first stored hit whose collider name contains 搅拌桶, or null.
        /// </summary>
        private Collider RayTarget()
        {
            var num = Physics.RaycastNonAlloc(transform.position, Vector3.forward, _hitInfo,10);
            for (var i = 0; i < num; i++)
            {
                if (_hitInfo[i].collider.name.Contains("搅拌桶"))
                {
                    return _hitInfo[i].collider;
                }
            }
            return null;
        }

        /// <summary>
        /// Plays a sound and wobbles the item ±30° around local Y twice, ending at zero rotation
        /// after 0.4 s in total, then runs callback.
        /// </summary>
        public void DoShake(Action callback)
        {
            var audioClip = "p_001.seg/audio/sound/sfxhzjq05086.ogg";
            Audio.Sound.Play(audioClip);
            var euler = Vector3.up * 30f;
            _shakeTween?.Kill();
            _shakeTween = DOTween.Sequence().Append(transform.DOLocalRotate(euler, 0.05f).SetLink(gameObject))
                .Append(transform.DOLocalRotate(-euler, 0.1f).SetLink(gameObject))
                .Append(transform.DOLocalRotate(Vector3.zero, 0.05f).SetLink(gameObject))
                .Append(transform.DOLocalRotate(euler, 0.05f).SetLink(gameObject))
                .Append(transform.DOLocalRotate(-euler, 0.1f).SetLink(gameObject))
                .Append(transform.DOLocalRotate(Vector3.zero, 0.05f).SetLink(gameObject))
                .OnComplete(()=>
                {
                    callback?.Invoke();
                }).SetLink(gameObject);
        }
        
        /// <summary>
        /// The move home and the shake start together. MoveBack's callbacks fire after 0.15 s,
        /// while the voice check runs only after the 0.4 s shake.
        /// </summary>
        private void ShakeBack()
        {
            MoveBack();
            DoShake(() =>
            {
                _checkVoiceCallback?.Invoke(_isBig);
            });
        }

        /// <summary>
        /// Tweens back to the Init position in 0.15 s, then restores layer 14, restarts both guide
        /// hooks and re-enables dragging if _isCanDrag still allows it.
        /// </summary>
        private void MoveBack()
        {
            transform.DOMove(_oriPos,0.15f).OnComplete(()=>
            {
                gameObject.SetLayer(14);
                _startGuide?.Invoke();
                _errorShowDragGuide?.Invoke();
                DragSwitch(_isCanDrag);
            }).SetLink(gameObject);
        }

        /// <summary>
        /// Stores the flag as well as applying it, so the next MoveBack keeps this setting.
        /// </summary>
        public void DragSwitch(bool enable)
        {
            _isCanDrag = enable;
            _dragEvent3DWidget.dragEvent.enabled = enable;
        }
        
        public bool CheckIsUsed()
        {
            return _isUsed;
        }

        public bool CheckIsBig()
        {
            return _isBig;
        }

        /// <summary>
        /// True while the item is being held.
        /// </summary>
        public bool CheckIsDown()
        {
            return _isDown;
        }

        public Vector3 GetGuidePos()
        {
            return transform.position;
        }
    }
}
