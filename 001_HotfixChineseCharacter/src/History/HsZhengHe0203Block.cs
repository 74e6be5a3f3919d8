/*
 * Each answer item is bound to a numbered box in the scene, and on a right answer its effect flies
 * into a bag. InitGameData starts LoadBag without awaiting it, and LoadBag later gives the bag its
 * controller. FlyToBag raises the effect, bends it along a three-point curve built by GetPath into
 * the bag's end point, and on the final round brings the bag to a display point and shakes it.
 * GetPath writes into the shared _paths array, which the fly tween then reads.
 */
using System;
using System.Collections;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using static XPI.Aud;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.History
{
    /// <summary>
    /// 左下关卡-郑和开箱子
    /// </summary>
    public class HsZhengHe0203Block : HsGameBaseBlock
    {
        public const string NAME = "HsZhengHe0203Block";

        private Animator _bagAnim;

        private Transform _endPos;
        
        private Transform _bagShowPoint;
        
        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            // The base slot is filled with the subtype, and the cast below is needed to call
            // SetItem.
            Items[index] = AddWidget<HsZhengHe0203ItemWidget>(tran);
            HsZhengHe0203ItemWidget itemZhengHe0203 = (HsZhengHe0203ItemWidget)Items[index];
            // Box names are 1-based: index 0 maps to "箱子1".
            var pos = FindObjectInGame<Transform>($"箱子{index+1}");
            itemZhengHe0203.SetItem(pos);
            var sceneCamera = FindObjectInGame<Camera>("Camera");
            // The widget sits at the screen projection of a point 0.8 units above its box.
            itemZhengHe0203.transform.position = OnSetPos(pos.position+new Vector3(0,0.8f,0),sceneCamera);
        }
        
        protected override void InitGameData()
        {
            base.InitGameData();
            LoadBag();
        }

        private readonly float _scale = 0.9f;
        private readonly float _offestY = 0.8f;
        private readonly float _offestZ = 0.6f;
        private Vector3[] _paths = new Vector3[3];
        
        /// <summary>
        /// The middle point lies 90% of the way from start to end, then lifts along the end point's
        /// up and forward axes. Example with start (0,0,0), end (10,0,0), up = y and forward = z:
        /// middle (9,0,0) becomes (9,0.8,0.6).
        /// </summary>
        private Vector3[] GetPath(Vector3 starPos,Vector3 endPos)
        {
            var middlePos = (endPos - starPos) * _scale + starPos;
            _paths[0] = starPos;
            _paths[1] = middlePos+_endPos.up*_offestY+_endPos.forward * _offestZ;
            _paths[2] = endPos;
            return _paths;
        }
        
        private async void LoadBag()
        {
            var res = await AppCore.Res.LoadAsync<RuntimeAnimatorController>
                ("historystory.seg/animator/ZhengHe_Bag.controller", Token);
            // Stops if the block was destroyed during the await, before _bagAnim is touched.
            if(Destroyed) return;
            if (res != null)
            {
                var overrideController = new AnimatorOverrideController(res.Result);
                _bagAnim.runtimeAnimatorController = overrideController;
            }
        }

        #region 答对
        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            itemBase.SpecialHide();
            AddCoroutine(FlyToBag((HsZhengHe0203ItemWidget) itemBase));
        }

        IEnumerator FlyToBag(HsZhengHe0203ItemWidget item)
        {
            // Incremented first, so the final-round check below already sees the count for this
            // answer.
            _currentRoundCount++;
            _bagAnim.SetTrigger("Play");
            PlayOpenBagSound();
            Audio.Sound.PlayAsync("hscharacterzhenghe.seg/audio/sound/zh0203001.ogg",Token,false);
            //显示汉字特效
            item.Anim.SetTrigger("Next");
            // SetRelative makes this rise 1 unit from the current height, starting after 0.5 s.
            item.Effect.DOMoveY(1, 0.5f).SetDelay(0.5f).SetRelative().SetLink(item.Effect.gameObject); 
            yield return Coro.Wait(1f);
            //汉字飞入背包
            GetPath(item.Effect.position,_endPos.position);
            // The shrink and the path share the 1 s duration, so the effect reaches the bag
            // already at 0.3 scale.
            item.Effect.DOScale(new Vector3(0.3f, 0.3f, 0.3f), 1).SetLink(item.Effect.gameObject);
            item.Effect.DOPath(_paths,1,PathType.CatmullRom).SetLink(item.Effect.gameObject); 
            yield return Coro.Wait(1f);
            PlayPutBagSound();
            _bagAnim.SetTrigger("Play");
            item.Anim.SetTrigger("Next");
            yield return Coro.Wait(2f);
            // The effect is hidden here; the widget's ShowItem restores and shows it again.
            item.Effect.gameObject.SetActive(false);
            //答对
            if (_currentRoundCount == RoundCount)
            {
                // The scale, rotation and move tweens all run for 1 s, matching the wait that
                // follows.
                _bagAnim.transform.DOScale(_bagShowPoint.localScale, 1).SetLink(_bagAnim.gameObject);
                _bagAnim.transform.DORotate(_bagShowPoint.eulerAngles, 1).SetLink(_bagAnim.gameObject);
                _bagAnim.transform.DOMove(_bagShowPoint.position,1).SetLink(_bagAnim.gameObject);
                yield return Coro.Wait(1);
                _bagAnim.SetTrigger("Shake");
                base.OnAnswerRight(item);
            }
            else
            {
                base.OnAnswerRight(item);
            }
        }

        #endregion

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _bagAnim = FindObjectInGame<Animator>("Camera/汉字@背包_剧情_NOani_0");
            _endPos = FindObjectInGame<Transform>("Camera/汉字@背包_剧情_NOani_0/EndPoint");
            _bagShowPoint = FindObjectInGame<Transform>("Camera/背包展示点");
        }
    }
}
