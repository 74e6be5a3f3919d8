/*
 * Gives each answer item its own copy of a stone prefab and, on a correct answer, flies that copy
 * into the scene to reveal the matching scene stone. Load fetches the prefab before base loading,
 * AddItemWidget instantiates it under each item transform, and the item widget keeps its starting
 * pose so it can be restored. OnAnswerRight uses _currentRoundCount as the index into _stoneLists,
 * so the scene group must hold one child per round, in round order.
 */
using App.Main;
using System.Collections.Generic;
using DG.Tweening;
using Cysharp.Threading.Tasks;
using UnityEngine;
using ILRuntime.Redstone;
namespace Hotfix.ChineseCharacter.History
{

    public class HsKuaFu0303Block : HsGameBaseBlock
    {
        //创建对象
        private GameObject _itemPre;



        public const string NAME = "HsKuaFu0303Block";
        /// <summary>
        /// Scene stones, one per round, revealed in child order as rounds are answered.
        /// </summary>
        private List<Transform> _stoneLists = new List<Transform>();
        private Camera _sceneCamera;


        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }

       
        protected override async UniTask Load()
        {
            var itemRes = await AppCore.Res.LoadAsync<GameObject>("hscharacterkuafu.seg/prefab/item/石头.prefab", Token);
            // Returns before base.Load when the block was torn down during the await.
            if (Destroyed) return;
            if (itemRes != null && itemRes.Result != null)
            {
                _itemPre = itemRes.Result;
            }
            await base.Load().SuppressCancellationThrow();
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            // Child order here fixes which stone each round reveals.
            foreach (Transform item in FindObjectInGame<Transform>("石头"))
            {
                _stoneLists.Add(item);
            }
        }
        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = AddWidget<HsKuaFu0303ItemWidget>(tran);
            if (_itemPre != null)
            {
                var item=GameObject.Instantiate(_itemPre, tran);
                ((HsKuaFu0303ItemWidget)Items[index]).SetItem(item.transform);
            }
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            itemBase.SpecialHide();
            var item = (HsKuaFu0303ItemWidget)itemBase;
            // The target is the current round's scene stone, passed through OnSetPos with the
            // scene camera and then pushed 100 units along z.
            var endpos = OnSetPos(_stoneLists[_currentRoundCount].position, _sceneCamera) + new Vector3(0, 0, 100);
            // SetLink ties the tween to the flying stone's GameObject, so destroying it kills the
            // tween.
            item.Stone.DOMove(endpos, 0.5f).SetLink(item.Stone.gameObject).OnComplete(() => {
                Audio.Sound.PlayAsync("hscharacterkuafu.seg/audio/sound/kfhd0303001.ogg", Token);
                item.Stone.gameObject.SetActive(false);
                _stoneLists[_currentRoundCount].gameObject.SetActive(true);
                _currentRoundCount++;
                base.OnAnswerRight(item);
            });
           
        }



    }

    public class HsKuaFu0303ItemWidget : HsGameItemBaseWidget
    {
        #region 动画
        public Transform Stone { get; private set; }
        /// <summary>
        /// Caches the stone's starting local position and scale and makes it the shaken transform
        /// for wrong answers.
        /// </summary>
        public void SetItem(Transform item)
        {
            Stone = item;
            _oriScale = Stone.localScale;
            _oriPos = Stone.localPosition;
            _shakeTran = item;
        }
       

        public override void ShowItem()
        {
            Stone.localPosition = _oriPos;
            Stone.localScale = _oriScale;
            Stone.gameObject.SetActive(true);
            base.ShowItem();
        }
        public override void SelectWrong(System.Action callback)
        {
            // After the base wrong-answer feedback, the stone's position is put back so offsets
            // from the shake do not build up.
            base.SelectWrong(()=> {
                Stone.localPosition = _oriPos;
                callback?.Invoke();
            });
        }

        private Vector3 _oriScale;
        private Vector3 _oriPos;
        #endregion
        protected HsKuaFu0303ItemWidget(Transform transform) : base(transform)
        {

        }
    }
}
