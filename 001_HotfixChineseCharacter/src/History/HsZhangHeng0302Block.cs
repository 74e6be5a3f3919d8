/*
 * Runs one quiz block's right-answer animation using pieces of wood. For each right answer it
 * hides the widget and flies the item effect to the current round's wood piece. The wood and a
 * trail effect then travel to a show point, and after a pause the wood moves to an out point. Only
 * then does the round counter advance and the base OnAnswerRight run. InitGameData reads the
 * points that FindGameObject stored, so it relies on that lookup having already run.
 */
using System.Collections.Generic;
using UnityEngine;
using App.Main;
using DG.Tweening;
using DG.Tweening.Core;
using UnityEngine.UI;
using Babybus.Evo.ScriptEngine;


namespace Hotfix.ChineseCharacter.History
{
    /// <summary>
    ///0302ZhangHeng
    /// </summary>
    public class HsZhangHeng0302Block : HsGameBaseBlock
    {
        public const string NAME = "HsZhangHeng0302Block";

        private Camera _sceneCamera;
        private Transform _showPoint;
        private Transform _outPosint;

        private GameObject _dragEffect;

        private Transform _woods;
        /// <summary>
        /// Filled in InitGameData from the children under the wood path of _sceneObj, in scene
        /// order. The round counter indexes it.
        /// </summary>
        private List<Transform> _woodList = new List<Transform>();

        private Vector3 _showPosition;
        private Vector3 _outPosition;

        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = GetCommonItemEffectPath();
            _itemEffectNum = 1;
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            _woods = _sceneObj.transform.Find("场景/新汉字-张衡关卡-破屋 (1)/木头");
            for (int i = 0; i < _woods.childCount; i++)
            {
                _woodList.Add(_woods.GetChild(i));
            }
            // Copied as world positions once at init, so later moves of the point objects do not
            // change where the wood goes.
            _showPosition = _showPoint.position;
            _outPosition = _outPosint.position;

            _itemEffectTran = _itemEffectTrans[0];
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            PlayItemEffectRightSound();
        }

        private Transform _itemEffectTran;
        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            item.SpecialHide();
            // Needs at least RoundCount wood children, one per round.
            var wood = _woodList[_currentRoundCount];
            PlayItemEffectFlySound();
            _itemEffectTran.position = item.transform.position;
            _itemEffectTran.gameObject.SetActive(false);
            _itemEffectTran.gameObject.SetActive(true);
            _itemEffectTran.DOMove(OnSetPos(wood.position, _sceneCamera), 1f).SetLink(_itemEffectTran.gameObject).OnComplete(() =>
            {
                _dragEffect.SetActive(false);
                _dragEffect.SetActive(true);
                _dragEffect.transform.position = wood.position;
                // The trail moves on its own tween but uses the same 1.2 s as the wood, so the two
                // reach the show point together.
                _dragEffect.transform.DOMove(_showPosition, 1.2f).SetLink(_dragEffect);
                
                Audio.Sound.PlayAsync("hscharacterzhangheng.seg/audio/sound/zh0205001.ogg", Token);

                wood.DOMove(_showPosition, 1.2f).SetLink(wood.gameObject).OnComplete(() =>
                   {
                       // After the 1.2 s move, the wood rests 0.5 s, then leaves over 0.6 s, so
                       // about 2.3 s pass between the effect landing and the base handler.
                       wood.DOMove(_outPosition, 0.6f).SetLink(wood.gameObject).SetDelay(0.5f).OnComplete(() => {
                           // The counter advances only after the whole chain, so the callbacks
                           // above still see this round's index.
                           _currentRoundCount++;
                           CallBaseOnAnswerRight(item);
                       });
                   });
            });
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = this.FindObjectInGame<Camera>("Camera");
            _showPoint = this.FindObjectInGame<Transform>("Points/ShowPoint");
            _outPosint = this.FindObjectInGame<Transform>("Points/OutPoint");
            _dragEffect = FindObjectInGame("物件拖尾");
        }

        private void CallBaseOnAnswerRight(HsGameItemBaseWidget item)
        {
            base.OnAnswerRight(item);
        }
    }
}
