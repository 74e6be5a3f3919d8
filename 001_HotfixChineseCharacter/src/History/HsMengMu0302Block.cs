/*
 * Runs a round-based game where each correct item turns its meat into coins that fly along a curve
 * into a bag animator under the scene camera. Setup caches scene nodes, binds one widget per table
 * child and gives the bag a loaded animator controller. On a right answer, timers show the coins,
 * play the bag's put animation and tween the coins along the shared _paths array; the round is
 * counted when the coins land. After the last round the other items vanish and the bag moves to a
 * display point and shakes before the base handling runs.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using App.Main;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Hotfix.ChineseCharacter.History
{
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    [SuppressMessage("ReSharper", "CheckNamespace")]
    public class HsMengMu0302Block: HsGameBaseBlock
    {
        public const string NAME = nameof(HsMengMu0302Block);

        private readonly float _scale = 0.75f;// 一次贝塞尔曲线的终点偏移
        private readonly float _offestY = 1.5f;//Y轴偏移
        private readonly float _offestZ = 0.5f;//Z轴偏移


        private Vector3[] _paths = new Vector3[3];//运动轨迹
        private Camera _sceneCamera;
        private Animator _bagAnim;
        private Transform _showPoint;
        private Transform _endPoint;

        protected override void InitData()
        {
            base.InitData();
            // Set after base.InitData so this block's value is the one left in place.
            _proxy.isLoadStayItemEffect = false;
        }


        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = this.FindObjectInGame<Camera>("Camera");
            _bagAnim = this.FindObjectInGame<Animator>("Camera/背包");
            _showPoint = this.FindObjectInGame<Transform>("Camera/背包显示点 (3)");
            _endPoint = this.FindObjectInGame<Transform>("Camera/背包/EndPoint");
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            // Each widget is bound to the child at the same index under the table's meat node, so
            // that node needs at least as many children as there are items; the widget is then
            // placed where OnSetPos puts it from that scene object and the scene camera.
            Items[index] = AddWidget<HsMengMu0302ItemWidget>(tran);
            var item= FindObjectInGame<Transform>("新汉字-孟母关卡3-桌子/肉").GetChild(index);
            ((HsMengMu0302ItemWidget)Items[index]).SetItem(item);
            Items[index].transform.position = OnSetPos(item,_sceneCamera);
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            LoadBag();
        }

        private async void LoadBag()
        {
            var res = await AppCore.Res.LoadAsync<RuntimeAnimatorController>("historystory.seg/animator/背包.controller", Token);
            // Returns early if the block was destroyed while waiting; the loaded controller is
            // wrapped in a new AnimatorOverrideController, and the Open, Put and Shake triggers
            // set later only take effect once a controller is assigned.
            if (Destroyed) return;
            if (res!=null)
            {
                AnimatorOverrideController bagAnim = new AnimatorOverrideController(res.Result);
                _bagAnim.runtimeAnimatorController = bagAnim;//动画实例化
            }
        }

        protected override void PlayRightSound()
        {
            _bagAnim.SetTrigger("Open");
            PlayOpenBagSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            HsMengMu0302ItemWidget item= (HsMengMu0302ItemWidget)itemBase;
            // ShowCoin hides the meat and shows the coins, so the coins appear where the meat was.
            itemBase.SpecialHide();
            Audio.Sound.PlayAsync("hscharactermengmu.seg/audio/sound/mm0302001.ogg", Token);
            item.ShowCoin();
            
            // Two separate timers: the put animation fires at 1.6 and the coin flight starts at
            // 0.8 with a 1.2 s path, so the bag's put plays while the coins are in the air.
            AddTimeOut(() =>
            {
                _bagAnim.SetTrigger("Put");
                PlayPutBagSound();
            }, 1.6f);

           AddTimeOut(() =>
            {
                // Shrinks the coins to 0.2 over 0.8 s after a 0.4 s delay, ending together with
                // the 1.2 s path tween.
                item.Coins.DOScale(0.2f, 0.8f).SetDelay(0.4f).SetLink(item.Coins.gameObject);
                // GetPath fills _paths in place, and DOPath reads that same array, so the return
                // value is not needed here.
                GetPath(item.Coins.position, _endPoint.position);
                item.Coins.DOPath(_paths, 1.2f, PathType.CatmullRom, PathMode.Full3D).
                   SetLink(item.Coins.gameObject).OnComplete(() =>
                    {
                        // The round counter advances only when the coins land, not when the answer
                        // is judged.
                        _currentRoundCount++;
                        if (_currentRoundCount>= RoundCount)//完成游戏
                        {
                            // Every other item plays its vanish effect and has its widget scaled
                            // to zero; the answered item is skipped because its meat is already
                            // gone.
                            for (int i = 0; i < Items.Length; i++)
                            {
                                if (itemBase!= Items[i])
                                {
                                    ((HsMengMu0302ItemWidget)Items[i]).PlayEffect();
                                    Items[i].transform.localScale = Vector3.zero;
                                }
                            }
                            // Scale, rotation and move share a 0.8 s delay and 1 s duration so the
                            // bag reaches the display point's pose in one motion; only the move's
                            // completion continues the flow.
                            _bagAnim.transform.DOScale(_showPoint.localScale, 1).SetDelay(0.8f).SetLink(_bagAnim.gameObject);
                            _bagAnim.transform.DORotate(_showPoint.eulerAngles, 1).SetDelay(0.8f).SetLink(_bagAnim.gameObject);
                            _bagAnim.transform.DOMove(_showPoint.position, 1).SetDelay(0.8f).SetLink(_bagAnim.gameObject).OnComplete(() =>
                            {
                                _bagAnim.SetTrigger("Shake");
                                AddTimeOut(() =>
                                {
                                    base.OnAnswerRight(item);
                                }, 0.5f);
                            });
                        }
                        else//下一步
                        {
                            base.OnAnswerRight(item);
                        }
                    });
            }, 0.8f);
        }

        //返回贝塞尔曲线路线（起点位置，终点位置）
        private Vector3[] GetPath(Vector3 starPos, Vector3 endPos)
        {
            //终点位置的缩放位置作为一次贝塞尔曲线的 终点位置
            Vector3 pos01 = ((endPos - starPos) * _scale) + starPos;
            // The lift uses the end point's own up and forward axes, so rotating EndPoint changes
            // the arc; example: start (0,0,0), end (4,0,0), up (0,1,0), forward (0,0,1) give pos01
            // (3,0,0) and a middle point (3,1.5,0.5).
            Vector3 offest = _endPoint.up * _offestY + _endPoint.forward*_offestZ;
            _paths[0] = starPos;
            _paths[1] = pos01 + offest;
            _paths[2] = endPos;
            return _paths;
        }
    }
}
