/*
 * Runs a bonfire round game: each correct answer flies a fireball effect from the item to the
 * bonfire's screen position, lights or grows the fire, and advances the "_Transitions" shader
 * value on every fish renderer by 1/RoundCount. One MaterialPropertyBlock is shared by all fish,
 * and _nextMatNumber holds the value reached so far. _currentRoundCount is advanced at the start
 * of each answer, so the delayed callbacks see the count including that answer. Halfway through,
 * the smell effect appears, and the last round moves the camera and changes its near clip plane
 * before the base answer handling runs.
 */
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsZuChongZhi0103Block : HsGameBaseBlock
    {
        public new const string NAME = "HsZuChongZhi0103Block";

        #region 参数声明

        private Camera _sceneCamera;
        private Transform _cameraEndPoint;
        /// <summary>
        /// Running "_Transitions" value; starts at 0 and rises by _matChangeFactor each answer.
        /// </summary>
        private float _nextMatNumber;
        private Transform _bonfire;
        private GameObject _smellEffect;
        public MeshRenderer[] _fishs;
        /// <summary>
        /// Example: RoundCount 4 gives 0.25, so the value steps 0, 0.25, 0.5, 0.75, 1.
        /// </summary>
        private float _matChangeFactor;

        private Vector3 _effectEndPos;
        private MaterialPropertyBlock _materialBlock;
        private Transform _itemEffectTran;

        #endregion

        #region 重写方法

        protected override void InitData()
        {
            base.InitData();

            _itemEffectPath = "historystory.seg/effect/火球弹道/火球弹道.prefab";
            _itemEffectNum = 1;
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("CameraEndPoint");
            _bonfire = FindObjectInGame<Transform>("新汉字-篝火/篝火特效");
            _smellEffect = FindObjectInGame("香气");

            var fishAll = FindObjectInGame<Transform>("鱼");
            // Each child of "鱼" needs a first child carrying a MeshRenderer.
            _fishs = new MeshRenderer[fishAll.childCount];
            for (int i = 0; i < fishAll.childCount; i++)
            {
                _fishs[i] = fishAll.GetChild(i).GetChild(0).GetComponent<MeshRenderer>();
            }
        }

        protected override void InitGameData()
        {
            base.InitGameData();

            _itemEffectTran = _itemEffectTrans[0];

            _nextMatNumber = 0;
            _materialBlock = new MaterialPropertyBlock();
            // Every fish starts with the shared block holding "_Transitions" 0.
            for (int i = 0; i < _fishs.Length; i++)
            {
                _materialBlock.SetFloat("_Transitions", _nextMatNumber);
                _fishs[i].SetPropertyBlock(_materialBlock);
            }

            _matChangeFactor = 1f / RoundCount;
            // Computed once, so every fireball targets the same position.
            _effectEndPos = OnSetPos(_bonfire.position, _sceneCamera);
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            PlayItemEffectRightSound();
            // Hides the fireball when the right sound plays; OnAnswerRight activates it again for
            // the next flight.
            _itemEffectTran.gameObject.SetActive(false);
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            item.SpecialHide();

            // Counted before the callbacks run, so the first answer sees 1 there.
            _currentRoundCount++;
            PlayMagicCircleItemEffectSound(MagicCircleType.火魔法阵);

            _itemEffectTran.gameObject.SetActive(true);
            _itemEffectTran.position = item.transform.position;
            _itemEffectTran.DOMove(_effectEndPos, 1).SetLink(_itemEffectTran.gameObject).OnComplete(() =>
            {
                // Only the first arrival turns the bonfire on; later ones add 0.6/RoundCount to
                // its scale on each axis, e.g. +0.15 per answer for 4 rounds.
                if (_currentRoundCount == 1)
                {
                    _bonfire.gameObject.SetActive(true);
                    Audio.Sound.PlayAsync("historystory.seg/audio/sound/hdty0000019.ogg", Token, true);
                }
                else
                {
                    _bonfire.DOScale(0.6f / RoundCount, 0.2f).SetRelative(true).SetLink(_bonfire.gameObject);
                }
            });

            AddTimeOut(() =>
            {
                // The tween writes the value into the property block, and the OnUpdate loop applies
                // the block to every fish.
                var transition = _nextMatNumber;
                DOTween.To(() => transition, x => _materialBlock.SetFloat("_Transitions", x), _nextMatNumber + _matChangeFactor, 0.5f).SetLink(_view.GamePrefab.gameObject).OnUpdate(() =>
                {
                    for (int i = 0; i < _fishs.Length; i++)
                    {
                        _fishs[i].SetPropertyBlock(_materialBlock);
                    }
                });
                
                // Integer division: RoundCount 5 gives 2, so the smell shows on the second answer;
                // with RoundCount 1 it gives 0, which the count never equals here.
                if (_currentRoundCount == RoundCount / 2)
                {
                    _smellEffect.SetActive(true);
                }
                // Advanced after the tween is built, so the tween has already captured the old
                // start and new end values.
                _nextMatNumber += _matChangeFactor;

                // On the last answer the base handler runs 1.5 s after the 1 s camera and
                // clip-plane tweens end; otherwise it runs after 0.5 s, when the colour tween has
                // finished.
                if (RoundCount == _currentRoundCount)
                {
                    _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1).SetLink(_sceneCamera.gameObject);
                    _sceneCamera.DONearClipPlane(2, 1).SetLink(_sceneCamera.gameObject).OnComplete(() =>
                    {
                        AddTimeOut(() =>
                        {
                            base.OnAnswerRight(item);
                        }, 1.5f);
                    });
                }
                else
                {
                    AddTimeOut(() =>
                    {
                        base.OnAnswerRight(item);
                    }, 0.5f);
                }
            }, 1.3f);
        }

        #endregion
    }
}
