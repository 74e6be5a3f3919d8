/*
 * Item widget that remembers the water pool transform it was placed over; the block sets the pool
 * in `InitItems` and reads it on a right answer.
 */
using Animancer;
using Babybus.Evo.Gestures;
using DG.Tweening;
using Hotfix.ChineseCharacter;
using Hotfix.ChineseCharacter.History;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsSuiRen0102ItemWidget : HsGameItemBaseWidget
    {
        protected HsSuiRen0102ItemWidget(Transform transform) : base(transform)
        {

        }

        public Transform Pool { get; private set; }
        public void SetPool(Transform pool) => Pool = pool;
    }
}
