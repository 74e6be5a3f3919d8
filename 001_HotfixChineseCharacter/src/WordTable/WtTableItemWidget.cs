/*
 * Drives one recycled row of word cells in the scrolling word table. Initialize creates a cell
 * widget for each child of "Words", and Init hands every cell the proxies it needs. Refresh builds
 * the row's characters into a StringBuilder, one character per cell, and hides any cells left
 * over. In the "全部" mode it reads the row from the WordTableLine table. In the filtered modes it
 * slices the matching list in gradeWord. OnScrollChangeCallBack reuses the row once it scrolls
 * past the content edge, jumping itemPreSum rows after bounds checks.
 */
using System.Text;
using Hotfix.ChineseCharacter.Table;
using UnityEngine;

namespace Hotfix.ChineseCharacter.WordTable
{
	public class WtTableItemWidget : BaseWidget
	{
        public int id;
		/// <summary>
		/// Row key in WordTableLine. It is meaningful only in the "全部" mode; the filtered modes
		/// pass 0.
		/// </summary>
		public int indexInAll;
		/// <summary>
		/// One-based position of the row in the current list. It drives the slice, the Y position
		/// and the scroll bounds.
		/// </summary>
		public int indexInBook;
		public WtWordWidget[] words;
		public RectTransform itemRectTran;
		private Transform _upperPos;
		private Transform _bottomPos;
		private Transform _contentUpperPos;
		private Transform _contentBottomPos;
		private ComUtilityPorxy _comUtilityPorxy;
		private WordTableProxy _proxy;
		private WordInfoProxy _infoProxy;
		private Vector3 _tempPos;
		
		/// <summary>
		/// Reused on every Refresh. Each character becomes one cell.
		/// </summary>
		private StringBuilder _wordStrList = new StringBuilder();
		
		protected override void Initialize()
		{
			var wordsParent = BaseView.FindObject("Words", transform).transform;
			words = new WtWordWidget[wordsParent.childCount];
            for (var i = 0; i < wordsParent.childCount; i++)
            {
                words[i] = AddWidget<WtWordWidget>(wordsParent.GetChild(i));
            }
		}
		
		public void Init(Transform contentUpperPos,Transform contentBottomPos)
		{
			_contentUpperPos = contentUpperPos;
			_contentBottomPos = contentBottomPos;
			_comUtilityPorxy = AppCore.Facade.GetProxy<ComUtilityPorxy>("ComUtilityPorxy");
			_proxy = AppCore.Facade.GetProxy<WordTableProxy>("WordTableProxy");
			_infoProxy = AppCore.Facade.GetProxy<WordInfoProxy>("WordInfoProxy");
			var downloadProxy = AppCore.Facade.GetProxy<WordDownloadProxy>("WordDownloadProxy");
			for (int i = 0; i < words.Length; i++)
			{
				words[i].Init(_proxy,downloadProxy);
			}
		}
		public void Refresh(int indexAll, int indexBook, GradeWord gradeWord,WordType wordType)
		{
			// Rows are one-based, so index 0 is ignored and the row keeps its previous content.
			if (indexBook == 0)
			{
				return;
			}
			this.indexInAll = indexAll;
			this.indexInBook = indexBook;
			_wordStrList.Clear();
			
			itemRectTran.name = indexBook.ToString();
			var wordTableLine = Hotfix.Table.Finder.Get<WordTableLine>(indexAll);
			if (wordType == WordType.全部)
			{
				if (wordTableLine != null)
				{
					string iconWords = _infoProxy.lineWordSum == 9 ? wordTableLine.GetWords9(indexAll) : wordTableLine.GetWords8(indexAll);
					_wordStrList.Append(iconWords);

					_tempPos = Vector3.zero;
					_tempPos.y = _infoProxy.lineWordSum == 9 ? wordTableLine.PosY9 : wordTableLine.PosY8;
					itemRectTran.anchoredPosition3D = _tempPos;
				}
			}
			else
			{
				// Takes this row's slice of the selected list. For example, with lineWordSum 9 and
				// indexInBook 3, indices 18 to 26 are read. Indices past the end of the list are
				// skipped, leaving the last row short.
				for (int i = (indexInBook - 1) * _infoProxy.lineWordSum; i < indexInBook * _infoProxy.lineWordSum; i++)
				{
					if (wordType == WordType.学错字)
					{
						if (i < gradeWord.wrongWords.Count)
						{
							_wordStrList.Append(gradeWord.wrongWords[i]);
						}
					}
					else if (wordType == WordType.已学习)
					{
						if (i < gradeWord.learnedWords.Count)
						{
							_wordStrList.Append(gradeWord.learnedWords[i]);
						}
					}
					else if (wordType == WordType.未学习)
					{
						if (i < gradeWord.unLearnedWords.Count)
						{
							_wordStrList.Append(gradeWord.unLearnedWords[i]);
						}
					}
					else if (wordType == WordType.已跳过)
					{
						if (i < gradeWord.skipWords.Count)
						{
							_wordStrList.Append(gradeWord.skipWords[i]);
						}
					}
				}

				_tempPos = Vector3.zero;
				// Rows stack downward by item height. With indexInBook 3 and itemHeight 120, the
				// row sits at y -240.
				_tempPos.y = -(indexInBook - 1) * _infoProxy.itemHeight; 
				itemRectTran.anchoredPosition3D = _tempPos;
				
			}
			
			for (int i = 0; i < words.Length; i++)
			{
				// Cells with no matching character are hidden.
				if (i < _wordStrList.Length)
				{
					words[i].Refresh(_wordStrList[i].ToString(), wordType);
				}
				else
				{
					words[i].gameObject.SetActive(false);
				}
			}
		}
		
