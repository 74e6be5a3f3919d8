/*
 * Holds one answer item's brush clone. SetItem fixes the brush's local pose and records it.
 * WritingBrushMoveTo flies the brush to a world target, snaps it back hidden and then invokes the
 * callback, and ShowItem makes it visible again.
 */
using DG.Tweening;
using UnityEngine;
using XPI;

namespace Hotfix.ChineseCharacter.History
{
	/// <summary>
	/// 汉字游戏-item
	/// </summary>
	public class HsZhangHeng0202ItemWidget : HsGameItemBaseWidget
	{
		public Transform WritingBrush { get; private set; }
		/// <summary>
		/// 毛笔的原位置
		/// </summary>
		private Vector3 _writingBrushOriginalPos;
		/// <summary>
		/// 毛笔的原角度
		/// </summary>
		private Vector3 _writingBrushOriginalRot;
		/// <summary>
		/// 毛笔的原缩放
		/// </summary>
		private Vector3 _writingBrushOriginalScale;
		protected HsZhangHeng0202ItemWidget(Transform transform) : base(transform){}
		public void SetItem(Transform item)
		{
			WritingBrush = item;
			// These fixed local values become the saved pose that WritingBrushMoveTo restores.
			WritingBrush.localPosition = new Vector3(-4.4f, 0f, 0f);
			WritingBrush.localEulerAngles = new Vector3(0.542f, 180f, 39.464f);
			WritingBrush.localScale = 436.8f * Vector3.one;
			_writingBrushOriginalPos = WritingBrush.localPosition;
			_writingBrushOriginalRot = WritingBrush.localEulerAngles;
			_writingBrushOriginalScale = WritingBrush.localScale;
			_shakeTran = item;
		}


		public override void ShowItem()
		{
			WritingBrush.gameObject.SetActive(true);
			base.ShowItem();
		}

        public void WritingBrushMoveTo(Vector3 targetPosition, Vector3 targetRotation, Transform tempParent,System.Action callback)
        {
			// The temporary parent lets the brush leave the item's hierarchy during the flight.
			// Rotation and movement each take 0.5 s, and only the movement's completion resets the
			// pose and fires callback, so the caller receives the brush already hidden.
			WritingBrush.SetParent(tempParent);
            WritingBrush.DORotate(targetRotation, 0.5f).SetLink(WritingBrush.gameObject);
			WritingBrush.DOMove(targetPosition, 0.5f).SetLink(WritingBrush.gameObject).OnComplete(() =>
			{
				WritingBrush.SetParent(transform);
				WritingBrush.localPosition = _writingBrushOriginalPos;
				WritingBrush.localEulerAngles = _writingBrushOriginalRot;
				WritingBrush.localScale = _writingBrushOriginalScale;
                WritingBrush.gameObject.SetActive(false);
				callback?.Invoke();
            });
        }
    }
}
