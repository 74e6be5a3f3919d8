/*
 * Runs a carriage-chase round: each correct answer flies one effect from the answered item to a
 * fixed screen point, then ramps the carriage and rider animators and the scrolling background up
 * and back down. On the last round, the carriage and camera travel to an end point instead.
 * InitGameData reads transforms and animators that FindGameObject looks up, so those lookups must
 * already be filled. A looping sound plays while waiting for an answer. Each correct answer stops
 * it, and OnRemoved stops it too so it does not outlive the block.
 */
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsSunBin0205Block : HsGameBaseBlock
    {
        public new const string NAME = "HsSunBin0205Block";
        private ZhuiZhu_SpaceWidget _sceneWidget;

        private Camera _targetCamera;
        private Animator _carAnim;
        private Animator _characterAni;

        private Transform _endPos;
        private Transform _cameraPos;
        private Transform _effectPos; //马车特效

        private Vector3 _pos;

        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = GetCommonItemEffectPath();
            _itemEffectNum = 1;
        }

        protected override void InitGameData()
        {
            _sceneWidget = AddWidget<ZhuiZhu_SpaceWidget>(_sceneObj.transform);
            _sceneWidget.InitBackgroundAutoMove();
            // Each array has eight entries and is indexed by background item, so the scene must
            // have at most eight background items or the loop throws.
            float[] speeds = new float[] { 1.5f, 1.5f, 1.5f, 1.5f, 1f, 1f, 1f, 1f };
            float[] speedsH = new float[] { 6f, 6f, 6f, 6f, 3f, 3f, 3f, 3f };
            BackgroundAutoMoveItemWidget[] bgItems = _sceneWidget.backgroundAutoMoveCtrl.BgItems;
            for (int i = 0; i < bgItems.Length; i++)
            {
                BackgroundAutoMoveItemWidget bg = bgItems[i];
                bg.OriSpeed = speeds[i];
                bg.HighSpeed = speedsH[i];
                bg.UpdateMoveSpeed();
            }

            // The target point is computed once here, so every round's effect flies to the same
            // spot.
            _pos = OnSetPos(_effectPos.position);
            _carAnim.transform.parent.gameObject.SetActive(true);
            Audio.Sound.PlayAsync("hscharactersunbin.seg/audio/sound/sb0202001.ogg", Token, true);
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            PlayItemEffectRightSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            var effectTran = _itemEffectTrans[0];
            effectTran.position = item.transform.position;
            // Turning the object off and on again restarts the effect even if it was still active
            // from the previous round.
            effectTran.gameObject.SetActive(false);
            effectTran.gameObject.SetActive(true);
            effectTran.DOMove(_pos, 1).OnComplete(() =>
            {
                // The counter only advances once the flight finishes, so the final-round check
                // happens after the effect has landed.
                _currentRoundCount++;
                var audio = Audio.Sound.GetInfo("hscharactersunbin.seg/audio/sound/sb0202001.ogg");
                audio?.Stop(false, true);
                if (_currentRoundCount == RoundCount)
                {
                    // On the final round the background keeps scrolling for 2 seconds before it
                    // stops.
                    DOTween.Sequence().AppendInterval(2f).AppendCallback(() =>
                    {
                        _sceneWidget.backgroundAutoMoveCtrl.OnStop(null);
                    }).SetLink(_sceneWidget.gameObject);
                    Audio.Sound.PlayAsync("hscharactersunbin.seg/audio/sound/sb0202002.ogg", Token);

                    // Each Speed parameter ramps from 0 to 1 over 1 second, then after a 4 second
                    // delay ramps from 1 to 0 over 1 second. It reaches 0 at 5 seconds, matching
                    // the 5 second carriage and camera moves. SetUpdate(true) makes these tweens
                    // ignore Time.timeScale.
                    DOTween.To(() => 0f, x => { _carAnim.SetFloat("Speed", x); }, 1f, 1).
                        SetUpdate(true).SetLink(_carAnim.gameObject);

                    DOTween.To(() => 0f, x => { _characterAni.SetFloat("Speed", x); }, 1f, 1).
                        SetUpdate(true).SetLink(_characterAni.gameObject);

                    DOTween.To(() => 1f, x => { _carAnim.SetFloat("Speed", x); }, 0f, 1).SetDelay(4).
                        SetUpdate(true).SetLink(_carAnim.gameObject);

                    DOTween.To(() => 1f, x => { _characterAni.SetFloat("Speed", x); }, 0f, 1).SetDelay(4).
                        SetUpdate(true).SetLink(_characterAni.gameObject);

                    // Moving the animator's parent carries both the carriage and the rider
                    // together.
                    _carAnim.transform.parent.DOMove(_endPos.position, 5).SetEase(Ease.InOutQuad)
                        .SetLink(_characterAni.gameObject);

                    _targetCamera.transform.DOMove(_cameraPos.position, 5).SetEase(Ease.InOutQuad).OnComplete(() =>
                    {
                        _carAnim.SetTrigger("Idle");
                        _characterAni.SetTrigger("Idle");
                        // The base handling of the final answer is delayed until the camera
                        // arrives, 5 seconds after the effect lands.
                        base.OnAnswerRight(item);
                    }).SetLink(_targetCamera.gameObject);

                    return;
                }

                _sceneWidget.backgroundAutoMoveCtrl.OnSpeed(null, 3f, 2f);
                Audio.Sound.PlayAsync("hscharactersunbin.seg/audio/sound/sb0202002.ogg", Token);

                DOTween.To(() => 0f, x => { _characterAni.SetFloat("Speed", x); }, 1f, 1).
                    SetUpdate(true).SetLink(_characterAni.gameObject);

                DOTween.To(() => 0f, x => { _carAnim.SetFloat("Speed", x); }, 1f, 1).
                    SetUpdate(true).SetLink(_carAnim.gameObject);

                // After 3 seconds the animators ease back to 0 over 1.5 seconds. The looping sound
                // restarts and the base handling runs at once, while the ramp-down is still
                // running.
                AddTimeOut(() =>
                {
                    DOTween.To(() => 1f, x => { _carAnim.SetFloat("Speed", x); }, 0f, 1.5f).
                        SetEase(Ease.InOutQuad).SetUpdate(true).SetLink(_carAnim.gameObject);

                    DOTween.To(() => 1f, x => { _characterAni.SetFloat("Speed", x); }, 0f, 1.5f).
                        SetEase(Ease.InOutQuad).SetUpdate(true).SetLink(_characterAni.gameObject);

                    Audio.Sound.PlayAsync("hscharactersunbin.seg/audio/sound/sb0202001.ogg", Token, true);
                    base.OnAnswerRight(item);
                }, 3);
            }).SetLink(effectTran.gameObject);
        }

        /// <summary>
        /// Stops the looping wait sound, which would otherwise keep playing after the block is
        /// gone.
        /// </summary>
        protected override void OnRemoved()
        {
            base.OnRemoved();
            var audio = Audio.Sound.GetInfo("hscharactersunbin.seg/audio/sound/sb0202001.ogg");
            audio?.Stop(false, true);
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _targetCamera = FindObjectInGame<Camera>("Camera");
            _carAnim = FindObjectInGame<Animator>("马车/汉字@破马车_NOani_0");
            _characterAni = FindObjectInGame<Animator>("马车/多宝_NOani_0");
          
            _endPos = FindObjectInGame<Transform>("终点场景/终点位置");
            _cameraPos = FindObjectInGame<Transform>("CameraEnd");
            _effectPos = FindObjectInGame<Transform>("马车/Horse");
        }
    }
}
