/*
 * Drives the character-using practice tile for one lesson. InitCharacterUsing reads the stored
 * task info and sets the tile's look from it: picture alpha, title label state, lock mark, and
 * flower or empty flower. It must run before the other methods, because it stores
 * `_curLessonIndex` and creates the `_titleLabelWidget` they use. PlayLightCharacterUsing then
 * plays either the unlock or the light-up animation. It returns that animation's length in
 * seconds, so a caller can wait for it to finish.
 */
using TMPro;
using UnityEngine;
using DG.Tweening;
using static Hotfix.Audio;
using App.Main;
using Cysharp.Threading.Tasks;
using XPI;

namespace Hotfix.ChineseCharacter.CharacterLearning
{
    public class JoinCharacterUsingPartWidget : BaseWidget
    {
        public GameObject Pic { get; private set; }
        public UnityEngine.UI.Image Pic_Image { get; private set; }
        public GameObject LockMark { get; private set; }
        public GameObject TitleLabel { get; private set; }
        public GameObject BlankFlower { get; private set; }
        public GameObject Flower { get; private set; }
        public EffectHolder FlowerEffect { get; private set; }

        /// <summary>
        /// Set only by InitCharacterUsing; SetShowFlower and SetLearnedStateInfo read stored
        /// progress for this lesson.
        /// </summary>
        private int _curLessonIndex;
        private bool _isCharacterUsingFinish;
        /// <summary>
        /// Alpha encodes the tile state: 0.3 unfinished, 0.8 finished, 1 for the currently lit
        /// tile.
        /// </summary>
        Color _picColor = Color.white;
        JoinPartTitleLabelWidget _titleLabelWidget;

        /// <summary>
        /// Each access fetches the proxy from the facade again; nothing is cached here.
        /// </summary>
        public StroageKeyProxy StroageKeyProxy
        {
            get
            {
                return AppCore.Facade.GetProxy<StroageKeyProxy>("StroageKeyProxy");
            }
        }

        public StorageLessonTaskDataProxy LessonTaskDataProxy
        {
            get
            {
                return AppCore.Facade.GetProxy<StorageLessonTaskDataProxy>("StorageLessonTaskDataProxy");
            }
        }

        public async UniTask InitCharacterUsing(int lessonIndex)
        {
            _curLessonIndex = lessonIndex;
            var _configProxy = AppCore.Facade.GetProxy<ConfigProxy>("CommonProxy");
            var characterUsingTaskInfo = StroageKeyProxy.CharacterUsingInfo.GetCharacterUsingTaskInfo(_curLessonIndex);
            // Only a stored value of exactly 1 counts as finished.
            _isCharacterUsingFinish = characterUsingTaskInfo.isFinished == 1 ? true : false;
            Log.Warning($"===词句运用练习次数：======={characterUsingTaskInfo.freq}======完成情况：{_isCharacterUsingFinish}==");
            // Init leaves the label in state 1; state 2 marks a finished part.
            _titleLabelWidget = AddWidget<JoinPartTitleLabelWidget>(TitleLabel.transform);
            _titleLabelWidget.Init("词句运用");
            if (_isCharacterUsingFinish)
            {
                _titleLabelWidget.SetState(2);
                _picColor.a = 0.8f;

            }
            else
            {
                _picColor.a = 0.3f;
            }
            Pic_Image.color = _picColor;
            // The lock is shown exactly when the part is unfinished.
            IsShowLockMark(!_isCharacterUsingFinish);

            if (_isCharacterUsingFinish)
            {
                SetShowFlower(characterUsingTaskInfo);
            }
        }

        private void SetShowFlower(CharacterUsingTaskInfo usingTaskInfo)
        {
            var tableDataProxy = AppCore.Facade.GetProxy<TableDataProxy>("TableDataProxy");
            int wordsCount = tableDataProxy.GetLessonWords(_curLessonIndex).Length;
            // The flower needs two practice rounds per lesson word, e.g. 4 words need freq 8 or
            // more; with 7 the empty flower shows.
            if (usingTaskInfo.freq >= wordsCount * 2)
            {
                SetFlowerState(true);
            }
            else
            {
                SetFlowerState(false);
            }
        }

        public void ShowCharacterUsing()
        {
            gameObject.SetActive(true);
        }

        // 解锁并亮灯
        public float PlayLightCharacterUsing()
        {
            // A finished part only lights up; an unfinished one plays the unlock first.
            if (_isCharacterUsingFinish)
            {
                return PlayLight();
            }
            else
            {
                return PlayUnlock();
            }
        }

