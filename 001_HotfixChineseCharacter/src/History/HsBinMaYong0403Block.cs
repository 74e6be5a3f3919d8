/*
 * Runs a level in which each right answer flies an effect from the item to a soil heap, and the
 * heap squashes and turns into a figure model. OnAnswerRight chains the flight, the heap scale,
 * the swap to the model and a one-second wait. On rounds that are not the last, the whole prop
 * root slides off to the right and back in with the heap restored. The base handler runs only once
 * all of this has finished. InitGameData reads _soil and _sceneCamera, so FindGameObject must have
 * filled them first.
 */
using App.Main;

using DG.Tweening;

using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    /// <summary>
    /// 兵马俑泥巴变身
    /// </summary>
    public class HsBinMaYong0403Block : HsGameBaseBlock
    {
        /// <summary>
        /// 固定位置
        /// </summary>
        private Vector3 _fixedPos;

        /// <summary>
        /// 缩放类型
        /// </summary>
        private AnimationCurve _curve;

        /// <summary>
        /// 块名称
        /// </summary>
        public const string NAME = "HsBinMaYong0403Block";

        /// <summary>
        /// 场景相机
        /// </summary>
        private Camera _sceneCamera;

        /// <summary>
        /// 根节点
        /// </summary>
        private Transform _root;

        /// <summary>
        /// 泥巴
        /// </summary>
        private GameObject _soil;

        /// <summary>
        /// 模型
        /// </summary>
        private GameObject _model;

        /// <summary>
        /// 变身
        /// </summary>
        private GameObject _changeEffect;

        /// <summary>
        /// 初始化块数据
        /// </summary>
        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = GetCommonItemEffectPath();
            // A single reusable item effect; OnAnswerRight only ever uses index 0.
            _itemEffectNum = 1;
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            // The target point is computed once from the heap's position and the scene camera. The
            // root's slides end where they started, so the point stays valid.
            _fixedPos = OnSetPos(_soil.transform.position, _sceneCamera);
            if (null != AppCore.ComplexData)
            {
                _curve = AppCore.ComplexData.GetCurve("兵马俑_关卡4-3");
            }
            else
            {
                // The fallback curve is 0 over times 0 to 1, so the eased scale never leaves its
                // start and the heap keeps its size.
                _curve = AnimationCurve.Constant(0f, 1f, 0f);
            }
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            item.SpecialHide();
            PlayItemEffectFlySound();
            _itemEffectTrans[0].position = item.transform.position;
            // Switching the effect off and on restarts it at its new position.
            _itemEffectTrans[0].gameObject.SetActive(false);
            _itemEffectTrans[0].gameObject.SetActive(true);
            _itemEffectTrans[0].DOMove(_fixedPos, 1f).SetLink(_itemEffectTrans[0].gameObject)
            .OnComplete(delegate
            {
                // The scale is captured before the squash so the heap can be restored for the next
                // round.
                var oriScale = _soil.transform.localScale;
                _soil.transform.DOScale(oriScale * 0.5f, 1f).SetEase(_curve).OnComplete(delegate
                {
                    PlayChangeSmokeSound();
                    EffectManager.PlayHolders(_changeEffect.name, _changeEffect);
                    _soil.SetActive(false);
                    _model.SetActive(true);

                    // The round is counted only after the change, so the check inside the timeout
                    // includes this answer.
                    _currentRoundCount++;
                    AddTimeOut(delegate
                    {
                        if (_currentRoundCount != RoundCount)
                        {
                            // Worked example: a root at X 0 slides to 7, jumps by −14 to −7 and
                            // slides back to 0. The net move is zero, and the restored heap
                            // appears to enter from the left.
                            _root.DOMoveX(7f, 1f).SetRelative().SetLink(_root.gameObject).OnComplete(delegate
                            {
                                _soil.transform.localScale = oriScale;
                                _soil.SetActive(true);
                                _model.SetActive(false);
                                _root.position += -Vector3.right * 14f;
                                _root.DOMoveX(7f, 1f).SetRelative().SetLink(_root.gameObject).OnComplete(() =>
                                {
                                    base.OnAnswerRight(item);
                                });
                            });
                        }
                        else
                        {
                            // On the final round the model stays shown and the base handler runs
                            // right after the one-second wait.
                            base.OnAnswerRight(item);
                        }
                    }, 1f);
                });
            });
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _root = FindObjectInGame<Transform>("道具");
            _soil = FindObjectInGame("道具/土堆/新汉字-土堆");
            _model = FindObjectInGame("道具/新汉字-秦始皇关卡-兵马俑未上色");
            _changeEffect = FindObjectInGame("道具/通用变身效果01_场景层");
        }
    }
}
