/*
 * Runs a round-based scene in which each right answer sends one fireball effect from the chosen
 * item to the bonfire and then moves a shared shader value on every fish mesh one step toward 1.
 * After the last answer, the camera moves before the answer is passed to the base class.
 * FindGameObject collects the scene objects and one MeshRenderer per fish. InitGameData sets every
 * fish to 0 and works out the step size and the fireball target. OnAnswerRight chains the tweens
 * and delays that end in the base call.
 */
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsBiSheng0102Block : HsGameBaseBlock
    {
        public const string NAME = "HsBiSheng0102Block";
        /// <summary>
        /// Start value of the next fish transition, raised by _matChangeFactor on each right
        /// answer; with RoundCount 4 it runs 0, 0.25, 0.5, 0.75, 1.
        /// </summary>
        private float _nextMatNumber;
        private float _matChangeFactor;
        private Camera _sceneCamera;
        private Transform _cameraEndPoint;
        private Transform _bonfire;
        private Vector3 _effectEndPos;
        /// <summary>
        /// One block shared by all fish renderers: it is written once and then pushed onto each
        /// renderer, so every fish shows the same value.
        /// </summary>
        private MaterialPropertyBlock _materialBlock;
        private Transform _itemEffectTran;
        private GameObject _smellEffect;
        public MeshRenderer[] _fishs;

        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = "historystory.seg/effect/火球弹道/火球弹道.prefab";
            _itemEffectNum = 1;
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            // InitData asks for a single item effect, and only index 0 is ever used.
            _itemEffectTran = _itemEffectTrans[0];
            _nextMatNumber = 0;
            _materialBlock = new MaterialPropertyBlock();
            for (var i = 0; i < _fishs.Length; i++)
            {
                _materialBlock.SetFloat("_Transitions", _nextMatNumber);
                _fishs[i].SetPropertyBlock(_materialBlock);
            }

            // Step per round, so that after RoundCount right answers the steps add up to 1.
            _matChangeFactor = 1f / RoundCount;
            // Computed once here, so the fireball always flies to where the bonfire projects at
            // this point.
            _effectEndPos = OnSetPos(_bonfire.position, _sceneCamera);
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = this.FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = this.FindObjectInGame<Transform>("CameraEndPoint");
            _bonfire = this.FindObjectInGame<Transform>("新汉字-篝火/篝火特效");
            _smellEffect = FindObjectInGame("香气");
            Transform fishTran = this.FindObjectInGame<Transform>("鱼");
            _fishs = new MeshRenderer[fishTran.childCount];
            for (var i = 0; i < fishTran.childCount; i++)
            {
                // Takes the first child of each child of the fish root, so every fish entry needs
                // at least one child that carries a MeshRenderer.
                _fishs[i] = fishTran.GetChild(i).GetChild(0).GetComponent<MeshRenderer>();
            }
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            PlayItemEffectRightSound();
            _itemEffectTran.gameObject.SetActive(false);
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            item.SpecialHide();
            // Counted before any tween starts, so every callback below reads the round that this
            // answer completes.
            _currentRoundCount++;
            PlayMagicCircleItemEffectSound(HsGameBaseBlock.MagicCircleType.火魔法阵);
            _itemEffectTran.gameObject.SetActive(true);
            _itemEffectTran.position = item.transform.position;
            _itemEffectTran.DOMove(_effectEndPos, 1).SetLink(_itemEffectTran.gameObject).OnComplete(() =>
            {
                if (_currentRoundCount == 1)
                {
                    _bonfire.gameObject.SetActive(true);
                    Audio.Sound.PlayAsync("historystory.seg/audio/sound/hdty0000019.ogg", Token, true);
                }
                else
                {
                    // Relative scale: with RoundCount 4, each later round adds 0.15 on every axis,
                    // which is 0.45 over rounds 2 to 4.
                    _bonfire.DOScale(0.6f / RoundCount, 0.2f).SetRelative(true).SetLink(_bonfire.gameObject);
                }
            });

            AddTimeOut(() =>
            {
                // The copy keeps the getter's start value fixed even though _nextMatNumber is
                // raised just below, before the tween runs; the end value is also read before that
                // increase.
                var transition = _nextMatNumber;
                DOTween.To(() => transition, (x) =>
                    {
                        _materialBlock.SetFloat("_Transitions", x);
                    }, _nextMatNumber + _matChangeFactor, 0.5f)
                    .SetLink(_view.GamePrefab.gameObject)
                    .OnUpdate(() =>
                    {
                        // The setter has just written the tweened value into the block, and this
                        // loop applies the block to each fish.
                        for (var i = 0; i < _fishs.Length; i++)
                        {
                            _fishs[i].SetPropertyBlock(_materialBlock);
                        }
                    });
                // Integer division: with RoundCount 5, the scent object appears on round 2.
                if (_currentRoundCount == RoundCount / 2)
                {
                    _smellEffect.SetActive(true);
                }

                _nextMatNumber += _matChangeFactor;
                if (RoundCount == _currentRoundCount)
                {
                    // Final round: the camera moves and its near clip plane tweens to 2, and base
                    // handling waits a further 1.5 after the clip tween ends.
                    _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1).SetLink(_sceneCamera.gameObject);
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
    }
}
