/*
 * Command keys to show the character, update the progress bar and note a position in the materials
 * game.
 */
namespace Hotfix.ChineseCharacter.CharacterLearning.PremiumInteractionStep.P_001
{
	public static class GetCakeMaterialsGameCmds
	{
		public const string SHOW_CHARACTER = "getcakematerialsgamecmds_show_character";
		public const string UPDATE_PROGRESS_BAR = "getcakematerialsgamecmds_update_progress_bar";
		public const string NOTE_POSITION = "getcakematerialsgamecmds_note_position";
	}
}
