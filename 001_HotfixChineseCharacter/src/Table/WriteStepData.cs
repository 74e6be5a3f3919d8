/*
 * Holds one four-column sheet row for a writing step. SetValues copies cells 0 to 3 through
 * Finder.ToString into the four string properties, in the order that the count returned by
 * PropertyCount assumes, so values needs at least four cells.
 */
using System.Collections.Generic;
using Hotfix.Table;

namespace Hotfix.ChineseCharacter.Table
{
    
	public class WriteStepData : BaseSheet
	{
		public string CHARACTER { get; private set; } = "";
		public string InteractionType { get; private set; } = "";
		public string InterferenceTerm { get; private set; } = "";
		public string SentenceAudio { get; private set; } = "";
		public override int PropertyCount() { return 4; }
		public override void SetValues( IReadOnlyList<string> values )
		{
			CHARACTER = Finder.ToString( values[ 0 ] );
			InteractionType = Finder.ToString( values[ 1 ] );
			InterferenceTerm = Finder.ToString( values[ 2 ] );
			SentenceAudio = Finder.ToString( values[ 3 ] );
		}
    }
}
