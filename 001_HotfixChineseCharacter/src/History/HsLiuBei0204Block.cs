/*
 * Runs a boiling-and-pouring round game. Each of the first six right answers flies the
 * magic-circle effect chosen in InitData into the stove fire, which enlarges the fire and raises
 * the teapot's boil stage. Each later right answer flies a second effect above the teapot and
 * starts the Pour coroutine. FindGameObject locates the camera, fire, teapot, bowl, liquid surface
 * and effects, and InitGameData then records their starting poses and the effect targets, so
 * FindGameObject must run first. The shared round counter chooses the phase, and
 * base.OnAnswerRight is called only when each animation chain finishes.
 */
using System;
using System.Collections.Generic;
using static Hotfix.AppCore;
using App.Main;
using static Hotfix.Audio;
using ILRuntime.Redstone;
using UnityEngine;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Random = System.Random;
using System.Collections;

namespace Hotfix.ChineseCharacter.History
{
    public class HsLiuBei0204Block : HsGameBaseBlock
    {
        private Transform _itemFirstEffectTran;
        private Transform _itemSecondEffectTran;
        private Vector3 _effectFirstEndPos;
        private Vector3 _effectSecondEndPos;
        private Vector3 _oriTeapotPos;
        private Vector3 _oriBowlPos;
        private Vector3 _oriWinSurfacePos;
        private Vector3 _oriWinSurfaceScale;
        public new const string NAME = "HsLiuBei0204Block";
        private Camera _taragetCamera;
        private Transform _fireTran;
        private Transform _pourPosOneTran;
        private Transform _bowl;
        private Transform _wineSurfaceOneTran;
        private Transform _teapotTran;
        private Animator _teapotAnim;
        private GameObject _pourEffect;
        private GameObject _smokeEffect1;
        private GameObject _smokeEffect2;
        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath =GetMagicCircleItemEffectPath(MagicCircleType.火魔法阵);
            // Only one first-phase effect is used, and InitGameData takes _itemEffectTrans[0] as
            // _itemFirstEffectTran.
            _itemEffectNum = 1;
        }

        protected override async UniTask Load()
        {
            await base.Load().SuppressCancellationThrow();
            var effect = await AppCore.Res.LoadAsync<GameObject>(GetCommonItemEffectPath(), Token);
            if (Destroyed) return;
            if (effect != null && effect.Result != null)
            {
                _itemSecondEffectTran = GameObject.Instantiate(effect.Result).transform;
            }
            else
            {
                // Without a loaded common effect, the second phase reuses the first-phase
                // transform, so both phases then move the same object.
                _itemSecondEffectTran = _itemEffectTrans[0];
            }

            _itemSecondEffectTran.gameObject.SetActive(false);
        }


        protected override void InitGameData()
        {
            base.InitGameData();
            _itemFirstEffectTran = _itemEffectTrans[0];
            // The teapot is saved as a world position because it is moved with DOMove. The bowl
            // and liquid surface use local values to match DOLocalMove and the local resets in
            // Pour.
            _oriTeapotPos = _teapotTran.position;
            _oriBowlPos = _bowl.localPosition;
            _oriWinSurfacePos = _wineSurfaceOneTran.localPosition;
            _oriWinSurfaceScale = _wineSurfaceOneTran.localScale;
            _effectFirstEndPos = OnSetPos(_fireTran.position, _taragetCamera);
            _effectSecondEndPos = OnSetPos(_teapotTran.position, _taragetCamera);
            // This raises the second target 50 units on y above the teapot's converted position.
            _effectSecondEndPos.y += 50;
            var rec = _proxy.currentTipbutton.GetComponent<RectTransform>();
            // With centered anchors, anchoredPosition3D is measured from the parent's center,
            // which puts the tip button 111 units above it.
            rec.anchorMin = Vector2.one * 0.5f;
            rec.anchorMax = Vector2.one * 0.5f;
            rec.anchoredPosition3D = new Vector3(0, 111, 0);
            Sound.PlayAsync("historystory.seg/audio/sound/hdty0000019.ogg", Token,true);
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            PlayItemEffectRightSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            // This is checked before the increment, so rounds one to six play the circle sound and
            // later rounds play the fly sound, matching the branch below.
            if (_currentRoundCount < 6)
            {
                PlayMagicCircleItemEffectSound(MagicCircleType.火魔法阵);
            }
            else
            {
                PlayItemEffectFlySound();
            }
            _currentRoundCount++;
            if (_currentRoundCount <= 6)
            {
                _itemFirstEffectTran.position = item.transform.position;
                // Turning the object off and on re-enables it, so its effect replays from the
                // start even if the previous flight left it active.
                _itemFirstEffectTran.gameObject.SetActive(false);
                _itemFirstEffectTran.gameObject.SetActive(true);
                _itemFirstEffectTran.DOMove(_effectFirstEndPos, 1).SetLink(_itemFirstEffectTran.gameObject)
                    .OnComplete(() =>
                    {
                        if (_currentRoundCount==1)
                        {
                            Audio.Sound.PlayAsync("hscharacterliubei.seg/audio/sound/lb0204001.ogg",Token,true);
                        }
                        // Each of the first six rounds grows the fire by 0.06 on every axis.
                        _fireTran.localScale+=Vector3.one*0.06f;
                        // Integer division gives stage 1 for rounds one and two, stage 2 for
                        // rounds three and four, and stage 3 for rounds five and six, and Pour
                        // later sets stage 4.
                        _teapotAnim.SetInteger("BoilStage",(_currentRoundCount+1)/2);
                        base.OnAnswerRight(item);
                    });
            }
            else
            {
                _itemSecondEffectTran.position = item.transform.position;
                _itemSecondEffectTran.gameObject.SetActive(false);
                _itemSecondEffectTran.gameObject.SetActive(true);
                _itemSecondEffectTran.DOMove(_effectSecondEndPos, 1).SetLink(_itemSecondEffectTran.gameObject)
                    .OnComplete(() =>
                    {
                        AddCoroutine(Pour(item));
                    });
            }
        }

