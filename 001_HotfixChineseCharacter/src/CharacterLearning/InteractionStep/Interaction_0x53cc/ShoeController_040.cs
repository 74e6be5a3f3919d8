/*
 * Controls one pressable shoe in the matching game. Init stores its type and the cabinet's
 * callback, scales it to 1, and registers OnPointerDown for touch. A press lights a glow, disables
 * the collider, sets state 1, enlarges the shoe and reports (type, this) to the cabinet. The
 * cabinet answers through MatchingResult: a match sets state 10, which SetBoxCol then leaves
 * alone, while a mismatch animates the shoe back and only then returns it to state 0 with its
 * collider on.
 */
using System;
using Babybus.Evo.Gestures;
using DG.Tweening;
using Hotfix.ChineseCharacter;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x53cc
{
    public class ShoeController_040 : BaseWidgetWithSObject
    {
        public BoxCollider Box { get; private set; }
        //状态
        public int state = 0;
        //种类
        private int _type;
        public int Type
        {
            get => _type;
            private set => _type = value;
        }
        private Transform _thisTrans;
        private Action<int, ShoeController_040> _clickCallBack;

        private GameObject _tailGameObject;
        public void Init(int type,Action<int,ShoeController_040> clickCallBack)
        {
            state = 0;
            _thisTrans = transform;
            _type = type;
            _clickCallBack = clickCallBack;
            // The first child must contain the named trail object. Find returns null otherwise,
            // and reading .gameObject then throws.
            _tailGameObject =  transform.GetChild(0).Find("拖尾").gameObject;
            _thisTrans.DOScale(1f, 0.3f).SetEase(Ease.Linear)
                .SetLink(_thisTrans.gameObject);
            gameObject.OnDown(OnPointerDown);
        }


        public  void OnPointerDown()
        {
            Audio.Sound.Play("z_0x53cc.seg/audio/sound/sfxcgxzshuang15106.ogg", false);
            App.Main.EffectManager.ShowHolders("鞋子发光特效", gameObject);
            // The collider is turned off at once, so the same shoe cannot be pressed again and
            // compared with itself.
            Box.enabled = false;
            state = 1;
            _thisTrans.DOScale(1.2f, 0.2f).SetEase(Ease.InBack)
                .SetLink(_thisTrans.gameObject);
            _clickCallBack?.Invoke(_type, this);
        }

        /// <summary>
        /// 匹配结果
        /// </summary>
        /// <param name="isCorrect"></param>
        public void MatchingResult(bool isCorrect)
        {
            if (isCorrect)
            { 
                state = 10;
            }
            else
            {
                App.Main.EffectManager.DestoryHolders("鞋子发光特效",gameObject);
                // Shakes the y rotation by up to 30 for 0.2 s with 2 vibrations and no randomness,
                // then scales back to 1 over 0.2 s.
                _thisTrans.DOShakeRotation(.2f, new Vector3(0, 30, 0), 2, 0)
                    .SetLink(_thisTrans.gameObject)
                    .OnComplete(() =>
                    {
                        _thisTrans.DOScale(1f, 0.2f).SetEase(Ease.Linear)
                            .SetLink(_thisTrans.gameObject).OnComplete(() =>
                            {
                                // State and collider are restored only after both tweens finish,
                                // about 0.4 s, so the shoe cannot be pressed mid-animation.
                                state = 0;
                                Box.enabled = true;
                            });
                    });
            }
        }

        //设置碰撞体
        public void SetBoxCol(bool isEnable)
        {
            // Matched shoes keep their collider as it is.
            if (state != 10)
            {
                Box.enabled = isEnable;
            }
        }

        public void ShowTailEffect(bool isShow)
        {
            if (isShow)
            {
                App.Main.EffectManager.ShowHolders("拖尾",gameObject);
                // Puts the trail object on layer 12, the layer the cabinet uses for pressed shoes
                // and the line effect.
                App.Main.GameObjectExtension.SetLayer(_tailGameObject, 12,true);
            }
            else
            {
                App.Main.EffectManager.HideHolders("拖尾",gameObject);
            }
        }

        public void UnableEffect()
        {
            ChineseCharacterUtility.Invoke(RefSObject, .3f, () =>
            {

            });
        }

        public void Shake()
        {
            // Used by the cabinet's hint callback: 0.5 s, up to 30 on y, 10 vibrations, randomness
            // 90.
            _thisTrans.DOShakeRotation(.5f, new Vector3(0, 30, 0), 10, 90)
                .SetLink(_thisTrans.gameObject);
        }

        protected ShoeController_040(Transform transform) : base(transform)
        {
        }

        #region Finder
        protected override void InitFinder()
        {
            base.InitFinder();
            // OnPointerDown, MatchingResult and SetBoxCol all rely on this collider being found
            // here.
            Box = gameObject.GetComponent<BoxCollider>();
        }
        public void FindOutside(Transform outParent)
        {

        }
        #endregion
    }
}
