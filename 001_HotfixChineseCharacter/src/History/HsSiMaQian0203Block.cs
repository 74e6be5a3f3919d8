/*
 * Runs a bamboo-slip binding round game: each right answer flies the current slip of the chosen
 * item into one of six slots on a shared bundle, and every sixth answer slides the bundle away.
 * Load fetches the slip prefab, AddItemWidget clones it under each item, and InitItems tells every
 * item which slip to show through the shared _index, which OnAnswerRight advances from 0 to 5 and
 * then resets. The first full bundle is slid back and refilled; the second one plays the closing
 * book and camera move. base.OnAnswerRight runs only once the relevant animation has finished.
 */
using static Hotfix.Audio;
using DG.Tweening;
using UnityEngine;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine.UI;
using DecalPainting;

using System.Collections.Generic;

namespace Hotfix.ChineseCharacter.History
{
    /// <summary>
    /// 司马迁之解读历史——HsSiMaQian0203Block
    /// </summary>
	public class HsSiMaQian0203Block : HsGameBaseBlock
    {
        #region Private Fields

        // Item预制体
        private GameObject _itemPre;

        /// <summary>
        /// Set once the first full bundle of six has been cleared, so the next full bundle runs the
        /// ending instead of being refilled.
        /// </summary>
        private bool _isFinsh;

        public const string NAME = nameof(HsSiMaQian0203Block);
        /// <summary>
        /// Slot index from 0 to 5, shared by every item and the bundle: it picks the slip the items
        /// display and the slot the next right answer fills.
        /// </summary>
        private int _index;

        
        private Camera _targetCamera;
        private Transform _cameraEndPoint;
        private Animator _bambooSlipAnimator;
        private Transform _bambooSlipTran;
        private Transform[] _bamboos;
        private GameObject[] _rope;
        private Transform[] _endBambooSlips;
        /// <summary>
        /// Book nodes and their target points for the closing move, paired by array index.
        /// </summary>
        private Transform[] _endBambooSlipPoses;
        #endregion

        #region Protected Methods
        /// <summary>
        /// 重写InitData，初始化自定义动化数据
        /// </summary>
        protected override void InitData()
        {
            base.InitData();

            // 自己玩（为true时会播放物品石头kai停留动画）
            _proxy.isLoadStayItemEffect = false;
        }

        /// <summary>
        /// 重写Load加载自定义资源
        /// </summary>
        async protected override UniTask Load()
        {
            // Item预制体
            var itemY = await AppCore.Res.LoadAsync<GameObject>("hscharactersimaqian.seg/prefab/item/竹简.prefab", Token);
            // The block can be torn down during the await, so the result is kept only while it is
            // alive; a failed load leaves _itemPre null and items get no slip model.
            if (!Destroyed)
            {
                if (itemY != null && itemY.Result != null)
                {
                    _itemPre = itemY.Result;
                }
            }

            // Cancellation of the base load is suppressed, so a cancelled token ends Load quietly
            // instead of throwing.
            await base.Load().SuppressCancellationThrow();
        }

        /// <summary>
        /// 初始化游戏数据
        /// </summary>
        protected override void InitGameData()
        {
            base.InitGameData();
            // Uses _bambooSlipTran from FindGameObject; the bundle moves under the UI object at a
            // fixed local offset with a 1.4 scale, the same factor applied to item slips and to
            // the fly-in scale.
            _bambooSlipTran.SetParent(_uiProfile.uiObj.transform);
            _bambooSlipTran.localPosition = new Vector3(-97,-4,167);
            _bambooSlipTran.localScale=Vector3.one*1.4f;
        }

        /// <summary>
        /// 添加Item
        /// </summary>
        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = AddWidget<HsSiMaQian0203ItemWidget>(tran);

            if (_itemPre != null)
            {
                // Only when the prefab loaded; the clone under the item supplies the child slips
                // that SetItem collects.
                var go = GameObject.Instantiate(_itemPre, tran);
                ((HsSiMaQian0203ItemWidget)Items[index]).SetItem(go.transform);
            }
        }


