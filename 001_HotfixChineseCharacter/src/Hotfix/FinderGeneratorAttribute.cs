using System;

namespace Hotfix
{
    /// <summary>
    /// 标记需要生成查找节点代码（InitFinder）的控件类，运行时没有作用
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class FinderGeneratorAttribute : Attribute
    {
    }
}