        /// <summary>
        /// Chains the pour. After a 0.5 second wait the smoke and the fire sound stop, and the
        /// teapot moves to the pour point in 0.5 seconds. The liquid then rises and scales to 0.5
        /// over 2.2 seconds after a 1 second delay. The fill ends about 3.7 seconds after the move
        /// starts, so the 4.2 second wait covers it.
        /// </summary>
        private IEnumerator Pour(HsGameItemBaseWidget item)
        {
            _teapotAnim.SetInteger("BoilStage",4);
            yield return Coro.Wait(0.5f);
            EffectManager.StopHolders(_smokeEffect1.name,_smokeEffect1);
            EffectManager.StopHolders(_smokeEffect2.name,_smokeEffect2);
            Audio.Sound.GetInfo("hscharacterliubei.seg/audio/sound/lb0204001.ogg")?.Stop(true, true);
            _teapotTran.DOMove(_pourPosOneTran.position, 0.5f).SetLink(_teapotTran.gameObject).OnComplete(() =>
            {
                _teapotAnim.SetFloat("PourSpeed",1);
                _teapotAnim.Play("倒水");
                Audio.Sound.PlayAsync("hscharacterliubei.seg/audio/sound/lb0204002.ogg",Token);
                _wineSurfaceOneTran.DOLocalMoveY(0.113f,2.2f).SetDelay(1).SetLink(_wineSurfaceOneTran.gameObject).OnStart(() =>
                {
                    EffectManager.PlayHolders(_pourEffect.name,_pourEffect);
                });
                // Counted from the teapot's arrival, the pour effect stops 2.8 seconds later,
                // which is 1.8 seconds into the 2.2 second fill.
                AddTimeOut(()=>{EffectManager.StopHolders(_pourEffect.name,_pourEffect);},2.8f);
                _wineSurfaceOneTran.DOScale(0.5f, 2.2f).SetDelay(1).SetLink(_wineSurfaceOneTran.gameObject);
            } );
            yield return Coro.Wait(4.2f);
            _teapotTran.DOMove(_oriTeapotPos, 0.5f).SetLink(_teapotTran.gameObject).OnComplete(() =>
            {
                EffectManager.PlayHolders(_smokeEffect1.name,_smokeEffect1);
                EffectManager.PlayHolders(_smokeEffect2.name,_smokeEffect2);
                Audio.Sound.PlayAsync("hscharacterliubei.seg/audio/sound/lb0204001.ogg",Token,true);
                // The bowl slides to local x 2, and on the final round it stays there without the
                // liquid being reset.
                _bowl.DOLocalMoveX(2, 0.8f).SetLink(_bowl.gameObject).OnComplete(() =>
                {
                    if (_currentRoundCount == RoundCount)
                    {
                        base.OnAnswerRight(item);
                        return;
                    }
                    // Earlier rounds reset the liquid and bring the bowl back before the base
                    // handler runs, so the next pour starts from the saved pose.
                    _wineSurfaceOneTran.localPosition = _oriWinSurfacePos;
                    _wineSurfaceOneTran.localScale = _oriWinSurfaceScale;
                    _bowl.DOLocalMove(_oriBowlPos, 0.8f).SetLink(_bowl.gameObject).OnComplete(() =>
                    {
                        base.OnAnswerRight(item);
                    } );
                } );
            } );
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _taragetCamera = FindObjectInGame<Camera>("Camera");
            _fireTran = FindObjectInGame<Transform>("道具/炉火/火焰特效_刘备");
            _pourPosOneTran = FindObjectInGame<Transform>("道具/碗01/水壶位置1");
            _bowl = FindObjectInGame<Transform>("道具/碗01");
            _wineSurfaceOneTran = FindObjectInGame<Transform>("道具/碗01/酒 (1)");
            _teapotTran = FindObjectInGame<Transform>("道具/水壶");
            // This Animator must have the BoilStage and PourSpeed parameters and the state that
            // Pour plays.
            _teapotAnim = _teapotTran.GetComponent<Animator>();
            _smokeEffect1 = FindObjectInGame("道具/水壶/shuihu_00/shuihu_01/shuihu_02/shuihu_03/水蒸气烟雾特效");
            _smokeEffect2 = FindObjectInGame("道具/水壶/shuihu_00/shuihu_01/shuihu_02/help_point001/水蒸气烟雾特效1");
            _pourEffect = FindObjectInGame("道具/水壶/shuihu_00/shuihu_01/shuihu_02/help_point001/倒酒特效");
        }
    }
}
