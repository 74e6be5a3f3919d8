/*
 * Carriage round over an auto-scrolling background. Each correct answer flies a single effect
 * object from the picked item to a point over the horse, then speeds up the scenery and the
 * carriage and character animations. The sound mm0204001 starts with the game, is stopped on every
 * hit, and is started again after non-final rounds. It is also stopped on removal. The final round
 * stops the background, drives the carriage and camera to their end points, and sets both
 * animators to Idle before the base handler runs.
 */
using static Hotfix.Audio;
using static XPI.Aud;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsMengMu0204Block : HsGameBaseBlock
    {
        public const string NAME = "HsMengMu0204Block";

        private ZhuiZhu_ForestWidget _sceneWidget;
        private Camera _targetCamera;
        private Animator _carAnim;
        private Animator _characterAni;
        private Transform _endPos;
        private Transform _cameraPos;
        private Transform _effectPos;

        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = GetCommonItemEffectPath();
            // Only one effect object is used, and OnAnswerRight reads it at index 0.
            _itemEffectNum = 1;
        }

        protected override void InitGameData()
        {
            _sceneWidget = this.AddWidget<ZhuiZhu_ForestWidget>(_sceneObj.transform);
            _sceneWidget.InitBackgroundAutoMove();
            
            // Per-layer speeds. There are only eight entries, so more than eight background items
            // would index out of range.
            float[] ori = new float[8] { 1.5f, 1.5f, 1.5f, 1.5f, 0.4f, 0.4f, 0.4f, 0.4f, };
            float[] high = new float[8] { 4f, 4f, 4f, 4f, 1.5f, 1.5f, 1.5f, 1.5f, };
            BackgroundAutoMoveItemWidget[] items = _sceneWidget.backgroundAutoMoveCtrl.BgItems;
            for (int i = 0; i < items.Length; i++)
            {
                BackgroundAutoMoveItemWidget t = items[i];
                t.OriSpeed = ori[i];
                t.HighSpeed = high[i];
                t.UpdateMoveSpeed();
            }

            // The flight target is worked out once from the horse point and reused in every round.
            _pos = OnSetPos(_effectPos.position);
            _carAnim.transform.parent.gameObject.SetActive(true);
            Audio.Sound.PlayAsync("hscharactermengmu.seg/audio/sound/mm0204001.ogg",Token,true);
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            PlayItemEffectRightSound();
        }

        private Vector3 _pos;
        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            // Turning the effect off and on again restarts it even if it is still active from an
            // earlier round.
            Transform head = _itemEffectTrans[0];
            head.position = item.transform.position;
            head.gameObject.SetActive(false);
            head.gameObject.SetActive(true);
            head.DOMove(_pos, 1).OnComplete(() => {
                _currentRoundCount++;
                IAudioPlaybackInfo ins = Audio.Sound.GetInfo("hscharactermengmu.seg/audio/sound/mm0204001.ogg");
                    
                // If no playback info is found, nothing is stopped.
                ins?.Stop(false,true);
                if (_currentRoundCount == RoundCount)
                {
                   DOTween.Sequence().AppendInterval(2).AppendCallback(() =>
                   {
                       _sceneWidget.backgroundAutoMoveCtrl.OnStop(null, 1);
                   }).SetLink(_sceneWidget.gameObject);
                    Sound.PlayAsync("hscharactermengmu.seg/audio/sound/mm0204002.ogg", Token);
                    // Both Speed parameters rise from 0 to 1 over 1 s and, after a 4 s delay, fall
                    // back to 0 over 1 s. This ends with the 5 s carriage and camera moves.
                    // SetUpdate(true) runs these tweens independently of time scale.
                    DOTween.To(() => 0f, (x) =>
                    {
                        _carAnim.SetFloat("Speed", x);
                    }, 1f, 1).SetUpdate(true).SetLink(_carAnim.gameObject); 
                    
                    DOTween.To(() => 0f, (x) =>
                    {
                        _characterAni.SetFloat("Speed", x);
                    }, 1f, 1).SetUpdate(true).SetLink(_characterAni.gameObject);

                    DOTween.To(() => 1f, (x) =>
                    {
                        _carAnim.SetFloat("Speed", x);
                    }, 0, 1).SetDelay(4).SetUpdate(true).SetLink(_carAnim.gameObject);
                    DOTween.To(() => 1f, (x) =>
                    {
                        _characterAni.SetFloat("Speed", x);
                    }, 0, 1).SetDelay(4).SetUpdate(true).SetLink(_characterAni.gameObject);

                    _carAnim.transform.parent.DOMove(_endPos.position,5).SetEase(Ease.InOutQuad).SetLink(_characterAni.gameObject);
                    // Idle and the base handler wait for the camera move to finish.
                    _targetCamera.transform.DOMove(_cameraPos.position,5).SetEase(Ease.InOutQuad).SetLink(_targetCamera.gameObject).OnComplete((() =>
                        {
                            _carAnim.SetTrigger("Idle");
                            _characterAni.SetTrigger("Idle");
                            base.OnAnswerRight(item);
                        })
                    );

                }
                else
                {
                    // Non-final rounds raise the animator Speed to 1 over 1 s and, after 3 s,
                    // bring it back to 0 over 1.5 s.
                    _sceneWidget.backgroundAutoMoveCtrl.OnSpeed( null,3, 2);
                    Sound.PlayAsync("hscharactermengmu.seg/audio/sound/mm0204002.ogg", Token);
                    DOTween.To(() => 0f, x =>
                    {
                        _characterAni.SetFloat("Speed", x);
                    }, 1, 1).SetUpdate(true).SetLink(_characterAni.gameObject); 
                    
                    DOTween.To(() => 0f, x =>
                    {
                        _carAnim.SetFloat("Speed", x);
                    }, 1, 1).SetUpdate(true).SetLink(_carAnim.gameObject);

                    AddTimeOut(() =>
                    {
                        DOTween.To(() => 1f, x =>
                        {
                            _carAnim.SetFloat("Speed", x);
                        }, 0, 1.5f).SetEase(Ease.InOutQuad).SetUpdate(true).SetLink(_carAnim.gameObject);

                        DOTween.To(() => 1f, x =>
                        {
                            _characterAni.SetFloat("Speed", x);
                        }, 0, 1.5f).SetEase(Ease.InOutQuad).SetUpdate(true).SetLink(_characterAni.gameObject);
                        // The base handler is called at the 3 s mark, without waiting for the 1.5
                        // s ramp-down.
                        Sound.PlayAsync("hscharactermengmu.seg/audio/sound/mm0204001.ogg",Token,true);
                        base.OnAnswerRight(item);
                    },3);
                    
                }

            }).SetLink(head.gameObject);
        }

        protected override void OnRemoved()
        {
            base.OnRemoved();
            // Stops the sound so it doesn't keep playing after the block is removed.
            IAudioPlaybackInfo ins = Audio.Sound.GetInfo("hscharactermengmu.seg/audio/sound/mm0204001.ogg");
                
            ins?.Stop(false,true);
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _targetCamera = this.FindObjectInGame<Camera>("Camera");
            _carAnim = this.FindObjectInGame<Animator>("马车/汉字@破马车_NOani_0");
            _characterAni = this.FindObjectInGame<Animator>("马车/多宝_NOani_0");
            _endPos = this.FindObjectInGame<Transform>("终点位置");
            _cameraPos = this.FindObjectInGame<Transform>("CameraEndPos");
            _effectPos = this.FindObjectInGame<Transform>("马车/Horse");
        }
    }
}
