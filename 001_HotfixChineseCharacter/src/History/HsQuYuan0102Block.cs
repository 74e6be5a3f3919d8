/*
 * Runs a round-based game in which a combat prefab is loaded and placed under the game prefab
 * ahead of the base load, and each item widget is pinned over one of the combat's end points. A
 * correct answer hides the item, triggers the soldier's 射箭 animation and sound, and runs the
 * combat's right-answer routine for that end point. A wrong answer plays the same shot and, half a
 * second later, the combat's wrong reaction. On the last round the soldier switches to 累趴, the
 * character celebrates and the camera moves to a marked point before base completion.
 */
using App.Main;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using System.Collections;
using UnityEngine;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.History
{
    public class HsQuYuan0102Block : HsGameBaseBlock
    {
        public const string NAME = nameof(HsQuYuan0102Block);

        private Camera _targetCamera;
        private Animator _soldier;
        private CombatWidget _combat;
        private Transform _cameraEndPoint;

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _targetCamera = FindObjectInGame<Camera>("Camera");
            _soldier = FindObjectInGame<Animator>("汉字@匈奴_互动_射箭_1");
            _cameraEndPoint = FindObjectInGame<Transform>("CameraEndPoint");
        }

        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }

        protected override async UniTask Load()
        {
            // The combat prefab is created before base.Load runs.
            var res = await AppCore.Res.LoadAsync<GameObject>("historystory.seg/prefab/combat.prefab", Token);
            if (Destroyed)
            {
                return;
            }

            if (res != null && res.Result != null)
            {
                GameObject go = Object.Instantiate(res.Result, _view.GamePrefab.transform);
                _combat = AddWidget<CombatWidget>(go.transform);
                _combat.transform.localPosition = new Vector3(0.44f, -0.41f, -1.48f);
                _combat.transform.localEulerAngles = new Vector3(0f, 180, 0);
                _combat.transform.localScale = Vector3.one * 1.5f;
                _combat.SetAttackEffects(null);
            }

            // When the block is destroyed during the first await, this base load is skipped
            // entirely.
            await base.Load().SuppressCancellationThrow();
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = AddWidget<CombatItemWidget>(tran);
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            for (int i = 0; _combat != null && i < Items.Length; i++)
            {
                // Items are placed over the combat end points by index, so EndPoints must hold at
                // least Items.Length entries; nothing is placed if the prefab failed to load.
                Items[i].transform.position = OnSetPos(_combat.EndPoints[i], _targetCamera);
                ((CombatItemWidget)Items[i]).SetEndPoint(_combat.EndPoints[i]);
            }
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            itemBase.SpecialHide();
            // The count advances before the coroutine starts, so its final-round check already
            // includes this answer.
            _currentRoundCount++;
            AddCoroutine(CharacterMove((CombatItemWidget)itemBase));
        }

        IEnumerator CharacterMove(CombatItemWidget item)
        {
            _soldier.SetTrigger("射箭");
            Audio.Sound.PlayAsync("hscharacterquyuan.seg/audio/sound/qy0102001.ogg", Token, false);
            // The half-second wait lets the shot play before the combat reacts.
            yield return Coro.Wait(0.5f);
            // The coroutine waits on the combat's right-answer routine for this item's end point
            // before deciding how the round ends.
            yield return _combat.OnAnswerRight(item.EndPoint, _targetCamera.transform, "historystory.seg/audio/sound/hdty03001.ogg", 0.5f);
            if (_currentRoundCount == RoundCount)
            {
                _soldier.SetTrigger("累趴");
                _combat.PlayCharacterHappy();
                // On the final round, base completion waits until the camera reaches the end point
                // one second later.
                _targetCamera.transform.DOMove(_cameraEndPoint.position, 1).SetLink(_targetCamera.gameObject)
                             .OnComplete(() => base.OnAnswerRight(item));
                yield break;
            }

            // Non-final rounds play the escape reaction and complete at once.
            _combat.PlayCharacterEscapeHappy();
            base.OnAnswerRight(item);
        }

        protected override void OnAnswerWrong(HsGameItemBaseWidget item)
        {
            base.OnAnswerWrong(item);
            _soldier.SetTrigger("射箭");
            Audio.Sound.PlayAsync("hscharacterquyuan.seg/audio/sound/qy0102001.ogg", Token, false);
            // The wrong reaction is delayed by 0.5s to match the timing of the shot on a correct
            // answer.
            AddTimeOut(() =>
            {
                _combat.OnAnswerWrong(null, "historystory.seg/audio/sound/hdty03001.ogg", 0.5f);
            }, 0.5f);
        }
    }
}
