/*
 * Drives one row of the candy settlement ranking. A row holds a name, a head icon, a rank reel and
 * a score reel, plus a marker shown on the player's own row and an optional highlight bar. Init
 * binds the child objects by index on first use and resets the row for a new entry. The parent
 * then sets the row's sibling index and position, reveals it with FadeFrom, spins the reels with
 * PlayNumbers and slides the row to its final place with MoveToIndexPos. For row 0 it also
 * switches to the highlight bar with ShowHightLight. Rows are 130 units apart, with row 1 at y
 * 149.
 */
using Cysharp.Threading.Tasks;
using DG.Tweening;
using TMPro;
using ILRuntime.Redstone;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlCandySettlementUiItemWidget : BaseWidget
    {
        /// <summary>
        /// Cached RectTransform of this row; it stays null until the first Init, which checks it to
        /// decide whether the child lookups still need to run.
        /// </summary>
        public RectTransform item;
        public string currentId;
        string _currentName;
        /// <summary>
        /// Vertical distance between rows, set to -130 in Init; UpdatePosition multiplies it by the
        /// sibling index, and the parent uses it as the slide-in offset.
        /// </summary>
        public float step;

        public bool IsMe { get; private set; }

        HlCandySettlementUiNumberWidget _rankNumber;
        TextMeshProUGUI _nameText;
        Image _headIcon;
        HlCandySettlementUiNumberWidget _numbers;
        GameObject _meMark;
        Transform _defaulBar;
        GameObject _hightLightBar;
        /// <summary>
        /// Score last passed to PlayNumbers, shown with two digits on the highlight bar.
        /// </summary>
        int _number;

        /// <summary>
        /// Every Image under the row, gathered once so FadeFrom can fade them all in together with
        /// the texts below.
        /// </summary>
        Image[] _imgs;

        TextMeshProUGUI[] _texts;

        /// <summary>
        /// Child lookups run only on the first call and assume a fixed layout. Child 0 is the
        /// default bar, with the name under 0/0, the head icon under 1/0, the rank reel at 2 and
        /// the score reel at 3. Child 1 is the own-player marker, and an optional child 2 is the
        /// highlight bar. Every call then resets the row for id.
        /// </summary>
        public void Init(string id, bool isMe = false)
        {
            if (null == item)
            {
                item = transform.GetComponent<RectTransform>();

                _defaulBar = item.GetChild(0);

                _nameText = _defaulBar.GetChild(0).GetChild(0).GetComponent<TextMeshProUGUI>();
                _headIcon = _defaulBar.GetChild(1).GetChild(0).GetComponent<Image>();
                _rankNumber = AddWidget<HlCandySettlementUiNumberWidget>(_defaulBar.GetChild(2));
                // The rank reel uses random digits 1 to 3 with "?" as its resting face; the score
                // reel below uses 0 to 9 and starts at 0.
                _rankNumber.Init(4, "?", true);

                _numbers = AddWidget<HlCandySettlementUiNumberWidget>(_defaulBar.GetChild(3));
                _numbers.Init(10, "0", false);

                _meMark = item.GetChild(1).gameObject;
                if (item.childCount > 2)
                {
                    _hightLightBar = item.GetChild(2).gameObject;
                }

                step = -130;

                _imgs = item.GetComponentsInChildren<Image>();
                _texts = item.GetComponentsInChildren<TextMeshProUGUI>();
            }

            // Undoes an earlier ShowHightLight so a reused row starts on the default bar.
            if (null != _hightLightBar)
            {
                _hightLightBar.SetActive(false);
                _defaulBar.gameObject.SetActive(true);
            }


            currentId = id;
            IsMe = isMe;

            _currentName = AppCore.Facade.GetProxy<TableDataProxy>("TableDataProxy").GetSpriteName(currentId);

            // The marker is put back under the default bar because ShowHightLight moves it to the
            // highlight bar. Its x grows by 63 units per name character, so a 3-character name
            // puts it at -71.5 + 189 = 117.5.
            if (isMe)
            {
                _meMark.SetActive(true);
                _meMark.transform.SetParent(_defaulBar);
                _meMark.transform.localPosition = new Vector3(-71.5f + _currentName.Length * 63, 0, 0);
                _meMark.transform.SetAsLastSibling();
            }
            else
            {
                _meMark.SetActive(false);
            }

            _nameText.text = _currentName;
            LoadSpriteIcon();

            // The score reel rests at 000 and the rank reel shows its start face until PlayNumbers
            // runs.
            int num = 0;
            _numbers.SetNumber(num.ToString("000"));
            _rankNumber.SetStart();
        }


        /// <summary>
        /// Fire-and-forget load. Cancellation comes back in the tuple instead of throwing, and the
        /// sprite is applied only if one arrived and the widget has not been disposed in the
        /// meantime.
        /// </summary>
        async void LoadSpriteIcon()
        {
            var (success, sprite) = await AppCore.Facade.GetProxy<ResourceUtilityProxy>("ResourceUtilityProxy").LoadSpriteIcon(currentId).SuppressCancellationThrow();
            if (null != sprite && !IsDisposed)
            {
                _headIcon.sprite = sprite;
            }
        }

        /// <summary>
        /// The parent calls this as the row appears, so the icon takes the size of whatever sprite
        /// has loaded by then.
        /// </summary>
        public void UpdateImg()
        {
            _headIcon.SetNativeSize();
        }

        /// <summary>
        /// From() animates each graphic from alpha 0 up to its current alpha over 0.3 s; SetLink
        /// ties each tween to its object's lifetime.
        /// </summary>
        public void FadeFrom()
        {
            for (int i = 0; i < _imgs.Length; i++)
            {
                _imgs[i].DOFade(0, 0.3f).From().SetLink(_imgs[i].gameObject);
            }

            for (int i = 0; i < _texts.Length; i++)
            {
                _texts[i].DOFade(0, 0.3f).From().SetLink(_texts[i].gameObject);
            }
        }



        /// <summary>
        /// The score is padded to three digits (7 becomes "007"), and the rank shown is rank + 1.
        /// rank also sets how long both reels spin, and only the score reel reports completion
        /// through cb.
        /// </summary>
        public void PlayNumbers(int num, int rank, System.Action cb)
        {
            _number = num;
            _numbers.Play(num.ToString("000"), rank, 10, cb);

            _rankNumber.Play((rank + 1).ToString("0"), rank, 10);
        }


        public void SetIndex(int index)
        {
            item.SetSiblingIndex(index);
        }

        /// <summary>
        /// Sibling index 1 maps to y 149, 2 to 19 and 3 to -111; index 0 belongs to the decoration
        /// child of the parent bar.
        /// </summary>
        public void UpdatePosition()
        {
            item.anchoredPosition = new Vector2
                (item.anchoredPosition.x, 149 + ((item.GetSiblingIndex() - 1) * step));
        }

        /// <summary>
        /// Targets the same positions as UpdatePosition, with row = rank, so rank 1 gives y 19. A
        /// row already within 10 units stays put and returns false. Otherwise the row grows to 1.2,
        /// pauses, slides for 0.5 s and shrinks back, and returning true lets the caller stagger
        /// the next row.
        /// </summary>
        public bool MoveToIndexPos(int rank)
        {
            float endY = 149 + rank * -130;

            if (Mathf.Abs(item.anchoredPosition.y - endY) > 10)
            {

                DOTween.Sequence().Append(item.DOScale(1.2f, 0.3f).SetLink(item.gameObject))
                    .AppendInterval(0.2f)
                    .Append(item.DOAnchorPosY(endY, 0.5f).SetLink(item.gameObject))
                    .Append(item.DOScale(1f, 0.3f).SetLink(item.gameObject))
                    .SetTarget(item).SetLink(item.gameObject);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Copies the name, icon, rank and score onto the highlight bar, with the score in two
        /// digits (7 as "07"). It then pops the default bar to 1.6 and back to 1.2 before hiding it
        /// and showing the highlight bar. A row built without a highlight bar only logs and
        /// returns.
        /// </summary>
        public void ShowHightLight()
        {
            if (null == _hightLightBar)
            {
                XPI.Log.Info("第一名不是我哭哭");
                return;
            }


            _hightLightBar.transform.GetChild(0).GetChild(0).GetComponent<TextMeshProUGUI>().text = _currentName;
            Image img = _hightLightBar.transform.GetChild(1).GetChild(0).GetComponent<Image>();
            img.sprite = _headIcon.sprite;
            _hightLightBar.transform.GetChild(2).GetChild(0).GetComponent<TextMeshProUGUI>().text = _rankNumber.number.ToString();
            _hightLightBar.transform.GetChild(3).GetComponent<TextMeshProUGUI>().text = _number.ToString("00");



            _defaulBar.DOScale(1.6f, 0.2f).OnComplete(() =>
            {
                if (null != _defaulBar.gameObject)
                {
                    _defaulBar.DOScale(1.2f, 0.1f).SetEase(Ease.InFlash).OnComplete(() =>
                    {
                        _defaulBar.localScale = Vector3.one;
                        _defaulBar.gameObject.SetActive(false);

                        // The marker follows the row onto the highlight bar, 20 units higher than
                        // it sat on the default bar.
                        if (IsMe)
                        {

                            _meMark.transform.SetParent(_hightLightBar.transform);
                            _meMark.transform.localPosition = new Vector3(-71.5f + _currentName.Length * 63, 20, 0);
                        }
                        _hightLightBar.SetActive(true);
                        img.SetNativeSize();
                    }).SetLink(_defaulBar.gameObject);
                }

            }).SetLink(_defaulBar.gameObject);
        }

        protected HlCandySettlementUiItemWidget(Transform transform) : base(transform)
        {
        }
    }
}
