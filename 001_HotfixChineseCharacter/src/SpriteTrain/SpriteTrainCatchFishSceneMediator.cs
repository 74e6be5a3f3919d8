using System.Collections;
using System.Collections.Generic;
using App.Main;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.SpriteTrain
{
    /// <summary>
    /// Mediator for the ice-fishing round: the candidate words sit on holes in the ice, the right
    /// tap sends the sprite's magic ball to crack that hole and a fish jumps out into the next
    /// basket; wrong taps escalate to a click guide on the third, as in the other look games.
    /// </summary>
    public class SpriteTrainCatchFishSceneMediator : SpriteTrainLookBaseSceneMediator
    {
        public new const string NAME = "SpriteTrainCatchFishSceneMediator";

        private readonly SpriteTrainCatchFishSceneView _view;
        private readonly SScene _sscene;

        // 冰洞组件列表
        private TCatchFishIceItemWidget[] _ices;
        private Transform[] _baskets;
        private Transform[] _fishes;
        private int _currentID;
        private int _fishIndex;
        private float _timeing;

        private Vector3 _spiritOldEuler;
        private readonly float _rotateSpeed = 1f;

        public SpriteTrainCatchFishSceneMediator(object viewComponent, SScene scene) : base(NAME, viewComponent)
        {
            _view = viewComponent as SpriteTrainCatchFishSceneView;
            _sscene = scene;
            _trainingType = TrainingItemType.CatchFish;
        }

        public override void ManualBindUI()
        {
            UIManager.BindUI(_view.UI_Frm_CatchFish.transform, typeof(UI_Frm_CatchFishView), Main.UIs.FrmCatchFish);
        }

        public override List<string> ListenNotices()
        {
            var list = new List<string>();
            list.Add("spritetraincommoncmds_set_pinyin_button");
            list.AddRange(base.ListenNotices());
            return list;
        }

        public override void HandleNotices(string name, object[] args)
        {
            base.HandleNotices(name, args);

            if (name == "spritetraincommoncmds_set_pinyin_button")
            {
                // UI_Frm_CatchFishMediator sends the option buttons in sibling order; button i
                // carries the word of hole i.
                Transform[] buttons = args[0] as Transform[];
                for (int i = 0; i < _ices.Length && i < buttons.Length; i++)
                {
                    _ices[i].SetWord(buttons[i],
                        buttons[i].GetComponent<Button>(),
                        buttons[i].GetComponentInChildren<TMP_Text>(),
                        buttons[i].GetComponent<Image>());
                    _ices[i].HideWord();
                }
            }
        }

        #region init and dispose

        public override void OnInitData()
        {
            base.OnInitData();
            _isPlayAddEffectInProcess = false;
            _spiritOldEuler = _view.SpriteParent_Transform.eulerAngles;

            _baskets = new Transform[_view.BaskerParent_Transform.childCount];
            for (int i = 0; i < _baskets.Length; i++)
            {
                _baskets[i] = _view.BaskerParent_Transform.GetChild(i);
            }

            // The fish wait hidden under the ice; each right answer takes the next one.
            _fishes = new Transform[_view.FishParent_Transform.childCount];
            for (int i = 0; i < _fishes.Length; i++)
            {
                _fishes[i] = _view.FishParent_Transform.GetChild(i);
                _fishes[i].gameObject.SetActive(false);
            }
        }

        public override void OnInitWidget()
        {
            base.OnInitWidget();
            // One widget per hole in the scene; the id is the hole's sibling index.
            _ices = new TCatchFishIceItemWidget[_view.IceParent_Transform.childCount];
            for (int i = 0; i < _ices.Length; i++)
            {
                _ices[i] = AddWidget<TCatchFishIceItemWidget>(_view.IceParent_Transform.GetChild(i));
                _ices[i].Init(i, OnConfirmItem);
            }
            LoadIceTexture().Forget();
        }

        /// <summary>
        /// The whole and the cracked ice textures are shared by every hole; a failed load leaves
        /// the holes with the texture the scene gave them.
        /// </summary>
        private async UniTaskVoid LoadIceTexture()
        {
            var (normalCanceled, normalRes) = await AppCore.Res
                .LoadAsync<Texture>("spritetraincatchfish.seg/texture/冰块.jpg", Token, ReleasePolicy.Scene).AsUniTask()
                .SuppressCancellationThrow();
            var (brokenCanceled, brokenRes) = await AppCore.Res
                .LoadAsync<Texture>("spritetraincatchfish.seg/texture/冰块破裂.jpg", Token, ReleasePolicy.Scene).AsUniTask()
                .SuppressCancellationThrow();
            if (Destroyed || normalCanceled || brokenCanceled)
            {
                return;
            }

            for (int i = 0; i < _ices.Length; i++)
            {
                _ices[i].SetTex(normalRes?.Result, brokenRes?.Result);
            }
        }

        public override void Init()
        {
            base.Init();
            _view.BallTailEffect.SetActive(true);
            _view.BallTailEndEffect.SetActive(true);
            _view.WaveEffect.SetActive(true);

            string bgmPath = "spritetraincommon.seg/audio/bgm/bgmcgszb01001.ogg";
            SendNotification("audioplaymanagercmds_play_bgm", new object[] { bgmPath, BgmAudioType.Training });
        }

        #endregion

        #region UpdateExam

        protected override IEnumerator UpdateExam()
        {
            yield return base.UpdateExam();

            // Holes stay locked until the begin voice and the spoken word have finished.
            SetAllIceCanClick(false);
            while (_isPlayingBeginVoice) yield return null;
            bool isForcePlayWord = true;
            _audioWidget.ForcePlayWord(_currentWord, true, false, () => { isForcePlayWord = false; });
            while (isForcePlayWord) yield return null;

            var testList = _spriteTrainCommonProxy.CurrentTestList;
            for (int i = 0; i < _ices.Length; i++)
            {
                // The hole cracked by the last answer closes again before the new words appear.
                _ices[i].ResetIceState();
                // Hole i shows test item i, so the key a tap reports is the index into
                // CurrentTestList and matches RightAnswerID; holes beyond the list stay empty.
                if (i < testList.Count)
                {
                    _ices[i].UpdateData(i, testList[i].WORD);
                }
            }

            yield return Coro.Wait(0.5f);
            SetAllIceCanClick(true);
        }

        #endregion

        #region ices

        public void SetAllIceCanClick(bool or)
        {
            for (int i = 0; i < _ices.Length; i++)
            {
                _ices[i].SetCanClick(or);
            }

            if (or)
                ShowCursor();
            else
                HideCursor();
        }

        private void OnConfirmItem(int id, int key)
        {
            // A hole without a word (key -1) is not an answer.
            if (key < 0) return;
            // 判断点击间隔
            if (Time.realtimeSinceStartup - _timeing < 0.5f) return;
            _timeing = Time.realtimeSinceStartup;

            _currentID = id;
            _audioWidget.ResetPlayTipAudioLoopTime();
            HasRespond(key);
        }

        private TCatchFishIceItemWidget GetRightIce()
        {
            // Hole i carries the key i (UpdateExam), so the right hole is the one at the answer's index.
            return _ices[_spriteTrainCommonProxy.RightAnswerID];
        }

        #endregion

        #region 协程

        private IEnumerator PlayErrorAudioFeedback()
        {
            yield return null;
            _audioWidget.isPlayTipAudio = true;
            switch (_currentWrongCount)
            {
                case 1:
                case 2:
                    yield return _audioWidget.PlayLookErrorAudioFeedback(_currentWrongCount);
                    _audioWidget.isPlayTipAudio = false;
                    break;
                // Third wrong answer: only the right hole can be tapped and a click guide is shown
                // over it until the guided tap moves the link state on.
                case 3:
                    CurLink = TrainingLinkType.WaitGuideComplete;
                    yield return _audioWidget.PlayLookErrorAudioFeedback(_currentWrongCount);
                    var rightIce = GetRightIce();
                    rightIce.SetCanClick(true);
                    ShowCursor();
                    Vector3 rightPos = _view.MainCamera_Camera.WorldToScreenPoint(rightIce.iceTran.position);
                    rightPos = AppCore.UI.UICamera.ScreenToWorldPoint(rightPos);
                    rightPos.z = 0;
                    SendNotification("appcmd_show_click_guide", new object[] { rightPos });
                    while (CurLink == TrainingLinkType.WaitGuideComplete)
                    {
                        yield return null;
                    }

                    SendNotification("appcmd_hide_click_guide");
                    _audioWidget.isPlayTipAudio = false;
                    break;
            }
        }

        protected override IEnumerator SelectedRightStep(bool isRight)
        {
            SetAllIceCanClick(false);
            // The fish comes out of the right hole, also when reached through the guided tap.
            var rightIce = GetRightIce();
            for (int i = 0; i < _ices.Length; i++)
            {
                if (_ices[i] == rightIce)
                {
                    rightIce.wordTran.DOScale(Vector3.one * 1.3f, 0.2f)
                        .SetLink(rightIce.wordTran.gameObject).OnComplete(() =>
                        {
                            rightIce.wordTran.DOScale(Vector3.one, 0.2f).SetLink(rightIce.wordTran.gameObject);
                        });
                }
                else
                {
                    _ices[i].HideWord();
                }
            }

            yield return _audioWidget.ForcePlayWordCoroutineID(_currentWord, true, false);
            rightIce.wordTran.DOKill();
            rightIce.HideWord();
            yield return SpriteCatch(rightIce);

            //放大特效
            StartCor("PlayAddEffect", PlayAddEffect());
            while (_isInMagic)
            {
                yield return null;
            }

            // 人物转身
            float y = Mathf.Abs(_spiritOldEuler.y - _view.SpriteParent_Transform.localEulerAngles.y) / 360 * _rotateSpeed;
            _spriteWidget.PlaySpriteAnimation(AnimationTrigger.Walk);
            _view.SpriteParent_Transform.DORotate(_spiritOldEuler, y).SetEase(Ease.InOutBack).SetLink(_view.SpriteParent_Transform.gameObject);
            yield return Coro.Wait(y);
            _spriteWidget.PlaySpriteAnimation(AnimationTrigger.Idle);
            // 播放正确反馈
            string path = _audioWidget.PlayAnswerSuccessAudio();
            yield return base.SelectedRightStep(isRight);

            yield return Coro.Wait(1f);
            while (Audio.Voice.GetInfo(path) != null)
            {
                yield return Coro.Wait(0.1f);
            }
        }

        protected override IEnumerator SelectedMistake()
        {
            SetAllIceCanClick(false);
            _ices[_currentID].DoShakeLaba();
            if (_spriteTrainCommonProxy.IsWrong3Times)
            {
                yield return Coro.Wait(0.3f);
                yield return PlayErrorAudioFeedback();
                // A completed guide counts as solved, passing false so it is not a first-try
                // right answer.
                if (CurLink == TrainingLinkType.GuideComplete)
                {
                    _spriteWidget.PlaySpriteAnimation(AnimationTrigger.Idle);
                    yield return SelectedRightStep(false);
                }
                else
                {
                    yield return PlaySpriteDespair();
                    yield return base.SelectedMistake();
                }
            }
            else
            {
                // 还有3次以内错误机会
                _isAllowPlayTip = false;
                _audioWidget.StopTipAudio();
                _ices[_currentID].SetWrong();
                yield return Coro.Wait(0.5f);
                _ices[_currentID].SetNormal();

                // Only the right word stays on the ice while it is replayed.
                var rightIce = GetRightIce();
                for (int i = 0; i < _ices.Length; i++)
                {
                    if (_ices[i] != rightIce) _ices[i].HideWord();
                }
                rightIce.SetRight();
                StartCor("PlaySpriteDespair", PlaySpriteDespair());
                yield return _audioWidget.PlayVoiceCoroutineID(_audioWidget.GetThisVoicePath());
                yield return _audioWidget.ForcePlayWordCoroutineID(_currentWord);

                yield return Coro.Wait(1);
                rightIce.SetNormal();

                yield return base.SelectedMistake();

                // 降低进度条
                SendNotification("spritetraincommoncmds_progress_up", new object[] { false });
                _isAllowPlayTip = true;
            }
        }

        protected override IEnumerator FinishProcess()
        {
            for (int i = 0; i < _ices.Length; i++)
            {
                _ices[i].HideWord();
            }
            yield return base.FinishProcess();
            yield return PlaySpriteFinishHappy();
        }

        #endregion

        #region 捕鱼

        /// <summary>
        /// The sprite turns to the hole, sends its magic ball there, the ice cracks with a splash
        /// and the next fish jumps into the next basket. Fish and baskets are used in order and
        /// simply run out after the last one.
        /// </summary>
        private IEnumerator SpriteCatch(TCatchFishIceItemWidget ice)
        {
            var icePos = ice.iceTran.position;
            // 人物旋转找点
            float y = _spriteTrainCommonProxy.CalculateAnglesBetweenTwoPoint(_view.SpriteParent_Transform.position, icePos);
            y += 180;
            float turnTime = Mathf.Abs(y - _spiritOldEuler.y) / 360 * _rotateSpeed;
            _view.SpriteParent_Transform.DORotate(new Vector3(0, y, 0), turnTime).SetEase(Ease.InOutBack).SetLink(_view.SpriteParent_Transform.gameObject);
            _spriteWidget.PlaySpriteAnimation(AnimationTrigger.Walk);
            yield return Coro.Wait(turnTime);

            // 球携带特效飞到冰洞
            _view.BallTailEffect.transform.position = _spriteWidget.HeadTran.position + new Vector3(0, 0.8f, 0);
            EffectManager.PlayHolders(_view.BallTailEffect.name, _view.BallTailEffect);
            Audio.Sound.PlayAsync("spritetraincommon.seg/audio/sound/sfxcgszb01004.ogg", Token);
            PlaySpriteMagic();
            yield return Coro.Wait(0.8f);
            _view.BallTailEffect.transform.DOMove(icePos, 0.4f).SetLink(_view.BallTailEffect);
            yield return Coro.Wait(0.4f);
            _view.BallTailEndEffect.transform.position = icePos;
            EffectManager.HideHolders(_view.BallTailEffect.name, _view.BallTailEffect);
            EffectManager.PlayHolders(_view.BallTailEndEffect.name, _view.BallTailEndEffect);

            // 冰面裂开
            ice.SetBrokenState();
            Audio.Sound.PlayAsync("spritetraincatchfish.seg/audio/sound/sfxcgszb01029.ogg", Token);
            yield return Coro.Wait(0.3f);

            // 鱼跳进篮子
            _view.WaveEffect.transform.position = icePos;
            EffectManager.PlayHolders(_view.WaveEffect.name, _view.WaveEffect);
            if (_fishIndex < _fishes.Length && _fishIndex < _baskets.Length)
            {
                var fish = _fishes[_fishIndex];
                var basket = _baskets[_fishIndex];
                fish.position = icePos;
                fish.gameObject.SetActive(true);
                Audio.Sound.PlayAsync("spritetraincatchfish.seg/audio/sound/sfxcgszb01030.ogg", Token);
                fish.DOJump(basket.position, 2f, 1, 0.6f).SetLink(fish.gameObject)
                    .OnComplete(() => fish.SetParent(basket));
                _fishIndex++;
                yield return Coro.Wait(0.6f);
            }
        }

        #endregion
    }
}
