/*
 * Holds a knife model as Sword. SetItem stores the model, shows it and matches its layer to the
 * widget's, and ShowItem resets its scale, rotation and position before the base display.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
  /// <summary>
  /// 盘古0303 斧子 item
  /// </summary>
  public class HsPanGu0303ItemWidget : HsGameItemBaseWidget
  {
    public Transform Sword { get; private set; }

    protected HsPanGu0303ItemWidget(Transform transform) : base(transform)
    {

    }

    /// <summary>
    /// 设置斧子
    /// </summary>
    public void SetItem(Transform tf)
    {
      Sword = tf;
      tf.gameObject.SetActive(true);
      // Matching the widget's layer keeps the clone rendered by the same cameras as the widget.
      tf.gameObject.layer = this.gameObject.layer;
    }

    /// <summary>
    /// 展示道具
    /// </summary>
    public override void ShowItem()
    {
      // ShowItem sets a fixed scale, pose and position on each display, undoing the growth and
      // rotation applied when the knife flies.
      Sword.localScale = UnityEngine.Vector3.one * 500f;
      Sword.localEulerAngles = new UnityEngine.Vector3(0, 180f, 35f);
      Sword.localPosition = new UnityEngine.Vector3(15.7f, 3f, 33);
      Sword.gameObject.SetActive(true);
      base.ShowItem();
    }
  }
}
