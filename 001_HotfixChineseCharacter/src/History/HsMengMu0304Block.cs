/*
 * Runs a round-based game in which each item widget is tied to a scene obstacle, and a correct
 * answer slides that obstacle aside to reveal a rabbit. FindGameObject collects every child of the
 * obstacle root. InitItems reorders that list, takes the first four, places each widget at its
 * obstacle's position through OnSetPos and binds the widget to it. OnAnswerRight counts the round
 * and starts a coroutine. On rounds before the last, the rabbit vanishes and the obstacle slides
 * back. On the last round, the rabbit is carried into the cage before the base class takes over.
 */
using System.Collections;
using System.Collections.Generic;
using App.Main;
using static Hotfix.Audio;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using XPI;
using Random = UnityEngine.Random;

namespace Hotfix.ChineseCharacter.History
{
    public class HsMengMu0304Block : HsGameBaseBlock
    {
        /// <summary>
        /// Easing curve for the rabbit's growth to _rabbitScale on every reveal; it is set in
        /// InitGameData.
        /// </summary>
        private AnimationCurve _showCurve;
        public const string NAME = "HsMengMu0304Block";
        private Camera _targetCamera;
        private Transform _rabbit;
        private Animator _cageAnim;
        private Transform _obstacleAll;
        private Transform _rabbitShowPoint;
        private Transform _rabbitInCagePoint;
        private Transform _cageCatchPoint;
        private Transform _cageShowPoint;
        private Transform _dispearEffect;
        private Animator _rabbitAnim;
        private readonly float _rabbitScale = 1.8f;
        /// <summary>
        /// The obstacles tied to the item widgets for this game. InitItems refills this from
        /// _itemAllLists, so it is a subset of that list.
        /// </summary>
        private List<Transform> _currentShowItemLists = new List<Transform>();
        private List<Transform> _itemAllLists = new List<Transform>();

        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _targetCamera = this.FindObjectInGame<Camera>("Camera");
            _rabbit = this.FindObjectInGame<Transform>("汉字@兔子_互动_惊吓");
            _cageAnim = this.FindObjectInGame<Animator>("汉字@笼子_互动_开笼子");
            _obstacleAll = this.FindObjectInGame<Transform>("障碍物");
            _rabbitShowPoint = this.FindObjectInGame<Transform>("兔子展示点");
            _rabbitInCagePoint = this.FindObjectInGame<Transform>("汉字@笼子_互动_开笼子/兔子在笼子里");
            _cageCatchPoint = this.FindObjectInGame<Transform>("笼子展示点");
            _cageShowPoint = this.FindObjectInGame<Transform>("笼子中间展示点");
            _dispearEffect = this.FindObjectInGame<Transform>("通用变身效果01_场景层");
            _rabbitAnim = _rabbit.GetComponent<Animator>();
            // Every direct child of the obstacle root is a candidate, and InitItems needs at least
            // four of them.
            for (int i = 0; i < _obstacleAll.childCount; i++)
            {
                _itemAllLists.Add(_obstacleAll.GetChild(i));
            }
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = AddWidget<HsMengMu0304ItemWidget>(tran);
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            if (AppCore.ComplexData != null)
            {
                _showCurve = AppCore.ComplexData.GetCurve("孟母_关卡3-4");
            }
            else
            {
                _showCurve = AnimationCurve.Constant(0, 1, 0);
            }
        }

        protected override void InitItems(List<string> words)
        {
            _currentShowItemLists.Clear();
            _itemAllLists.OutOfOrder();
            // Widget i uses entry i of this list, so Items.Length must not exceed four.
            for (int i = 0; i < 4; i++)
            {
                _currentShowItemLists.Add(_itemAllLists[i]);
            }
            for (int i = 0; i < Items.Length; i++)
            {
                Items[i].transform.position=OnSetPos(_currentShowItemLists[i].transform.position, _targetCamera);
                ((HsMengMu0304ItemWidget)Items[i]).SetItem(_currentShowItemLists[i]);
            }
            // The base call comes after the widgets have been moved and bound to their obstacles.
            base.InitItems(words);
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            HsMengMu0304ItemWidget item= (HsMengMu0304ItemWidget)itemBase;
            // The count goes up before the coroutine checks it against RoundCount. With RoundCount
            // 3, the first two answers give 1 and 2 and take the vanish branch; the third gives 3
            // and takes the cage branch.
            _currentRoundCount++;
            AddCoroutine(ItemRigt(item));
        }

