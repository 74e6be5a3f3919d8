/*
 * Holds one picture-book page: its LrcContent list, created empty, a cover texture and a page
 * index.
 */
using System.Collections.Generic;
using Hotfix.ChineseCharacter.AgeReading;
using UnityEngine;

public class PicBookPageData
{
    public List<LrcContent> content = new List<LrcContent>();
    public Texture2D coverTexture;
    public int pageIndex;
}
