/*
 * Ice obstacle that breaks after two hits from a car or dragged piece. The first hit swaps model 0
 * for model 1, shakes the obstacle and renames it unItem. The second hit detaches and shows the
 * child-2 effect, disables the collider and hides the obstacle.
 */
using App.Main;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.LearnStep
{
    public class BCIceObstacleItemWidget : BCObstacleItemWidget
    {
        private int _count;

        private GameObject _effect;
        private GameObject[] _models;

        protected BCIceObstacleItemWidget(Transform transform) : base(transform)
        {

        }

        public override void Init()
        {
            base.Init();
            
            gameObject.HandleOnCollisionEnterEvent(OnCollisionEnter);

            // Child order is fixed: children 0 and 1 are the models shown before and after the
            // first hit, and child 2 is the effect shown on the second hit.
            _effect = transform.GetChild(2).gameObject;
            _models = new GameObject[2]
            {
                transform.GetChild(0).gameObject,
                transform.GetChild(1).gameObject,
            };
        }

        protected override void OnDispose()
        {
            gameObject.UnHandleOnCollisionEnterEvent(OnCollisionEnter);
        }

        protected override void OnCollisionEnter(object obj)
        {
            string name = ((Collision)obj).gameObject.name;
            if (name.Contains("CarItem") || name.Contains("DragItem"))
            {
                _count += 1;
                if (_count >= 2)
                {
                    _effect.SetActive(true);
                    // Reparenting the effect to the area keeps it active after this object is
                    // deactivated below, since deactivating a parent also hides its children.
                    _effect.transform.SetParent(transform.parent);
                    EffectManager.ShowHolders(_effect.name, _effect);
                    _collider.enabled = false;
                    gameObject.SetActive(false);
                }
                else
                {
                    _models[0].SetActive(false);
                    _models[1].gameObject.SetActive(true);
                    transform.DOShakePosition(0.3f, 0.05f).SetLink(gameObject);
                    gameObject.name = "unItem";
                }
            }
        }
    }
}
