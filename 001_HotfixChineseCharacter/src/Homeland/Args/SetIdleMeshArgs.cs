/*
 * Argument object holding a single boolean, hasHair, for setting an idle mesh.
 */
namespace Hotfix.ChineseCharacter.Homeland.Args
{
    public class SetIdleMeshArgs
    {
        /// <summary>
        /// 是否有刘海
        /// </summary>
        public bool hasHair;
    }
}
