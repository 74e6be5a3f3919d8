/*
 * Assembles a staff from twelve wooden pieces, two for each right answer. The item effect first
 * flies to the midpoint of the current pair, and then both pieces tween into the pose of their
 * matching end nodes. _currentIndex is shared across answers; it starts at 11 and drops by 2 after
 * each pair. The sixth answer brings it to -1, which plays the final animation and shows the staff
 * with its appear effect. Every path calls base.OnAnswerRight only after its animation ends.
 */
namespace Hotfix.ChineseCharacter.History
{
    using DG.Tweening;
    using UnityEngine;
    using static Hotfix.Audio;

    public class HsKuaFu0404Block : HsGameBaseBlock
    {
        public const string NAME = "HsKuaFu0404Block";

        /// <summary> 相机 </summary>
        private Camera _sceneCamera;

        /// <summary> 木棍动画 </summary>
        private Animator _woodAnima;

        /// <summary> 木棍 </summary>
        private GameObject _wood;

        /// <summary>
        /// First of the base block's item-effect transforms, reused as the flying effect for every
        /// answer.
        /// </summary>
        private Transform _itemEffect;

        /// <summary> 从前往后移动的物体集合 </summary>
        private Transform[] _moveLists;
        /// <summary> 移动对应的后一个物体缩放或者移动完成的节点 </summary>
        private Transform[] _endLists;

        /// <summary> 从前往后移动的的特效(拐杖的特效) </summary>
        private GameObject _effectBoom;

        /// <summary> 拐杖出现特效 </summary>
        private GameObject _showEffect;


        /// <summary>
        /// Upper index of the next pair: 11, 9, 7, 5, 3, 1, then -1 once all six pairs are placed.
        /// </summary>
        private int _currentIndex = 11;


        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = GetCommonItemEffectPath();
            _itemEffectNum = 1;
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            _itemEffect = _itemEffectTrans[0];
            // Kept off until the last pair is placed, when it is enabled and given the end
            // trigger.
            _woodAnima.enabled = false;
        }

        /// <summary>  答对的处理 </summary>
        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            PlayItemEffectFlySound();
            _itemEffect.position = item.transform.position;//坐标移动到物体上
            // Switching it off and on again restarts the effect at the item's position for each
            // answer.
            _itemEffect.gameObject.SetActive(false);
            _itemEffect.gameObject.SetActive(true);
            // Each piece's position is pushed one unit along its forward axis and mapped through
            // OnSetPos; the effect flies to the midpoint, e.g. (0,0,0) and (2,0,0) give (1,0,0).
            Vector3 worldPos1 = OnSetPos(_moveLists[_currentIndex].position + _moveLists[_currentIndex].forward, _sceneCamera);
            Vector3 worldPos2 = OnSetPos(_moveLists[_currentIndex - 1].position + _moveLists[_currentIndex - 1].forward, _sceneCamera);
            _itemEffect.DOMove((worldPos1 + worldPos2) * 0.5f, 1f).SetLink(_itemEffect.gameObject).OnComplete(()=>
            {
                Sound.PlayAsync("hscharacterkuafu.seg/audio/sound/kfhd0404001.ogg", Token);
                _effectBoom.SetActive(false);
                // Re-parenting with a fixed local offset and scale makes the trail follow the
                // current piece while it moves.
                _effectBoom.transform.SetParent(_moveLists[_currentIndex]);
                _effectBoom.transform.localPosition = new Vector3(-0.108f, 0.034f, 0.385f);
                _effectBoom.transform.localScale = Vector3.one * 0.6f;
                _effectBoom.SetActive(true);
                var sequence1 = DOTween.Sequence();
                // Append followed by Insert at 0 runs scale, rotation and move together for 1s,
                // ending at the end node's local scale and world rotation and position.
                sequence1.Append(_moveLists[_currentIndex].DOScale(_endLists[_currentIndex].localScale, 1));
                sequence1.Insert(0, _moveLists[_currentIndex].DORotate(_endLists[_currentIndex].eulerAngles, 1));
                sequence1.Insert(0, _moveLists[_currentIndex].DOMove(_endLists[_currentIndex].position, 1));
                sequence1.SetLink(_moveLists[_currentIndex].gameObject);


                var sequence2 = DOTween.Sequence();
                sequence2.Append(_moveLists[_currentIndex - 1].DOScale(_endLists[_currentIndex - 1].localScale, 1));
                sequence2.Insert(0, _moveLists[_currentIndex - 1].DORotate(_endLists[_currentIndex - 1].eulerAngles, 1));
                sequence2.Insert(0, _moveLists[_currentIndex - 1].DOMove(_endLists[_currentIndex - 1].position, 1));
                // Both sequences last 1s, so this one completion stands for the pair; note it is
                // linked to the upper piece's object.
                sequence2.SetLink(_moveLists[_currentIndex].gameObject).OnComplete(()=>
                {
                    // The index changes only here, so the pair used above stays fixed until both
                    // tweens end.
                    _currentIndex -= 2;
                    if (_currentIndex == -1)
                    {
                        Sound.PlayAsync("hscharacterkuafu.seg/audio/sound/kfhd0404002.ogg", Token);
                        _woodAnima.enabled = true;
                        _woodAnima.SetTrigger("结束");
                        // After 3.88s the staff is shown and its appear effect plays, and only
                        // then does the base answer handling run.
                        AddTimeOut(() =>
                        {
                            _wood.SetActive(true);
                            App.Main.EffectManager.PlayHolders(_showEffect.name, _showEffect);
                            base.OnAnswerRight(item);
                            
                        }, 3.88f);
                    }
                    else
                    {
                        base.OnAnswerRight(item);
                    }
                });
            });
        }

        // 寻找场景物体
        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = this.FindObjectInGame<Camera>("Camera");
            _woodAnima = this.FindObjectInGame<Animator>("汉字@夸父拐杖_互动_扭");
            _wood = FindObjectInGame(@"汉字@夸父拐杖_互动_扭/新汉字-夸父关卡-拐杖");
            _effectBoom = FindObjectInGame(@"木棍拖尾");
            _showEffect = FindObjectInGame(@"汉字@夸父拐杖_互动_扭/拐杖出现特效").gameObject;
            var moveParent = this.FindObjectInGame<Transform>("汉字@夸父拐杖_互动_扭/mutou_guaizhang_00/mutou_guaizhang_01");
            // Only the first 12 children are taken, matching the indices counted down from 11; end
            // node i is the target pose for piece i.
            _moveLists = new Transform[12];
            for (int i = 0; i < 12; i++)
            {
                _moveLists[i] = moveParent.GetChild(i);
            }

            moveParent = this.FindObjectInGame<Transform>("汉字@夸父拐杖_互动_扭/mutou_guaizhang_00/mutou_guaizhang_01/木头节点");
            _endLists = new Transform[moveParent.childCount];
            for (int i = 0; i < moveParent.childCount; i++)
            {
                _endLists[i] = moveParent.GetChild(i);
            }
        }
    }
}
