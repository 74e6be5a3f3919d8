/*
 * Runs a transformation round: InitItems slides a mould in, and each correct answer flies the
 * single item effect onto it. The mould is then swapped for the next hidden child of
 * _goldenManParent, which appears at _goldenManPoint and moves back to its own placed position.
 * _currentRoundCount indexes those children, so the parent needs at least RoundCount of them. The
 * last round also moves the camera to an end pose before base.OnAnswerRight runs.
 */
using System.Collections;
using System.Collections.Generic;
using App.Main;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using Coro = ILRuntime.Redstone.Coro;

namespace Hotfix.ChineseCharacter.History
{
    public class HsSaoLiuHe0404Block : HsGameBaseBlock
    {
        public const string NAME = "HsSaoLiuHe0404Block";
        private Transform _mould;
        private Transform _goldenManParent;
        private Camera _sceneCamera;
        private Transform _cameraEndPoint;
        private Transform _goldenManPoint;
        private Transform _outPoint;
        private GameObject _changeEffect;
        /// <summary>
        /// Filled in child order by InitGameData, so index i is revealed on round i.
        /// </summary>
        private List<Transform> _goldenManList = new List<Transform>();
        private Transform _itemEffectTran;
        /// <summary>
        /// Fly target for the item effect, refreshed each time the mould finishes sliding in.
        /// </summary>
        private Vector3 _mouldScreenPos;
        private bool _isNeedSupply = true;

        protected override void InitData()
        {
            base.InitData();

            _itemEffectPath = "historystory.seg/effect/汉字魔法特效/汉字魔法特效.prefab";
            _itemEffectNum = 1;
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();

            _mould = FindObjectInGame<Transform>("要动一起动/新汉字-统一六合-模具");
            _goldenManParent = FindObjectInGame<Transform>("金人");
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("CEP");
            _goldenManPoint = FindObjectInGame<Transform>("要动一起动/金人位置");
            _outPoint = FindObjectInGame<Transform>("要动一起动/移动起始点");
            _changeEffect = FindObjectInGame("要动一起动/通用变身效果01_场景层");
        }

        protected override void InitGameData()
        {
            base.InitGameData();

            // The mould starts hidden and only appears in InitItems.
            _mould.gameObject.SetActive(false);
            _itemEffectTran = _itemEffectTrans[0];
            for (int i = 0; i < _goldenManParent.childCount; i++)
            {
                _goldenManList.Add(_goldenManParent.GetChild(i));
                // Every child starts hidden; ItemEffectFly reveals one per round.
                _goldenManList[i].gameObject.SetActive(false);
            }
        }

        protected override void InitItems(System.Collections.Generic.List<string> words)
        {
            // The mould is shown and slid in before the base builds the items. After a wrong
            // answer the flag is false, so the mould stays put and the fly target keeps its last
            // value.
            if (_isNeedSupply)
            {
                _mould.gameObject.SetActive(true);
                // From() starts the mould at _outPoint and returns it to its placed position over
                // 0.5 s. The target 0.2 above it is taken only once it arrives.
                _mould.DOMove(_outPoint.position, 0.5f).From().SetLink(_mould.gameObject).OnComplete(delegate ()
                {
                    _mouldScreenPos = OnSetPos(_mould.position + Vector3.up * 0.2f, _sceneCamera);
                });
            }
            base.InitItems(words);
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();

            PlayItemEffectRightSound();
            _itemEffectTran.gameObject.SetActive(false);
            // Asks for the mould to come in again on the next InitItems.
            _isNeedSupply = true;
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            PlayItemColorEffectFlySound();
            AddCoroutine(ItemEffectFly(item));
        }

        protected override void OnAnswerWrong(HsGameItemBaseWidget item)
        {
            // Cleared before the base handler runs, so the current mould is not brought in again.
            _isNeedSupply = false;

            base.OnAnswerWrong(item);
        }

        private IEnumerator ItemEffectFly(HsGameItemBaseWidget item)
        {
            _itemEffectTran.transform.position = item.transform.position;
            _itemEffectTran.gameObject.SetActive(true);
            _itemEffectTran.DOMove(_mouldScreenPos, 1).SetLink(_itemEffectTran.gameObject);
            yield return Coro.Wait(1);

            EffectManager.PlayHolders(_changeEffect.name, _changeEffect.gameObject);
            PlayChangeSmokeSound();
            // The mould disappears and this round's child appears in the same frame as the change
            // effect.
            _mould.gameObject.SetActive(false);
            _goldenManList[_currentRoundCount].gameObject.SetActive(true);
            // The child's placed position is remembered before it is moved to _goldenManPoint, so
            // the tween below can return it there over 0.8 s after a 0.5 s pause.
            var oriPos = _goldenManList[_currentRoundCount].position;
            _goldenManList[_currentRoundCount].position = _goldenManPoint.position;
            yield return Coro.Wait(0.5f);
            
            _goldenManList[_currentRoundCount].DOMove(oriPos, 0.8f).SetLink(_goldenManList[_currentRoundCount].gameObject);
            yield return Coro.Wait(0.8f);

            // Advanced only after this round's child has been indexed with the old value.
            _currentRoundCount++;
            if (RoundCount == _currentRoundCount)
            {
                // On the last round the camera rotates and moves to the end point's pose, both
                // over 1 s, and hands over on completion.
                _sceneCamera.transform.DORotate(_cameraEndPoint.eulerAngles, 1).SetLink(_sceneCamera.gameObject);
                _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1).SetLink(_sceneCamera.gameObject).OnComplete(delegate ()
                {
                    base.OnAnswerRight(item);
                });
            }
            else
            {
                base.OnAnswerRight(item);
            }
        }
    }
}
