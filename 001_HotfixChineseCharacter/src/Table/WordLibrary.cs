/*
 * Holds one row of a word sheet: SetValues takes the row's cells as strings in a fixed column
 * order and turns each into a typed property through Finder. PropertyCount reports 18, which
 * matches the indices 0 to 17 that SetValues reads. A column that is added or moved needs both
 * members changed together.
 */
using System.Collections.Generic;
using Hotfix.Table;

namespace Hotfix.ChineseCharacter.Table
{
    
	public class WordLibrary : BaseSheet
	{
		/// <summary>
		/// Every string and array property starts empty rather than null, so reads made before
		/// SetValues runs return blanks.
		/// </summary>
		public string WORD { get; private set; } = "";
		public string Pinyin { get; private set; } = "";
		public string WordStructure { get; private set; } = "";
		public int Lesson { get; private set; }
		/// <summary>
		/// Returns its argument unchanged and does not read this row's Lesson property.
		/// </summary>
		public int GetLessonId(int lesson) {
            return lesson;
        }
		public int StrokesCount { get; private set; }
		public string[] Strokes { get; private set; } = System.Array.Empty<string>();
		public string[] Terms { get; private set; } = System.Array.Empty<string>();
		public string[] TermPinyins { get; private set; } = System.Array.Empty<string>();
		public string[] Sentences { get; private set; } = System.Array.Empty<string>();
		public string[] SentenceMarks { get; private set; } = System.Array.Empty<string>();
		public string[] InterferenceTerms { get; private set; } = System.Array.Empty<string>();
		public string[] InterferenceSentenceTerms { get; private set; } = System.Array.Empty<string>();
		public string WTerm { get; private set; } = "";
		public string WPinyin { get; private set; } = "";
		public string WSentenceAudio { get; private set; } = "";
		public string RTerm { get; private set; } = "";
		public string RPinyin { get; private set; } = "";
		public bool Xiangxing { get; private set; }
		public override int PropertyCount() { return 18; }
		/// <summary>
		/// Requires values to hold at least 18 cells in sheet column order, where cell i feeds the
		/// i-th property assigned below; for example, values[3] becomes Lesson and values[17]
		/// becomes Xiangxing.
		/// </summary>
		public override void SetValues( IReadOnlyList<string> values )
		{
			WORD = Finder.ToString( values[ 0 ] );
			Pinyin = Finder.ToString( values[ 1 ] );
			WordStructure = Finder.ToString( values[ 2 ] );
			Lesson = Finder.ToInt( values[ 3 ] );
			StrokesCount = Finder.ToInt( values[ 4 ] );
			// Columns 5 to 11 are list cells, and each is parsed by Finder.ToStringArray with the
			// flag set to true.
			Strokes = Finder.ToStringArray( values[ 5 ], true );
			Terms = Finder.ToStringArray( values[ 6 ], true );
			TermPinyins = Finder.ToStringArray( values[ 7 ], true );
			Sentences = Finder.ToStringArray( values[ 8 ], true );
			SentenceMarks = Finder.ToStringArray( values[ 9 ], true );
			InterferenceTerms = Finder.ToStringArray( values[ 10 ], true );
			InterferenceSentenceTerms = Finder.ToStringArray( values[ 11 ], true );
			WTerm = Finder.ToString( values[ 12 ] );
			WPinyin = Finder.ToString( values[ 13 ] );
			WSentenceAudio = Finder.ToString( values[ 14 ] );
			RTerm = Finder.ToString( values[ 15 ] );
			RPinyin = Finder.ToString( values[ 16 ] );
			Xiangxing = Finder.ToBool( values[ 17 ] );
		}
    }
}
