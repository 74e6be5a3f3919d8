/*
 * Pairs each scattered tool in the scene with a tidy target object by index. On each correct
 * answer it hides the item, flies one shared effect toward that round's scattered tool, and 1.5 s
 * later animates the tool into its tidy place. Rounds 1 to 4 reparent the tool under the twelfth
 * scattered tool and move it in local space, later rounds move in world space, and the last round
 * moves straight into place and then pans the camera. The base OnAnswerRight runs only when the
 * last tween of a round completes, and since round n uses _tools[n - 1], RoundCount must not
 * exceed the number of tools.
 */
using Cysharp.Threading.Tasks;
using System.Collections.Generic;
using DG.Tweening;
using static Hotfix.Audio;
using UnityEngine;
namespace Hotfix.ChineseCharacter.History
{
    public class HsCheYin0202Block : HsGameBaseBlock
    {
        #region 数据缓存
        //特效transform
        private Transform _itemEffectTran;
        #endregion

        /// <summary>
        /// block名称
        /// </summary>
        public const string NAME = "HsCheYin0202Block";

        /// <summary>
        /// 目标相机
        /// </summary>
        private Camera _targetCamera;
        /// <summary>
        /// 相机目标组
        /// </summary>
        private Transform _cameraEndPoint;
        /// <summary>
        /// 工具
        /// </summary>
        private Tool[] _tools;
        /// <summary>
        /// 动画位置
        /// </summary>
        private Vector3 _newPos;
        /// <summary>
        /// 初始化data数据
        /// </summary>
        protected override void InitData()
        {
            base.InitData();
            // A single effect from the common item effect path serves all rounds and is reused
            // after each answer.
            _itemEffectPath = GetCommonItemEffectPath();
            _itemEffectNum = 1;
        }

        /// <summary>
        /// 初始化游戏数据
        /// </summary>
        protected override void InitGameData()
        {
            base.InitGameData();
            _itemEffectTran = _itemEffectTrans[0];
        }