        /// <summary>
        /// 初始化Item当前显示的竹简
        /// </summary>
        protected override void InitItems(List<string> words)
        {
            // Runs before base.InitItems so each item already knows which slip to show when it is
            // displayed.
            for (int i = 0; i < Items.Length; i++)
            {
                ((HsSiMaQian0203ItemWidget)Items[i]).SetBambooIndex(_index);
            }

            base.InitItems(words);
        }
        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            var item = (HsSiMaQian0203ItemWidget)itemBase;
            item.SpecialHide();
            _currentRoundCount++;
            Sound.PlayAsync("hscharactersimaqian.seg/audio/sound/smq0203001.ogg",Token);
            // The item's slip for the current slot is the one that flies; its end pose copies the
            // slot's position and rotation and 1.4 times its local scale, all over 0.8 seconds.
            var bamboo = item.BambooTran[_index];
            bamboo.DOMove(_bamboos[_index].position,0.8f).SetLink(bamboo.gameObject);
            bamboo.DORotate(_bamboos[_index].eulerAngles,0.8f).SetLink(bamboo.gameObject);
            bamboo.DOScale(_bamboos[_index].localScale*1.4f, 0.8f).SetLink(bamboo.gameObject).OnComplete(() =>
            {
                // Once it lands, the flown slip is shrunk to nothing and the matching slot slip on
                // the bundle is shown, so the two never appear together.
                bamboo.localScale = Vector3.zero;
                _bamboos[_index].gameObject.SetActive(true);
                _bambooSlipAnimator.SetTrigger("Play");
                // The ropes appear one time unit after the first slip of a bundle lands.
                if (_index == 0)
                {
                    AddTimeOut(() =>
                    {
                        for (int i = 0; i < _rope.Length; i++)
                        {
                            _rope[i].SetActive(true);
                        }
                    },1);
                }

                // Sixth slip: after 2.5 seconds the bundle slides 2000 units along x over 2
                // seconds, and only then are all slots and ropes hidden.
                if (_index == 5)
                {
                    _bambooSlipTran.DOMoveX(2000, 2).SetRelative(true).SetDelay(2.5f).SetLink(_bambooSlipTran.gameObject).OnComplete(() =>
                    {
                        for (int i = 0; i < _bamboos.Length; i++)
                        {
                            _bamboos[i].gameObject.SetActive(false);
                        }

                        _bambooSlipAnimator.gameObject.SetActive(false);
                        for (int i = 0; i < _rope.Length; i++)
                        {
                            _rope[i].SetActive(false);
                        }
                        
                        if (!_isFinsh)
                        {
                            _isFinsh = true;
                            // First full bundle: it is slid back by the same 2000 units and its
                            // animator shown again, so the next six answers refill it.
                            _bambooSlipTran.position +=new Vector3(-2000,0,0);
                            _bambooSlipAnimator.gameObject.SetActive(true);
                            base.OnAnswerRight(item);
                        }
                        else
                        {
                            // Second full bundle: books move in 0.2 seconds apart (book 1 at 0 s,
                            // book 2 at 0.2 s) while the camera waits 1.2 s and moves for 1.2 s,
                            // after which the round completes.
                            for (int i = 0; i < _endBambooSlips.Length; i++)
                            {
                                _endBambooSlips[i].DOMove(_endBambooSlipPoses[i].position,1).SetDelay(i*0.2f).SetLink(_endBambooSlips[i].gameObject);
                            }
                            
                            _targetCamera.transform.DOMove(_cameraEndPoint.position, 1.2f).SetDelay(1.2f).SetLink(_targetCamera.gameObject);
                            _targetCamera.transform.DORotate(_cameraEndPoint.eulerAngles, 1.2f).SetDelay(1.2f).SetLink(_targetCamera.gameObject).OnComplete(() =>
                            {
                                base.OnAnswerRight(item);
                            });
                        }
                    });
                    // Reset inside the landing callback, before the slide ends; the slide callback
                    // never reads _index, so the early reset does not affect it.
                    _index = 0;
                    return;
                }
                _index++;
                base.OnAnswerRight(item);
            });
        }

        
        protected override void FindGameObject()
        {
            base.FindGameObject();
            
            _targetCamera = this.FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = this.FindObjectInGame<Transform>("CameraEndPoint");

            _bambooSlipTran = this.FindObjectInGame<Transform>("道具");
            _bambooSlipAnimator = this.FindObjectInGame<Animator>("道具/汉字@竹简_互动_串竹简_1");
            // The bundle node's first six children are the slots, so that node needs at least six
            // children.
            _bamboos = new Transform[6];
            for (int i = 0; i < 6; i++)
            {
                _bamboos[i] = _bambooSlipTran.GetChild(i);
            }

            _rope=new GameObject[4];
            _rope[0] = FindObjectInGame("道具/汉字@竹简_互动_串竹简_1/新汉字-孔子关卡-绳001");
            _rope[1] = FindObjectInGame("道具/汉字@竹简_互动_串竹简_1/新汉字-孔子关卡-绳115");
            _rope[2] = FindObjectInGame("道具/汉字@竹简_互动_串竹简_1/新汉字-孔子关卡-绳164");
            _rope[3] = FindObjectInGame("道具/汉字@竹简_互动_串竹简_1/新汉字-孔子关卡-绳165");
            
            _endBambooSlips=new Transform[2];
            _endBambooSlips[0] = FindObjectInGame<Transform>("书本1");
            _endBambooSlips[1] = FindObjectInGame<Transform>("书本2");
            
            _endBambooSlipPoses=new Transform[2];
            _endBambooSlipPoses[0] = FindObjectInGame<Transform>("书本1位置");
            _endBambooSlipPoses[1] = FindObjectInGame<Transform>("书本2位置");
        }
        #endregion
    }
}
