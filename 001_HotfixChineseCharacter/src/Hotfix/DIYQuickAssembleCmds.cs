/*
 * Names the messages for choosing, showing and setting how a shell or wheel is assembled, and for
 * finishing removal of the previous part. Code receives the string values, not the member names,
 * so renaming a member changes nothing at run time while editing a value changes the name.
 */
namespace Hotfix
{
public static class DIYQuickAssembleCmds
{
    /// <summary>
    /// 设置外壳或者轮子的组装方式。（被装配完成情况，固定在车上，还是什么都不是）
    /// </summary>
    public const string SET_ASSEMBLE_OPTIONS = "diyquickassemblecmds_set_assemble_options";

    /// <summary>
    /// 显示外壳或者轮子的不同的组装方式。
    /// </summary>
    public const string SHOW_ASSEMBLE_OPTIONS = "diyquickassemblecmds_show_assemble_options";

    /// <summary>
    /// 选择外壳或者轮子的组装方式。
    /// </summary>
    public const string SELECT_ASSEMBLE_OPTIONS = "diyquickassemblecmds_select_assemble_options";

    /// <summary>
    /// 取下之前的装置完成。
    /// </summary>
    public const string TAKE_OUT_FINISH = "diyquickassembleblockcmds_take_out_finish";

}
}
