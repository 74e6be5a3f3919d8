/*
 * Runs a round-based footprint-matching level: four footprint prefabs are loaded, one is
 * instantiated under each option widget, and a correct pick flies that footprint onto a wooden
 * board, where the matching board footprint is shown. Between rounds the board slides out to the
 * right, jumps to the left, hides that footprint and slides back before the base class handles the
 * right answer. FindGameObject supplies the scene objects that InitGameData and OnAnswerRight use,
 * and Load fills _itemPre for AddItemWidget.
 */
using System;
using XPI;
using UnityEngine;
using static Hotfix.Audio;
using App.Main;
using static Hotfix.AppCore;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.History
{
    public class HsCangJie0303Block : HsGameBaseBlock
    {
        public new const string NAME = "HsCangJie0303Block";

        //选项预设体
        private GameObject[] _itemPre;
        //主摄像机
        private Camera _sceneCamera;
        //牌子模型
        private Transform _board;
        //放置脚印图片位置
        private Transform _targetPos;
        //脚印图片基点位置
        private Vector3 _endPos;
        //假脚印tran
        private Transform[] _footAll;
        //真的脚印tran
        private Transform _currentTrans;


        protected override void InitData()
        {
            base.InitData();
            // Set after base.InitData so this block's value overrides whatever the base assigned.
            _proxy.isLoadStayItemEffect = false;
        }

        protected override async UniTask Load()
        {
            _itemPre = new GameObject[4];
            //交互物加载
            var path = new[]
            {
                "hscharactercangjie.seg/prefab/item/脚印01.prefab",
                "hscharactercangjie.seg/prefab/item/脚印02.prefab",
                "hscharactercangjie.seg/prefab/item/脚印03.prefab",
                "hscharactercangjie.seg/prefab/item/脚印04.prefab",
            };
            // Prefabs load one at a time, so slot i in _itemPre always matches path i; a failed
            // load leaves that slot null.
            for (var i = 0; i < path.Length; i++)
            {
                var dightItemRes = await AppCore.Res.LoadAsync<GameObject>(path[i], Token);
                // Stops if the block was destroyed while awaiting, so nothing is written into a
                // torn-down block and base.Load is skipped.
                if (Destroyed) return;
                if (dightItemRes != null && dightItemRes.Result != null)
                {
                    _itemPre[i] = dightItemRes.Result;
                }
            }

            // The prefabs are loaded before the base load runs, and cancellation ends it quietly
            // instead of throwing.
            await base.Load().SuppressCancellationThrow();
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            // Needs _targetPos and _sceneCamera from FindGameObject; the converted point is the
            // destination of every flying footprint.
            _endPos = OnSetPos(_targetPos.position, _sceneCamera);
        }

        //添加选项
        protected override void AddItemWidget(int index, Transform tran)
        {
            // The widget index also picks the prefab, so option i always shows footprint i and
            // index must stay within 0..3.
            Items[index] = AddWidget<HsCangJie0303ItemWidget>(tran);
            if (_itemPre != null)
            {
                //将预设对象添加到父层级，然后修改数据
                GameObject itemObj = UnityEngine.Object.Instantiate(_itemPre[index], tran);
                ((HsCangJie0303ItemWidget)Items[index]).SetItem(itemObj.transform);
            }
        }

        //当答对正确后，声音和张嘴，动画
        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            itemBase.SpecialHide();
            // Counted before the tween starts, so the final-round check in the callback already
            // includes this answer.
            _currentRoundCount += 1;
            var item = (HsCangJie0303ItemWidget)itemBase;
            // SetLink kills the tween if the footprint object is destroyed, so the callback cannot
            // run on a dead object.
            item.FootTransform.DOMove(_endPos, 0.5f).SetLink(item.FootTransform.gameObject).OnComplete(() =>
            {
                // 播放走路声
                Sound.PlayAsync("hscharactercangjie.seg/audio/sound/cjhd0303002.ogg", Token);
                // Scaled to zero rather than deactivated; ShowItem on the widget restores the
                // saved scale.
                item.FootTransform.localScale = Vector3.zero;
                // The board's resting x is captured here so it can slide back to the same place
                // after leaving.
                var posX = _board.localPosition.x;
                _currentTrans = OnGetFootType(item.FootTransform.name);
                _currentTrans.gameObject.SetActive(true);
                // On the last round the board stays put with the footprint left visible, and the
                // base is told at once.
                if (_currentRoundCount >= RoundCount)
                {
                    base.OnAnswerRight(item);
                    return;
                }

                // After 0.7s the board slides to x = 10 over 1s, then jumps to x = -10 and returns
                // to posX over 0.5s, so it appears to leave right and re-enter from the left.
                _board.DOLocalMoveX(10, 1).SetDelay(0.7f).SetLink(_board.gameObject).OnComplete(() =>
                {
                    _board.localPosition = new Vector3(-10, _board.localPosition.y, _board.localPosition.z);
                    _currentTrans.gameObject.SetActive(false);
                    // 播放站立声
                    Sound.PlayAsync("hscharactercangjie.seg/audio/sound/cjhd0303001.ogg", Token);
                    _board.DOLocalMoveX(posX, 0.5f).SetLink(_board.gameObject).OnComplete(() =>
                    {
                        base.OnAnswerRight(item);
                    });
                });
            });
        }

        //找到相对应的脚印
        private Transform OnGetFootType(string name)
        {
            Transform cureentTrans;
            // Matched by substring, so a Unity clone name like "脚印02(Clone)" maps to index 1;
            // checks run in order and any name without 01, 02 or 03 falls to index 3.
            if (name.Contains("01"))
            {
                cureentTrans = _footAll[0];
            }
            else if (name.Contains("02"))
            {
                cureentTrans = _footAll[1];
            }
            else if (name.Contains("03"))
            {
                cureentTrans = _footAll[2];
            }
            else
            {
                cureentTrans = _footAll[3];
            }

            return cureentTrans;
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _board = FindObjectInGame<Transform>("新汉字-仓颉关卡-木牌");
            _targetPos = FindObjectInGame<Transform>("新汉字-仓颉关卡-木牌/TargetTransform");
            // Board footprints are children of the board, so they move with it during the slide.
            _footAll = new Transform[4];
            _footAll[0] = FindObjectInGame<Transform>("新汉字-仓颉关卡-木牌/新汉字-仓颉关卡-脚印01");
            _footAll[1] = FindObjectInGame<Transform>("新汉字-仓颉关卡-木牌/新汉字-仓颉关卡-脚印02");
            _footAll[2] = FindObjectInGame<Transform>("新汉字-仓颉关卡-木牌/新汉字-仓颉关卡-脚印03");
            _footAll[3] = FindObjectInGame<Transform>("新汉字-仓颉关卡-木牌/新汉字-仓颉关卡-脚印04");
        }
    }
}
