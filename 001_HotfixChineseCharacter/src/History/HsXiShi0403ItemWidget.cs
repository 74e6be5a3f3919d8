/*
 * Binds a scene object as the widget's Weapon and as its base shake target, using the shake vector
 * (0.3, 0.3, 0).
 */
using App.Main;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
  public class HsXiShi0403ItemWidget : HsGameItemBaseWidget
  {
    public Transform Weapon { get; private set; }
    protected HsXiShi0403ItemWidget(Transform transform) : base(transform)
    {
    }

    public void SetItem(Transform item)
    {
      Weapon = item;
      _shakeVec3 = new Vector3(0.3f, 0.3f, 0);
      _shakeTran = item;
    }
  }
}
