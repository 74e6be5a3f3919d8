/*
 * Drives one bee that carries a book back and forth above the shelf and drops it on request. Init
 * stores the owner's callbacks and the two book objects. Each StartMove picks a book, lowers the
 * bee on the side opposite to the last run and starts an endless left-right patrol, whose per-step
 * Update colours the arrow and may fire a hint. AddGravity ends the patrol, releases a physics
 * copy of the carried book, flies the bee off and, 2.8 seconds later, reports through the
 * callbacks whether that copy still exists.
 */
using System;
using static Hotfix.Audio;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4e66
{
    public class Shu_BeePrefab : BaseWidgetWithSObject
    {
        #region ViewMember
        public Animator BeeAni { get; private set; }
        public GameObject ArrowTips{get; private set;}
        #endregion

        private GameObject[] _books;
        private GameObject _currentbook;
        private Transform _bookParent;
        private SpriteRenderer _arrowTipsRenderer;
        /// <summary>
        /// Flipped at the start of every StartMove, so the first run enters at x -2.56, the next at
        /// 2.56, and so on.
        /// </summary>
        private float _posX = 2.56f;
        /// <summary>
        /// Not a velocity but the duration in seconds of one side-to-side pass, so a larger value
        /// moves the bee more slowly; SetSpeed sets it.
        /// </summary>
        public float speed;
        
        #region Callback

        /// <summary>
        /// Receives true when the dropped book still exists at the end of AddGravity, and false
        /// when it has been destroyed meanwhile.
        /// </summary>
        private Action<bool> _overAction;
        /// <summary>下落时加进书柜的回调</summary>
        private Action<GameObject> _addBook;
        /// <summary>移向目标位置的回调</summary>
        private Action<Transform> _moveToTarget;
        private Action _hintCallBack;
        private Tween _hintTween;
        private Tween _moveTween;
        /// <summary>
        /// Becomes true 5 seconds after StartHint, and Update consumes it the first time the bee is
        /// inside the centre band.
        /// </summary>
        private bool _isCanGuide;

        #endregion

        #region LifeCircle

        protected Shu_BeePrefab(Transform transform) : base(transform) { }

        protected override void InitFinder()
        {
            base.InitFinder();
            BeeAni = BaseView.FindObject("汉字新字教学@玄峰_书_NOani_0",transform).GetComponent<Animator>();
            ArrowTips = BaseView.FindObject("箭头", transform);
        }

        #endregion

        /// <summary>
        /// Precondition: the bee's first child holds the two book variants, since the array has two
        /// slots and index 1 is read right away.
        /// </summary>
        public void Init(Action<GameObject> addBook, Action<bool> overAction, Action<Transform> moveToTarget,Action hintCallBack)
        {
            _addBook = addBook;
            _overAction = overAction;
            _moveToTarget = moveToTarget;
            _hintCallBack = hintCallBack;
            _arrowTipsRenderer = ArrowTips.GetComponent<SpriteRenderer>();
            SetColor(Color.yellow);
            _books = new GameObject[2];
            _bookParent = transform.GetChild(0);
            for (int i = 0; i < _bookParent.childCount; i++)
            {
                _books[i] = _bookParent.GetChild(i).gameObject;
            }
            _currentbook = _books[1];
        }

        /// <summary>
        /// Moves both books out to the bee's own transform and hides them, then re-parents only the
        /// chosen one under the holder. AddGravity clones the holder, so this keeps the dropped
        /// copy down to the single active book.
        /// </summary>
        private void BookSwitch(int index)
        {
            for (int i = 0; i < _books.Length; i++)
            {
                GameObject book = _books[i];
                book.transform.SetParent(_bookParent.parent);
                book.SetActive(false);
            }
            GameObject openbook = _books[index];
            openbook.transform.SetParent(_bookParent);
            openbook.SetActive(true);
        }

        /// <summary>
        /// Maps the number of books already placed to the pass duration: 0–2 gives 2, 3–4 gives
        /// 1.5, and anything else, negatives included, gives 1. The bee therefore speeds up as the
        /// shelf fills.
        /// </summary>
        public void SetSpeed(int successCount)
        {
            switch (successCount)
            {
                case 0:
                case 1:
                case 2:
                    speed = 2;
                    break;
                case 3:
                case 4:
                    speed = 1.5f;
                    break;
                default:
                    speed = 1;
                    break;
            }
        }
        
        /// <summary>
        /// Chooses the carried book and its Y rotation for a spawn number from 0 to 6. For example,
        /// 1 selects book 0 at 0 degrees and 3 selects book 1 turned 180. Any other number leaves
        /// the previous book and rotation in place.
        /// </summary>
        private void SetInfo(int spawnCount)
        {
            switch (spawnCount)
            {
                case 0:
                    _currentbook = _books[1];
                    _currentbook.transform.localEulerAngles = new Vector3(0,180,0);
                    BookSwitch(1);
                    break;
                case 1:
                    _currentbook = _books[0];
                    _currentbook.transform.localEulerAngles = Vector3.zero;
                    BookSwitch(0);
                    break;
                case 2:
                    _currentbook = _books[1];
                    _currentbook.transform.localEulerAngles = Vector3.zero;
                    BookSwitch(1);
                    break;
                case 3:
                    _currentbook = _books[1];
                    _currentbook.transform.localEulerAngles =new Vector3(0,180,0);
                    BookSwitch(1);
                    break;
                case 4:
                    _currentbook = _books[0];
                    _currentbook.transform.localEulerAngles = new Vector3(0,180,0);
                    BookSwitch(0);
                    break;
                case 5:
                    _currentbook = _books[0];
                    _currentbook.transform.localEulerAngles = new Vector3(0,180,0);
                    BookSwitch(0);
                    break;
                case 6:
                    _currentbook = _books[1];
                    _currentbook.transform.localEulerAngles = new Vector3(0,180,0);
                    BookSwitch(1);
                    break;
            }
        }
        
        #region Public

        public void StartMove(int spawnCount)
        {
            SetColor(Color.white);
            ArrowTips.SetActive(true);
            _bookParent.gameObject.SetActive(true);
            SetInfo(spawnCount);
            // Alternate the entry side; the patrol later runs to the mirrored x, so each pass
            // crosses the full width.
            _posX = -_posX;
            transform.localPosition = new Vector3(_posX, 6.5f, transform.localPosition.z);
            // Descend from y 6.5 to 3.9 in one second before the patrol starts; the hint countdown
            // only begins once the bee has landed.
            transform.DOLocalMoveY(3.9f, 1).SetEase(Ease.Linear).SetLink(gameObject).OnComplete(() =>
            {
                BeeAni.SetBool("Walk", true);
                StartHint();
                // An infinite yoyo bounces between the two sides with no end of its own;
                // AddGravity's DOKill on the transform removes it, and Update runs on every tween
                // step.
                _moveTween = transform.DOLocalMoveX(-transform.localPosition.x, speed).SetEase(Ease.Linear).SetLoops(-1,LoopType.Yoyo).SetLink(gameObject).OnUpdate(Update);
            });
        }
        
        /// <summary>
        /// Restarts the 5-second countdown after which Update may raise a single hint.
        /// </summary>
        private void StartHint()
        {   
            StopHint();
            _hintTween = DOTween.Sequence().AppendInterval(5).AppendCallback((() =>
            {
                _isCanGuide = true;
            })).SetLink(gameObject);
        }
        private void StopHint()
        {
            if (_hintTween!= null)
            {
                _hintTween.Kill();
            }
            _isCanGuide = false;
        }

        /// <summary>
        /// Inside the band from x -1.3 to 1.3 the arrow turns yellow. If the countdown has elapsed,
        /// the hint callback fires once and the patrol pauses over the centre; AddGravity's DOKill
        /// later removes the paused tween.
        /// </summary>
        private void Update()
        {
            if (transform.localPosition.x >= -1.3f && transform.localPosition.x <= 1.3f)
            {
                SetColor(Color.yellow);
                if (_isCanGuide)
                {
                    _isCanGuide = false;
                    _hintCallBack?.Invoke();
                    _moveTween.Pause();
                }
            }
            else
            {
                SetColor(Color.white);
            }
        }

        /// <summary>
        /// Skips the assignment when the colour is unchanged, since Update calls this on every
        /// tween step.
        /// </summary>
        public void SetColor(Color color)
        {
            if(_arrowTipsRenderer.color != color)
            {
                _arrowTipsRenderer.color = color;
            }
        }

        /// <summary>
        /// Rigidbody of the most recently dropped book; the next drop destroys it, so only the
        /// newest book stays under physics.
        /// </summary>
        private Rigidbody _lastRigidBody;
        /// <summary>
        /// 下落逻辑
        /// </summary>
        public void AddGravity(Transform parent)
        {
            StopHint();
            // Freeze the previous drop in place before releasing a new one.
            if(_lastRigidBody != null){UnityEngine.Object.Destroy(_lastRigidBody);}
            // Kills the patrol and any remaining descent, so Update stops firing.
            transform.DOKill();
            ArrowTips.SetActive(false);
            GameObject prefab = _bookParent.gameObject;
            _bookParent.gameObject.SetActive(false);
            // Clone the holder, which now contains only the active book, into the given parent at
            // the holder's world position; the original stays hidden until the next StartMove.
            GameObject book = UnityEngine.Object.Instantiate(prefab, parent);
            book.transform.position = _bookParent.position;
            Rigidbody rigidbody = book.AddComponent<Rigidbody>();
            _lastRigidBody = rigidbody;
            book.SetActive(true);
            rigidbody.useGravity = true;
            // Very heavy mass with rotation frozen on X and Y, so the book can only tilt around Z
            // as it falls.
            rigidbody.mass = 10000;
            rigidbody.constraints = RigidbodyConstraints.FreezeRotationX |
                                    RigidbodyConstraints.FreezeRotationY;
            Sound.Play("z_0x4e66.seg/audio/sound/sfxcgxzshu06101.ogg");
            _addBook?.Invoke(book);
            // Timeline: after 0.5 seconds the bee flies up to y 6.8 over 1.2, at 0.8 the second
            // sound plays, and at 2.8 the result is reported.
            DOTween.Sequence().AppendInterval(0.5f).AppendCallback(() =>
            {
                BeeAni.SetTrigger("Fly");
                transform.DOLocalMoveY(6.8f, 1.2f).SetLink(gameObject);
            }).AppendInterval(0.3f).AppendCallback((() =>
            {
                Sound.Play("z_0x4e66.seg/audio/sound/sfxcgxzshu06102.ogg");
            }))
                .AppendInterval(2)
                .AppendCallback((() =>
            {
                // Unity's null check is true for a destroyed object, so a book that the ground
                // trigger has removed reports false and the owner does not count it. A surviving
                // book still above local y 2 is also passed to moveToTarget before true is
                // reported.
                if (book != null)
                {
                    if (book.transform.localPosition.y > 2)
                    {
                        _moveToTarget.Invoke(book.transform);
                    }
                    _overAction?.Invoke(true);
                }
                else
                {
                    _overAction?.Invoke(false);
                }
            })).SetLink(gameObject);
        }

        public void FindOutside(Transform outParent)
        {
        }

        #endregion
        
    }
}