		public void OnScrollChangeCallBack(TableInfo info, bool isUp)
		{
			if (isUp)
			{
				if (_bottomPos.position.y > _contentUpperPos.position.y)
				{
					CompareNextItem(info);
				}
			}
			else
			{
				if (_upperPos.position.y < _contentBottomPos.position.y)
				{
					CompareLastItem(info);
				}
			}
		}
		
		private void CompareNextItem(TableInfo info)
		{
			if (info.wordType == WordType.全部)
			{
				// In the "全部" mode, indexInBook + minline - 1 is treated as a line number. For
				// example, indexInBook 5, itemPreSum 10 and minline 3 give 17, and the jump stops
				// if 17 exceeds maxline.
				if (indexInBook + _infoProxy.itemPreSum + info.minline - 1 > info.maxline)
				{
					return;
				}
			}
			else
			{
				if (info.wordType == WordType.学错字)
				{
					// The jump stops when the target row's first word index is past the list. For
					// example, indexInBook 2, itemPreSum 8 and lineWordSum 9 give index 81, so the
					// jump needs at least 82 wrong words.
					if ((indexInBook + _infoProxy.itemPreSum - 1) * _infoProxy.lineWordSum >= info.gradeWord.wrongWords.Count)
					{
						return;
					}
				}
				else if (info.wordType == WordType.已学习)
				{
					if ((indexInBook + _infoProxy.itemPreSum - 1) * _infoProxy.lineWordSum >= info.gradeWord.learnedWords.Count)
					{
						return;
					}
				}
				else if (info.wordType == WordType.未学习)
				{
					if ((indexInBook + _infoProxy.itemPreSum - 1) * _infoProxy.lineWordSum >= info.gradeWord.unLearnedWords.Count)
					{
						return;
					}
				}
				else if (info.wordType == WordType.已跳过)
				{
					if ((indexInBook + _infoProxy.itemPreSum - 1) * _infoProxy.lineWordSum >= info.gradeWord.skipWords.Count)
					{
						return;
					}
				}
			}

			if (info.wordType == WordType.全部)
			{
				Refresh((indexInAll + _infoProxy.itemPreSum), indexInBook + _infoProxy.itemPreSum, info.gradeWord,info.wordType);
			}
			else
			{
				Refresh(0, indexInBook + _infoProxy.itemPreSum, info.gradeWord,info.wordType);
			}
		}
		
		private void CompareLastItem(TableInfo info)
		{
			// Moving back stops once the target row would fall to 0 or below.
			if (indexInBook - _infoProxy.itemPreSum <= 0)
			{
				return;
			}
			if (info.wordType == WordType.全部)
			{
				Refresh(indexInAll - _infoProxy.itemPreSum, indexInBook - _infoProxy.itemPreSum, info.gradeWord,info.wordType);
			}
			else
			{
				Refresh(0, indexInBook - _infoProxy.itemPreSum, info.gradeWord,info.wordType);
			}
		}

		protected WtTableItemWidget(UnityEngine.Transform transform) : base(transform)
		{
		}

		protected override void InitFinder()
		{
			itemRectTran = transform.GetComponent<RectTransform>();
			_upperPos = BaseView.FindObject("upperPos", transform).transform;
			_bottomPos = BaseView.FindObject("bottomPos", transform).transform;
		}
	}
}
