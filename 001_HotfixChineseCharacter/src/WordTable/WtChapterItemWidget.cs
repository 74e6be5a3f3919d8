/*
 * Drives one recycled chapter header in the scrolling word table. Init must run first because
 * Refresh reads the info proxy. Refresh sets the header's height from the chapter row count and
 * places it at the table's Y for the 8- or 9-words-per-line layout. It also labels the header with
 * the chapter's lesson range. OnScrollChangeCallBack reuses the header once it scrolls past the
 * content edge: it jumps forward or back by itemChapterPreSum chapters, within the chapter bounds
 * in TableInfo.
 */
using Hotfix.ChineseCharacter.Table;
using TMPro;
using UnityEngine;

namespace Hotfix.ChineseCharacter.WordTable
{
	public class WtChapterItemWidget : BaseWidget
	{
        public int id;
		public int chapter;
		public RectTransform itemRectTran;
		
		private Transform _upperPos;
		private Transform _bottomPos;
		private Transform _contentUpperPos;
		private Transform _contentBottomPos;
		private TMP_Text _text;
		private WordInfoProxy _infoProxy;
		private Vector3 _pos;
		
		protected override void Initialize()
		{
			
		}
		
		public void Init(Transform contentUpperPos,Transform contentBottomPos)
		{
			_contentUpperPos = contentUpperPos;
			_contentBottomPos = contentBottomPos;
			_infoProxy = AppCore.Facade.GetProxy<WordInfoProxy>("WordInfoProxy");
		}
		
		
		public void Refresh(int chapter)
		{
			this.chapter = chapter;
			var tableChapter = Hotfix.Table.Finder.Get<WordTableChapter>(chapter);
			float finalHeight = _infoProxy.chapterLinrHeight;
			if (tableChapter != null)
			{
				// Height is the chapter line plus one item height per word row. For example,
				// chapterLinrHeight 100 with Count9 3 and itemHeight 120 in the 9-per-line layout
				// gives 100 + 360 = 460.
				finalHeight = _infoProxy.chapterLinrHeight + (_infoProxy.lineWordSum == 9 ? tableChapter.Count9 : tableChapter.Count8) * _infoProxy.itemHeight;
			}
			itemRectTran.sizeDelta = new Vector2(itemRectTran.sizeDelta.x, finalHeight);

			var configProxy = AppCore.Facade.GetProxy<ConfigProxy>("CommonProxy");
			_text.text = string.Format("{0}-{1}课", configProxy.GetChapterMinCheckpoint(chapter), configProxy.GetChapterMaxCheckpoint(chapter));

			_pos = itemRectTran.anchoredPosition3D;
			// With no table row, the header keeps only the chapter line height and sits at y 0.
			_pos.y = tableChapter == null ? 0 : ((_infoProxy.lineWordSum == 9) ? tableChapter.PosY9 : tableChapter.PosY8);
			itemRectTran.anchoredPosition3D = _pos;
		}
		
		public void OnScrollChangeCallBack(TableInfo info, bool isUp)
		{
			if (isUp)
			{
				// Scrolling up, once the header's bottom marker rises above the content's top
				// marker, it is reused further down the list. With itemChapterPreSum 4, chapter 2
				// becomes chapter 6, but only if 6 does not exceed maxChapter.
				if (_bottomPos.position.y > _contentUpperPos.position.y && chapter + _infoProxy.itemChapterPreSum <= info.maxChapter)
				{
					Refresh(chapter + _infoProxy.itemChapterPreSum);
				}
			}
			else
			{
				// This mirrors the upward case: once the top marker falls below the content's
				// bottom marker, the header moves back by itemChapterPreSum, but not below
				// minChapter.
				if (_upperPos.position.y < _contentBottomPos.position.y && chapter - _infoProxy.itemChapterPreSum >= info.minChapter)
				{
					Refresh(chapter - _infoProxy.itemChapterPreSum);
				}
			}
		}

		protected WtChapterItemWidget(UnityEngine.Transform transform) : base(transform)
		{
		}

		protected override void InitFinder()
		{
			itemRectTran = transform.GetComponent<RectTransform>();
			_upperPos = BaseView.FindObject("upperPos", transform).transform;
			_bottomPos = BaseView.FindObject("bottomPos", transform).transform;
			_text = BaseView.FindObject("Text", transform).GetComponent<TMP_Text>();
		}
	}
}
