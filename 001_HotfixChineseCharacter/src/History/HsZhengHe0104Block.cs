/*
 * Each correct answer flies one shared effect from the widget to the flag's on-screen position.
 * The flag and scene camera then rise by fixed steps, and after 1.2s the base completes the round.
 * The steps come from InitGameData: one twelfth of the distance from each start height to its
 * target height.
 */
using App.Main;
using static Hotfix.Audio;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsZhengHe0104Block : HsGameBaseBlock
    {
        public new const string NAME = "HsZhengHe0104Block";
        private Transform _flag;
        private Camera _sceneCamera;
        /// <summary>
        /// Target world Y heights, reached after twelve raises.
        /// </summary>
        private readonly float _endFlagValue = 8.76f;
        private readonly float _endCamValue = 14.3f;
        private float _deltaY;
        private float _deltaCamY;

        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = GetCommonItemEffectPath();
            // One effect instance, reused for every answer.
            _itemEffectNum = 1;
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _flag = FindObjectInGame<Transform>("汉字@郑和军旗_互动_飘");
            _sceneCamera = FindObjectInGame<Camera>("Camera");
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            // Computed once from the start positions. Example: flag at y 2.76 gives (8.76 - 2.76)
            // / 12 = 0.5 per answer, whatever RoundCount is.
            _deltaY = (_endFlagValue - _flag.position.y) / 12f;
            _deltaCamY = (_endCamValue - _sceneCamera.transform.position.y) / 12f;
        }


        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            PlayItemEffectFlySound();
            _itemEffectTrans[0].position = item.transform.position;
            _itemEffectTrans[0].gameObject.SetActive(false);
            // Turning it off and on again re-enables the effect even when it is already active.
            _itemEffectTrans[0].gameObject.SetActive(true);
            _itemEffectTrans[0].DOMove(OnSetPos(_flag.position, _sceneCamera), 1).SetLink(_itemEffectTrans[0].gameObject).OnComplete(() =>
            {
                Sound.PlayAsync("hscharacterzhenghe.seg/audio/sound/zh0104001.ogg", Token);
                // SetRelative makes the delta an offset added to the current height instead of a
                // target.
                _flag.DOMoveY(_deltaY, 1).SetRelative().SetLink(_flag.gameObject);
                _sceneCamera.transform.DOMoveY(_deltaCamY, 1).SetRelative().SetLink(_sceneCamera.gameObject);
                // 1.2s leaves time for the 1s raise tweens to finish before the round completes.
                AddTimeOut(() =>
                {
                    base.OnAnswerRight(item);
                }, 1.2f);
            });
        }
    }
}