        private IEnumerator ItemRigt(HsMengMu0304ItemWidget item)
        {
            Vector3 targetPoint = item.RabbitHidePoint.position;
            targetPoint.y = 0.01f;
            _rabbit.position = targetPoint;
            // The rotation is reset because each round reuses the same rabbit transform.
            _rabbit.localRotation = Quaternion.identity;
            Sound.PlayAsync("hscharactermengmu.seg/audio/sound/mm0304001.ogg",Token);
            item.MoveObstacle();
            _rabbit.DOScale(_rabbitScale, 0.8f).SetEase(_showCurve).SetLink(_rabbit.gameObject);
            // The rabbit grows over 0.8 s, then plays Shock, and the branch starts 0.92 s later.
            yield return Coro.Wait(0.8f);
            _rabbitAnim.SetTrigger("Shock");
            yield return Coro.Wait(0.92f);
            if (_currentRoundCount < RoundCount)
            {
                Sound.PlayAsync("hscharactermengmu.seg/audio/sound/mm0304002.ogg", Token);
                // The effect is hidden first, moved to the rabbit, then played again at that spot.
                EffectManager.HideHolders(_dispearEffect.name, _dispearEffect.gameObject);
                _dispearEffect.position = _rabbit.transform.position;
                EffectManager.PlayHolders(_dispearEffect.name, _dispearEffect.gameObject);
                // At zero scale the rabbit is out of sight, and the next reveal's DOScale grows it
                // from zero again.
                _rabbit.localScale=Vector3.zero;
                yield return Coro.Wait(0.5f);
                item.MoveObstacle(true);
                yield return Coro.Wait(0.5f);
                // The obstacle's return slide takes 0.5 s, so the base call runs once it has
                // finished.
                base.OnAnswerRight(item);
            }
            else
            {
                _cageAnim.gameObject.SetLayer(0);
                _cageAnim.speed *= 2;
                _cageAnim.SetTrigger("Open");
                Sound.PlayAsync("hscharactermengmu.seg/audio/sound/mm0304003.ogg", Token);
                _cageAnim.transform.DOMove(_cageCatchPoint.position, 1).SetLink(_cageAnim.gameObject);
                _rabbitAnim.gameObject.SetLayer(0);
                _rabbitAnim.SetTrigger("Idle");
                _rabbit.DOScale(_rabbitShowPoint.localScale, 1).SetLink(_rabbit.gameObject);
                _rabbit.DOMove(_rabbitShowPoint.position, 1).SetLink(_rabbit.gameObject);
                yield return Coro.Wait(1);
                item.MoveObstacle(true);
                yield return Coro.Wait(0.8f);
                _rabbit.DOMove(_rabbitInCagePoint.position, 1).SetLink(_rabbit.gameObject);
                _rabbit.DOScale(_rabbitInCagePoint.localScale, 1).SetLink(_rabbit.gameObject);
                yield return Coro.Wait(1f);
                // The rabbit is parented to the cage so that the cage's rotate and move below
                // carry it along.
                _rabbit.SetParent(_rabbitInCagePoint);
                _cageAnim.transform.DORotate(_cageShowPoint.eulerAngles, 0.5f).SetLink(_cageAnim.gameObject);
                _cageAnim.transform.DOMove(_cageShowPoint.position, 0.5f).SetLink(_cageAnim.gameObject);
                yield return Coro.Wait(0.5f);
                // The base call runs once the cage reaches its show point, and the Close trigger
                // follows it.
                base.OnAnswerRight(item);
                _cageAnim.SetTrigger("Close");
            }
        }
    }
}
