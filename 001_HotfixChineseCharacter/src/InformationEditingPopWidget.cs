//Prefab(原预制体) Path_Ref:_com#accountcenter/prefab/informationeditingpop.prefab

using UnityEngine;
using UnityEngine.Events;

namespace Hotfix.ChineseCharacter
{
	/// <summary>
	/// Wraps the information-editing popup prefab at AB and adds no behaviour of its own. Both
	/// constructors and InitFinder pass straight through to BaseWidget, and one constructor also
	/// forwards a parent object.
	/// </summary>
	public class InformationEditingPopWidget : BaseWidget
	{
		public const string AB = "_com#accountcenter/prefab/informationeditingpop.prefab";

		public InformationEditingPopWidget(Transform transform) : base(transform)
		{
		}

		protected InformationEditingPopWidget(Transform transform, object parent) : base(transform, parent)
		{
		}

		protected override void InitFinder()
		{
			base.InitFinder();
		}
		
	}
}
