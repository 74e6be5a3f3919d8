// Stand-in for the app's XXTEA cipher. The code's old save files are not decoded here: Decrypt logs
// the request and gives no data, so the old data counts as unreadable.
using UnityEngine;

public static class XXTEA
{
    public static byte[] Decrypt(byte[] data, string key)
    {
        Debug.LogWarning($"[XXTEA] Decrypt of {(data != null ? data.Length : 0)} bytes: no cipher here, no data");
        return null;
    }
}
