/*
 * Runs the park's kite machine: it loads kite prefabs, spawns kites, puts sprites on them and
 * spaces the flying kites apart. The machine widget arrives by notice, which starts asynchronous
 * loading of one prefab per KiteType, and later generate notices instantiate from that cache, so
 * loading must finish first. Every spawned kite's widget is kept in _allGenerateKiteWidgets. Kites
 * that carry a sprite are also kept in _flyKiteWidgets, which is re-sorted by world x whenever it
 * changes and decides which neighbours move aside. The async flows check Destroyed after each
 * await and stop once the block is gone.
 */
using System;
using System.Collections.Generic;
using static Hotfix.Audio;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using PureMVC.Interfaces;
using UnityEngine;
using XPI;
using static XPI.Res;
using Random = UnityEngine.Random;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlParkKiteMachineBlock:BlockMediator
    {
        public const string NAME = "HlParkKiteMachineBlock";
        /// <summary>
        /// Maps each kite type to its prefab path; it is filled lazily in InitMachineKite and read
        /// by index in LoadInitKiteDic.
        /// </summary>
        public Dictionary<KiteType,string> _kitePathDic;
        private HlParkBuildingKiteMachineWidget _kiteMachineWidget;
        private HlParkProxy _proxy;
        private HomelandProxy _homelandProxy;
        /// <summary>
        /// Prefab cache keyed by kite type; GenerateKite looks up the current type here, so the
        /// entry must be loaded before a generate notice arrives.
        /// </summary>
        private Dictionary<KiteType, GameObject> _kitePrefabDics;
        
        /// <summary>
        /// Every kite widget spawned by GenerateKite, searched by transform when a sprite is
        /// dropped or a kite is removed.
        /// </summary>
        private List<HlParkKiteWidget> _allGenerateKiteWidgets;
        /// <summary>
        /// Only the kites carrying a sprite, kept in descending world-x order by
        /// SortGeneratedBalloons.
        /// </summary>
        private List<HlParkKiteWidget> _flyKiteWidgets;
        
        private int _kiteIndex; //每个风筝独一无二的名称
        private int _clickNum; //点击风筝机到最后拉开的距离
        /// <summary>
        /// The same value is passed to InitKite and to each CheckKitesInPutKitsPos call in this
        /// class.
        /// </summary>
        private float _kiteHeight = 0.15f; //风筝距离地面的高度
        
        public HlParkKiteMachineBlock() : base(NAME)
        {
            
        }
        
        public override List<IProxy> RegisterProxies() => null;
        public override Dictionary<string, Type> RegisterCommandTypes() => null;

        public override List<string> ListenNotices()
        {
            List<string> notices = new List<string>();
            notices.Add("hlparkkitemachinecmds_get_kite_machine_widget");
            notices.Add("hlparkkitemachinecmds_click_kite_btn");
            notices.Add("hlparkkitemachinecmds_generate_kite");
            notices.Add("hlparkkitemachinecmds_fail_get_kite");
            notices.Add("hlparkkitemachinecmds_drag_sprite_to_kite");
            notices.Add("hlparkkitemachinecmds_remove_kite");
            notices.Add("hlparkkitemachinecmds_check_kites_in_putKitesPos");
            notices.Add("hlparkkitemachinecmds_set_fly_sprite_in_kite");
            notices.Add("hlparkkitemachinecmds_kites_move");
            notices.Add("hlparkkitemachinecmds_update_fly_kite_pos");
            return notices;
        }
        
        /// <summary>
        /// Arguments are cast without checks, so each sender must pass the exact runtime types, for
        /// example a boxed float rather than a double for the move notices and an int index for the
        /// position update.
        /// </summary>
        public override void HandleNotices(string name, params object[] args)
        {
            switch (name)
            {
                case "hlparkkitemachinecmds_get_kite_machine_widget":
                    _kiteMachineWidget = args[0] as HlParkBuildingKiteMachineWidget;
                    InitMachineKite();
                    break;
                case "hlparkkitemachinecmds_click_kite_btn":
                    ClickKiteBtn((int)args[0]);
                    break;
                case "hlparkkitemachinecmds_generate_kite":
                    GenerateKite();
                    break;
                case "hlparkkitemachinecmds_fail_get_kite":
                    // This handler and the put-position check below use ?. and do nothing until
                    // the widget notice has set _kiteMachineWidget; the other handlers use it
                    // directly.
                    _kiteMachineWidget?.StartChangeLight();
                    break;
                case "hlparkkitemachinecmds_drag_sprite_to_kite":
                    CheckAndPutSpriteToKite((HlParkSpriteWidget)args[0],(Transform)args[1]);
                    break;
                case "hlparkkitemachinecmds_remove_kite":
                    RemoveKite((Transform)args[0]);
                    break;
                case "hlparkkitemachinecmds_check_kites_in_putKitesPos":
                    _kiteMachineWidget?.CheckKitesInPutKitsPos(_kiteHeight);
                    break;
                case "hlparkkitemachinecmds_set_fly_sprite_in_kite":
                    SetFlySpriteInKite((HlParkKiteWidget)args[0],(HlParkSpriteWidget)args[1]);
                    break;
                case "hlparkkitemachinecmds_kites_move":
                    MoveKites((float)args[0],(bool)args[1]);
                    break;
                case "hlparkkitemachinecmds_update_fly_kite_pos":
                    UpdateKitesPos((int)args[0],(float)args[1],(float)args[2], (bool)args[3]);
                    break;
            }
        }
        
        private void CheckAndPutSpriteToKite(HlParkSpriteWidget hlParkSpriteWidget, Transform kiteTf)
        {
            //判断是否放在生成的风筝身上
            Transform parentTf = kiteTf.parent;
            // A kite whose parent name contains 生成的风筝 sends the sprite to that parent's last
            // child, whichever kite was hit; otherwise the sprite goes to the hit kite only if
            // that kite has no SpriteTf yet.
            if (parentTf.name.Contains("生成的风筝"))
            {
                Log.Info("将精灵放置到 最上面的风筝 上", Color.red);
                Transform lastKiteTf = parentTf.GetChild(parentTf.childCount - 1);
                HlParkKiteWidget lastKiteWidget = GetTargetKiteWidget(lastKiteTf);
                SetFlySpriteInKite(lastKiteWidget, hlParkSpriteWidget);
            }
            else
            {
                HlParkKiteWidget targetKiteWidget = GetTargetKiteWidget(kiteTf);
                if (!targetKiteWidget.SpriteTf)
                {
                    Log.Info("将精灵放置到风筝上", Color.red);
                    SetFlySpriteInKite(targetKiteWidget, hlParkSpriteWidget);
                }
                else
                    Log.Info("精灵设置放置失败，会自己找个位置落地", Color.red);
            }
        }

        /// <summary>
        /// Order matters: the kite is added and the list re-sorted before MoveKites, which uses
        /// this kite's local x to find the nearest flying kite and push its two neighbours aside.
        /// </summary>
        public void SetFlySpriteInKite(HlParkKiteWidget kiteWidget, HlParkSpriteWidget spriteWidget)
        {
            spriteWidget.PutToKite(kiteWidget);
            _flyKiteWidgets.Add(kiteWidget); //数量加一
            SortGeneratedBalloons();
            _kiteMachineWidget.CheckKitesInPutKitsPos(_kiteHeight); //风筝不是最外层的，更改他的材质
            MoveKites(kiteWidget.transform.localPosition.x);
        }
        
        //通过点击找寻物体
        private HlParkKiteWidget GetTargetKiteWidget(Transform kiteTf)
        {
            // Linear search by transform identity; it logs an error and returns null when the
            // transform belongs to no generated kite, for example one already taken out by
            // RemoveKite.
            for (int i = 0; i < _allGenerateKiteWidgets.Count; i++)
            {
                if (kiteTf.Equals(_allGenerateKiteWidgets[i].transform))
                {
                    return _allGenerateKiteWidgets[i];
                }
            }
            XPI.Log.Error($"==在所有生成的风筝中{_allGenerateKiteWidgets.Count}，没找到对应的风筝{kiteTf.name}====");
            return null;
        }
        
        private async void ClickKiteBtn(int type)
        {
            AppCore.Facade.GetProxy<HomelandDayNightProxy>("HomelandDayNightProxy").isShowOther = true;
            // The wait is 0.5 s normally, or the whole guide voice length when the proxy reports a
            // pending first click, so the question popup opens only after the voice ends.
            float playVoiceTime = 0.5f;
            //检测是否是第一次点击风筝交互机
            if (_homelandProxy.HasFirstClickKiteMachine())
            {
                _homelandProxy.CompleteFirstClickKiteMachine(); 
                var audioClip = Audio.Voice.Play("homelandaudio.seg/homelandpark/audio/voice/vjld06035.ogg", false);
                playVoiceTime = audioClip.Length;
            }

            // SuppressCancellationThrow turns cancellation into a normal return, so the Destroyed
            // check is what stops the notices below from being sent after the block is removed.
            await UniTask.DelaySeconds(playVoiceTime).SuppressCancellationThrow();
            if(Destroyed)return;
            // Unlocks the camera, opens the question popup for this kite type and then pauses
            // sprite movement.
            AppCore.Facade.SendNotification("hlparkcameracmds_close_camera_lock_state","风筝机 ClickKiteBtn");
            AppCore.Facade.SendNotification("homelandquestioncmds_click_pop_to_question", type, QuestionMachineType.KiteMachine);
            AppCore.Facade.SendNotification("hlparkspritecmds_pause_sprite_move");
        }
        /// <summary>
        /// Steps run in order: check the outlet, spawn the kite under GenerateKitePos, mark the
        /// outlet as occupied, play the machine animation while sliding the kite to local z 0.85,
        /// flash the light, and after another 0.2 s send the kite to the ground.
        /// </summary>
        private async void GenerateKite()
        {
            //点击生成风筝之前先检测是否物体在出风口上
            _kiteMachineWidget.CheckPutPosIsExsitObstacle();
            _kiteMachineWidget.CheckKitesInPutKitsPos(_kiteHeight);

            KiteType curType = _kiteMachineWidget.CurClickKiteType;
            GameObject kitePrefab = UnityEngine.Object.Instantiate(_kitePrefabDics[curType],_kiteMachineWidget.GenerateKitePos);
            // Appending the running counter keeps names distinct, e.g. kite_fish(Clone)0 then
            // kite_fish(Clone)1.
            kitePrefab.name += _kiteIndex.ToString();
            _kiteIndex++;
            HlParkKiteWidget hlParkKiteWidget = AddWidget<HlParkKiteWidget>(kitePrefab.transform);
            hlParkKiteWidget.InitKite(curType,_kiteHeight,_kiteMachineWidget.DragedKitesParent,_kiteMachineWidget.PutKitesPos);
            _allGenerateKiteWidgets.Add(hlParkKiteWidget); 
            //在材质还诩r的时候先去设定 放置点为现在有障碍物的时候
            _kiteMachineWidget.SetPutKitePosObstacle(true);
            float generateAnimTime = _kiteMachineWidget.GenerateKiteAnim();
            // SetLink ties the tween to the kite object, so DOTween kills it if the kite is
            // destroyed while moving.
            kitePrefab.transform.DOLocalMoveZ(0.85f, generateAnimTime).SetLink(kitePrefab);
            await UniTask.DelaySeconds(generateAnimTime).SuppressCancellationThrow();
            if(Destroyed)return;
            _kiteMachineWidget.StartChangeLight();
            await UniTask.DelaySeconds(0.2f).SuppressCancellationThrow();
            if(Destroyed)return;
            hlParkKiteWidget.MoveToGround();
        }
        
        public void RemoveKite(Transform kiteTf)
        {
            
            // Each list is walked backwards so RemoveAt does not shift entries not yet visited;
            // every entry with this transform is removed, and only the list entries are touched.
            for (int i = _flyKiteWidgets.Count-1; i >= 0; i--)
            {
                if (_flyKiteWidgets[i].transform.Equals(kiteTf))
                {
                    _flyKiteWidgets.RemoveAt(i);
                }
            }
            for (int i =_allGenerateKiteWidgets.Count -1; i >= 0; i--)
            {
                if (_allGenerateKiteWidgets[i].transform.Equals(kiteTf))
                {
                    _allGenerateKiteWidgets.RemoveAt(i);
                }
            }
        }
        
        //===外部生成风筝机====
        private async void InitMachineKite()
        {
            // ??= keeps the proxy and path map from earlier calls, and LoadInitKiteDic skips
            // loading when the cache is already filled, so a repeated widget notice does not
            // reload prefabs.
            _proxy ??= AppCore.Facade.GetProxy<HlParkProxy>("HlParkProxy");
            _kitePathDic ??= new Dictionary<KiteType, string>()
            {
                [KiteType.Fish] = "homelandpark.seg/prefab/交互道具/风筝机/kite_fish.prefab",
                [KiteType.Butterfly] = "homelandpark.seg/prefab/交互道具/风筝机/kite_butterfly.prefab",
                [KiteType.Bird] = "homelandpark.seg/prefab/交互道具/风筝机/kite_bird.prefab",
            };
            await LoadInitKiteDic().SuppressCancellationThrow();
        }
        
        private async UniTask LoadInitKiteDic()
        {
            if (_kitePrefabDics == null || _kitePrefabDics.Count == 0)
            {
                _kitePrefabDics = new Dictionary<KiteType, GameObject>();
                var _tasks = new UniTask<IRes<GameObject>>[_kitePathDic.Count];
                // All prefabs load in parallel with the block's Token; casting i to KiteType
                // assumes the enum values 0 to Count-1 are exactly the keys of _kitePathDic.
                for (int i = 0; i < _tasks.Length; ++i)
                    _tasks[i] = AppCore.Res.LoadAsync<GameObject>(_kitePathDic[(KiteType)i], Token, ReleasePolicy.AutoGCForever)
                        .AsUniTask();

                // Item2 is the result; if the wait is cancelled it is the default (null), and
                // nothing is added.
                IRes<GameObject>[] result = (await UniTask.WhenAll(_tasks).SuppressCancellationThrow()).Item2;
                // If the block was destroyed during loading, the cache stays empty.
                if(Destroyed || result == null)return;
                // WhenAll returns results in task order, so result[i] belongs to (KiteType)i.
                for (int i = 0; i < result.Length; i++)
                    _kitePrefabDics.Add((KiteType)i,result[i].Result);
            }
        }
        
        
        private void MoveKites(float separateX=0,bool isOut=false)
        {
            //先校正当前的排序
            if (_flyKiteWidgets.Count==0) return;
            SortGeneratedBalloons();

            float curLastR = 1.1f;
            int curSeparateBalloonIndex=0;
            // Starts from kite 0's distance and keeps the last kite whose local x is nearest to
            // separateX, since ties use <=. Example: local x 0.8, 0.2, -0.5 with separateX 0.2
            // gives distances 0.6, 0, 0.7, so index 1 is chosen.
            float offset = Mathf.Abs(separateX - _flyKiteWidgets[0].transform.localPosition.x);
            for (int i = 0; i <= _flyKiteWidgets.Count-1; i++)
            {
                float tempIndex = Mathf.Abs(_flyKiteWidgets[i].transform.localPosition.x - separateX);
                if (tempIndex <= offset)
                {
                    offset = tempIndex;
                    curSeparateBalloonIndex = i;
                }
            }
            // When isOut is false, the kite before the chosen one (larger world x) moves right and
            // the one after moves left, both with radius 1.1 / 2 = 0.55; a kite at either end has
            // only one neighbour that moves.
            if (!isOut)
            {
                UpdateKitesPos(curSeparateBalloonIndex - 1,separateX,curLastR/2,false);
                UpdateKitesPos(curSeparateBalloonIndex + 1,separateX,curLastR/2);
            }
        }
        
        //更新其他风筝位置
        private void UpdateKitesPos(int index,float lasterX,float lasterR,bool isToLeft=true)
        {
            // Out-of-range indices are ignored, so callers can pass chosen-1 and chosen+1 without
            // checks.
            if (index >= _flyKiteWidgets.Count || index < 0 || _flyKiteWidgets.Count ==0)
                return;
                
            if(isToLeft)
                _flyKiteWidgets[index].MoveToLeftPos(lasterX,lasterR);
            else
                _flyKiteWidgets[index].MoveToRightPos(lasterX,lasterR);
        }
        
        
        //===获取排序,修改排序的地方首先要做的就是===
        private void SortGeneratedBalloons()
        {
            Log.Info("===============重新排序===============", Color.magenta);
            // Zero or one kite needs no sort, and then sibling order and index are not reassigned.
            if (_flyKiteWidgets.Count == 0 || _flyKiteWidgets.Count == 1)
                return;
            //根据X轴排序出right到left 数值越大越靠近left
            _flyKiteWidgets = BubbleSort(_flyKiteWidgets, (a, b) => { return a.transform.position.x < b.transform.position.x; });

            // Calling SetAsLastSibling in sorted order leaves the siblings in list order, and
            // index records each kite's place in the list.
            for (int i = 0; i < _flyKiteWidgets.Count; i++)
            {
                Log.Info($"===={i}==::==={_flyKiteWidgets[i].transform.name}", Color.magenta);
                _flyKiteWidgets[i].transform.SetAsLastSibling();
                _flyKiteWidgets[i].index = i;
            }
        }
        /// <summary>
        /// In-place bubble sort that swaps neighbours while compareMethod returns true and repeats
        /// passes until one makes no swap, then returns the same list. With a.x &lt; b.x, x values
        /// 1, 3, 2 become 3, 1, 2 and then 3, 2, 1, so the order is descending and equal values
        /// keep their order.
        /// </summary>
        private List<T> BubbleSort<T>(List<T> sortArray, Func<T, T, bool> compareMethod)
        {
            bool sortFlag = true;
            while (sortFlag)
            {
                sortFlag = false;
                for (int index = 0; index < sortArray.Count - 1; index++)
                {
                    if (compareMethod(sortArray[index], sortArray[index + 1]))
                    {
                        T temp = sortArray[index];
                        sortArray[index] = sortArray[index + 1];
                        sortArray[index + 1] = temp;
                        sortFlag = true;
                    }
                }
            }
            return sortArray;
        }

        private void UpdateKiteIdleState(Vector3 pos)
        {
            // Forces idle on each generated kite whose x and z, minus those of pos, are both at
            // most 0.1.
            for (int i = 0; i < _allGenerateKiteWidgets.Count; i++)
            {
                //找到放置点附近的风筝
                if (_allGenerateKiteWidgets[i].transform.position.x - pos.x <=0.1f &&
                    _allGenerateKiteWidgets[i].transform.position.z - pos.z <=0.1f )
                {
                    _allGenerateKiteWidgets[i].ForceIdleState();
                }
            }

        }
        
        protected override void OnRegistered()
        {
            // Creates the two kite lists that the notice handlers use, so registration must come
            // before any kite notice; HlParkProxy is fetched later, in InitMachineKite.
            _allGenerateKiteWidgets = new List<HlParkKiteWidget>();
            _flyKiteWidgets = new List<HlParkKiteWidget>();
            _homelandProxy = AppCore.Facade.GetProxy<HomelandProxy>("HomelandProxy");
        }
        protected override void OnRemoved()
        { }
    }
}
