/*
 * Homeland enums, each valued from 0; DecoratePartType's default is 无, and HlTowerBossType has
 * seven members valued 0 to 6.
 */
namespace Hotfix.ChineseCharacter.Homeland
{
	//  装扮部件类型
	public enum DecoratePartType
	{
		无,
		头,
	}

	public enum SpriteDecorateType
	{
		帽子,
		头饰,
		贴贴纸,
	}

	public enum SimpleAnimationType
	{
		果冻效果,//果冻效果

	}

	public enum HlTowerBossType
	{
		厨师,
		画家,
		裁缝,
		清洁工,
		打伞人,
		魔术师,
		小丑,

	}

	public enum HlTowerTurnTableGiftType
	{
		小红花,
		换题,
		种子,
		建筑,
		食物,
		谢谢参与,
	}

	public enum PaintBucketColorType
	{
		木,
		黄,
		蓝,
		红,
		紫,
	}
}
