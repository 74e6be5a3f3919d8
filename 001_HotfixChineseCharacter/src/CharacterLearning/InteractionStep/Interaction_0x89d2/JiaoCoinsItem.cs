/*
 * Animates one coin with DOTween. OnInit caches the first child as the visible model and hides it
 * along with its effect. FlyToGround shows the model, waits 0.5 s, tweens it along a path to a
 * target, reparents it under a parent's first child and drops it. FlyMove grows it at a display
 * point, turns it toward the manager's camera transform, plays the effect, then after 1 s moves it
 * to a collect point and hides the model. OnInit must run before either move, because both use the
 * cached model and manager.
 */
using UnityEngine;
using App.Main;
using DG.Tweening;
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x89d2
{
    public class JiaoCoinsItem : BaseWidgetWithSObject
    {
        public GameObject ShowCoinEF { get; private set; } // 金币显示特效
        /// <summary>
        /// Duration in seconds of the path tween in FlyToGround.
        /// </summary>
        public float fallDwonTime = 0.5f;

        private GameObject _coinModle;
        private JiaoCornerManager _gameManage;

        /// <summary>
        /// Created lazily by GetDoPath and reused by both flight methods.
        /// </summary>
        private TransformCommonMethodWidget _doPath;
        protected JiaoCoinsItem(Transform transform) : base(transform)
        {

        }


        protected override void InitFinder()
        {
            base.InitFinder();
            ShowCoinEF = BaseView.FindObject("新汉字-新字教学-第36课道具-角/通用展示效果01_场景层", transform);
        }


        public void OnInit(JiaoCornerManager gameManage)
        {
            _gameManage = gameManage;
            // The first child is taken as the model, so the coin prefab needs at least one child.
            _coinModle = transform.GetChild(0).gameObject;
            _coinModle.SetActive(false);
            IsShowFallDown(false);
            IsShowCoinEF(false);
        }

        public void FlyToGround(Transform targetTF, Transform parentTF)
        {
            _coinModle.SetActive(true);
            RefSObject.Invoke(() =>
            {
                AddWidget<TransformCommonMethodWidget>(transform);
                GetDoPath().DoPathToTargetPos(targetTF.position, 0.5f, 1.5f, fallDwonTime, () =>
                {
                    IsShowFallDown();
                    transform.SetParent(parentTF.GetChild(0));
                    // After reparenting, the coin moves to world Y -1 over 0.3 s and is then set
                    // one unit below the new parent's first child with its rotation cleared.
                    transform.DOMoveY(-1f, 0.3f).SetLink(transform.gameObject).OnComplete(() =>
                    {
                        transform.localEulerAngles = Vector3.zero;
                        transform.position = parentTF.GetChild(0).position - Vector3.up;
                    });
                });
            }, 0.5f);

        }
        public void FindOutside(Transform outParent)
        {
        }

        public void IsShowFallDown(bool isShow = true)
        {
        }
        public void IsShowCoinEF(bool isShow = true)
        {
            // Returns early when no effect object was found, so callers can call this without
            // checking first.
            if (!ShowCoinEF)
                return;
            if (isShow)
                EffectManager.ShowHolders(ShowCoinEF.name, ShowCoinEF);
            else
                EffectManager.HideHolders(ShowCoinEF.name, ShowCoinEF);
        }


        public void FlyMove(Transform showPos, Transform collectPos)
        {
            transform.SetParent(showPos);//将TF放到要展示的位置，并降低一定比例，让金币碎片移动过去
            // Scale, path and rotation tweens all start here and each lasts 0.5 s, so the coin
            // grows from zero while it travels and turns.
            transform.localScale = Vector3.zero;
            transform.DOScale(1f, 0.5f).SetLink(transform.gameObject);
            GetDoPath().DoPathToTargetPos(showPos.position, 0.2f, 1, 0.5f);//向显示位置移动
            // SetLink ties every tween to the coin's GameObject, so DOTween kills them if that
            // object is destroyed.
            transform.DORotate(_gameManage.CameraPosTF.eulerAngles, 0.5f).SetLink(transform.gameObject).OnComplete(delegate ()//原地逐渐放大旋转变大
            {
                IsShowCoinEF();//播放获得时特效，需要的话
                               // 延时后移动到金币累计相应的位置，并缩小，开始收集动画
                RefSObject.Invoke(() =>
                {
                    //进度条前往进度条对应的位置，缩小
                    transform.SetParent(collectPos);//父级更改为收集进度条的父级
                    IsShowCoinEF(false);//关闭背景特效
                    transform.DOLocalRotate(new Vector3(0, 0, 0), 0.3f).SetLink(transform.gameObject);//将角度调整至标准平行位置
                    // The timeline runs 0.5 s turn, 1 s delay, 0.3 s slide to the collect origin
                    // and a 0.1 s dip to local Y -0.15, so the model hides about 1.9 s after the
                    // call while the coin object stays under collectPos.
                    transform.DOLocalMove(Vector3.zero, 0.3f).SetLink(transform.gameObject).OnComplete(() =>//DOMOVE至进度条对应的位置，完成，并抖动，然后让金币碎片消失
                    {
                        transform.DOLocalMoveY(-0.15f, 0.1f).SetLink(transform.gameObject).OnComplete(() =>
                        {
                            _coinModle.SetActive(false);//让金币碎片消失
                        });
                    });
                }, 1f);
            });
        }

        /// <summary>
        /// 获得方法和动画
        /// </summary>

        private TransformCommonMethodWidget GetDoPath()
        {
            // Later calls return the cached widget, so repeated flights don't add another widget.
            if (_doPath != null)
                return _doPath;
            _doPath = AddWidget<TransformCommonMethodWidget>(transform);
            return _doPath;
        }
    }
}
