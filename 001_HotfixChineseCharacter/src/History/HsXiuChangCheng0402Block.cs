/*
 * Runs a carriage-ride round game over a scrolling background. Each right answer flies the single
 * common item effect to a fixed point at the horse, briefly speeds up the scenery and the carriage
 * and character animations, then eases them back. A looping road sound starts in InitGameData; it
 * is stopped on each right answer, restarted after the non-final slowdown, and stopped again in
 * OnRemoved. On the final round the background stops, the carriage rolls to the gate point with
 * the camera following, and the base handler runs only when the camera arrives.
 */
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsXiuChangCheng0402Block : HsGameBaseBlock
    {
        public const string NAME = "HsXiuChangCheng0402Block";
        
        private Camera _targetCamera;
        private Animator _carAnim;
        private Animator _characterAni;
        private Transform _endPos;
        private Transform _cameraPos;
        private Transform _effectPos;
        private ZhuiZhu_DesertWidget _sceneWidget;
        /// <summary>
        /// Flight target for the item effect, computed once in InitGameData from the horse position
        /// through OnSetPos with no camera.
        /// </summary>
        private Vector3 _pos;
        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = GetCommonItemEffectPath();
            _itemEffectNum = 1;
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _targetCamera = FindObjectInGame<Camera>("Camera");
            
            _carAnim = FindObjectInGame<Animator>("马车/汉字@破马车_NOani_0");
            _characterAni = FindObjectInGame<Animator>("马车/多宝_NOani_0");
            _endPos = FindObjectInGame<Transform>("场景城门/EndPos");
            _cameraPos = FindObjectInGame<Transform>("场景城门/CameraPos");
            _effectPos = FindObjectInGame<Transform>("马车/Horse");
        }
        protected override void InitGameData()
        {
            // Wraps the scene object in the desert widget; InitBackgroundAutoMove prepares
            // backgroundAutoMoveCtrl, which the answer handler uses later.
            _sceneWidget = AddWidget<ZhuiZhu_DesertWidget>(_sceneObj.transform);
            _sceneWidget.InitBackgroundAutoMove();
            _pos = OnSetPos(_effectPos.position, null);
            // Activates the carriage group, which is the parent of the carriage animator.
            _carAnim.transform.parent.gameObject.SetActive(true);
            // Looping road sound (true); OnAnswerRight and OnRemoved look it up by the same path
            // in order to stop it.
            Audio.Sound.PlayAsync("hscharacterxiuchangcheng.seg/audio/sound/xcc0402001.ogg",Token,true);
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            PlayItemEffectRightSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            item.SpecialHide();
            var itemEffect = _itemEffectTrans[0];
            itemEffect.position = item.transform.position;
            // Deactivating and then activating gives the reused effect a fresh enable every
            // answer.
            itemEffect.gameObject.SetActive(false);
            itemEffect.gameObject.SetActive(true);
            itemEffect.DOMove(_pos, 1).SetLink(itemEffect.gameObject).OnComplete(()=>
            {
                // Advanced before the branch, so the final-round check compares the new count with
                // RoundCount.
                _currentRoundCount++;

                var audio = Audio.Sound.GetInfo("hscharacterxiuchangcheng.seg/audio/sound/xcc0402001.ogg");
                // The looping sound may not be found, hence the null-conditional stop.
                audio?.Stop(false, true);
                
                if (_currentRoundCount == RoundCount)
                {
                    //马车背景停止滚动
                    DOTween.Sequence().AppendInterval(2).AppendCallback(()=>
                    {
                        _sceneWidget.backgroundAutoMoveCtrl.OnStop(null, 1);
                    }).SetLink(_sceneWidget.gameObject);
                    //车速停下
                    Audio.Sound.PlayAsync("hscharacterxiuchangcheng.seg/audio/sound/xcc0402002.ogg", Token,false);
                    // Both animators' Speed ramps from 0 to 1 over 1 s, then after a 4 s delay
                    // back to 0 over 1 s; SetUpdate(true) makes these tweens ignore Unity's time
                    // scale.
                    DOTween.To(() => 0f, x =>
                    {
                        _carAnim.SetFloat("Speed", x);
                    }, 1f, 1).SetLink(_carAnim.gameObject).SetUpdate(true);
                    DOTween.To(() => 0f, x =>
                    {
                        _characterAni.SetFloat("Speed", x);
                    }, 1f, 1).SetLink(_characterAni.gameObject).SetUpdate(true);
                    
                    DOTween.To(() => 1f, x =>
                    {
                        _carAnim.SetFloat("Speed", x);
                    }, 0f, 1).SetDelay(4).SetLink(_carAnim.gameObject).SetUpdate(true);
                    DOTween.To(() => 1f, x =>
                    {
                        _characterAni.SetFloat("Speed", x);
                    }, 0f, 1).SetDelay(4).SetLink(_characterAni.gameObject).SetUpdate(true);
                    // Carriage and camera both move for 5 s with InOutQuad, so they arrive
                    // together; only the camera tween's completion sets Idle and calls the base
                    // handler.
                    _carAnim.transform.parent.DOMove(_endPos.position, 5).SetEase(Ease.InOutQuad).SetLink(_characterAni.gameObject);
                    _targetCamera.transform.DOMove(_cameraPos.position, 5).SetEase(Ease.InOutQuad).SetLink(_targetCamera.gameObject).OnComplete(()=>
                    {
                        _carAnim.SetTrigger("Idle");
                        _characterAni.SetTrigger("Idle");
                        base.OnAnswerRight(item);
                    });
                }
                else
                {
                    // Speeds up the scrolling background with arguments 3 and 2, while both
                    // animators ramp Speed from 0 to 1 over 1 s.
                    _sceneWidget.backgroundAutoMoveCtrl.OnSpeed(null, 3, 2);
                    Audio.Sound.PlayAsync("hscharacterxiuchangcheng.seg/audio/sound/xcc0402002.ogg", Token,false);
                    //车速变慢
                    DOTween.To(() => 0f, x =>
                    {
                        _characterAni.SetFloat("Speed", x);
                    }, 1f, 1).SetLink(_characterAni.gameObject).SetUpdate(true);
                    DOTween.To(() => 0f, x =>
                    {
                        _carAnim.SetFloat("Speed", x);
                    }, 1f, 1).SetLink(_carAnim.gameObject).SetUpdate(true);
                    // After the timeout of 3, both animators ease back to 0 over 1.5 s, the road
                    // loop restarts, and the base handler runs at once without waiting for the
                    // ease.
                    AddTimeOut(() =>
                    {
                        DOTween.To(() => 1f, x =>
                        {
                            _carAnim.SetFloat("Speed", x);
                        }, 0f, 1.5f).SetEase(Ease.InOutQuad).SetLink(_carAnim.gameObject).SetUpdate(true);
                        DOTween.To(() => 1f, x =>
                        {
                            _characterAni.SetFloat("Speed", x);
                        }, 0f, 1.5f).SetEase(Ease.InOutQuad).SetLink(_characterAni.gameObject).SetUpdate(true);
                        Audio.Sound.PlayAsync("hscharacterxiuchangcheng.seg/audio/sound/xcc0402001.ogg", Token,true);
                        base.OnAnswerRight(item);
                    }, 3);
                }
            });
        }

        protected override void OnRemoved()
        {
            base.OnRemoved();
            // Stops the looping road sound when the block is removed.
            var audio = Audio.Sound.GetInfo("hscharacterxiuchangcheng.seg/audio/sound/xcc0402001.ogg");
            audio?.Stop(false, true);
        }
    }
}
