/*
 * Runs a level where each right answer reveals the character hiding behind one of four obstacles.
 * FindGameObject binds the scene objects. InitGameData loads the ease curve, gathers the obstacles
 * under _itemAll and stores the camera's offset from the character. InitItems then picks four
 * obstacles and attaches them to the item widgets. OnAnswerRight chains DOTween callbacks: the
 * obstacle slides aside and the character scales up and plays ShowHappy. On the final round the
 * camera then closes in; otherwise the character vanishes in an effect while the obstacle slides
 * back, and base.OnAnswerRight runs only at the end of either chain.
 */
using System.Collections.Generic;
using App.Main;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsCangJie0502Block : HsGameBaseBlock
    {
        /// <summary>
        /// Ease for the character's scale-up. It comes from the complex data when that is present,
        /// otherwise it is a flat curve of value 0 over times 0 to 1.
        /// </summary>
        private AnimationCurve _showCurve;
        /// <summary>
        /// Every child of _itemAll, filled in InitGameData; InitItems reorders it and takes the
        /// first four.
        /// </summary>
        private List<Transform> _itemAllLists = new List<Transform>();
        private List<Transform> _currentShowItemLists = new List<Transform>();
        /// <summary>
        /// Camera end point minus the character's start position; adding it to the character's
        /// later position gives the camera the same framing on the final round.
        /// </summary>
        private Vector3 _offsetPos;
        /// <summary>
        /// Right answers so far; when it equals RoundCount the final-round branch of OnAnswerRight
        /// runs.
        /// </summary>
        private int _currendCount = 0;
        public const string NAME = "HsCangJie0502Block";

        #region UI绑定成员变量

        #region UI自动生成代码
        // 此区域代码由工具自动生成。如需更改，重新生成即可。但请勿在此区域中添加其他代码。

        /// <summary>
        /// 游戏对应的摄像机对象
        /// </summary>
        private Camera _targetCamera;

        /// <summary>
        /// 所有障碍物的父节点
        /// </summary>
        private Transform _itemAll;

        /// <summary>
        /// 张月鹿对象
        /// </summary>
        private Animator _characterAnima;

        /// <summary>
        /// 场景摄像机
        /// </summary>
        private Transform _sceneCamera;

        /// <summary>
        /// 摄像机最终走到角色位置后的偏移量
        /// </summary>
        private Transform _cameraEndPoint;

        /// <summary>
        /// 角色藏起来的特效
        /// </summary>
        private GameObject _hideEffect; 

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _targetCamera = this.FindObjectInGame<Camera>("Camera");
            _itemAll = this.FindObjectInGame<Transform>("障碍物");
            _characterAnima = this.FindObjectInGame<Animator>("张月鹿");
            // Same "Camera" path as _targetCamera, held as a Transform so the final round can
            // tween it.
            _sceneCamera = this.FindObjectInGame<Transform>("Camera");
            _cameraEndPoint = this.FindObjectInGame<Transform>("CameraEndPoint");
            // The effect is a child of the character, which matters in OnAnswerRight when the
            // character is deactivated.
            _hideEffect = FindObjectInGame("张月鹿/通用变身效果01_场景层");
        }
        #endregion

        #endregion

        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = AddWidget<HsCangJie0502ItemWidget>(tran);
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            if (AppCore.ComplexData != null)
            {
                _showCurve = AppCore.ComplexData.GetCurve("仓颉_关卡5-2");
            }
            else
            {
                _showCurve = AnimationCurve.Constant(0, 1, 0);
            }

            foreach (Transform tran in _itemAll)
            {
                _itemAllLists.Add(tran);
            }

            // Example: end point (0,3,-5) and character at (0,0,0) give (0,3,-5); if the character
            // later stands at (2,0,4), the camera is sent to (2,3,-1).
            _offsetPos = _cameraEndPoint.position - _characterAnima.transform.position;
        }

        protected override void InitItems(List<string> words)
        {
            _currentShowItemLists.Clear();
            // OutOfOrder is applied before the first four are taken, so which obstacles are used
            // depends on that reordering; the list needs at least four entries.
            _itemAllLists.OutOfOrder();
            for (var index = 0; index < 4; index++)
            {
                _currentShowItemLists.Add(_itemAllLists[index]);
            }

            

            for (var index = 0; index < Items.Length; index++)
            {
                // Item index i takes the i-th chosen obstacle: OnSetPos places the widget from the
                // obstacle's position through _targetCamera, and SetItem makes that obstacle its
                // ZhangAiWu.
                Items[index].transform.position = OnSetPos(_currentShowItemLists[index].transform.position, _targetCamera);
                ((HsCangJie0502ItemWidget)Items[index]).SetItem(_currentShowItemLists[index]);
            }
            
           
            base.InitItems(words);
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            var item = (HsCangJie0502ItemWidget)itemBase;
            item.SpecialHide();
            _currendCount++;
            Audio.Sound.PlayAsync("hscharactercangjie.seg/audio/sound/cjhd0502001.ogg", Token);
            // The character is placed under the answered obstacle with y forced to 0, while it is
            // still hidden.
            _characterAnima.transform.position = new Vector3(item.ZhangAiWu.position.x, 0, item.ZhangAiWu.position.z);
            // The obstacle's local x is saved so the non-final branch can slide it back exactly.
            var oriPos = item.ZhangAiWu.localPosition.x;
            item.ZhangAiWu.DOLocalMoveX(oriPos + 1.2f, 0.5f).SetLink(item.ZhangAiWu.gameObject).OnComplete(
                () =>
                {
                    _characterAnima.gameObject.SetActive(true);
                    // On the last right answer the character stays visible and the camera moves to
                    // it; otherwise it hides again for the next round.
                    if (_currendCount == RoundCount)
                    {
                        _characterAnima.transform.DOScale(1.5f, 0.8f).SetEase(_showCurve).SetLink(_characterAnima.gameObject)
                            .OnComplete(() =>
                            {
                                _characterAnima.SetTrigger("ShowHappy");
                                AddTimeOut(() =>
                                {
                                    _characterAnima.SetTrigger("Idle");
                                }, 1.4f);
                                // Target is the character's new position plus _offsetPos;
                                // base.OnAnswerRight waits for this 1 s move.
                                _sceneCamera.DOMove(_characterAnima.transform.position + _offsetPos, 1f).SetLink(_sceneCamera.gameObject).OnComplete(() =>
                                {
                                    base.OnAnswerRight(item);
                                });
                            });
                    }
                    else
                    {
                        _characterAnima.transform.DOScale(1.5f, 0.8f).SetEase(_showCurve).SetLink(_characterAnima.gameObject)
                            .OnComplete(() =>
                            {
                                _characterAnima.SetTrigger("ShowHappy");
                                // 0.64 s after ShowHappy the character returns to Idle and
                                // disappears.
                                AddTimeOut(() =>
                                {
                                    _characterAnima.SetTrigger("Idle");
                                    var oriParent = _hideEffect.transform.parent;
                                    // Moved up to the character's parent, so deactivating the
                                    // character, its former parent, does not also deactivate the
                                    // effect while it plays.
                                    _hideEffect.transform.SetParent(oriParent.parent);
                                    Audio.Sound.PlayAsync("hscharactercangjie.seg/audio/sound/cjhd0502003.ogg", Token);
                                    EffectManager.PlayHolders(_hideEffect.name, _hideEffect);
                                    _characterAnima.gameObject.SetActive(false);
                                    // Scale is reset so the next round's 0.8 s tween again grows
                                    // the character from 1 to 1.5.
                                    _characterAnima.transform.localScale = Vector3.one;
                                    // The obstacle waits 1 s, then slides back over 0.5 s to its
                                    // saved local x.
                                    item.ZhangAiWu.DOLocalMoveX(oriPos, 0.5f).SetDelay(1f).SetLink(item.ZhangAiWu.gameObject)
                                        .OnComplete(() =>
                                        {
                                            EffectManager.HideHolders(_hideEffect.name, _hideEffect);
                                            // The effect goes back under the character with local
                                            // position zero and scale one, ready for the next
                                            // round.
                                            _hideEffect.transform.SetParent(oriParent);
                                            _hideEffect.transform.localPosition = Vector3.zero;
                                            _hideEffect.transform.localScale = Vector3.one;
                                            base.OnAnswerRight(item);
                                        });
                                }, 0.64f);
                            });
                    }
                   
                });
        }
    }
}
