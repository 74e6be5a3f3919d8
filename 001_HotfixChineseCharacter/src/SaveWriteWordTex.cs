/*
 * Turns a rendered character into a small PNG file. It reads the render texture back into a CPU
 * texture and crops it to the box around its visible pixels. It then fits that box into 22 pixels,
 * centres it on a transparent 28×28 canvas and writes it under the persistent data folder.
 * SaveWordTexture runs the three private steps in that order and destroys each intermediate
 * texture once the PNG bytes are taken.
 */
using System;
using System.IO;
using UnityEngine;

namespace Hotfix.ChineseCharacter
{
    public class SaveWriteWordTex
    {
        private Texture2D GetRenderTexturePixels(RenderTexture rt)
        {
            // ReadPixels copies from whichever render target is active, so rt is made active only
            // for the copy and the active target is cleared afterwards.
            RenderTexture.active = rt;
            Texture2D tex = new Texture2D(rt.width, rt.height, TextureFormat.ARGB32, false);
            tex.ReadPixels(new Rect(0, 0, rt.width, rt.height), 0, 0);
            tex.Apply();
            RenderTexture.active = null;
            return tex;
        }

        private Texture2D CroppedTexture(Texture2D texture)
        {
            int width = texture.width;
            int height = texture.height;
            int minX = width;
            int maxX = 0;
            int minY = height;
            int maxY = 0;

            Color[] pixels = texture.GetPixels();
            bool hasAlpha = false;

            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    // The cast to Color32 turns the test into alpha byte > 0, so a pixel with even
                    // 1/255 alpha widens the box. Example: in a 4×4 image whose only visible
                    // pixels are (1,2) and (2,3), the box is x 1..2 and y 2..3.
                    if (((Color32)pixels[x + y * width]).a > 0)
                    {
                        hasAlpha = true;
                        minX = Mathf.Min(minX, x);
                        maxX = Mathf.Max(maxX, x);
                        minY = Mathf.Min(minY, y);
                        maxY = Mathf.Max(maxY, y);
                    }
                }
            }

            // SaveWordTexture relies on getting back this same object when it compares references
            // before destroying textures.
            if (!hasAlpha)
            {
                // 没有有效像素，返回原图
                return texture;
            }

            // Both bounds are inclusive, hence the +1; the example above gives a 2×2 result.
            int newWidth = maxX - minX + 1;
            int newHeight = maxY - minY + 1;

            Texture2D croppedTexture = new Texture2D(newWidth, newHeight);

            Color[] croppedPixels = new Color[newWidth * newHeight];
            for (int y = minY; y <= maxY; y++)
            {
                for (int x = minX; x <= maxX; x++)
                {
                    // Both arrays are row-major, so the source index uses the full width and the
                    // destination index uses the cropped width.
                    int srcIndex = x + y * width;
                    int dstIndex = (x - minX) + (y - minY) * newWidth;
                    croppedPixels[dstIndex] = pixels[srcIndex];
                }
            }

            croppedTexture.SetPixels(croppedPixels);
            croppedTexture.Apply();

            return croppedTexture;
        }
        
        private Texture2D ShowScaledImage(Texture2D croppedTexture)
        {
            // 目标尺寸
            Texture2D originalImageTexture=croppedTexture;
            // The longer side is fitted to 22 pixels on a 28-pixel square, leaving at least 3
            // transparent pixels per side. Example: a 44×22 crop gives scale 0.5 and a 22×11
            // image, with offsets (28−22)/2 = 3 and (28−11)/2 = 8 by integer division.
            int targetSize = 22; // 裁剪后的目标尺寸
            int boundarySize = targetSize+6; // 多出来的边距

            // 计算缩放比例
            float scale = Mathf.Min(
                (float)targetSize / originalImageTexture.width,
                (float)targetSize / originalImageTexture.height
            );

            // 缩放后尺寸
            int scaledWidth = Mathf.RoundToInt(originalImageTexture.width * scale);
            int scaledHeight = Mathf.RoundToInt(originalImageTexture.height * scale);

            // 创建一个目标尺寸的新纹理
            Texture2D finalTexture = new Texture2D(boundarySize, boundarySize);

            // 初始化背景为透明
            int offsetX = (boundarySize - scaledWidth) / 2;
            int offsetY = (boundarySize - scaledHeight) / 2;

            for (int y = 0; y < boundarySize; y++)
            {
                for (int x = 0; x < boundarySize; x++)
                {
                    // Every canvas pixel is written: transparent outside the centred rectangle,
                    // sampled from the crop inside it.
                    if (x < offsetX || x >= offsetX + scaledWidth || y < offsetY || y >= offsetY + scaledHeight)
                    {
                        // 外边框填充透明
                        finalTexture.SetPixel(x, y, new Color(0, 0, 0, 0));
                    }
                    else
                    {
                        // 插值缩放内容
                        float u = (float)(x - offsetX) / scaledWidth;
                        // u and v run from 0 toward 1 across the rectangle, so GetPixelBilinear
                        // enlarges small crops and shrinks large ones.
                        float v = (float)(y - offsetY) / scaledHeight;
                        finalTexture.SetPixel(x, y, originalImageTexture.GetPixelBilinear(u, v));
                    }
                }
            }

            finalTexture.Apply();
            return finalTexture;
        }

        public  void SaveWordTexture(string word,RenderTexture rt,string babyId=null)
        {
            Texture2D renderedTexture = GetRenderTexturePixels(rt);
            Texture2D croppedTexture = CroppedTexture(renderedTexture);
            Texture2D scaledTexture = ShowScaledImage(croppedTexture);
            byte[] textureBytes = scaledTexture.EncodeToPNG();
            UnityEngine.Object.Destroy(scaledTexture);
            // When nothing was visible, the crop is the rendered texture itself, and destroying
            // both would destroy one object twice.
            if (croppedTexture != renderedTexture)
            {
                UnityEngine.Object.Destroy(croppedTexture);
            }
            UnityEngine.Object.Destroy(renderedTexture);
 
            string dirPath = Application.persistentDataPath + "/WordTexture";
            if (!Directory.Exists(dirPath))
            {
                Directory.CreateDirectory(dirPath);
            }

            String fileName=string.Empty;
            // The name is the id, or "guest" when no id is given, then an underscore and the word,
            // so a new image of the same word and id replaces the old file.
            if (String.IsNullOrEmpty(babyId))
            {
                fileName="guest_" + word + ".png";
            }
            else
            {
                fileName=babyId + "_" + word + ".png";
            }
            
            dirPath = dirPath + "/" + fileName;
 
            if (File.Exists(dirPath))
            {
                File.Delete(dirPath);
            }
            File.WriteAllBytes(dirPath, textureBytes);
            XPI.Log.Info("图片保存成功，路径：" + dirPath, Color.green);
        }
    }
}
