/*
 * Three password-window states; 设置密码 is 0, so it is the default.
 */
namespace Hotfix.ChineseCharacter.ParentCenter
{
	//  修改密码界面的状态枚举
	public enum ChangePasswordWindowType
	{
		设置密码,
		先验证后修改密码,
		修改密码
	}
}
