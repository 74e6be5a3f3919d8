/*
 * Drives a six-group reveal in which each correct answer flies an effect from the chosen item to a
 * group of scene pieces, then shows that group and hides the matching plain pieces. FindGameObject
 * collects the plain and new pieces in hierarchy order, and InitGameData starts an endless idle
 * wobble on _rotParent. OnAnswerRight turns the round counter into group indexes and picks one of
 * three transitions before handing back to the base handler. _currentRoundCount is read when the
 * answer starts and only advances once the flight has landed.
 */
namespace Hotfix.ChineseCharacter.History
{
    using DG.Tweening;
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.UI;

    public class HsPanGu0304Block : HsGameBaseBlock
    {
        /// <summary>
        /// Number of new-piece groups, matching the six entries of _newTransBeginIndexList.
        /// </summary>
        readonly int _maxNum = 6;
        public const string NAME = "HsPanGu0304Block";
        Transform _showParent;
        Transform _rotParent;
        List<Transform> _newTransLists = new List<Transform>();
        /// <summary>
        /// Start index in _newTransLists of each group; a group runs up to the next start and the
        /// last one to the list's end, so {0,1,2,5,7,10} gives sizes 1, 1, 3, 2, 3 and the
        /// remainder.
        /// </summary>
        List<int> _newTransBeginIndexList;
        Camera _sceneCamera;
        Transform[] _oldTrans;
        Transform _itemEffectTran;

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _showParent = FindObjectInGame<Transform>("盘古斧");
            _rotParent = FindObjectInGame<Transform>("盘古斧/斧头");
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            var oldtrans = FindObjectInGame<Transform>("盘古斧/斧头/普通斧柄");
            // Plain pieces 0 to 2 are hidden by the rounds that reveal groups 0 to 2.
            _oldTrans = new Transform[oldtrans.childCount];
            for (int i = 0; i < oldtrans.childCount; i++)
            {
                _oldTrans[i] = oldtrans.GetChild(i);
            }
            var newtrans = FindObjectInGame<Transform>("盘古斧/斧头/神力斧柄/新装备");
            for (int i = 0; i < newtrans.childCount; i++)
            {
                _newTransLists.Add(newtrans.GetChild(i));
            }
        }

        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = GetCommonItemEffectPath();
            _itemEffectNum = 1;
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            _newTransBeginIndexList = new List<int>() { 0, 1, 2, 5, 7, 10 };
            _itemEffectTran = _itemEffectTrans[0];
            AddWidget<ManGu_OpenHeavenWidget>(_sceneObj.transform).Init(0);
            // The forward rotation runs 1.6 s out and back, then reverses, while the up and right
            // rotations and a 0.01 dip are inserted alongside; blendable tweens add together
            // instead of overriding, the 3.2 s cycle restarts forever, and SetLink ends it with
            // the object.
            DOTween.Sequence().Append(_rotParent.DOBlendableLocalRotateBy(_rotParent.forward * 1, 0.8f).SetLoops(2, LoopType.Yoyo).SetEase(Ease.Linear))
                .Append(_rotParent.DOBlendableLocalRotateBy(_rotParent.forward * -1, 0.8f).SetLoops(2, LoopType.Yoyo).SetEase(Ease.Linear))
                .Insert(0f, _rotParent.DOBlendableLocalRotateBy(_rotParent.up * 1, 0.8f).SetLoops(2, LoopType.Yoyo).SetEase(Ease.Linear))
                .Insert(0.8f, _rotParent.DOBlendableLocalRotateBy(_rotParent.up * 1, 0.8f).SetLoops(2, LoopType.Yoyo).SetEase(Ease.Linear))
                .Insert(0f, _rotParent.DOBlendableLocalRotateBy(_rotParent.right * 1, 0.8f).SetLoops(2, LoopType.Yoyo).SetEase(Ease.Linear))
                .Insert(0.8f, _rotParent.DOBlendableLocalRotateBy(_rotParent.right * 1, 0.8f).SetLoops(2, LoopType.Yoyo).SetEase(Ease.Linear))
                .Insert(0f, _rotParent.DOBlendableLocalMoveBy(Vector3.up * -0.01f, 1.6f).SetLoops(2, LoopType.Yoyo).SetEase(Ease.Linear))
                .SetLoops(-1, LoopType.Restart).SetEase(Ease.Linear).SetLink(_rotParent.gameObject);
        }
        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            PlayItemEffectRightSound();
        }
        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            // Each round covers _maxNum / RoundCount groups in integer math: with RoundCount 3
            // rounds start at groups 0, 2 and 4 and reveal two each, with RoundCount 6 one each.
            var endindex = _currentRoundCount * (_maxNum / RoundCount);
            PlayItemEffectFlySound();
            _itemEffectTran.gameObject.SetActive(false);
            _itemEffectTran.position = item.transform.position;
            _itemEffectTran.gameObject.SetActive(true);
            // The flight lands on the centre of the last group this round reveals.
            _itemEffectTran.DOMove(GetTargetPos(RoundCount < _maxNum ? endindex + 1 : endindex), 1).SetLink(_itemEffectTran.gameObject).OnComplete(() =>
            {
                // Trace for RoundCount 3, round 1: endindex 2 hides plain piece 2 and shows pieces
                // 2 to 4, then becomes 3 and shows pieces 5 and 6, leaving 3 for the branch below.
                for (int j = 0; j < (RoundCount < _maxNum ? 2 : 1); j++)
                {
                    if (endindex <= 2)
                    {
                        _oldTrans[endindex].gameObject.SetActive(false);
                    }
                    var end = endindex + 1 >= _newTransBeginIndexList.Count ? _newTransLists.Count : _newTransBeginIndexList[endindex + 1];
                    var begin = _newTransBeginIndexList[endindex];
                    for (int i = begin; i < end; i++)
                    {
                        _newTransLists[i].gameObject.SetActive(true);
                    }
                    if (RoundCount < _maxNum && j == 0)
                        endindex++;
                }
                // After group 3 is shown the display turns half round before the next question.
                if (endindex == 3)
                {
                    _showParent.DORotate(Vector3.up * -180, 1).SetDelay(1).SetLink(_showParent.gameObject).OnComplete(() =>
                    {
                        base.OnAnswerRight(item);
                    });
                }
                else if (_currentRoundCount == RoundCount - 1)
                {
                    // Last round: a full turn, with the camera screen adapter removed before the
                    // camera zooms to orthographic size 0.7 over 2 s.
                    _showParent.DOBlendableRotateBy(Vector3.up * 360, 2.5f, RotateMode.FastBeyond360).SetDelay(0.5f).SetLink(_showParent.gameObject).OnComplete(() =>
                    {
                        base.OnAnswerRight(item);
                    });
                    RemoveCameraScreenAdapter(_sceneCamera);
                    DOTween.To(() => _sceneCamera.orthographicSize, x => _sceneCamera.orthographicSize = x, 0.7f, 2).SetLink(_sceneCamera.gameObject);
                }
                else
                {
                    AddTimeOut(() =>
                    {
                        base.OnAnswerRight(item);
                    }, 0.5f);
                }
                // Runs before any delayed base.OnAnswerRight fires, so the base handler already
                // sees the advanced count.
                _currentRoundCount++;
            });
        }
        /// <summary>
        /// Averages the world positions of one group's pieces, maps the result through Camera.main
        /// into screen space and back through the UI camera, and sets z to 0; group 2 averages
        /// pieces 2, 3 and 4.
        /// </summary>
        Vector3 GetTargetPos(int index)
        {
            Vector3 worldpos = Vector3.zero;
            var end = index+1>= _newTransBeginIndexList.Count? _newTransLists.Count : _newTransBeginIndexList[index + 1];
            for (int i = _newTransBeginIndexList[index]; i < end; i++)
            {
                worldpos += _newTransLists[i].position;
            }
            worldpos /= end - _newTransBeginIndexList[index];
            worldpos = UnityEngine.Camera.main.WorldToScreenPoint(worldpos);
            worldpos = AppCore.UI.UICamera.ScreenToWorldPoint(worldpos);
            worldpos.z = 0;
            return worldpos;
        }
    }
}
