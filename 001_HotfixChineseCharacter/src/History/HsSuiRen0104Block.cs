/*
 * Runs a round game where each right answer sends one effect object flying from the chosen item to
 * a point set from the bonfire, then lights or grows the bonfire and raises every fish renderer's
 * _Transitions value by 1/RoundCount. FindGameObject supplies the camera, bonfire, smell effect
 * and fish renderers, and InitGameData needs them to reset the fish and fix the flight target.
 * OnAnswerRight increments _currentRoundCount at once and chains timed callbacks. The round is
 * handed to base.OnAnswerRight only after the flight and the material tween, and on the last round
 * only after a camera move as well.
 */
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsSuiRen0104Block : HsGameBaseBlock
    {
        #region Fields And Properties

        /// <summary>
        /// The committed _Transitions value: each round's tween starts from it, and it then rises
        /// by _matChangeFactor.
        /// </summary>
        private float _nextMatNumber;
        private float _matChangeFactor;
        private Vector3 _effectEndPos;
        private MaterialPropertyBlock _materialBlock;
        public const string NAME = "HsSuiRen0104Block";
        private Camera _sceneCamera;
        private Transform _cameraEndPoint;
        private Transform _bonfire;
        private GameObject _smellEffect;
        private Transform _itemEffectTran;
        public MeshRenderer[] _fishs;

        #endregion

        #region Init

        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = "historystory.seg/effect/火球弹道/火球弹道.prefab";
            _itemEffectNum = 1;
        }
        protected override void InitGameData()
        {
            base.InitGameData();
            _itemEffectTran = _itemEffectTrans[0];
            
            _nextMatNumber = 0;
            // One MaterialPropertyBlock is shared by all fish, so they always carry the same
            // _Transitions value.
            _materialBlock = new MaterialPropertyBlock();
            for (int i = 0; i < _fishs.Length; i++)
            {
                _materialBlock.SetFloat("_Transitions", _nextMatNumber);
                _fishs[i].SetPropertyBlock(_materialBlock);
            }

            // Float division gives the step per round: with RoundCount 4 each right answer adds
            // 0.25, reaching 1 after the fourth.
            _matChangeFactor = 1f / RoundCount;
            
            // Computed once, so the flight target stays fixed even as the bonfire is rescaled
            // later.
            _effectEndPos = OnSetPos(_bonfire.position, _sceneCamera);
        }

        #endregion

        #region SoundEffect

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            PlayItemEffectRightSound();
            // OnAnswerRight activates the effect again and moves it to the next chosen item.
            _itemEffectTran.gameObject.SetActive(false);
        }

        #endregion

        #region Select

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            // Incremented before any callback runs, so the checks below see the new round, which
            // is 1 on the first right answer.
            _currentRoundCount++;
            PlayMagicCircleItemEffectSound(MagicCircleType.火魔法阵);
            _itemEffectTran.gameObject.SetActive(true);
            _itemEffectTran.position = item.transform.position;
            _itemEffectTran.DOMove(_effectEndPos, 1f).SetLink(_itemEffectTran.gameObject).OnComplete(() =>
            {
                if (_currentRoundCount == 1)
                {
                    _bonfire.gameObject.SetActive(true);
                    Audio.Sound.PlayAsync("historystory.seg/audio/sound/hdty0000019.ogg", Token, true);
                }
                else
                {
                    // SetRelative adds to the current scale: with RoundCount 4 each later round
                    // adds 0.15, so 0.45 in all over rounds 2 to 4.
                    _bonfire.DOScale(0.6f / RoundCount, 0.2f).SetRelative().SetLink(_bonfire.gameObject);
                }
            });
            // Fires after 1.3 s, when the 1 s flight has ended.
            AddTimeOut(() =>
            {
                // The setter writes the tweened value into the block; OnUpdate pushes it to every fish.
                var transition = _nextMatNumber;
                DOTween.To(() => transition, x => _materialBlock.SetFloat("_Transitions", x), _nextMatNumber + _matChangeFactor, 0.5f).SetLink(_view.GamePrefab.gameObject).OnUpdate(() =>
                {
                    for (int i = 0; i < _fishs.Length; i++)
                    {
                        _fishs[i].SetPropertyBlock(_materialBlock);
                    }
                });

                // Integer division: with RoundCount 5 the smell appears on round 2, and with
                // RoundCount 1 the target is 0, which the count never equals here.
                if (_currentRoundCount == RoundCount / 2)
                    _smellEffect.SetActive(true);

                // Raised right after the tween is made; the tween starts from the old step it keeps.
                _nextMatNumber += _matChangeFactor;
                
                // Only the final round moves the camera and waits 1.5 s after its near-clip tween
                // before handing over; other rounds hand over after 0.5 s, once the material tween
                // has run.
                if (RoundCount == _currentRoundCount)
                {
                    _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1f).SetLink(_sceneCamera.gameObject);
                    _sceneCamera.DONearClipPlane(2f, 1f).SetLink(_sceneCamera.gameObject).OnComplete(() =>
                    {
                        AddTimeOut(() => { base.OnAnswerRight(item); }, 1.5f);
                    });
                }
                else
                {
                    AddTimeOut(() => { base.OnAnswerRight(item); }, 0.5f);
                }
            }, 1.3f);
        }

        #endregion

        #region FindObject

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = this.FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = this.FindObjectInGame<Transform>("CameraEndPoint");
            _bonfire = this.FindObjectInGame<Transform>("新汉字-篝火/篝火特效");
            _smellEffect = FindObjectInGame("香气");
            var tran = this.FindObjectInGame<Transform>("鱼");
            // Each child of the fish node must have a child of its own that carries a
            // MeshRenderer.
            _fishs = new MeshRenderer[tran.childCount];
            for (int i = 0; i < tran.childCount; i++)
            {
                _fishs[i] = tran.GetChild(i).GetChild(0).GetComponent<MeshRenderer>();
            }
        }

        #endregion
    }
}
