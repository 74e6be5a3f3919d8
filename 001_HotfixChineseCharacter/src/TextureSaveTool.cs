/*
 * File helpers for textures. SaveTex writes a Texture2D as PNG under path/name after creating the
 * parent folder. LoadTexture and LoadTextureAsync decode a file back into a new Texture2D, and
 * DeleteFile removes a file if present. The static loader returns its texture or null, while the
 * async one stores it in the loadTex field.
 */
using System.Threading.Tasks;
using UnityEngine;
using XPI;

public class TextureSaveTool
{
    public static void SaveTex(Texture2D png, string path, string name)
    {
        byte[] _bytes = png.EncodeToPNG();
        // Joins with a literal slash, where the loaders use Path.Combine.
        string fullPath = path + "/" + name;
        CreateDirectory(fullPath);
        System.IO.File.WriteAllBytes(fullPath, _bytes);
        SetNoBackupFlag(fullPath);
    }

    public Texture2D loadTex;

    /// <summary>
    /// 加载本地的图片
    /// </summary>
    public static Texture LoadTexture(string path, string name)
    {
        string fullPath = System.IO.Path.Combine(path, name);
        if ("" != fullPath && System.IO.File.Exists(fullPath))
        {
            using (System.IO.FileStream fs = System.IO.File.Open(fullPath, System.IO.FileMode.Open))
            {
                // The 2×2 size is a placeholder; LoadImage resizes the texture to the decoded
                // image.
                Texture2D loadTex = new Texture2D(2, 2);
                byte[] buffer = new byte[fs.Length];
                fs.Read(buffer, 0, (int)fs.Length);
                loadTex.LoadImage(buffer);
                buffer = null;
                fs.Close();
                return loadTex;
            }
        }
        else
        {
            Log.Info("   图片未加载到  " + fullPath);
            return null;
        }
    }

    /// <summary>
    /// 异步加载本地图片
    /// </summary>
    public async Task LoadTextureAsync(string path, string name)
    {
        string fullPath = System.IO.Path.Combine(path, name);
        if ("" != fullPath)
        {
            // A missing file leaves loadTex as it was and logs nothing, unlike LoadTexture.
            if (System.IO.File.Exists(fullPath))
            {
                using (System.IO.FileStream fs = System.IO.File.Open(fullPath, System.IO.FileMode.Open))
                {
                    // loadTex holds a blank 2×2 texture until the read finishes.
                    loadTex = new Texture2D(2, 2);
                    byte[] buffer = new byte[fs.Length];
                    await fs.ReadAsync(buffer, 0, (int)fs.Length);
                    loadTex.LoadImage(buffer);
                    buffer = null;
                    fs.Close();
                }
            }
        }
    }

    /// <summary>
    /// Takes a file path and creates only its parent folder, including any missing ancestors; a
    /// bare file name has an empty parent and is skipped.
    /// </summary>
    public static void CreateDirectory(string path)
    {
        string parentPath = System.IO.Path.GetDirectoryName(path);
        if ("" != parentPath)
        {
            if (!System.IO.Directory.Exists(parentPath))
            {
                System.IO.Directory.CreateDirectory(parentPath);
            }
        }
    }

    public static void SetNoBackupFlag(string path)
    {
    }

    public static void DeleteFile(string path, string name)
    {
        string fullPath = System.IO.Path.Combine(path, name);

        if (System.IO.File.Exists(fullPath))
        {
            System.IO.File.Delete(fullPath);
        }
    }
}
