/*
 * Runs a throwing round in which each correct answer sends one hit effect from the chosen item to
 * a point just above the enemy. When the effect arrives, a hit sound and the "Hurt" trigger play,
 * and then the base answer handler runs after a delay. The delay is 0.5s for earlier rounds and 2s
 * on the last, where the enemy's "累" flag is also set. The flight target is worked out once in
 * InitGameData from the enemy's position seen through the camera.
 */
using Babybus.CodingTools;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
/// <summary>
/// 祖冲之-0504
/// 投掷指南针
/// </summary>
    public class HsZuChongZhi0504Block : HsGameBaseBlock
    {
        private Transform _itemEffectTran;
        private Vector3 _endPos;
        
        public const string NAME = "HsZuChongZhi0504Block";

        private Camera _targetCamera;
        private Animator _animalAnim;

        protected override void InitData()
        {
            base.InitData();
            // One instance of the hit effect is requested, and its transform is cached from
            // _itemEffectTrans[0] in InitGameData.
            _itemEffectPath = "historystory.seg/effect/被攻击特效/被攻击特效.prefab";
            _itemEffectNum = 1;
        }

        // 游戏数据初始化
        protected override void InitGameData()
        {
            base.InitGameData();

            _itemEffectTran = _itemEffectTrans[0];
            // This uses _animalAnim and _targetCamera, so FindGameObject must have assigned them
            // before InitGameData runs.
            _endPos = OnSetPos(_animalAnim.transform.position, _targetCamera);
            // The target is raised 50 units on y above the enemy's mapped position.
            _endPos.y += 50;
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            _itemEffectTran.gameObject.SetActive(false);
            PlayItemEffectRightSound();
        }

        // 答对操作
        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            _currentRoundCount++;

            // 子弹飞向斗齿貘
            _itemEffectTran.position = item.transform.position;
            _itemEffectTran.gameObject.SetActive(true);
            PlayItemAttackEffectFlySound();

            // InQuart makes the one-second flight start slowly and speed up sharply just before
            // impact.
            _itemEffectTran.DOMove(_endPos, 1)
                           .SetEase(Ease.InQuart)
                           .SetLink(_itemEffectTran.gameObject)
                           .OnComplete(() =>
                           {
                               // 斗木貘受击动作
                               Audio.Sound.PlayAsync("hscharacterzuchongzhi.seg/audio/sound/zcz0504001.ogg", Token);
                               _animalAnim.SetTrigger("Hurt");

                               //（累计正确）游戏触发（此处零）确认斗木獬受击累趴
                               if (_currentRoundCount == RoundCount)
                               {
                                   AddTimeOut(() =>
                                   {
                                       _animalAnim.SetBool("累", true);
                                   }, .5f);

                                   AddTimeOut(() => 
                                   { base.OnAnswerRight(item); }, 2f);
                               }
                               else
                               {
                                   AddTimeOut(() => // 斗木獬受击动作较快
                                   { base.OnAnswerRight(item); }, .5f);
                               }
                           });
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _targetCamera = FindObjectInGame<Camera>("Camera");
            _animalAnim = FindObjectInGame<Animator>("斗木獬");
        }
    }
}
