/*
 * Drives one answer option of a review question. Initialize caches a card with a text label, two
 * ladder pieces, a list of path points and a ladder point, all found by name under the widget's
 * transform; the other methods use these cached values, so it must run first. Show puts a word on
 * the card and scales it in, and a click is only taken once that scale-in ends. A click hides the
 * card, plays right or wrong feedback and sends an answer notification carrying the result and
 * this widget. ShowText can attach a right or wrong mark prefab to the card, and Show or Hide
 * destroys it again.
 */
using Babybus.Evo.Gestures;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using TMPro;
using UnityEngine;
using XPI;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.OldWordReview
{
    public class TM_OptionItemWidget : BaseWidget
    {
        private Transform _cardTf;
        private Vector3[] _aroundPath;
        private Transform _ladderOne, _ladderTwo;
        private Vector3 _ladderPoint;
        private TextMeshPro _textMeshPro;
        private bool _isRight;
        private bool _isCanClick;
        private int _index;
        private GameObject _signJudge;
        public Vector3 LadderPoint => _ladderPoint;

        protected TM_OptionItemWidget(Transform transform) : base(transform) { }

        protected override void Initialize()
        {
            // GetChild(0) and GetChild(1) need the ladder object to have at least two children, or
            // they throw.
            var ladderTrans = FindObject("汉字主版本-旧字复习-爬梯踩怪-梯子", transform).transform;
            _ladderOne = ladderTrans.GetChild(0);
            _ladderTwo = ladderTrans.GetChild(1);
            _cardTf = FindObject("汉字主版本-精灵之家-厨房-标签", transform).transform;
            _textMeshPro = FindObject("Text (TMP)", _cardTf).GetComponent<TextMeshPro>();
            // The path is stored as world positions at this moment, so moving the widget later
            // does not update the points returned by GetAroundPath.
            var aroundTrans = FindObject("AroundPath", transform).transform;
            var num = aroundTrans.childCount;
            _aroundPath = new Vector3[num];
            for (var i = 0; i < num; i++)
            {
                _aroundPath[i] = aroundTrans.GetChild(i).position;
            }

            _ladderPoint = FindObject("LadderPoint", transform).transform.position;
        }

        public GameObject GetBindButton()
        {
            return _cardTf.gameObject;
        }

        /// <summary>
        /// In AR mode the card is hidden and no click handler is registered, so OnClick can never
        /// run for this option.
        /// </summary>
        public void Init(int index, bool isAR)
        {
            _index = index;
            if (isAR)
            {
                _cardTf.gameObject.SetActive(false);
                return;
            }

            _cardTf.OnClick(OnClick);
        }

        public int GetIndex()
        {
            return _index;
        }

        public Vector3 GetARShowPoint()
        {
            return transform.position + Vector3.up * 0.7f;
        }

        public Vector3[] GetAroundPath()
        {
            return _aroundPath;
        }

        public Vector3 GetSavePos()
        {
            // Returns the second-to-last path point, so the path needs at least two children; with
            // five points this is index 3.
            return _aroundPath[^2];
        }

        public void SetCanClick(bool isCan)
        {
            _isCanClick = isCan;
        }

        public void Show(string word, bool isRight)
        {
            _textMeshPro.gameObject.SetActive(true);
            _isRight = isRight;
            _textMeshPro.text = word;
            if (null != _signJudge)
            {
                Object.Destroy(_signJudge);
                _signJudge = null;
            }
            // Stopping the running tween first keeps a Show that follows a Hide from fighting the
            // shrink, which would also re-enable clicks at the wrong time.
            _cardTf.transform.DOKill();
            _cardTf.DOScale(Vector3.one * 3.2f, 0.5f).OnComplete(() => { SetCanClick(true); })
                .SetLink(_cardTf.gameObject);
        }

        public void Hide()
        {
            SetCanClick(false);
            _cardTf.transform.DOKill();
            // The mark is destroyed only after the shrink completes, so it stays visible while the
            // card scales down.
            _cardTf.DOScale(Vector3.zero, 0.5f).SetLink(_cardTf.gameObject).OnComplete(() =>
            {
                if (null != _signJudge)
                {
                    Object.Destroy(_signJudge);
                    _signJudge = null;
                }
            });
        }

        public async UniTaskVoid ShowText(bool isShowText = true, bool isCreate = false, bool rightImage = false)
        {
            _textMeshPro.gameObject.SetActive(isShowText);
            if (isCreate)
            {
                IRes<GameObject> res = null;
                string path = "";
                if (rightImage)
                {
                    path = "oldwordreviewcommon.seg/prefab/right.prefab";
                }
                else
                {
                    path = "oldwordreviewcommon.seg/prefab/error.prefab";
                }
                // SuppressCancellationThrow returns a canceled flag instead of throwing, and
                // IsDisposed is checked after the await because the widget may be disposed while
                // the prefab loads.
                var (isCanceled, inRes) = await AppCore.Res.LoadAsync<GameObject>(path, Token).AsUniTask()
                    .SuppressCancellationThrow();
                if (IsDisposed)
                    return;
                if (!isCanceled && inRes != null)
                {
                    res = inRes;
                    if (res.Result != null)
                    {
                        _signJudge = Object.Instantiate(res.Result, _cardTf);
                        // The mark is parented to the card, so it scales along with it.
                        _signJudge.transform.localScale = Vector3.one * 0.15f;
                    }
                }
            }
        }

        private void OnClick()
        {
            // Clicks are turned off at once, so a second tap during the feedback is ignored.
            if (!_isCanClick)
                return;
            SetCanClick(false);
            Hide();
            if (_isRight)
            {
                Audio.Sound.Play("_com/audio/sound/sfxcgty01009.ogg");
            }
            else
            {
                Audio.Sound.Play("oldwordreviewtreadmonster.seg/audio/sound/sfxcgfx01112.ogg");
                _cardTf.DOShakePosition(0.3f, 0.05f).SetLink(_cardTf.gameObject);
            }

            // Sent after the sound and shake start, so listeners receive the result and this
            // widget while the feedback plays.
            AppCore.Facade.SendNotification("oldWordreviewcmds_question_answer", _isRight, this);
        }

        public void LadderLayDown()
        {
            // A local y of exactly 0 means packed up. This exact float comparison works because
            // LadderPackUp tweens both pieces to exactly 0.
            if (_ladderOne.localPosition.y != 0)
                return;
            Audio.Sound.Play("oldwordreviewtreadmonster.seg/audio/sound/sfxcgfx01095.ogg");
            // Both pieces first drop together to -0.858, and then the second piece extends on its
            // own to -2.065.
            DOTween.Sequence()
                .Append(_ladderOne.DOLocalMoveY(-0.858f, 0.25f).SetLink(_ladderOne.gameObject))
                .Join(_ladderTwo.DOLocalMoveY(-0.858f, 0.25f).SetLink(_ladderTwo.gameObject))
                .Append(_ladderTwo.DOLocalMoveY(-2.065f, 0.25f).SetLink(_ladderTwo.gameObject)).SetLink(_ladderOne.gameObject).SetLink(_ladderTwo.gameObject);
        }

        public void LadderPackUp()
        {
            if (_ladderOne.localPosition.y == 0)
                return;
            // This plays the lay-down in reverse: the second piece retracts to -0.858, and then
            // both pieces return to 0 together.
            DOTween.Sequence().Append(_ladderTwo.DOLocalMoveY(-0.858f, 0.25f).SetLink(_ladderTwo.gameObject))
                .Append(_ladderOne.DOLocalMoveY(0, 0.25f).SetLink(_ladderOne.gameObject))
                .Join(_ladderTwo.DOLocalMoveY(0, 0.25f).SetLink(_ladderTwo.gameObject)).SetLink(_ladderOne.gameObject).SetLink(_ladderTwo.gameObject);
        }
    }
}
