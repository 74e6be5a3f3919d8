/*
 * Game item that also stores an end point transform, set by SetEndPoint and read through EndPoint.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class CombatItemWidget:HsGameItemBaseWidget
    { 
        public Transform EndPoint { get; private set; }

        protected CombatItemWidget(Transform transform) : base(transform)
        {
        }

        public void SetEndPoint(Transform tran)
        {
            EndPoint = tran;
        }

    }
}
