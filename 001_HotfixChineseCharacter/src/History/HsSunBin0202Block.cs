/*
 * Runs a round-based quiz in which a carriage rolls through an auto-scrolling forest; each right
 * answer sends the single item effect from the clicked item to a point over the horse, then
 * briefly speeds up the background and the carriage and character animators. The looping sound
 * sb0202001 starts in InitGameData, is stopped when each effect arrives, restarted after a
 * non-final round, and stopped again in OnRemoved. On the final round the background stops
 * instead, the carriage root and camera glide for 5 s to end markers, both animators get Idle, and
 * only then does the base continue. FindGameObject must run before InitGameData, which reads
 * _effectPos and _carAnim.
 */
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using Hotfix.ChineseCharacter.Misc;
using static XPI.Aud;

namespace Hotfix.ChineseCharacter.History
{
    public class HsSunBin0202Block : HsGameBaseBlock
    {
        protected override void InitData()
        {
            base.InitData();

            // One instance of the common item effect is requested; OnAnswerRight uses it as
            // _itemEffectTrans[0].
            _itemEffectPath = GetCommonItemEffectPath();
            _itemEffectNum = 1;
        }

        protected override void InitGameData()
        {
            _sceneWidget = AddWidget<ZhuiZhu_ForestWidget>(_sceneObj.transform);
            _sceneWidget.InitBackgroundAutoMove();
            // Entry i sets normal and boosted speed for BgItems[i], so BgItems must have no more
            // than eight entries; the first four go from 1.5 to 4, the last four from 0.7 to 1.
            var oriSpeeds = new[] { 1.5f, 1.5f, 1.5f, 1.5f, .7f, .7f, .7f, .7f };
            var highSpeeds = new[] { 4f, 4f, 4f, 4f, 1f, 1f, 1f, 1f };
            for (int i = 0; i < _sceneWidget.backgroundAutoMoveCtrl.BgItems.Length; i++)
            {
                var speedCtrl = _sceneWidget.backgroundAutoMoveCtrl.BgItems[i];
                speedCtrl.OriSpeed = oriSpeeds[i];
                speedCtrl.HighSpeed = highSpeeds[i];
                speedCtrl.UpdateMoveSpeed();
            }

            // The effect target is computed once from the horse marker, so later carriage movement
            // does not change it.
            _pos = OnSetPos(_effectPos.position);
            _carAnim.transform.parent.gameObject.SetActive(true);

            // This is the sound looked up by name and stopped in OnAnswerRight and OnRemoved.
            Audio.Sound.PlayAsync("hscharactersunbin.seg/audio/sound/sb0202001.ogg", Token, true);
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();

            PlayItemEffectRightSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            // Toggling the effect off and on after placing it re-triggers whatever it starts on
            // enable at the item's position.
            item.SpecialHide();

            var effect = _itemEffectTrans[0];
            effect.position = item.transform.position;
            effect.gameObject.SetActive(false);
            effect.gameObject.SetActive(true);

            effect.DOMove(_pos, 1).OnComplete(() =>
            {
                // The round counts only when the effect arrives; with RoundCount 3, the first two
                // arrivals take the else branch and the third the final branch.
                _currentRoundCount++;
                var temp = Audio.Sound.GetInfo("hscharactersunbin.seg/audio/sound/sb0202001.ogg");
                temp?.Stop(false, true);
                if (_currentRoundCount == RoundCount)
                {
                    // The background keeps scrolling for 2 s before it stops, while the carriage
                    // is already moving.
                    DOTween.Sequence().AppendInterval(2).AppendCallback(() => { _sceneWidget.backgroundAutoMoveCtrl.OnStop(null); })
                        .SetLink(_sceneWidget.gameObject);
                    Audio.Sound.PlayAsync("hscharactersunbin.seg/audio/sound/sb0202002.ogg", Token);
                    // Speed rises 0 to 1 over 1 s, then after a 4 s delay falls 1 to 0 over 1 s;
                    // SetUpdate(true) runs these tweens independently of Time.timeScale.
                    DOTween.To(() => 0f, SpeedFun_car, 1f, 1).SetLink(_carAnim.gameObject)
                        .SetUpdate(true);
                    DOTween.To(() => 0f, SpeedFun_chara, 1f, 1).SetLink(_characterAni.gameObject)
                        .SetUpdate(true);

                    DOTween.To(() => 1f, SpeedFun_car, 0f, 1).SetDelay(4).SetLink(_carAnim.gameObject)
                        .SetUpdate(true);
                    DOTween.To(() => 1f, SpeedFun_chara, 0f, 1).SetDelay(4).SetLink(_characterAni.gameObject)
                        .SetUpdate(true);

                    // Carriage root and camera share a 5 s InOutQuad move so the camera follows;
                    // the camera tween's completion ends the round.
                    _carAnim.transform.parent.DOMove(_endPos.position, 5).SetEase(Ease.InOutQuad)
                        .SetLink(_characterAni.gameObject);
                    _targetCamera.transform.DOMove(_cameraPos.position, 5).SetEase(Ease.InOutQuad)
                        .OnComplete(() =>
                        {
                            _carAnim.SetTrigger("Idle");
                            _characterAni.SetTrigger("Idle");
                            base.OnAnswerRight(item);
                        }).SetLink(_targetCamera.gameObject);
                }
                else
                {
                    // Non-final rounds boost the background, raise both Speed parameters to 1 over
                    // 1 s, and after the 3 s timeout ease them back to 0 over 1.5 s while the loop
                    // sound restarts and the base continues.
                    _sceneWidget.backgroundAutoMoveCtrl.OnSpeed(null, 3, 2f);
                    Audio.Sound.PlayAsync("hscharactersunbin.seg/audio/sound/sb0202002.ogg", Token);
                    DOTween.To(() => 0f, SpeedFun_chara, 1f, 1).SetLink(_characterAni.gameObject).SetUpdate(true);
                    DOTween.To(() => 0f, SpeedFun_car, 1f, 1).SetLink(_carAnim.gameObject).SetUpdate(true);
                    AddTimeOut(() =>
                    {
                        DOTween.To(() => 1f, SpeedFun_car, 0f, 1.5f).SetEase(Ease.InOutQuad).SetLink(_carAnim.gameObject).SetUpdate(true);
                        DOTween.To(() => 1f, SpeedFun_chara, 0f, 1.5f).SetEase(Ease.InOutQuad).SetLink(_characterAni.gameObject).SetUpdate(true);

                        Audio.Sound.PlayAsync("hscharactersunbin.seg/audio/sound/sb0202001.ogg", Token, true);

                        base.OnAnswerRight(item);
                    }, 3f);
                }
            }).SetLink(effect.gameObject);
        }

