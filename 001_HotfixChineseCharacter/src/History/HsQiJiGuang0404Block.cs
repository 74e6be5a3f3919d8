/*
 * Turns each correct answer into a cannon shot. The answered item's effect flies to a screen point
 * over the cannon and a magic effect replays there. Timed callbacks then aim the cannon, trigger
 * its launch animation and send the shell along a three-point arc, and only after the shell lands
 * does the base answer handling run. InitGameData reads _shell and _itemEffectTrans, so
 * FindGameObject and the base setup must have filled them first. _path is reused for every shot,
 * and after each landing the shell is hidden by zero scale and returned to _oriPos.
 */
using UnityEngine;
using App.Main;
using DG.Tweening;
using Cysharp.Threading.Tasks;

namespace Hotfix.ChineseCharacter.History
{
    public class HsQiJiGuang0404Block : HsGameBaseBlock
    {
        public const string NAME = "HsQiJiGuang0404Block";

        /// <summary>
        /// These tune the shot arc: the middle path point sits _rate of the way from muzzle to
        /// landing and _height above it, and the landing point lies _distance along the shell's up
        /// axis.
        /// </summary>
        private readonly float _height = 7f;
        private readonly float _rate = 0.76f;
        private readonly float _distance = 65f;
        /// <summary>
        /// Between rounds the cannon turns to a random yaw in [-_rotateRange, _rotateRange]
        /// degrees.
        /// </summary>
        private readonly float _rotateRange = 15f;
        private readonly float _bulletTime = 1;
        /// <summary>
        /// Timeline after the item effect lands: rotate at 0.5 s, Launch trigger at 1.0 s, shell
        /// flight at 1.2 s.
        /// </summary>
        private readonly float _delayRotTime = 0.5f;

        private Transform _shell;
        private Animator _shellAnim;
        private Transform _effectEndPoint;
        private Camera _sceneCamera;
        private Vector3[] _path = new Vector3[3];

        GameObject _boomEffect;

        AnimationCurve _moveCurve;

        protected override void InitData()
        {
            base.InitData();

            _itemEffectPath = GetCommonItemEffectPath();
            _itemEffectNum = 1;
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();

            _shellAnim = FindObjectInGame<Animator>("虎蹲炮/汉字@虎蹲炮_互动_发射炮弹");
            _shell = FindObjectInGame<Transform>("虎蹲炮/汉字@虎蹲炮_互动_发射炮弹/新汉字-戚继光关卡-炮/新汉字-戚继光关卡-炮弹");
            _effectEndPoint = FindObjectInGame<Transform>("虎蹲炮/汉字@虎蹲炮_互动_发射炮弹/hupao_00/hupao_01/hupao_02/hupao_07/GameObject");
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _boomEffect = FindObjectInGame("轰炸特效");
        }


        protected override void InitGameData()
        {
            base.InitGameData();

            _itemEffect = _itemEffectTrans[0];
            // Saved so the shell can be put back under the cannon after each shot lands.
            _oriPos = _shell.localPosition;

            // Without ComplexData the easing falls back to a constant curve built here instead of
            // the named one.
            if(AppCore.ComplexData != null)
            {
                _moveCurve = AppCore.ComplexData.GetCurve("戚继光_关卡4-4");
            }
            else
            {
                _moveCurve = AnimationCurve.Constant(0,1f,0);
            }

            LoadEffect();

        }

        async void LoadEffect()
        {
            var effectRes = await AppCore.Res.LoadAsync<GameObject>("hscharacterqijiguang.seg/effect/魔法特效/魔法特效.prefab", Token);
            // The block can be torn down while the load awaits, so it returns early and nothing is
            // instantiated into a destroyed UI.
            if (Destroyed)
                return;

            if (effectRes != null && effectRes.Result != null)
            {
                // Parented under the UI object and kept hidden until a correct answer positions
                // and enables it.
                _magicEffect = Object.Instantiate(effectRes.Result, _uiProfile.uiObj.transform);
                _magicEffect.SetActive(false);
            }
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            PlayItemEffectRightSound();
        }

        GameObject _magicEffect;
        Vector3 _oriPos;

        Transform _itemEffect;
        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            PlayItemEffectFlySound();
            _itemEffect.position = item.transform.position;
            // Toggling off then on makes the effect's enable-time playback start again even if it
            // was already active.
            _itemEffect.gameObject.SetActive(false);
            _itemEffect.gameObject.SetActive(true);

            // The end point is nudged 0.2 down in world space and converted with the scene camera
            // into the position the UI effects fly to.
            Vector3 targetPos = OnSetPos(_effectEndPoint.position + Vector3.up  * -0.2f,_sceneCamera);

            if (_magicEffect != null)
                _magicEffect.transform.position = targetPos;

            _itemEffect.DOMove(targetPos,1f).SetLink(_itemEffect.gameObject).OnComplete(()=>
            {
                if (_magicEffect != null)
                {
                    _magicEffect.gameObject.SetActive(false);
                    _magicEffect.gameObject.SetActive(true);
                }

                AddTimeOut(()=>
                {
                    Audio.Sound.PlayAsync("hscharacterqijiguang.seg/audio/sound/qjg0404001.ogg", Token);
                        // The round counter only advances here, 0.5 s after the fly-in, so the
                        // check below counts this answer; on the last round the cannon turns back
                        // to zero yaw instead of taking a new random aim.
                        _currentRoundCount += 1;
                    if (_currentRoundCount < RoundCount)
                    {
                        _shellAnim.transform.DOLocalRotate(Vector3.up * Random.Range(-_rotateRange, _rotateRange), 0.5f).SetLink(_shellAnim.gameObject);
                    }
                    else
                    {
                        _shellAnim.transform.DOLocalRotate(Vector3.zero, 0.5f).SetLink(_shellAnim.gameObject);
                    }

                }, _delayRotTime);

                AddTimeOut(() =>
                {
                    _shellAnim.SetTrigger("Launch");
                }, _delayRotTime + 0.5f);

                AddTimeOut(() =>
                {
                    // Example with the muzzle at the origin and shell.up along +z: the landing
                    // point is (0, -0.04, 65), and 0.76 of that plus 7 up gives a middle point of
                    // (0, 6.97, 49.4), so the Catmull-Rom path rises and comes down at height
                    // -0.04.
                    _path[0] = _shell.position;
                    _path[2] = _path[0] + (_shell.up) * _distance;
                    _path[2].y = -0.04f;
                    _path[1] = (_path[2] - _path[0]) * _rate + Vector3.up * _height + _path[0];
                    // The previous landing left the shell at zero scale, so it grows back as it
                    // starts flying.
                    _shell.DOScale(1, 0.2f).SetLink(_shell.gameObject);

                    _shell.DOPath(_path, _bulletTime, PathType.CatmullRom, PathMode.Full3D).SetLink(_shell.gameObject).SetEase(_moveCurve).
                    OnComplete(() =>
                    {
                        // On landing the explosion plays where the shell hit, then the shell is
                        // hidden and reset before the base class handles the answer.
                        _boomEffect.transform.position = _shell.position;
                        EffectManager.PlayHolders(_boomEffect.name,_boomEffect);
                        _shell.localScale = Vector3.zero;
                        _shell.localPosition = _oriPos;
                        base.OnAnswerRight(item);
                    });

                }, _delayRotTime + 0.7f);
            });
        }
        
    }
}
