/*
 * Holds one character as a set of stroke widgets plus the render texture they draw into. Init
 * builds a WritingStrokeWidget for each stroke from the child transforms named "1", "2" and so on,
 * and creates one 128-pixel square texture. StartWrite cleans that texture and gives it to the
 * stroke being written, so the strokes share it one at a time. The colour and finish methods reach
 * stroke widgets by index, and OnDispose removes them and frees the texture.
 */
using Hotfix.ChineseCharacter.Data;
using UnityEngine;
using static Hotfix.ChineseCharacter.ChineseCharacterUtility;

namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// 单个汉字
    /// </summary>
    public class WritingWordWidget : BaseWidget
    {
        public WritingStrokeWidget[] strokes;

        readonly int _textureSize = 128;

        RenderTexture _strokeTexture;

        protected WritingWordWidget(Transform trans) : base(trans)
        {
        }

        public void Init(WordStroke strokeData, bool isModel = false)
        {
            strokes = new WritingStrokeWidget[strokeData.strokes.Length];
            var shader = Shader.Find("Babybus/Unlit/Color Texture");
            for (int i = 0; i < strokeData.strokes.Length; i++)
            {
                // Stroke i is bound to the child named i + 1, so the prefab needs one child per
                // stroke, numbered from "1".
                strokes[i] = AddWidget<WritingStrokeWidget>(transform.Find((i + 1).ToString()));
                strokes[i].Init(shader, isModel);
                if (!isModel)
                {
                    // Earlier strokes sit further back on z: with three strokes, stroke 0 gets
                    // 0.02, stroke 1 gets 0.01 and stroke 2 gets 0.
                    strokes[i].transform.localPosition = new Vector3(0, 0, (strokeData.strokes.Length - 1 - i) * 0.01f);
                }
            }

            _strokeTexture = CreateRenderTexture(_textureSize, _textureSize, "写-模块");
        }

        public void ChangeStrokesColor(int index, Color color)
        {
            // An index past the end is ignored here, and GetStrokesColor returns white for one;
            // the other index methods make no such test.
            if (index < strokes.Length)
            {
                strokes[index].SetColor(color);
            }
        }

        public void ResetStrokesColor(Color color)
        {
            for (int i = 0; i < strokes.Length; i++)
            {
                strokes[i].SetColor(color);
            }
        }

        public void SetFinishAllStroke(Color color)
        {
            for (int i = 0; i < strokes.Length; i++)
            {
                strokes[i].gameObject.SetActive(true);
                strokes[i].FinishWrite(color, true);
            }
        }

        public void StartWrite(int strokeIndex, bool changeWinLayer = false)
        {
            // The shared texture gets CleanTexture with white before each stroke starts writing
            // into it.
            CleanTexture(_strokeTexture, Color.white);
            strokes[strokeIndex].StartWrite(_strokeTexture);
            if (changeWinLayer)
            {
                strokes[strokeIndex].SetSortLayer("Window Layer", 1);
            }
        }

        public void FinishStroke(int strokeIndex)
        {
            strokes[strokeIndex].FinishWrite(Color.clear, true);
        }

        public void DrawStroke(int index, Camera camera, Vector3 position, Material penMaterial, float scale)
        {
            strokes[index].Draw(camera, position, penMaterial, scale);
        }

        public Color GetStrokesColor(int index)
        {
            if (index < strokes.Length)
            {
                return strokes[index].GetColor();
            }
            else
            {
                return Color.white;
            }
        }

        /// <summary>
        /// 移除笔顺的子控件
        /// </summary>
        void RemoveStrokeWidget()
        {
            if (null != strokes)
            {
                for (int i = 0; i < strokes.Length; i++)
                {
                    RemoveWidget(strokes[i]);
                }
            }
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            RemoveStrokeWidget();
            ReleaseStrokeRT();
        }

        void ReleaseStrokeRT()
        {
            // The field is set to null after release and destroy, so a second call does nothing.
            if (null != _strokeTexture)
            {
                _strokeTexture.Release();
                Object.Destroy(_strokeTexture);
                _strokeTexture = null;
            }
        }
    }
}