        /// <summary>
        /// Setter for DOTween.To that writes the tweened value into the carriage animator's Speed
        /// float.
        /// </summary>
        private void SpeedFun_car(float x)
        {
            _carAnim.SetFloat("Speed", x);
        }

        private void SpeedFun_chara(float x)
        {
            _characterAni.SetFloat("Speed", x);
        }

        protected override void OnRemoved()
        {
            base.OnRemoved();

            // Stopping the loop here keeps it from outliving the block.
            var temp = Audio.Sound.GetInfo("hscharactersunbin.seg/audio/sound/sb0202001.ogg");
            temp?.Stop(false, true);
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();

            _targetCamera = FindObjectInGame<Camera>("Camera");
            // These paths are relative to the game object; the carriage animator's parent is the
            // root that is shown and moved.
            _carAnim = FindObjectInGame<Animator>("马车/汉字@破马车_NOani_0");
            _characterAni = FindObjectInGame<Animator>("马车/多宝_NOani_0");
            _endPos = FindObjectInGame<Transform>("终点位置");
            _cameraPos = FindObjectInGame<Transform>("CameraEnd");
            _effectPos = FindObjectInGame<Transform>("马车/Horse");
        }

        public const string NAME = "HsSunBin0202Block";
        private ZhuiZhu_ForestWidget _sceneWidget;
        private Camera _targetCamera;
        private Animator _carAnim, _characterAni;

        private Transform _endPos, _cameraPos, _effectPos;

        private Vector3 _pos;
    }
}
