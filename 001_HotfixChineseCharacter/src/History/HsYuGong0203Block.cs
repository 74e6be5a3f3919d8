/*
 * Runs a digging round in which each answer widget gets its own spawned shovel with a dirt effect
 * under it. Each correct answer starts a coroutine that moves that shovel onto two dirt piles in
 * turn and shrinks each pile in three steps, restarting the effect each step. Which piles are dug
 * depends on the shared round counter, and Dig advances that counter only after both piles are
 * done. The shovel then slides to x 1200 and the base answer handling runs. Both prefabs load
 * before the base load, and the shovel's animator controller loads separately once game data is
 * initialised.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using App.Main;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using static Hotfix.Audio;
using XPI;
using Animator = UnityEngine.Animator;
using Coroutine = System.Collections.IEnumerator;

using UnityEngine;
using Object = UnityEngine.Object;

namespace Hotfix.ChineseCharacter.History
{
    public class HsYuGong0203ItemWidget : HsGameItemBaseWidget
    {
        public Transform Tool { get; private set; }
        public Animator ToolAnim { get; private set; }

        public GameObject Effect { get; private set; }
        /// <summary>
        /// SetItem fixes this pose and keeps it so ShowItem can restore the shovel after Dig has
        /// moved it.
        /// </summary>
        private Vector3 _oriPos;
       private Vector3 _oriRot;
       private Vector3 _oriScl;
        protected HsYuGong0203ItemWidget(Transform transform) : base(transform)
        {
        }
        public override void ShowItem()
        {
            base.ShowItem();
            Tool.localPosition=_oriPos;
            Tool.localEulerAngles=_oriRot;
            Tool.localScale=_oriScl;
            Tool.gameObject.SetActive(true);       
        }

        /// <summary>
        /// Places the shovel at a fixed local pose under the widget at scale 350 and records that
        /// pose. The effect starts hidden at 0.4 scale, and the shovel becomes the shake target.
        /// </summary>
        public void SetItem(Transform tool, GameObject effect)
        {
            Tool = tool;
            ToolAnim = tool.GetComponent<Animator>();
            tool.localPosition = new Vector3(-118, -208, 100);
            tool.localEulerAngles =new Vector3(0, 200, 15);
            tool.localScale=Vector3.one*350;
            _oriPos = Tool.localPosition;
            _oriRot= Tool.localEulerAngles;
            _oriScl = Tool.localScale;
            Effect = effect;
            Effect.SetActive(false);
            Effect.transform.localScale = Vector3.one * 0.4f;
            _shakeTran = tool;
        }
    }


    public class HsYuGong0203Block : HsGameBaseBlock
    {
        public const string NAME = "HsYuGong0203Block";
        private GameObject _itemPre;
        private GameObject _itemEffect;
        private Camera _sceneCamera;

        private Animator _anima;
        
        private Transform _stoke;
        private List<Transform> _stokeList=new List<Transform>();
        
        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect=false;
        }

        protected override async UniTask Load()
        {
            var path = "historystory.seg/prefab/item/铲子.prefab";

            var res =await AppCore.Res.LoadAsync<GameObject>(path, Token);
            if (Destroyed) return;
            
            // A failed load leaves the field null, and AddItemWidget then spawns no shovel.
            if (res != null && res.Result!=null)
            {
                _itemPre = res.Result;
            }
            
            path = "historystory.seg/effect/铲土特效/铲土特效.prefab";

             res =await AppCore.Res.LoadAsync<GameObject>(path, Token);

            if (Destroyed) return;
            if (res != null && res.Result!=null)
            {
                _itemEffect = res.Result;
            }
            
            // Runs after both prefab loads; a cancellation is swallowed instead of thrown.
            await base.Load().SuppressCancellationThrow();

        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _anima=FindObjectInGame<Animator>("锄头/汉字@铲子_互动_挖土 (2)");
            _stoke = FindObjectInGame<Transform>("土堆");
            // Piles are kept in hierarchy order, and Dig consumes them two per round.
            for (int i = 0; i < _stoke.childCount; i++)
            {
                _stokeList.Add(_stoke.GetChild(i));
            }

        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = AddWidget<HsYuGong0203ItemWidget>(tran);
            // The effect is spawned under the shovel so it follows the shovel while digging.
            if (_itemPre != null)
            {
                var tool = UnityEngine.Object.Instantiate(_itemPre, tran);
                var effect = UnityEngine.Object.Instantiate(_itemEffect, tool.transform);
                ((HsYuGong0203ItemWidget)Items[index]).SetItem(tool.transform, effect);
            }
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            LoadAnima();
        }

        async void LoadAnima()
        {
            var path = "historystory.seg/animator/铲子.controller";

            var res =await AppCore.Res.LoadAsync<RuntimeAnimatorController>(path, Token);

            // Skips setup if the block was destroyed while the controller loaded.
            if (Destroyed) return;
            if (res != null&&res.Result!=null)
            {
                AnimatorOverrideController overrideController = new AnimatorOverrideController(res.Result);
                _anima.runtimeAnimatorController = overrideController;
            }
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            itemBase.SpecialHide();
           
            AddCoroutine(Dig((HsYuGong0203ItemWidget)itemBase));
        }

        private Coroutine Dig( HsYuGong0203ItemWidget item)
        {
          
            // Round r digs piles 2r and 2r+1, so round 1 uses indices 2 and 3; the pile root needs
            // two children per round.
            for (int i = 0; i <2; i++)
            {
                var stoke=_stokeList[_currentRoundCount*2+i];
                // The first move takes 1 s and the second 0.5 s, and each wait matches its move so
                // digging starts on arrival.
                item.Tool.DOMove(OnSetPos(stoke.position+Vector3.up, _sceneCamera)+Vector3.forward*100,
                    i==0?1f:0.5f).SetLink(item.Tool.gameObject);
                yield return Coro.Wait(i==0? 1f:0.5f);

                Sound.PlayAsync("hscharacteryugong.seg/audio/sound/yghd0203001.ogg",Token);
              
                item.ToolAnim.SetTrigger("挖土三次");
                
                // The pile shrinks to 0.8, 0.4 and then 0 times its original x scale, applied
                // uniformly. Each step has a 0.2 s delay and lasts 0.5 s, which the 0.7 s wait
                // after it covers.
                var scale = stoke.localScale.x;
                stoke.DOScale(scale * 0.8f, 0.5f).SetDelay(0.2f).SetLink(stoke.gameObject).OnStart(() =>
                {
                    item.Effect.SetActive(true);
                });
               
                yield return Coro.Wait(0.7f);

                stoke.DOScale(scale * 0.4f, 0.5f).SetDelay(0.2f).SetLink(stoke.gameObject).OnStart(() =>
                {
                    // Switching the effect off and on again restarts it at the start of each
                    // shrink step.
                    item.Effect.SetActive(false);
                    item.Effect.SetActive(true);

                });

                yield return Coro.Wait(0.7f);

                stoke.DOScale(0, 0.5f).SetDelay(0.2f).SetLink(stoke.gameObject).OnStart(()=>
                {
                    item.Effect.SetActive(false);
                    item.Effect.SetActive(true);
                });

                yield return Coro.Wait(0.7f);
                item.Effect.SetActive(false);
            }
            // The counter advances once per answer, after both piles, so both loop passes used the
            // same base index.
            _currentRoundCount ++;

            
            

            // Moves to world x 1200 after a 0.2 s delay; the 1.2 s wait covers delay and move
            // before the base handling runs.
            item.Tool.DOMoveX(1200, 1f).SetDelay(0.2f).SetLink(item.Tool.gameObject);
          
            yield return Coro.Wait(1.2f);

            base.OnAnswerRight(item);

        }
    }
}
