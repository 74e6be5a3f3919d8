/*
 * Runs a round-based answer game over a scene with a running character. Setup finds the character,
 * scene camera and effects, starts the scrolling background and the looping run sound, and works
 * out a UI-space target near the character. Each right answer flies the item effect to that
 * target. While rounds remain, the character then brakes, slides back and runs on again. On the
 * last round it brakes to a stop, the "累趴" trigger fires, the breathing effect shows and the
 * camera pans to its end point; the base handler runs only at the end of either sequence.
 */
using static Hotfix.AppCore;
using App.Main;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsCaoChong0503Block : HsGameBaseBlock
    {
        public new const string NAME = "HsCaoChong0503Block";

        private Camera _targetCamera;
        private Transform _hanluTran;
        private Transform _itemEffectTran;
        private Transform _cameraEndPoint;
        private Animator _hanluAnim;
        private Vector3 _firePos;

        /// <summary>
        /// Local x distance the character slides back on a braking round and then runs forward
        /// again, so the net shift is zero; the final round slides back half of it.
        /// </summary>
        private readonly float _moveDistance = 3f;
        private ZhuiZhu_YardWidget _sceneWidget;
        private GameObject _brakingEffect; //刹车特效
        private GameObject _breatheEffectObj; //喘气特效
        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath= "historystory.seg/effect/汉字火焰魔法/汉字火焰魔法.prefab";
            _itemEffectNum = 1;
            _hanluTran = FindObjectInGame<Transform>("寒露_NOani_0");
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            _hanluAnim = _hanluTran.GetComponent<Animator>();
            _hanluAnim.gameObject.SetActive(false);
            _sceneWidget = AddWidget<ZhuiZhu_YardWidget>(_sceneObj.transform);
            _sceneWidget.InitBackgroundAutoMove();
            foreach (var item in _sceneWidget.backgroundAutoMoveCtrl.BgItems)
            {
                item.HighSpeed = item.OriSpeed;
            }
            // The animator is switched off and back on around the background setup, so it restarts
            // its state when the run begins.
            _hanluAnim.gameObject.SetActive(true);
            
            PlayLoopRunSound(true, true);
            // The character's world position goes through the scene camera to screen space and
            // back through the UI camera, so the target lies in UI space; this needs
            // _targetCamera, which FindGameObject sets. The target is then flattened to z 0 and
            // moved 150 right and 100 up.
            _firePos = AppCore.UI.UICamera.ScreenToWorldPoint(_targetCamera.WorldToScreenPoint(_hanluTran.position));
            _firePos.z = 0;
            _firePos.y += 100;
            _firePos.x += 150;
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            PlayItemEffectRightSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            item.SpecialHide();
            _currentRoundCount++;
            // The first pooled effect transform is taken on the first right answer and reused for
            // every later one.
            if (_itemEffectTran == null)
            {
                _itemEffectTran = _itemEffectTrans[0];
            }
            _itemEffectTran.position = item.transform.position;
            // Turning the object off and on again restarts it, even if it is still active from an
            // earlier round.
            _itemEffectTran.gameObject.SetActive(false);
            _itemEffectTran.gameObject.SetActive(true);
            Audio.Sound.PlayAsync("hscharactercaochong.seg/audio/sound/bl0104001.ogg", Token, false);
            _itemEffectTran.DOMove(_firePos, 1f).OnComplete(()=> {
                // Rounds remain: flight 1 s, stop and slide back 2.2 s, pause 1 s, run forward 1
                // s, so the base handler runs about 5.2 s after the answer.
                if (_currentRoundCount< RoundCount)
                {
                    _sceneWidget.backgroundAutoMoveCtrl.OnStop(null,2.2f);
                    _hanluAnim.SetTrigger("刹车");
                    // The braking effect is hidden before it is shown again, the same off-then-on
                    // order used for the item effect.
                    EffectManager.HideHolders(_brakingEffect.name, _brakingEffect);
                    EffectManager.ShowHolders(_brakingEffect.name, _brakingEffect);
                    PlayLoopRunSound(false, true);
                    Audio.Sound.PlayAsync("hscharactercaochong.seg/audio/sound/cc0503001.ogg", Token, false);
                    //回力动画
                    _hanluTran.DOLocalMoveX(_hanluTran.localPosition.x - _moveDistance, 2.2f).SetEase(Ease.InQuad).OnComplete(() => {
                        // The forward tween reads localPosition.x only when it is built, after the
                        // slide back has finished, so x goes 10 → 7 → 10 and the character ends
                        // where it braked.
                        _hanluAnim.SetTrigger("跑步Idle");
                        EffectManager.HideHolders(_brakingEffect.name, _brakingEffect);
                        _itemEffectTran.gameObject.SetActive(false);
                        //继续向前跑
                        _hanluTran.DOLocalMoveX(_hanluTran.localPosition.x + _moveDistance, 1f).SetEase(Ease.InQuad).SetDelay(1).OnStart(() => {
                            // The Run trigger, the loop sound and the background speed-up are in
                            // OnStart, so they wait for the 1 s delay to end.
                            _hanluAnim.SetTrigger("Run");
                              PlayLoopRunSound(true, true);
                              _sceneWidget.backgroundAutoMoveCtrl.OnSpeed(null, 1f, 1f);
                        }).OnComplete(() =>
                        {
                            base.OnAnswerRight(item);
                        }).SetLink(_hanluTran.gameObject);
                        
                    }).SetLink(_hanluTran.gameObject);
                    
                    return;
                }
                
                // Last round: the background begins a 2 s stop 1 s after the flight ends.
                AddTimeOut(() =>
                {
                    _sceneWidget.backgroundAutoMoveCtrl.OnStop(null, 2f);
                },1f);
                PlayLoopRunSound(false, true);
                Audio.Sound.PlayAsync("hscharactercaochong.seg/audio/sound/cc0503001.ogg", Token, false);
                _hanluAnim.SetTrigger("刹车");
                EffectManager.HideHolders(_brakingEffect.name, _brakingEffect);
                EffectManager.ShowHolders(_brakingEffect.name, _brakingEffect);
                // The half-distance slide (1.5 units) starts at 0.4 s and lasts 2 s, ending at 2.4
                // s, when the timeout below fires.
                _hanluTran.DOBlendableLocalMoveBy(Vector3.right * (- _moveDistance * 0.5f), 2f).SetDelay(0.4f).SetEase(Ease.InOutQuad).SetLink(_hanluTran.gameObject);
                AddTimeOut(() =>
                {
                    _itemEffectTran.gameObject.SetActive(false);
                    EffectManager.HideHolders(_brakingEffect.name, _brakingEffect);
                    _hanluAnim.SetTrigger("累趴");
                    EffectManager.ShowHolders(_breatheEffectObj.name, _breatheEffectObj);
                    // The camera waits 1 s and then pans for 1.2 s; the round is handed to the
                    // base only after the pan.
                    _targetCamera.transform.DOMove(_cameraEndPoint.position, 1.2f).SetDelay(1f).OnComplete(() =>
                    {
                        base.OnAnswerRight(item);
                    }).SetLink(_targetCamera.gameObject);
                },2.4f);
            }).SetLink(_itemEffectTran.gameObject);
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _targetCamera = FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("CameraEndPoint");
            _brakingEffect = FindObjectInGame<Transform>("寒露_NOani_0/加速跑").gameObject;
            _breatheEffectObj = FindObjectInGame<Transform>("寒露_NOani_0/喘气特效").gameObject;
        }
    }
}
