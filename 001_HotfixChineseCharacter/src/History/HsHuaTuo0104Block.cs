/*
 * Flies an item effect from each correctly answered item to one figure under the scroll object,
 * advances that figure's Stage animator parameter, and passes the answer to the base class 1 s
 * after the effect lands.
 */
using UnityEngine;
using DG.Tweening;

namespace Hotfix.ChineseCharacter.History
{
    public class HsHuaTuo0104Block : HsGameBaseBlock
    {
        public new const string NAME = "HsHuaTuo0104Block";

        private Camera _sceneCamera;

        private Animator[] _peopleAnim;
        private Transform _itemEffectTran;
        
        private Vector3 _moveEnd;

        private int _stage;

        public HsHuaTuo0104Block() : base()
        {
            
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
            _itemEffectTran = _itemEffectTrans[0];
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            var scroll = FindObjectInGame<Transform>("新汉字-鲁班关卡-卷轴");
            // There is one animator slot per scroll child; the round count indexes it, so the
            // scroll needs at least RoundCount children.
            _peopleAnim = new Animator[scroll.childCount];
            for (int i = 0; i < scroll.childCount; ++ i)
            {
                _peopleAnim[i] = scroll.GetChild(i).GetComponent<Animator>();
            }
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            _itemEffectTran.gameObject.SetActive(false);
            PlayItemEffectRightSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            PlayItemEffectFlySound();
            _currentRoundCount++;
            _stage++;
            // Round n targets figure n − 1, projected through the scene camera and raised 80
            // units.
            _moveEnd = OnSetPos(_peopleAnim[_currentRoundCount - 1].transform.position, _sceneCamera);
            _moveEnd.y += 80;
            _itemEffectTran.position = item.transform.position;
            _itemEffectTran.gameObject.SetActive(true);
            _itemEffectTran.DOMove(_moveEnd, 1f).SetLink(_itemEffectTran.gameObject).OnComplete(() =>
            {
                _peopleAnim[_currentRoundCount -1].SetInteger("Stage", _stage);
                // Stage wraps to 0 after reaching 5, so the sixth answer sets Stage 1 again.
                _stage = (_stage == 5) ? 0 : _stage;
                AddTimeOut(() => base.OnAnswerRight(item),1f);
            });
        }
    }
}
