/*
 * Contract that returns raw bytes for a sheet looked up by name.
 */
namespace Hotfix.Table
{
    public interface ISheetLoader
    {
        byte[] LoadData(string sheetName);
    }
}
