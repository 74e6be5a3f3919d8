/*
 * Each right answer flies one effect from the chosen word to the dragon, which grows, eats, and
 * consumes one of the effects placed under the spawn point. A run of timers then drives the
 * sounds, the shrink and the curved flight of that effect, and finally ends the round.
 * InitGameData depends on FindGameObject having already filled the scene references. It collects
 * the spawn point's children, sets fog, hides a background object, computes the dragon target once
 * and starts loading rain. After the last round the dragon drops to its fall point and the camera
 * moves before base handling runs.
 */
using System;
using App.Main;
using static Hotfix.Audio;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsHuangDi0104Block : HsGameBaseBlock
    {
        private Transform[] _effects;
        private Transform _dragonTransform;
        private Vector3 _dragonScreenPos;
        /// <summary>
        /// Index into _effects of the spawned effect consumed by the current round.
        /// </summary>
        private int _currentIndex;
        public const string NAME = "HsHuangDi0104Block";
        private Camera _sceneCamera;
        private Animator _dragon;
        private Transform _effectEndPoint;
        private Transform _effectBornPoint;
        private Transform _dragonFallPoint;
        private GameObject _swallowEffect;
        private Transform _cameraEndPoint;
        protected override void InitData()
        {
            base.InitData();
            this._itemEffectPath = "historystory.seg/effect/汉字魔法特效/汉字魔法特效.prefab";
            this._itemEffectNum = 1;
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            // Each child of the spawn point becomes one consumable effect, in child order.
            int childCount = _effectBornPoint.childCount;
            _effects = new Transform[childCount];
            for (int i = 0; i < childCount; i++)
            {
                _effects[i] = _effectBornPoint.GetChild(i);
            }

            RenderSettings.fog = true;
            RenderSettings.fogColor = Color.black;
            RenderSettings.fogStartDistance = -10;
            RenderSettings.fogEndDistance = 45;
            GameObject.Find("通用背景").SetActive(false);
            // Scaling and moving act on the animator's parent, so the animator's own transform
            // stays free for its animations.
            this._dragonTransform = this._dragon.transform.parent;
            this._dragonScreenPos = this.OnSetPos(this._dragonTransform.position, _sceneCamera);
            // After mapping, the depth is replaced with -50, so the word effect flies to that z
            // rather than the mapped one.
            this._dragonScreenPos.z = -50;
            LoadRainEffect();
        }

        /// <summary>
        /// Because this is async void, InitGameData does not wait for it, and the rain appears
        /// whenever the load completes.
        /// </summary>
        private async void LoadRainEffect()
        {
            var effectRes = await AppCore.Res.LoadAsync<GameObject>("historystory.seg/effect/下雨特效/下雨特效.prefab", this.Token);
            // The property pattern rejects both a null result and one that has not finished
            // loading.
            if (effectRes is { IsLoaded: true } && !this.Destroyed)
            {
                Transform effect = UnityEngine.Object.Instantiate(effectRes.Result, AppCore.UI.UIRoot.transform).transform;
                effect.localPosition = new Vector3(0, 0, 116);
                effect.localEulerAngles = new Vector3(90, 0, 180);
            }
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            this.PlayItemEffectRightSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            Sound.PlayAsync("historystory.seg/audio/sound/hdty0000015.ogg", this.Token);
            Transform effectTransform = this._itemEffectTrans[0];
            GameObject effectObj = effectTransform.gameObject;
            effectTransform.position = item.WordTransform.position;
            effectObj.SetActive(false);
            effectObj.SetActive(true);
            // The steps are chained: the word effect flies for 1 s, then the dragon scales to 1.5
            // with OutBack for 1 s, then the timers below start.
            effectTransform.DOMove(this._dragonScreenPos, 1).OnComplete(() =>
            {
                this._dragonTransform.DOScale(1.5f, 1).SetEase(Ease.OutBack).OnComplete(() =>
                {
                    Transform currentEffect = this._effects[this._currentIndex];
                    this._dragon.SetTrigger("Eat");
                    // All the timers count from the end of the dragon's growth: 1 s swallow
                    // effect, 1.15 s flight and shrink, 2.45 s sound, 2.9 s hide and 3.4 s
                    // wrap-up.
                    AddTimeOut(() =>
                    {
                        // Hiding and then showing the holders restarts the swallow effect on every
                        // round.
                        EffectManager.HideHolders(this._swallowEffect.name, this._swallowEffect);
                        EffectManager.ShowHolders(this._swallowEffect.name, this._swallowEffect);
                    }, 1);

                    Sound.PlayAsync("hscharacterhuangdi.seg/audio/sound/hdhd0104001.ogg", this.Token);
                    // The shrink would run from 1.15 s to 3.65 s, but the 2.9 s timer hides the
                    // effect and kills its tweens first.
                    currentEffect.DOScale(0, 2.5f).SetDelay(1.15f).SetLink(currentEffect.gameObject);
                    AddTimeOut(() =>
                    {
                        Sound.PlayAsync("hscharacterhuangdi.seg/audio/sound/hdhd0104002.ogg", this.Token);
                    }, 2.45f);
                    AddTimeOut(() =>
                    {
                        currentEffect.gameObject.SetActive(false);
                        currentEffect.DOKill();
                    }, 2.9f);

                    AddTimeOut(() =>
                    {
                        Vector3[] paths = new Vector3[3];
                        paths[0] = currentEffect.position;
                        paths[2] = this._effectEndPoint.position;
                        // The midpoint keeps the start height. For example, start (0,2,0) and end
                        // (4,0,0) give a midpoint of (2,2,0), so the curve stays level before it
                        // drops.
                        paths[1] = paths[0] + (paths[2] - paths[0]) * 0.5f;
                        paths[1].y = paths[0].y;
                        currentEffect.DOPath(paths, 1, PathType.CatmullRom).SetLink(currentEffect.gameObject);
                    }, 1.15f);

                    AddTimeOut(() =>
                    {
                        this._dragon.SetTrigger("Idle");
                        this._currentIndex++;
                        // On reaching 6 the index wraps to 0 only when more rounds follow. With
                        // RoundCount 8, rounds 7 and 8 reuse children 0 and 1.
                        if (this._currentIndex == 6 && this._currentIndex < this.RoundCount)
                        {
                            this._currentIndex = 0;
                        }

                        effectObj.SetActive(false);

                        // The dragon returns from 1.5 to 1.35 scale before the next answer.
                        this._dragonTransform.DOScale(1.35f, 0.5f).SetLink(_dragonTransform.gameObject);
                        this._currentRoundCount += 1;
                        if (this._currentRoundCount == this.RoundCount)
                        {
                            // On the last round, every spawned effect is hidden, including any not
                            // yet consumed.
                            for (int j = 0; j < this._effects.Length; j++)
                            {
                                this._effects[j].gameObject.SetActive(false);
                            }

                            // The base handling runs only after both the 1 s dragon fall and the 1
                            // s camera move complete.
                            this._dragonTransform.DOMove(this._dragonFallPoint.position, 1).OnComplete(() =>
                            {
                                this._sceneCamera.transform.DOMove(this._cameraEndPoint.position, 1).OnComplete(() =>
                                {
                                    base.OnAnswerRight(item);
                                }).SetLink(this._sceneCamera.gameObject);
                                _dragon.SetTrigger("Happy");
                            }).SetLink(this._dragonTransform.gameObject);
                        }
                        else
                        {
                            base.OnAnswerRight(item);
                        }
                    }, 3.4f);
                }).SetLink(effectObj);
            }).SetLink(effectObj);
        }


        protected override void FindGameObject()
        {
            base.FindGameObject();
            this._sceneCamera = base.FindObjectInGame<Camera>("Camera");
            this._dragon = base.FindObjectInGame<Animator>("应龙/应龙_NOani_0");
            this._swallowEffect = base.FindObjectInGame<Transform>("应龙/龙吸气特效").gameObject;
            this._effectEndPoint = base.FindObjectInGame<Transform>("吞风坐标点");
            this._effectBornPoint = base.FindObjectInGame<Transform>("生成位置");
            this._dragonFallPoint = base.FindObjectInGame<Transform>("应龙落点");
            this._cameraEndPoint = base.FindObjectInGame<Transform>("相机落点");
        }
    }
}
