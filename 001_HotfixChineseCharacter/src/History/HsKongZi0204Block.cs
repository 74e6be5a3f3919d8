/*
 * Shows one prop appearing per round. The fixed sequence in `_randomNum` picks which child of the
 * props root appears. The same value decides which of the four item slots must hold the current
 * word. On a right answer, the item's prop hides and the chosen part flies in from the prop's
 * on-screen spot, mapped into the scene camera's space. The part then squashes briefly before the
 * base handling completes the round.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public partial class HsKongZi0204Block : HsGameBaseBlock
    {
        private int[] _randomNum; //随机索引符合

        private readonly float _depth = 15;
        private List<Transform> _parts = new List<Transform>();
        public new const string NAME = "HsKongZi0204Block";

        #region 场景变量

        private Camera _sceneCamera;
        private Transform _root;
        private Transform _propParent;

        #endregion

        protected override void InitGameData()
        {
            base.InitGameData();
            // Twelve entries, one per round; `_currentRoundCount` indexes this array, and both it
            // and the children of `_root` are read at its values.
            _randomNum = new[] { 3, 2, 4, 0, 6, 5, 1, 11, 8, 9, 10, 7 };
            foreach (Transform child in _root)
            {
                _parts.Add(child);
            }
        }

        //实例化物块组件
        protected override void AddItemWidget(int index, Transform tran)
        {
            if (_propParent == null)
            {
                _propParent = FindObjectInGame<Transform>("Props");
            }

            var widget = AddWidget<HsKongZi0204ItemWidget>(tran);
            Items[index] = widget;
            // `SetProp` reparents the prop under the widget, so each call takes the next prop left
            // under `Props`.
            widget.SetProp(_propParent.GetChild(0));
        }

        //初始化字词
        protected override void InitItems(List<string> words)
        {
            var index = 0;
            // Values 0–2 map to slot 0, 3–5 to slot 1, 6–8 to slot 2 and 9–11 to slot 3; round 0,
            // value 3, puts the answer in slot 1.
            switch (_randomNum[_currentRoundCount])
            {
                case 0:
                case 1:
                case 2:
                    index = 0;
                    break;
                case 3:
                case 4:
                case 5:
                    index = 1;
                    break;
                case 6:
                case 7:
                case 8:
                    index = 2;
                    break;
                case 9:
                case 10:
                case 11:
                    index = 3;
                    break;
            }

            var curWord = _proxy.GetCurrentWord();
            // If the current word sits elsewhere, the two words swap places; if it is absent, the
            // list is left as is.
            if (!words[index].Equals(curWord))
            {
                var displacedWord = words[index];
                for (var i = 0; i < words.Count; i++)
                {
                    if (words[i].Equals(curWord))
                    {
                        words[index] = words[i];
                        words[i] = displacedWord;
                        break;
                    }
                }
            }

            base.InitItems(words);
        }

        //答对的情况
        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            item.SpecialHide();
            var widget = (HsKongZi0204ItemWidget)item;
            widget.Prop.gameObject.SetActive(false);
            // The prop's screen point gets a z of the scene camera's z plus `_depth` (15) before
            // conversion, giving the fly-in start.
            var mouse = AppCore.UI.UICamera.WorldToScreenPoint(widget.Prop.position);
            mouse.z = _sceneCamera.transform.position.z + _depth;
            mouse = _sceneCamera.ScreenToWorldPoint(mouse);
            var tf = _parts[_randomNum[_currentRoundCount]];
            tf.gameObject.SetActive(true);
            AddTimeOut(() =>
            {
                Audio.Sound.PlayAsync("hscharacterkongzi.seg/audio/sound/kz0204002.ogg", Token, false);
                // The relative scale step of +0.05, −0.05, +0.05 plays out and back as a
                // 0.16-second squash, ending about 1.06 seconds in.
                tf.DOScale(new Vector3(0.05f, -0.05f, 0.05f), 0.08f).SetRelative().SetLoops(2, LoopType.Yoyo)
                    .OnComplete(() => { base.OnAnswerRight(item); })
                    .SetLink(tf.gameObject);
            }, 0.9f);
            Audio.Sound.PlayAsync("hscharacterkongzi.seg/audio/sound/kz0204001.ogg", Token, false);
            // The round counter rises when this 1-second flight ends, before the squash finishes
            // and the base handling runs.
            tf.DOMove(mouse, 1).From().OnComplete(() => { _currentRoundCount++; }).SetLink(tf.gameObject);
        }
    }
}
