  /*
   * Item widget that holds the hammer instance created by HsSiMaGuang0103Block, placing it at a
   * fixed local pose under the item and reactivating it whenever the item is shown, since the
   * block hides it on a correct answer.
   */
  using UnityEngine;
  
  namespace Hotfix.ChineseCharacter.History
  {
      public class HsSiMaGuang0103ItemWidget : HsGameItemBaseWidget
      {
          public Transform Hammer { get; private set; }
  
          protected HsSiMaGuang0103ItemWidget(Transform transform) : base(transform)
          {
          }
  
          public void SetItem(Transform item)
          {
              Hammer = item;
              Hammer.localPosition = new Vector3(-85, -231f, 33.86408f);
              Hammer.localEulerAngles = new Vector3(0f, 145f, 1.94f );
              Hammer.localScale = 336f * Vector3.one;
              // The same transform is also handed to the base class through _shakeTran.
              _shakeTran = item;
          }
  
          public override void ShowItem()
          {
              Hammer.gameObject.SetActive(true);
              base.ShowItem();
          }
      }
  }
