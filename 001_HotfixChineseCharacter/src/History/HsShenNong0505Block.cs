/*
 * Runs a round in which each item widget carries a copy of a prefab that Load fetches before base
 * loading. A correct answer shrinks that copy while it travels a three-point path into the basket.
 * Shortly after, the three basket objects and their effect appear. On rounds before the last, the
 * basket slides out to the right, empties, and slides back in from the left before the base class
 * handles the answer. On the last round, the base class handles it as soon as the flight ends.
 */
using App.Main;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using Object = UnityEngine.Object;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.History
{
    public class HsShenNong0505Block : HsGameBaseBlock
    {
        public const string NAME = "HsShenNong0505Block";

        private Camera _sceneCamera;
        private Transform _basketTran;
        private Transform _endPoint;
        
        
        private GameObject _itemPre;

        /// <summary>
        /// Three basket children shown on each correct answer and hidden again between rounds.
        /// </summary>
        private GameObject[] _riceObject;

        private GameObject _riceEffect;

        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            // Relies on FindGameObject having filled _riceObject.
            for (int i = 0; i < _riceObject.Length; i++)
            {
                _riceObject[i].SetActive(false);
            }
        }
        
        /// <summary>
        /// Awaits the prefab first, because AddItemWidget creates a food copy only when _itemPre is
        /// set. SuppressCancellationThrow keeps a cancelled base load from throwing out of here.
        /// </summary>
        protected override async UniTask Load()
        {
            IRes<GameObject> res = await AppCore.Res.LoadAsync<GameObject>("hscharactershennong.seg/prefab/item/麦子.prefab", Token);
            if (Destroyed) return;
            if(res != null && res.Result != null)
            {
                
                _itemPre = res.Result;
            }
            await base.Load().SuppressCancellationThrow();
        }

        /// <summary>
        /// Without _itemPre the widget gets no food copy, and its Food stays unset.
        /// </summary>
        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = this.AddWidget<HsShenNong0505ItemWidget>(tran);//item 父物体
            if (_itemPre!=null)
            {
                var temp = Object.Instantiate(_itemPre, tran);
                ((HsShenNong0505ItemWidget)Items[index]).SetItem(temp.transform);
            }
        }

        
        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            var item = (HsShenNong0505ItemWidget)itemBase;
            Vector3 lastPos = OnSetPos(_endPoint.position, _sceneCamera);
            // The middle point is 250 units above the drop point. For example, lastPos
            // (100,-200,0) routes through (100,50,0).
            Vector3[] paths = new[] { item.Food.position, lastPos+new Vector3(0,250,0), lastPos };
            // The basket contents appear 0.45 s in, while the food is still in flight.
            AddTimeOut(() =>
            {
                //激活特效
                for (int i = 0; i < _riceObject.Length; i++)
                {
                    _riceObject[i].SetActive(true);
                }
                EffectManager.PlayHolders(_riceEffect.name, _riceEffect);
            }, 0.75f-0.3f);
            Audio.Sound.PlayAsync("hscharactershennong.seg/audio/sound/snhd0505001.ogg", Token, false);
            // The food is fully shrunk by 0.6 s, which is well before the 1.5 s path ends.
            item.Food.DOScale(0,0.3f).SetDelay(0.3f).SetLink(item.Food.gameObject);
            item.Food.DOPath(paths, 1.5f, PathType.Linear, PathMode.Full3D, 10).SetLink(item.Food.gameObject).OnComplete(() =>
            {
                _currentRoundCount++;
                if (_currentRoundCount >= RoundCount)
                {
                    base.OnAnswerRight(item);
                }else
                {
                    //脱出篮子,等待为了回调存粮动画结束
                    Vector3 pos = _basketTran.position;
                    Vector3 moveToPos = pos + new Vector3(6, 0, 0);
                    Vector3 startPos = pos + new Vector3(-6, 0, 0);
                    _basketTran.DOMove(moveToPos, 0.5f).SetDelay(0.5f).SetEase(Ease.Linear)
                        .SetLink(_basketTran.gameObject).OnComplete(() =>
                        {
                            for (int i = 0; i < _riceObject.Length; i++)
                            {
                                _riceObject[i].SetActive(false);
                            }
                            _basketTran.position = startPos;
                            _basketTran.DOMove(pos, 0.5f).SetLink(_basketTran.gameObject).OnComplete(() =>
                            {
                                base.OnAnswerRight(item);
                            });
                        });
                }
            });
        }
        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = this.FindObjectInGame<Camera>("Camera");
            _basketTran = this.FindObjectInGame<Transform>("新汉字_仓颉关卡1_篮子");
            _endPoint = this.FindObjectInGame<Transform>("新汉字_仓颉关卡1_篮子/落点");
            
            // Fixed children of the basket; the effect sits under the third, so it shows only when
            // _riceObject[2] is active.
            _riceObject = new GameObject[3];
            _riceObject[0] = FindObjectInGame("新汉字_仓颉关卡1_篮子/1"); 
            _riceObject[1] = FindObjectInGame("新汉字_仓颉关卡1_篮子/2"); 
            _riceObject[2] = FindObjectInGame("新汉字_仓颉关卡1_篮子/3"); 
            _riceEffect = FindObjectInGame("新汉字_仓颉关卡1_篮子/3/麦穗进入袋子特效"); 
        }
    }
}
