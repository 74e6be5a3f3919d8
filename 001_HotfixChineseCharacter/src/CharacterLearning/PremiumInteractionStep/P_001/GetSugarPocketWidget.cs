/*
 * Wraps the pocket model carried by the player: it finds the model, its animator and fixed anchor
 * objects, and exposes four entry points taken from the children of EnterPos. The player widget
 * drives its animations through SetBoolAnim. Init(true) marks it as the player's pocket so that
 * ResetAnim also clears the card and suffixed states.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.PremiumInteractionStep.P_001
{
	public class GetSugarPocketWidget: BaseWidgetWithSObject
	{
		
		public GameObject Model { get; private set; } 
		public Animator Model_Animator { get; private set; }
		public GameObject EnterPos { get; private set; } 
		public GameObject EndPos { get; private set; } 
		public GameObject GetSugarEffect { get; private set; }

		
		private bool _isPlayer;
		private Transform[] _points;

		protected GetSugarPocketWidget(Transform transform) : base(transform)
		{
		}

		/// <summary>
		/// EnterPos must have at least four children or GetChild throws; they are cached in child
		/// order.
		/// </summary>
		protected override void Initialize()
		{
			base.Initialize();
			_points = new Transform[4];
			for (int i = 0; i < _points.Length; i++)
			{
				_points[i] = EnterPos.transform.GetChild(i);
			}
		}

		public Transform[] GetPoints()
		{
			return _points;
		}
		
		public void Init(bool isPlayer = false)
		{
			_isPlayer = isPlayer;
		}

		/// <summary>
		/// Pockets not marked as the player's only clear Walk and Idle.
		/// </summary>
		public void ResetAnim()
		{
			if (_isPlayer)
			{
				Model_Animator.SetBool("GetCard", false);
				Model_Animator.SetBool("Walk1", false);
				Model_Animator.SetBool("Idle1", false);
			}
			
			Model_Animator.SetBool("Walk", false);
			Model_Animator.SetBool("Idle", false);
		}
		
		/// <summary>
		/// Clears the known states before setting the requested one, so the name must already carry
		/// any suffix.
		/// </summary>
		public void SetBoolAnim(string animName)
		{
			ResetAnim();
			Model_Animator.SetBool(animName, true);
		}
		
		protected override void InitFinder()
		{
			base.InitFinder();
			Model = BaseView.FindObject("汉字@吸尘器_抢糖互动_NOani_0", transform);
			Model_Animator = Model.GetComponent<Animator>();
			EnterPos = BaseView.FindObject("汉字@吸尘器_抢糖互动_NOani_0/吸尘器_ctrl/吸尘器_ctrl01/吸尘器_ctrl02", transform);
			EndPos = BaseView.FindObject("汉字@吸尘器_抢糖互动_NOani_0/吸尘器_ctrl/吸尘器_ctrl01/吸尘器_ctrl03", transform);
			GetSugarEffect = BaseView.FindObject("汉字@吸尘器_抢糖互动_NOani_0/汉字主版本_P3抢糖互动_吸尘器/吸尘器表现效果", transform);
		}
    }
}
