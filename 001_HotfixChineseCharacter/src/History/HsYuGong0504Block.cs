/*
 * Plays a magic-circle attack. Each correct answer flies a water circle effect from the item
 * toward a landing point, hits the enemy animator and puts out one pair of fire effects. InitData
 * requests one circle effect, InitGameData caches it and starts loading the fire prefab in the
 * background, and FindGameObject resolves the scene objects. Rounds are counted after each hit,
 * and the final round plays the enemy's death and smoke before the base handler advances.
 */
using DG.Tweening;
using static XPI.Res;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsYuGong0504Block : HsGameBaseBlock
    {
        public const string NAME = "HsYuGong0504Block";
        private Camera _sceneCamera;
        private Transform _endPoint;

        private Transform _itemEffect;
        private Animator _enemyAnima;//怪物动画
        private GameObject[] _endEffect; //咒语结束效果
        private GameObject _effectBoom; //怪物被命中爆炸
        private GameObject _smokeEffect; //怪物烟花

        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = GetMagicCircleItemEffectPath(MagicCircleType.水魔法阵);
            _itemEffectNum = 1;
        }
        protected override void InitGameData()
        {
            base.InitGameData();
            _itemEffect = _itemEffectTrans[0];
            LoadFireEffect();
        }

        /// <summary>
        /// Because this is async void, InitGameData does not wait for it. Until it finishes, or if
        /// the load fails, _endEffect stays null and the hit callback skips the fire updates.
        /// </summary>
        private async void LoadFireEffect()
        {
            var effect = await AppCore.Res.LoadAsync<GameObject>("hscharacteryugong.seg/effect/火焰环绕/火焰环绕.prefab",Token);
            if (Destroyed) return;
            if (effect != null && effect.Result != null)
            {
                var go = Object.Instantiate<GameObject>(effect.Result, _view.GamePrefab.transform);
                // Slots fill in order: first the children of the prefab's first child, then the
                // prefab's own children from index 1 on. Consecutive pairs of entries therefore
                // match rounds.
                _endEffect = new GameObject[12];
                int i = 0;
                //第一个小孩的
                Transform trans = go.transform.GetChild(0);
                for (int j = 0; j < trans.childCount; j++)
                {
                    _endEffect[i] = trans.GetChild(j).gameObject;
                    i++;
                }
                //两个小男孩
                trans = go.transform;
                for (int j = 1; j < trans.childCount; j++)
                {
                    _endEffect[i] = trans.GetChild(j).gameObject;
                    i++;
                }
            }
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            PlayItemEffectRightSound();
            App.Main.EffectManager.HideHolders(_effectBoom.name,_effectBoom);
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            PlayMagicCircleItemEffectSound(MagicCircleType.水魔法阵);
            //飞行
            _itemEffect.position = item.transform.position;
            // Disabling and then enabling the object fires its enable callbacks again, even if it
            // was still active from the previous round.
            _itemEffect.gameObject.SetActive(false);
            _itemEffect.gameObject.SetActive(true);
            _itemEffect.DOMove(OnSetPos(_endPoint.position, _sceneCamera), 1).SetLink(_itemEffect.gameObject).OnComplete(() =>
            {
                _enemyAnima.SetTrigger("Attacked");
                Audio.Sound.PlayAsync("hscharacteryugong.seg/audio/sound/yghd0504001.ogg", Token);
                App.Main.EffectManager.PlayHolders(_effectBoom.name,_effectBoom);
                // Round n turns off entries 2n and 2n+1, so round 0 clears slots 0 and 1 and round
                // 1 clears 2 and 3. The null-conditional skips this while the fire prefab is not
                // loaded.
                _endEffect?[_currentRoundCount * 2].gameObject.SetActive(false);
                _endEffect?[_currentRoundCount * 2 +1].gameObject.SetActive(false);
                _currentRoundCount++;
                // The last hit waits 1.2 s for the death animation and smoke, and other hits wait
                // 0.5 s before the base handler.
                if (RoundCount == _currentRoundCount)
                {
                    _enemyAnima.SetTrigger("Dead");
                    _smokeEffect.SetActive(true);
                    AddTimeOut(() =>
                    {
                        base.OnAnswerRight(item);
                    }, 1.2f);
                }
                else
                {
                    AddTimeOut(() =>
                    {
                        base.OnAnswerRight(item);
                    }, 0.5f);
                }
            });
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _endPoint = FindObjectInGame<Transform>("落点");
            _enemyAnima = FindObjectInGame<Animator>("亥猪_NOani_0");
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _effectBoom = FindObjectInGame("火焰熄灭");
            _smokeEffect = FindObjectInGame("亥猪_NOani_0/身上烟雾特效");
        }
    }
}
