/*
 * Runs a round-based target stage in which each right answer fires the item effect at a point
 * beside _wumaAni, followed by a braking sequence. Setup slows the scrolling background to 0.7 of
 * its speed. On the first item, setup also computes _firePos by projecting _wumaAni from the scene
 * camera into UI space. Before the last round, _wumaAni brakes 3 units back, pauses, runs 3 units
 * forward and then hands over to the base handler for the next round. On the last round it brakes,
 * the 累趴 trigger and breathe effect play, and the camera moves to CameraEndPoint before the base
 * handler ends the stage.
 */
using Babybus.Evo.AssetToolkit;
using DG.Tweening;
using App.Main;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    /// <summary>
    /// 多宝与老马赛跑
    /// 打靶子
    /// </summary>
    public class HsBoLe0504Block : HsGameBaseBlock
    {
        public HsBoLe0504Block()
        {
        }
        
        public const string NAME = "HsBoLe0504Block";
        private Camera _targetCamera;
        private Transform _cameraEndPoint;
        private Animator _wumaAni;
        private GameObject _brakingEffect;
        private GameObject _breatheEffect;
        /// <summary>
        /// How far the horse brakes back and runs forward again, as far as HsBoLe0404Block's horse
        /// surges in the same 2.2 s and 1 s.
        /// </summary>
        private readonly float _moveDistance = 3f;
        /// <summary>
        /// Target of the fire effect in UI world space, computed once in OnFirstInitItem.
        /// </summary>
        private Vector3 _firePos;
        private ZhanGuoChunQiu_Prairie1Widget _sceneWidget;
        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = GetCommonItemFireEffectPath();
            _itemEffectNum = 1;
            _proxy.isLoadStayItemEffect = false;
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            _sceneWidget = AddWidget<ZhanGuoChunQiu_Prairie1Widget>(_sceneObj.transform);
            _sceneWidget.InitBackgroundAutoMove();
            // HighSpeed is set to the already reduced OriSpeed, so both stored speeds of each item
            // are equal before UpdateMoveSpeed is called.
            foreach (var t in _sceneWidget.backgroundAutoMoveCtrl.BgItems)
            {
                t.OriSpeed *= 0.7f;
                t.HighSpeed = t.OriSpeed;
                t.UpdateMoveSpeed();
            }
        }

        protected override void OnFirstInitItem()
        {
            base.OnFirstInitItem();
            // Converts _wumaAni's world position to screen pixels with the scene camera, then to
            // UI camera world space, then flattens and offsets it; a projected point of (10, 20)
            // becomes (160, 120, 0).
            _firePos = AppCore.UI.UICamera.ScreenToWorldPoint(_targetCamera.WorldToScreenPoint(_wumaAni.transform.position));
            _firePos.z = 0;
            _firePos.y += 100;
            _firePos.x += 150;
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            Audio.Sound.Play("hscharacterbole.seg/audio/sound/bl0104001.ogg");
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            // Counted before the branch, so the final branch runs on the answer where the count
            // reaches RoundCount.
            _currentRoundCount++;
            var effectTf = _itemEffectTrans[0];
            // The effect is placed on the chosen item and flies to _firePos in 0.5 s; all that
            // follows waits for it to arrive.
            effectTf.gameObject.SetActive(true);
            effectTf.position = item.transform.position;

            _ = effectTf.DOMove(_firePos, 0.5f).OnComplete(() =>
            {
                if (_currentRoundCount < RoundCount)
                {
                    // The background stop starts 1 s later and lasts 2.2 s, matching the length of
                    // the brake move below.
                    AddTimeOut(() =>
                    {
                        _sceneWidget.backgroundAutoMoveCtrl.OnStop(null, 2.2f);
                    }, 1);
                    _wumaAni.SetTrigger("刹车");
                    EffectManager.ShowHolders(_brakingEffect.name, _brakingEffect);
                    PlayLoopRunSound(false);
                    Audio.Sound.Play("hscharacterbole.seg/audio/sound/bl0504001.ogg");
                    // Brakes 3 units back over 2.2 s; the return tween is built in its completion,
                    // so its target x is read after braking and lands on the starting x.
                    _ = _wumaAni.transform.DOLocalMoveX(_wumaAni.transform.localPosition.x - _moveDistance, 2.2f)
                      .SetEase(Ease.InQuad).OnComplete(() =>
                        {
                            _wumaAni.SetTrigger("Idle");
                            EffectManager.HideHolders(_brakingEffect.name, _brakingEffect);
                            effectTf.gameObject.SetActive(false);
                            // After a 1 s pause, OnStart restarts the run trigger, the loop sound
                            // and the background speed when the forward move begins;
                            // base.OnAnswerRight waits for that 1 s move to finish.
                            _ = _wumaAni.transform
                              .DOLocalMoveX(_wumaAni.transform.localPosition.x + _moveDistance, 1f)
                              .SetEase(Ease.InQuad).SetDelay(1f).OnStart(() =>
                                {
                                    _wumaAni.SetTrigger("Run");
                                    PlayLoopRunSound();
                                    _sceneWidget.backgroundAutoMoveCtrl.OnSpeed(null);
                                }).OnComplete(() =>
                                {
                                    base.OnAnswerRight(item);
                                }).SetLink(_wumaAni.gameObject);

                        }).SetLink(_wumaAni.gameObject);
                }
                else
                {
                    // Final round has no return run; the background stops over 2 s, starting 1 s
                    // from now.
                    AddTimeOut(() =>
                    {
                        _sceneWidget.backgroundAutoMoveCtrl.OnStop(null, 2);
                    }, 1);
                    _wumaAni.SetTrigger("刹车");
                    EffectManager.ShowHolders(_brakingEffect.name, _brakingEffect);
                    PlayLoopRunSound(false);
                    Audio.Sound.Play("hscharacterbole.seg/audio/sound/bl0504001.ogg");
                    // Moves 3 units back over 2 s after a 0.4 s delay, ending at 2.4 s, when the
                    // timeout below fires.
                    _ = _wumaAni.transform.DOBlendableLocalMoveBy(Vector3.right * -_moveDistance, 2f).SetDelay(0.4f)
                      .SetEase(Ease.InOutQuad).SetLink(_wumaAni.gameObject);
                    AddTimeOut(() =>
                    {
                        EffectManager.HideHolders(_brakingEffect.name, _brakingEffect);
                        effectTf.gameObject.SetActive(false);
                        _wumaAni.SetTrigger("累趴");
                        EffectManager.ShowHolders(_breatheEffect.name, _breatheEffect);
                        // The camera moves to CameraEndPoint after another 1 s and over 1.2 s, so
                        // the base handler ends the stage 2.4 + 1 + 1.2 = 4.6 s after the effect
                        // lands.
                        _ = _targetCamera.transform.DOMove(_cameraEndPoint.position, 1.2f).SetDelay(1f).OnComplete(() =>
                          {
                              base.OnAnswerRight(item);
                          }).SetLink(_targetCamera.gameObject);
                    }, 2.4f);
                }
            }).SetLink(effectTf.gameObject);
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _targetCamera = FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("CameraEndPoint");
            _wumaAni = FindObjectInGame<Animator>("午马_NOani_0");
            _brakingEffect = FindObjectInGame("午马_NOani_0/刹车拖尾");
            _breatheEffect = FindObjectInGame("午马_NOani_0/喘气特效");
        }
    }
}
