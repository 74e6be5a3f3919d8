/*
 * Runs a jewelry-collecting round. Each item widget is bound to one child of the scene's 首饰
 * object, and its UI parent is placed over that child on screen. On a right answer the bag and the
 * chosen chest open, and a coroutine flies the jewelry along a curved three-point path into the
 * bag while it shrinks. Then the round counter advances. After the last round the chests are
 * hidden and the bag moves to the show point and shakes before the base right-answer handling
 * runs. The methods rely on the camera, bag and point fields set in FindGameObject.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using UnityEngine.Serialization;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.History
{
    /// <summary>
    /// 汉语-中国历史-西施0204
    /// 收集西施的首饰
    /// </summary>
    public class HsXiShi0204Block : HsGameBaseBlock
    {
        /// <summary>
        /// 方便反射搜索
        /// </summary>
        public const string NAME = "HsXiShi0204Block";
        
        /// <summary>
        /// 场景里的相机
        /// </summary>
        private Camera _sceneCamera;
        
        /// <summary>
        /// 背包动画
        /// </summary>
        private Animator _bagAnim;
        private readonly float _scale = 0.75f; // 首饰出现的比例
        private readonly float _offestY = 0.7f;  // 首饰飞行Y轴偏移量
        private readonly float _offestZ = 0.5f;  // 首饰飞行Z轴偏移量
        /// <summary>
        /// 首饰飞入背包路径
        /// </summary>
        private Vector3[] _paths = new Vector3[3];
        /// <summary>
        /// 背包终点点
        /// </summary>
        private Transform _endPoint;
        /// <summary>
        /// 背包显示点
        /// </summary>
        private Transform _showPoint;

        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            LoadBag();
        }

        //加载背包显示动画效果
        async void LoadBag()
        {
            // The load is awaited with the block's Token. The result is used only if the block has
            // not been destroyed meanwhile and the load returned something.
            var res= await AppCore.Res.LoadAsync<RuntimeAnimatorController>(@"historystory.seg/animator/背包.controller",Token);
            if (!Destroyed)
            {
                if (res != null)
                {
                    // Wrapping the loaded controller in a new AnimatorOverrideController gives
                    // this bag Animator its own controller instance instead of assigning the
                    // loaded asset directly.
                    var aoc = new AnimatorOverrideController(res.Result);
                    _bagAnim.runtimeAnimatorController = aoc;
                }
            }
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = AddWidget<HsXiShi0204ItemWidget>(tran);
            // The widget index doubles as the child index under 首饰, so the Items order must match
            // the child order in the scene.
            var itemTransform = FindObjectInGame<Transform>("首饰").GetChild(index);
            ((HsXiShi0204ItemWidget)Items[index]).SetItem(itemTransform);
            // The -50/50 offset is scaled by the UI root scale so it stays proportional. For
            // example, a root scale of 0.01 gives an offset of (-0.5, 0.5, 0) added to the
            // position OnSetPos derives from the item and the scene camera.
            Items[index].transform.parent.position = OnSetPos(itemTransform.position, _sceneCamera) +
                                                     new Vector3(-50, 50, 0) * AppCore.UI.UIRoot.transform.localScale.x;
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            // The bag and the selected chest both get the Open trigger as the right answer is
            // confirmed, before ToBag starts the flight.
            _bagAnim.SetTrigger("Open");
            PlayOpenBagSound();
            var item = (HsXiShi0204ItemWidget)_selectItem;
            item.CaseAnim.SetTrigger("Open");
            App.Main.EffectManager.PlayHolders(item.OpenEffect.name,item.OpenEffect);
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            var item = (HsXiShi0204ItemWidget)itemBase;
            // The base OnAnswerRight is not called here; ToBag calls it at the end of its
            // timeline, so the next round waits for the whole animation.
            AddCoroutine(ToBag(item));
        }

        /// <summary>
        /// 收集首饰，飞回背包
        /// </summary>
        /// <param name="item">回答正确的物体</param>
        private IEnumerator ToBag(HsXiShi0204ItemWidget item)
        {
            //获取移动路径数组
            GetPath(item.Jewelry.position, _endPoint.position);

            //物品靠近背包飞过去飞过去
            item.Shadow.gameObject.SetActive(false);
            // The 1.2 s path runs through the three points in _paths. The scale tween starts at
            // 0.4 s and lasts 0.8 s, so the jewelry reaches zero size exactly as it arrives at the
            // end point. The bag's Put trigger fires at 0.8 s, the chest closes at 1.2 s and the
            // round counter increases at 1.7 s.
            item.Jewelry.DOPath(_paths, 1.2f, PathType.CatmullRom, PathMode.Full3D, 10)
                .SetLink(item.Jewelry.gameObject);
            yield return Coro.Wait(0.4f);
            PlayPutBagSound();
            item.Jewelry.DOScale(0, 0.8f).SetLink(item.Jewelry.gameObject);
            yield return Coro.Wait(0.4f);
            //放进背包，角标更新当前回合数
            _bagAnim.SetTrigger("Put");
            yield return Coro.Wait(0.4f);
            item.CaseAnim.SetTrigger("Close");
            yield return Coro.Wait(0.5f);
            _currentRoundCount++;
            // Using >= means any count at or past RoundCount triggers the final sequence.
            if (_currentRoundCount >= RoundCount)
            {
                //挡住背包
                foreach (var t in Items)
                {
                    ((HsXiShi0204ItemWidget)t).HideBox();
                }

                yield return Coro.Wait(0.8f);
                //背包放大放到中心位置 展示背部面
                _bagAnim.transform.DOScale(_showPoint.localScale, 1).SetLink(_bagAnim.gameObject);
                _bagAnim.transform.DORotate(_showPoint.eulerAngles, 1).SetLink(_bagAnim.gameObject);
                _bagAnim.transform.DOMove(_showPoint.position, 1).SetLink(_bagAnim.gameObject);
                
                yield return Coro.Wait(1);
                //抖动一下
                _bagAnim.SetTrigger("Shake");
                yield return Coro.Wait(0.5f);
                base.OnAnswerRight(item);
            }
            else
            {
                base.OnAnswerRight(item);
            }
        }

        /// <summary>
        /// 获取路径数组
        /// </summary>
        /// <param name="starPos">首饰的出发坐标</param>
        /// <param name="endPos">首饰的收集点坐标</param>
        /// <returns></returns>
        Vector3[] GetPath(Vector3 starPos, Vector3 endPos)
        {
            // The control point sits 75% of the way from start to end and is then lifted. For
            // example, start (0,0,0) and end (4,0,0) give (3,0,0), plus 0.7 along the end point's
            // up and 0.5 along its forward, which bends the path into an arc.
            var middlePos = (endPos - starPos) * _scale + starPos;
            _paths[0] = starPos;
            // The shared _paths array is overwritten on every call, so each flight reads the
            // points written just before its DOPath starts.
            _paths[1] = middlePos + _endPoint.up * _offestY + _endPoint.forward * _offestZ;
            _paths[2] = endPos;
            return _paths;
        }

        /// <summary>
        /// 查找游戏中的物体
        /// </summary>
        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _bagAnim = FindObjectInGame<Animator>("Camera/汉字@背包_剧情_NOani_0");
            _endPoint = FindObjectInGame<Transform>("Camera/汉字@背包_剧情_NOani_0/EndPoint");
            _showPoint = FindObjectInGame<Transform>("Camera/背包显示点 (2)");
            
        }
    }
}
