/*
 * Pooled prop that scales in at a spawn point, can then fly to a book position, along an arc to a
 * slider, or shrink away, and can be shown as a winner under another transform. Its BoxCollider is
 * enabled only once the spawn scale-in has finished, and it is disabled again when the prop flies
 * to the book. FlyToSlider and NpcDisapear end by returning the item to the pool with Recycle. The
 * trail effect is found in InitFinder and is hidden or restarted through IsShowDisappearEF.
 */
using System;
using UnityEngine;
using DG.Tweening;
using App.Main;
using static Hotfix.Audio;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4ee4
{
    /// <summary>
    /// 道具
    /// </summary>
    [UI_Prefab("interaction_0x4ee4.prefab.StepInfo.0-载入环境与道具.ChineseCharacter.seg_x4ee4.prefab.PropSoc.LingPropItem.prefab", EUI_ParentID.Widget)]
    public class LingPropItem : ItemInPoolBaseWidget
    {
        //自身
        private BoxCollider _propCol;

        //拖尾特效
        public EffectHolder MoveDragEF { get; private set; }

        #region 重写的事件方法
        protected LingPropItem(Transform transform) : base(transform) { }

        /// <summary>
        /// Starts with the collider off so the prop can't be clicked before InitProp has finished
        /// scaling it in.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();
            _propCol = transform.GetComponent<BoxCollider>();
            _propCol.enabled = false;

            //重置特效为拖拽状态
            IsShowDisappearEF();
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            MoveDragEF = BaseView.FindObject("铅笔拖尾特效", transform).GetComponent<EffectHolder>();
            EffectManager.PreloadHolders("铅笔拖尾特效", MoveDragEF.gameObject);
        }

        #endregion

        #region 对外方法
        /// <summary>
        /// 生成道具
        /// </summary>
        /// <param name="generateTF"></param>
        public void InitProp(Transform generateTF)
        {
            // Resets the visible child, which FlyToSlider or NpcDisapear may have shrunk to zero
            // and deactivated before recycling.
            transform.GetChild(0).gameObject.SetActive(true);
            transform.GetChild(0).localScale = Vector3.one;
            // Stops tweens left over from a previous use of this pooled object before it is moved
            // again.
            transform.DOKill();
            transform.position = generateTF.position;
            transform.SetParent(generateTF, true);
            // The int overload of Random.Range excludes its upper bound, so the yaw is a whole
            // degree from 0 to 359.
            transform.localEulerAngles = new Vector3(0, UnityEngine.Random.Range(0, 360), 0);
            transform.localScale = Vector3.zero;

            ChineseCharacterUtility.ChangeLayer(transform, 8);
            // SetLink kills the tween if the GameObject is destroyed; the collider is enabled only
            // when the 0.2 second scale-in completes.
            transform.DOScale(Vector3.one, 0.2f).SetLink(gameObject).OnComplete(() =>
            {
                _propCol.enabled = true;
            });
        }

        /// <summary>
        /// 飞向书本
        /// </summary>
        /// <param name="targetTF"></param>
        /// <param name="callback"></param>
        public void FlyToBookPos(Transform targetTF, TweenCallback callback)
        {
            _propCol.enabled = false;
            // SetParent keeps the world pose by default, so the local move and rotate below run
            // from the current spot toward the target's origin.
            transform.SetParent(targetTF);
            transform.DOKill();
            transform.DOLocalMove(Vector3.zero, 0.2f).SetEase(Ease.Linear).SetDelay(0.2f).SetLink(gameObject);
            // Both tweens share the same delay and duration, so the callback on this one fires as
            // the move also finishes.
            transform.DOLocalRotate(Vector3.zero, 0.2f).SetEase(Ease.Linear).SetDelay(0.2f).SetLink(gameObject).OnComplete(() =>
            {
                callback?.Invoke();
            });
        }

        /// <summary>
        /// 飞向滚动条
        /// </summary>
        /// <param name="endPos"></param>
        /// <param name="parent"></param>
        /// <param name="callback"></param>
        public void FlyToSlider(Vector3 endPos, Transform parent, TweenCallback callback)
        {
            Sound.Play("z_0x4ee4.seg/audio/sound/sfxcgxzling14104.ogg");
            transform.SetParent(parent);
            transform.DOKill();

            ChineseCharacterUtility.ChangeLayer(transform.GetChild(0), 12);

            transform.GetChild(0).DOScale(Vector3.zero, 0.5f).SetEase(Ease.Linear).SetLink(gameObject);

            // Restarts the trail on layer 12 so it follows the prop along the arc.
            IsShowDisappearEF(true);

            // Arc of 0.5 seconds whose peak sits 65 percent of the way toward endPos and 1 unit
            // up; the callback runs before Recycle.
            DoPathToTargetPos(transform, endPos, 0.65f, 1f, 0.5f, () =>
             {
                 transform.GetChild(0).gameObject.SetActive(false);
                 MoveDragEF.Hide();

                 callback?.Invoke();
                 Recycle();
             });
        }

        /// <summary>
        /// NPC隐藏
        /// </summary>
        /// <param name="callback"></param>
        public void NpcDisapear(TweenCallback callback)
        {
            transform.DOKill();
            // Here Recycle runs before the callback, the opposite order to FlyToSlider.
            transform.GetChild(0).DOScale(Vector3.zero, 0.3f).SetEase(Ease.Linear).SetLink(gameObject).OnComplete(() =>
            {
                transform.GetChild(0).gameObject.SetActive(false);
                Recycle();
                callback?.Invoke();
            });
        }

        /// <summary>
        /// 显示胜利铅笔
        /// </summary>
        /// <param name="mouseTF"></param>        
        public void ShowWinerPencil(Transform mouseTF)
        {
            transform.SetParent(mouseTF);
            transform.localPosition = Vector3.zero;
            transform.GetChild(0).gameObject.SetActive(true);

            // The child grows from whatever scale it has, which is zero after FlyToSlider or
            // NpcDisapear.
            transform.GetChild(0).DOScale(Vector3.one, 0.3f).SetEase(Ease.OutQuint).SetLink(gameObject);
        }

        /// <summary>
        /// 显示消失特效
        /// </summary>
        /// <param name="isShow"></param>
        public void IsShowDisappearEF(bool isShow = false)
        {
            // Guards calls made before InitFinder has found the trail, or after its object was
            // destroyed.
            if (!MoveDragEF)
            {
                return;
            }

            //拖拽特效显示中就关闭调
            if (MoveDragEF.transform.childCount != 0 && MoveDragEF.transform.GetChild(0).gameObject.activeInHierarchy && isShow)
            {
                MoveDragEF.Hide();
            }

            if (isShow)
            {
                ChineseCharacterUtility.ChangeLayerAll(MoveDragEF.transform, 12);

                MoveDragEF.Show();
            }
            else
            {
                MoveDragEF.Hide();

            }
        }
        #endregion

        #region 拓展方法
        /// <summary>
        /// Builds a three-point path: start, a control point at rate of the way toward endPos and
        /// lifted upHeight, and endPos. With start (0,0,0), end (2,0,0), rate 0.65 and upHeight 1,
        /// the middle point is (1.3,1,0); CatmullRom passes through all three points.
        /// </summary>
        public Tween DoPathToTargetPos(Transform tf, Vector3 endPos, float rate = 0.5f, float upHeight = 1.5f, float time = 0.5f, TweenCallback complete = null, Ease ease = Ease.Linear, PathType pathType = PathType.CatmullRom)
        {
            // 创建数组并初始化
            Vector3[] path = new Vector3[3];

            path[0] = tf.position;

            path[2] = endPos;
            path[1] = (path[2] - path[0]) * rate + path[0] + Vector3.up * upHeight;

            return tf.DOPath(path, time, pathType).SetEase(ease).OnComplete(() =>
             {
                 complete?.Invoke();
             });
        }
        #endregion      

        public void FindOutside(Transform outParent)
        {
        }
    }
}