        /// <summary>
        /// 播放道具effect答对音效
        /// </summary>
        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            // The effect is hidden here and shown again at the item's position by OnAnswerRight.
            _itemEffectTran.gameObject.SetActive(false);
            PlayItemEffectRightSound();
        }
        /// <summary>
        /// 选对后
        /// </summary>
        /// <param name="item">道具Widget</param>
        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            item.SpecialHide();
            _currentRoundCount++;
            // The count is raised first, so round 1 uses _tools[0]; OnSetPos turns that tool's
            // world position into the effect's target.
            _newPos = OnSetPos(_tools[_currentRoundCount - 1].wrongTran.position, _targetCamera);
            if (_currentRoundCount == RoundCount)
            {
                // On the last round the target is raised 100 units on y.
                _newPos.y += 100;
            }
            _itemEffectTran.position = item.transform.position;
            _itemEffectTran.gameObject.SetActive(true);
            _itemEffectTran.DOMove(_newPos, 1).SetLink(_itemEffectTran.gameObject);
            PlayItemEffectFlySound();
            // The 1 s flight ends before this 1.5 s timeout; the lambda reads _currentRoundCount
            // when it fires, not when it is scheduled.
            AddTimeOut(() => Clean(_tools[_currentRoundCount - 1], item), 1.5f);
        }
        /// <summary>
        /// 归位动画
        /// </summary>
        /// <param name="tool"></param>
        /// <param name="item"></param>
        private void Clean(Tool tool, HsGameItemBaseWidget item)
        {
            if (_currentRoundCount == RoundCount)
            {
                // Final round: the tool moves straight to its tidy position in 0.8 s while the
                // camera waits 0.8 s, moves for 1.2 s and then calls the base.
                tool.wrongTran.DOMove(tool.rightTran.position, 0.8f).SetLink(tool.wrongTran.gameObject);
                _targetCamera.transform.DOMove(_cameraEndPoint.position, 1.2f).SetDelay(0.8f).SetLink(_targetCamera.gameObject).OnComplete(() =>
                {
                    base.OnAnswerRight(item);
                });
            }
            else
            {
                // Other rounds first lift the tool to local y 1 over 0.4 s, then slide over x and
                // z for 0.8 s and drop to the target height in 0.4 s, with the sound starting at
                // the drop.
                tool.wrongTran.DOLocalMoveY(1, 0.4f).SetLink(tool.wrongTran.gameObject).OnComplete(() =>
                {
                    // Rounds 1 to 4 become children of _tools[11].wrongTran, so at least twelve
                    // scattered tools must exist, and their targets take the tidy object's local
                    // values as coordinates in that new parent's space.
                    if (_currentRoundCount < 5)
                    {
                        tool.wrongTran.SetParent(_tools[11].wrongTran);
                        tool.wrongTran.DOLocalMove(new Vector3(tool.rightTran.localPosition.x, tool.wrongTran.localPosition.y,
                            tool.rightTran.localPosition.z), 0.8f).SetLink(tool.wrongTran.gameObject);
                        tool.wrongTran.DOLocalRotate(tool.rightTran.localEulerAngles, 0.8f).SetLink(tool.wrongTran.gameObject);
                        tool.wrongTran.DOLocalMoveY(tool.rightTran.localPosition.y, 0.4f).SetDelay(0.8f).SetLink(tool.wrongTran.gameObject).OnStart(() =>
                        {
                            Sound.PlayAsync("hscharactercheyin.seg/audio/sound/cy0202001.ogg", Token);
                        }).OnComplete(() => base.OnAnswerRight(item));
                    }
                    else
                    {
                        tool.wrongTran.DOMove(new Vector3(tool.rightTran.position.x, tool.wrongTran.position.y,
                            tool.rightTran.position.z), 0.8f).SetLink(tool.wrongTran.gameObject);
                        tool.wrongTran.DORotate(tool.rightTran.eulerAngles, 0.8f).SetLink(tool.wrongTran.gameObject);
                        tool.wrongTran.DOMoveY(tool.rightTran.position.y, 0.4f).SetDelay(0.8f).SetLink(tool.wrongTran.gameObject).OnStart(() =>
                        {
                            // Rounds 5 to 9 play one drop sound; round 10 and any later non-final
                            // round play the same sound as rounds 1 to 4.
                            if (_currentRoundCount < 10)
                            {
                                Sound.PlayAsync("hscharactercheyin.seg/audio/sound/cy0202002.ogg", Token);
                            }
                            else
                            {
                                Sound.PlayAsync("hscharactercheyin.seg/audio/sound/cy0202001.ogg", Token);
                            }
                        }).OnComplete(() => base.OnAnswerRight(item));
                    }
                });
            }
        }

        /// <summary>
        /// 查找GameObject
        /// </summary>
        protected override void FindGameObject()
        {
            base.FindGameObject();
            _targetCamera = FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("CameraEndPoint");
            // Scattered tools are taken in hierarchy order, and a tool's index decides the round
            // it belongs to.
            var wrongTran = FindObjectInGame<Transform>("散乱道具");
            var wrong = new GameObject[wrongTran.childCount];
            for (var i = 0; i < wrongTran.childCount; i++)
            {
                wrong[i] = wrongTran.GetChild(i).gameObject;
            }
            // Targets are listed as the basket's children, the wood's children, then broom, hoe
            // and the basket object itself, and this order must line up with the scattered order.
            List<GameObject> right = new List<GameObject>();
            wrongTran = FindObjectInGame<Transform>("整齐道具/新汉字_愚公关卡2-箩筐");
            for (var i = 0; i < wrongTran.childCount; i++)
            {
                right.Add(wrongTran.GetChild(i).gameObject);
            }
            wrongTran = FindObjectInGame<Transform>("整齐道具/木材");
            for (var i = 0; i < wrongTran.childCount; i++)
            {
                right.Add(wrongTran.GetChild(i).gameObject);
            }
            right.Add(FindObjectInGame("整齐道具/新汉字-燧人关卡-扫把"));
            right.Add(FindObjectInGame("整齐道具/新汉字-锄头"));
            right.Add(FindObjectInGame("整齐道具/新汉字_愚公关卡2-箩筐"));
            // One Tool is made per scattered child; if the target list is shorter, right[i]
            // throws.
            _tools = new Tool[wrong.Length];

            for (var i = 0; i < _tools.Length; i++)
            {
                // Tool is a struct, but array elements are variables, so setting fields through
                // _tools[i] changes the stored value.
                _tools[i] = new Tool();
                _tools[i].wrongTran = wrong[i].transform;
                _tools[i].rightTran = right[i].transform;
            }
        }

        private struct Tool
        {
            public Transform wrongTran;
            public Transform rightTran;
        }
    }
}
