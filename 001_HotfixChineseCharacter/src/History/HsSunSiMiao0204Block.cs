/*
 * Plays a right answer by flying the shared item effect to the next thorn on the snake model and
 * knocking that thorn away. FindGameObject fills the thorn list in child order. Each answer takes
 * the first entry and removes it only when its animation ends, just before the base right-answer
 * handling runs.
 */
using System.Collections.Generic;
using static Hotfix.Audio;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsSunSiMiao0204Block : HsGameBaseBlock
    {
        // 道具特效动画
        private Transform _itemEffectaTran;

        public const string NAME = "HsSunSiMiao0204Block";
        private Animator _snakeAnim;
        private Camera _sceneCamera;
        private List<Transform> _thornList = new List<Transform>();

        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = GetCommonItemEffectPath();
            _itemEffectNum = 1;
        }
        protected override void InitGameData()
        {
            base.InitGameData();
            _itemEffectaTran = _itemEffectTrans[0];
        }
        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            PlayItemEffectRightSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            PlayItemEffectFlySound();
            // Indexing throws once every thorn is used, so the thorn node needs at least as many
            // children as right answers that reach here.
            var thorn = _thornList[0];

            // The effect is turned off before it is moved, then on again, so it starts from the
            // item's position.
            _itemEffectaTran.gameObject.SetActive(false);
            _itemEffectaTran.position = item.transform.position;
            _itemEffectaTran.gameObject.SetActive(true);
            _itemEffectaTran.DOMove(OnSetPos(thorn.position, _sceneCamera), 1f).SetLink(_itemEffectaTran.gameObject).OnComplete(() =>
            {
                Sound.PlayAsync("hscharactersunsimiao.seg/audio/sound/ssm0204001.ogg", Token);
                _snakeAnim.SetTrigger("Play");
                // Lifts the thorn 0.2 units along its own up axis over 0.3 s; after a further 0.2
                // s pause it tweens to world x = 10, an absolute target rather than an offset.
                thorn.DOMove(thorn.position + thorn.up * 0.2f, 0.3f).SetLink(thorn.gameObject).OnComplete(() =>
                {
                    AddTimeOut(() =>
                    {
                        thorn.DOMoveX(10f, 0.5f).SetLink(thorn.gameObject);
                        // Removal waits until here, so _thornList[0] names this thorn for the
                        // whole sequence.
                        _thornList.RemoveAt(0);
                        base.OnAnswerRight(item);
                    }, 0.2f);
                });
            });
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();

            _snakeAnim = FindObjectInGame<Animator>("巴蛇_NOani_0");

            _sceneCamera = FindObjectInGame<Camera>("Camera");

            var trans = FindObjectInGame<Transform>("巴蛇_NOani_0/all_ctrl/Point002/Thigh_up/Thigh_up_4/刺");

            for (int i = 0; i < trans.childCount; i++)
            {
                _thornList.Add(trans.GetChild(i));
            }
        }
    }
}
