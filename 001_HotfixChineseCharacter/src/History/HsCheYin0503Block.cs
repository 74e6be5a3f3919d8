/*
 * Runs a snowy chase round in which each correct answer sends an item effect flying to the
 * character, speeds up the skiing animation and background, and swaps the looping background sound
 * for a one-shot sound. OnAnswerRight increments the shared _currentRoundCount and, half a second
 * after the flight lands, compares it with RoundCount. The last round runs the GoCatch coroutine,
 * where the enemy stops and the camera moves to its end point; earlier rounds run GoChase, which
 * pushes the character forward and back. Both paths finish by calling the base OnAnswerRight, and
 * the looping sound started in InitGameData is restarted by GoChase and stopped on removal.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using App.Main;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.History
{
    public class HsCheYin0503Block : HsGameBaseBlock
    {
        /// <summary>
        /// Created in InitGameData; GoCatch and GoChase drive its background controller to speed
        /// the scroll up and then stop or slow it.
        /// </summary>
        private ZhuiZhu_Snow2Widget _sceneWidget;

        private Camera _targetCamera;
        private Transform _cameraEndPoint;
        private GameObject _breatheEffect;
        private Animator _enemyAni;
        private Animator _skiBoardAnim;
        private GameObject _normalRunEffect;
        private GameObject _fastRunEffect;
        private GameObject _boomEffect;
        private Animator _characterAni;
        private Vector3 _effectMoveEnd;

        /// <summary>
        /// GoCatch moves the character right by this plus 1, so 3.1 units over _chaseTime * 0.6 =
        /// 0.9 s.
        /// </summary>
        private readonly float _catchDistance = 2.1f;
        /// <summary>
        /// GoChase moves the character right by this and later left by the same amount, so the net
        /// offset after a chase round is zero.
        /// </summary>
        private readonly float _chaseDistance = 2f;

        private readonly float _chaseTime = 1.5f;
        /// <summary>
        /// Duration of both the SkiSpeed fade from 1 to 0 and the move back at the end of GoChase.
        /// </summary>
        private readonly float _backTime = 2f;
        public const string NAME = "HsCheYin0503Block";

        public HsCheYin0503Block()
        {
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _targetCamera = FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("CameraEndPoint");
            _breatheEffect = FindObjectInGame("立冬_NOani_0/喘气特效");
            _enemyAni = FindObjectInGame<Animator>("立冬_NOani_0");
            _characterAni = FindObjectInGame<Animator>("多宝_NOani_0");
            _normalRunEffect = FindObjectInGame("多宝_NOani_0/滑板_NOani_0/走路特效");
            _skiBoardAnim = FindObjectInGame<Animator>("多宝_NOani_0/滑板_NOani_0");
            _fastRunEffect = FindObjectInGame("多宝_NOani_0/滑板_NOani_0/加速跑");
            _boomEffect = FindObjectInGame("多宝_NOani_0/YiFuOBJ/加速能量反馈特效");
        }

        protected override void InitData()
        {
            base.InitData();
            // A single item effect is used, and it is always addressed as _itemEffectTrans[0].
            _itemEffectPath = GetCommonPursueItemEffectPath();
            _itemEffectNum = 1;
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            _sceneWidget = AddWidget<ZhuiZhu_Snow2Widget>(_sceneObj.transform);
            _sceneWidget.InitBackgroundAutoMove();
            foreach (var bg in _sceneWidget.backgroundAutoMoveCtrl.BgItems)
            {
                // Each background layer idles at half its configured speed and boosts at double
                // it; UpdateMoveSpeed applies the changed values.
                bg.OriSpeed = bg.OriSpeed * 0.5f;
                bg.HighSpeed = bg.HighSpeed * 2f;
                bg.UpdateMoveSpeed();
            }
#pragma warning disable CS4014
            // Started with looping on and not awaited; the loop is stopped on each correct answer
            // and on removal, and GoChase restarts it.
            Audio.Sound.PlayAsync("hscharactercheyin.seg/audio/sound/cy0503001.ogg", Token, true);
#pragma warning restore CS4014
            // Places the item effect over the boost effect's mapped position, which is the end
            // point of the flight that OnAnswerRight tweens "From" the item.
            _itemEffectTrans[0].position = OnSetPos(_boomEffect.transform.position);
            LoadUiEffect();
        }

        private async void LoadUiEffect()
        {
            var res = await AppCore.Res.LoadAsync<GameObject>(
                "hscharactercheyin.seg/effect/下雪特效/下雪特效.prefab", Token, ReleasePolicy.Preserve);
            // The block can be destroyed while the load is pending; returning here avoids
            // instantiating under a UI that is being removed.
            if (Destroyed) return;
            if (res != null && res.Result != null)
            {
                UnityEngine.Object.Instantiate(res.Result, _uiProfile.uiObj.transform);
            }
        }

        protected override void InitItems(List<string> words)
        {
            // Parent positions are set before base.InitItems runs, so the base setup starts from
            // these layout positions.
            Items[0].transform.parent.localPosition = new Vector3(-200, 530f, 0);
            Items[1].transform.parent.localPosition = new Vector3(0f, 440f, 0);
            Items[2].transform.parent.localPosition = new Vector3(75f, 245f, 0);
            Items[3].transform.parent.localPosition = new Vector3(0f, 50f, 0);
            base.InitItems(words);
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            PlayItemEffectRightSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            item.SpecialHide();
            // Counted before the flight so that the check inside the delayed callback already
            // includes this answer.
            _currentRoundCount++;
            PlayPursueFlyTrailEffectSound();
            // Hiding and then showing the effect restarts it even if it is still playing from the
            // previous answer.
            EffectManager.HideHolders(_boomEffect.name, _boomEffect);
            EffectManager.ShowHolders(_boomEffect.name, _boomEffect);
            var trans = _itemEffectTrans[0];
            // Toggling the effect object off and on restarts its particles before the flight
            // begins.
            trans.gameObject.SetActive(false);
            trans.gameObject.SetActive(true);
            // From() makes the effect start at the answered item and travel over 1 s back to its
            // set position next to the character.
            trans.DOMove(item.CurrentTrans.position, 1f).From().OnComplete(() =>
            {
                PlayPursueFlyFeedbackEffectSound();
                // Runs 0.5 s after the effect lands, so a round reaches GoCatch or GoChase 1.5 s
                // after the answer.
                AddTimeOut(() =>
                {
                    EffectManager.ShowHolders(_fastRunEffect.name, _fastRunEffect);
                    // Blends SkiSpeed from 0 to 1 over 0.5 s; SetUpdate(true) keeps the blend
                    // independent of the time scale.
                    DOTween.To(() => 0f, x => { _characterAni.SetFloat("SkiSpeed", x); }, 1f, 0.5f).SetEase(Ease.InOutQuad)
                        .SetLink(_characterAni.gameObject).SetUpdate(true);
                    DOTween.To(() => 0f, x => { _skiBoardAnim.SetFloat("SkiSpeed", x); }, 1f, 0.5f).SetEase(Ease.InOutQuad)
                        .SetLink(_skiBoardAnim.gameObject).SetUpdate(true);
                    XPI.Aud.IAudioPlaybackInfo info = Audio.Sound.GetInfo("hscharactercheyin.seg/audio/sound/cy0503001.ogg");
                    if (info != null)
                    {
                        info.Stop(false, true);
                    }

#pragma warning disable CS4014
                    Audio.Sound.PlayAsync("hscharactercheyin.seg/audio/sound/cy0503002.ogg", Token,false);
#pragma warning restore CS4014
                    // Only the answer that brings the count up to RoundCount goes to the catch
                    // sequence.
                    if (_currentRoundCount == RoundCount)
                    {
                        AddCoroutine(GoCatch(item));
                    }
                    else
                    {
                        GoChase(item);
                    }
                }, 0.5f);
            }).SetLink(trans.gameObject);
        }

        protected override void OnAnswerWrong(HsGameItemBaseWidget item)
        {
            base.OnAnswerWrong(item);
            _characterAni.SetTrigger("答错");
            _skiBoardAnim.SetTrigger("答错");
        }

        /// <summary>
        /// The waits add up to 1 + 1 + 0.5 + 0.5 + 1.1 + 1.2 + 0.3 = 5.6 s before the base
        /// OnAnswerRight ends the round.
        /// </summary>
        public IEnumerator GoCatch(HsGameItemBaseWidget item)
        {
            //立即加速度
            _sceneWidget.backgroundAutoMoveCtrl.OnSpeed(() => { _sceneWidget.backgroundAutoMoveCtrl.OnStop(null, 0.2f); },
                1f, 1f);
            // The enemy moves 1 unit right, starting after 0.4 s and finishing at 1.4 s,
            // overlapping the first wait.
            _enemyAni.transform.DOBlendableLocalMoveBy(Vector3.right * 1f, 1f).SetDelay(0.4f).SetEase(Ease.InOutQuad)
                .SetLink(_enemyAni.gameObject);
            yield return Coro.Wait(1f);
            _enemyAni.SetTrigger("累趴");
            yield return Coro.Wait(1f);
            EffectManager.ShowHolders(_breatheEffect.name, _breatheEffect);
            // The camera rotates and moves to the end point in parallel over 1 s, while the
            // braking continues after 0.5 s.
            _targetCamera.transform.DORotate(_cameraEndPoint.eulerAngles, 1f).SetLink(_targetCamera.gameObject);
            _targetCamera.transform.DOMove(_cameraEndPoint.position, 1f).SetLink(_targetCamera.gameObject);
            yield return Coro.Wait(0.5f);
            _characterAni.SetTrigger("刹车");
            _skiBoardAnim.SetTrigger("刹车");
            PlayBrakeSound();
            yield return Coro.Wait(0.5f);
            _characterAni.transform.DOBlendableLocalMoveBy(Vector3.right * (_catchDistance + 1f), _chaseTime * 0.6f)
                .SetEase(Ease.Linear).SetLink(_characterAni.gameObject);
            // Waits 0.2 s longer than the 0.9 s move so the character has stopped before the
            // effects are turned off.
            yield return Coro.Wait(_chaseTime * 0.6f + 0.2f);
            _normalRunEffect.SetActive(false);
            _fastRunEffect.SetActive(false);
            _characterAni.SetTrigger("开心");
            _skiBoardAnim.SetTrigger("开心");
            yield return Coro.Wait(1.2f);
            PlayDuoBaoHappySound();
            yield return Coro.Wait(0.3f);
            base.OnAnswerRight(item);
        }

        public void GoChase(HsGameItemBaseWidget item)
        {
            // Restarts the looping sound 2.228 s into the chase, after the one-shot sound started
            // in OnAnswerRight has played.
            AddTimeOut(() =>
            {
#pragma warning disable CS4014
                Audio.Sound.PlayAsync("hscharactercheyin.seg/audio/sound/cy0503001.ogg", Token, true);
#pragma warning restore CS4014
            }, 2.228f);
            // The forward move runs from 0.4 s to 1.9 s, while the background is sped up.
            _characterAni.transform.DOBlendableLocalMoveBy(Vector3.right * _chaseDistance, _chaseTime)
                .SetEase(Ease.InOutQuad).SetDelay(0.4f).SetLink(_characterAni.gameObject);
            //立即加速度
            _sceneWidget.backgroundAutoMoveCtrl.OnSpeed(() =>
            {
                // This callback runs when the background boost ends: the fast-run effect hides,
                // SkiSpeed fades from 1 to 0 and the character slides back 2 units.
                EffectManager.HideHolders(_fastRunEffect.name, _fastRunEffect);
                DOTween.To(() => 1f, x => { _skiBoardAnim.SetFloat("SkiSpeed", x); }, 0f, _backTime).SetEase(Ease.InOutQuad)
                    .SetLink(_skiBoardAnim.gameObject).SetUpdate(true);
                DOTween.To(() => 1f, x => { _characterAni.SetFloat("SkiSpeed", x); }, 0f, _backTime).SetEase(Ease.InOutQuad)
                    .SetLink(_characterAni.gameObject).SetUpdate(true);
                _characterAni.transform.DOBlendableLocalMoveBy(Vector3.right * -_chaseDistance, _backTime)
                    .SetEase(Ease.InOutQuad)
                    .OnComplete(() =>
                    {
                        // The round is reported only after the move back completes, so the next
                        // answer starts from the original position.
                        base.OnAnswerRight(item);
                    }).SetLink(_characterAni.gameObject);
            }, 2f, 1f);
        }

        protected override void OnRemoved()
        {
            base.OnRemoved();
            // The looping sound would otherwise keep playing after the block is removed.
            XPI.Aud.IAudioPlaybackInfo info = Audio.Sound.GetInfo("hscharactercheyin.seg/audio/sound/cy0503001.ogg");
            if (info != null)
            {
                info.Stop(false, true);
            }
        }
    }
}
