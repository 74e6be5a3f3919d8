/*
 * Each correct answer throws a fireball from the item to the bonfire. The first answer lights the
 * bonfire and starts a looping sound; later answers grow it. The fish then cook in steps. Their
 * shared material float "_Transitions" rises by 1/RoundCount per answer, from 0 up to 1 after the
 * last round. At half the rounds a smell effect appears. The final round moves the camera and
 * tweens its near clip plane before completing.
 */
using UnityEngine;
using App.Main;
using DG.Tweening;
using TMPro;
using static Hotfix.Audio;

namespace Hotfix.ChineseCharacter.History
{
    public class HsDuFu0304Block : HsGameBaseBlock
    {
        public const string NAME = "HsDuFu0304Block";

        /// <summary>场景下物体</summary>
        #region 
        private Camera _sceneCamera;//摄像机
        private Transform _cameraEndPoint;
        private Transform _bonfire;
        private GameObject _smellEffect;
        /// <summary>
        /// One renderer per child of the fish root, taken from that child's first child, so every
        /// fish child needs at least one child of its own.
        /// </summary>
        public MeshRenderer[] _fishs;
        private Transform _itemEffectTran;
        #endregion
        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = this.FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = this.FindObjectInGame<Transform>("CameraEndPoint");
            _bonfire = this.FindObjectInGame<Transform>("新汉字-篝火/篝火特效");
            _smellEffect = FindObjectInGame("香气");
            Transform fishRoot = this.FindObjectInGame<Transform>("鱼");
            _fishs = new MeshRenderer[fishRoot.childCount];
            for (int i = 0; i < fishRoot.childCount; i++)
            {
                _fishs[i] = fishRoot.GetChild(i).GetChild(0).GetComponent<MeshRenderer>();
            }
        }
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

            // Every fish starts uncooked at "_Transitions" 0, written through one shared property
            // block.
            _nextMatNumber = 0;
            _materialBlock = new MaterialPropertyBlock();
            for (int i = 0; i < _fishs.Length; i++)
            {
                _materialBlock.SetFloat("_Transitions", _nextMatNumber);
                _fishs[i].SetPropertyBlock(_materialBlock);
            }
            // Step per answer. For example, RoundCount 4 gives 0.25, so the value goes 0, 0.25,
            // 0.5, 0.75, 1.
            _matChangeFactor = 1f / RoundCount;

            // The bonfire's screen-mapped position is computed once, and every fireball flies to
            // it.
            _effectEndPos = OnSetPos(_bonfire.position, _sceneCamera);
        }
        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            PlayItemEffectRightSound();
            // The fireball is hidden once the right-answer sound plays.
            _itemEffectTran.gameObject.SetActive(false);
            
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            item.SpecialHide();

            // The count goes up before the tweens, so the first answer sees 1 and lights the fire.
            // Every callback below sees the updated count.
            _currentRoundCount++;
            PlayMagicCircleItemEffectSound(MagicCircleType.火魔法阵);
            _itemEffectTran.gameObject.SetActive(true);
            _itemEffectTran.position = item.transform.position;
            _itemEffectTran.DOMove(_effectEndPos, 1f).SetLink(_itemEffectTran.gameObject).OnComplete(() => {

                if (_currentRoundCount == 1)
                {
                    _bonfire.gameObject.SetActive(true);
                    Sound.PlayAsync("historystory.seg/audio/sound/hdty0000019.ogg", Token, true);
                }
                else
                {
                    // SetRelative adds 0.6/RoundCount to the current scale. With RoundCount 4,
                    // each later answer adds 0.15, and three such answers add 0.45 in total.
                    _bonfire.DOScale(0.6f / RoundCount, 0.2f).SetRelative(true).SetLink(_bonfire.gameObject);
                }

            });

            AddTimeOut(() =>
            {
                // The tween starts from a captured copy of the current value. Each update writes
                // into the shared block, and OnUpdate reapplies the block to every fish renderer
                // so the new value shows.
                var transition = _nextMatNumber;
                DOTween.To(() => transition, x => _materialBlock.SetFloat("_Transitions", x), _nextMatNumber + _matChangeFactor, 0.5f).SetLink(_view.GamePrefab.gameObject).OnUpdate(() =>
                {
                    for (int i = 0; i < _fishs.Length; i++)
                    {
                        _fishs[i].SetPropertyBlock(_materialBlock);
                    }
                });
                //闻到香味
                if (_currentRoundCount == RoundCount / 2)
                {
                    _smellEffect.SetActive(true);
                }
                // The target advances at once, not when the 0.5s tween ends.
                _nextMatNumber += _matChangeFactor;

                if (RoundCount == _currentRoundCount)
                {
                    // Final round: the camera moves and its near clip plane tweens to 2 over 1s.
                    // The round completes 1.5s after that.
                    _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1).SetLink(_sceneCamera.gameObject);
                    _sceneCamera.DONearClipPlane(2, 1f).SetLink(_sceneCamera.gameObject).OnComplete(() =>
                    {
                        AddTimeOut(() =>
                        {
                            base.OnAnswerRight(item);
                        }, 1.5f);
                    });
                }
                else
                {
                    AddTimeOut(() => {
                        base.OnAnswerRight(item);
                    }, 0.5f);

                }
            }, 1.3f);

        }

        private float _nextMatNumber;
        private float _matChangeFactor;
        private Vector3 _effectEndPos;
        private MaterialPropertyBlock _materialBlock;
    }
}