        // 解锁
        public float PlayUnlock()
        {
            // The tile switches to its full-alpha current state right away, while the lock
            // animates on top.
            SetCurState();
            // Without ComplexData, a constant curve of value 0 is used as the ease.
            var crv = AppCore.ComplexData == null ? AnimationCurve.Constant(0, 1, 0) : AppCore.ComplexData.GetCurve("openCover");
            var tr = LockMark.transform;
            var seq = DOTween.Sequence();
            Sound.PlayAsync("_com#storymap/audio/sound/sfxcgdt01024.ogg", Token);
            seq.Append(tr.DOLocalRotate(new Vector3(0, 0, 60), 0.8f).SetEase(crv));
            // Inserted at time 0, the 0.2 s scale-up overlaps the 0.8 s rotation; the scale-down
            // is appended after it, so the sequence lasts 1.0 s, matching the returned value.
            seq.Insert(0, LockMark.transform.DOScale(1.3f, 0.2f));
            seq.Append(tr.DOScale(0, 0.2f));
            // SetLink ties the sequence's lifetime to LockMark, so destroying the lock kills the
            // tween.
            seq.SetLink(LockMark);
            seq.OnComplete(() =>
            {
                LockMark.SetActive(false);
            });
            return 1f;
        }

        // 亮灯
        public float PlayLight()
        {
            var seq = DOTween.Sequence();
            Sound.PlayAsync("_com#storymap/audio/sound/sfxcgdt01024.ogg", Token);
            // The state change waits for the 0.5 s interval, the same value returned so callers
            // stay in step.
            seq.AppendInterval(0.5f).OnComplete(() =>
            {
                SetCurState();
                HideFlowerBlank();

            }).SetLink(gameObject);

            return 0.5f;
        }

        public void SetCurState()
        {
            _picColor.a = 1;
            Pic_Image.color = _picColor;
            // State 0 is the highlighted label look, which also uses the smaller 36 font size.
            _titleLabelWidget.SetState(0);
        }

        public void SetFlowerState(bool isShowFlower)
        {
            BlankFlower.SetActive(!isShowFlower);
            Flower.SetActive(isShowFlower);

            if (isShowFlower)
            {
                // A shown flower always hides the lock; hiding the flower leaves the lock as it
                // was.
                IsShowLockMark(false);
            }
        }
  
        /// <summary>
        /// Requires InitCharacterUsing to have run; rereads progress so a freq raised since init
        /// can now earn the flower.
        /// </summary>
        public void SetLearnedStateInfo()
        {
            var usingTaskInfo = StroageKeyProxy.CharacterUsingInfo.GetCharacterUsingTaskInfo(_curLessonIndex);     
            SetShowFlower(usingTaskInfo);
            _picColor.a = 0.8f;
            Pic_Image.color = _picColor;
            _titleLabelWidget.SetState(2);
        }

        public void PlayFlowerEffect()
        {
            FlowerEffect.Show();
        }

        public void HideFlowerEffect()
        {
            FlowerEffect.Hide();
        }

        public void IsShowLockMark(bool isShow)
        {
            LockMark.SetActive(isShow);
        }

        /// <summary>
        /// Unlike SetFlowerState, this does not touch the lock mark.
        /// </summary>
        public void ShowFlower()
        {
            Flower.SetActive(true);
            BlankFlower.SetActive(false);
        }

        public void HideFlower()
        {
            Flower.SetActive(false);
        }

        public void ShowFlowerBlank()
        {
            BlankFlower.SetActive(true);
        }

        public void HideFlowerBlank()
        {
            BlankFlower.SetActive(false);
        }

        protected JoinCharacterUsingPartWidget(Transform transform) : base(transform)
        {

        }

        /// <summary>
        /// Child paths are resolved relative to this widget's transform; FlowerEffect sits inside
        /// the "flower" object, so it lives under Flower.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();

            Pic = BaseView.FindObject("Pic", transform);
            Pic_Image = Pic.GetComponent<UnityEngine.UI.Image>();
            LockMark = BaseView.FindObject("锁", transform);
            TitleLabel = BaseView.FindObject("标题", transform);
            BlankFlower = BaseView.FindObject("blankFlower", transform);
            Flower = BaseView.FindObject("flower", transform);
            FlowerEffect = BaseView.FindObject("flower/通用盖花特效", transform).GetComponent<EffectHolder>();
        }
    }
}
