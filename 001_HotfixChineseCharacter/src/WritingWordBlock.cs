/*
 * Drives stroke-by-stroke writing of one character in the grid, in answer to notifications.
 * "writingwordcmds_writing_word" loads the character's prefab and stroke data, builds a
 * WritingWordWidget and replies with "writingwordcmds_load_ready". "writingwordcmds_set_pen"
 * builds the pen widget and resets the stroke index. "writingwordcmds_start_write" hands the pen
 * the path of the current stroke. Each "writingwordcmds_finish_stroke" closes that stroke and
 * starts the next until all are done. The current word, pen, stroke data and stroke index are
 * shared state, so the word must be loaded and the pen set before writing starts.
 */
using Cysharp.Threading.Tasks;
using Hotfix.ChineseCharacter.Data;
using System.Collections.Generic;
using UnityEngine;

namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// 田字格单个字书写网点式引导Block
    /// </summary>
    public class WritingWordBlock : BlockMediator
    {
        public const string NAME = "WritingWordBlock";

        private ResourceUtilityProxy _resourceUtility;
        private GameProxy _gameProxy;

        private WritingWordWidget _currentWord;
        private WritingPenWidget _penWidget;
        private WordStroke _strokeData;

        /// <summary>
        /// Index into _strokeData.strokes of the stroke being written; set to 0 only by InitPen and
        /// raised only by FinishStroke.
        /// </summary>
        private int _strokeIndex;
        public WritingWordBlock() : base(NAME)
        {

        }

        /// <summary>
        /// 注册代理
        /// </summary>
        public override List<PureMVC.Interfaces.IProxy> RegisterProxies()
        {
            // The block registers no proxies or commands of its own, so both methods return null.
            return null;
        }

        /// <summary>
        /// 注册命令
        /// </summary>
        public override Dictionary<string, System.Type> RegisterCommandTypes()
        {
            return null;
        }

        /// <summary>
        /// 监听通知
        /// </summary>
        public override List<string> ListenNotices()
        {
            List<string> notices = new List<string>
            {
                "writingwordcmds_writing_word",
                "writingwordcmds_start_write",
                "writingwordcmds_finish_stroke",
                "writingwordcmds_set_pen",
                "writingwordcmds_draw_stroke",
            };
            return notices;
        }

        /// <summary>
        /// 监听通知处理方法
        /// </summary>
        /// <param name="name">通知名</param>
        /// <param name="args">数据</param>
        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case "writingwordcmds_writing_word":
                    // Argument shapes: writing_word takes the character text and a parent
                    // transform; set_pen takes the pen transform, a material and a boxed float
                    // scale. draw_stroke takes a camera, a boxed Vector3, a material and a boxed
                    // float scale. The unboxing casts throw if the value types differ.
                    InitWord(args[0].ToString(), args[1] as Transform);
                    break;
                case "writingwordcmds_start_write":
                    WriteNextStroke();
                    break;
                case "writingwordcmds_finish_stroke":
                    FinishStroke();
                    break;
                case "writingwordcmds_set_pen":
                    InitPen(args[0] as Transform, args[1] as Material, (float)args[2]);
                    break;
                case "writingwordcmds_draw_stroke":
                    DrawStroke(args[0] as Camera, (Vector3)args[1], args[2] as Material, (float)args[3]);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 注册完成事件
        /// </summary>
        protected override void OnRegistered()
        {
            _resourceUtility = AppCore.Facade.GetProxy<ResourceUtilityProxy>("ResourceUtilityProxy");
            _gameProxy = AppCore.Facade.GetProxy<GameProxy>("GameProxy");
        }

        /// <summary>
        /// 移除事件
        /// </summary>
        protected override void OnRemoved()
        {
            RemoveWidget(_penWidget);
            RemoveWidget(_currentWord);
        }

        private async void InitWord(string word, Transform parent)
        {
            // The old word is destroyed before the awaits, so the grid is empty while the new
            // character loads. RemoveWidget ignores a null word.
            RemoveWidget(_currentWord, true);
            var (suc, prefab) = await _resourceUtility.LoadWritingWordPrefab(word).SuppressCancellationThrow();
            // Destroyed is checked after each await, so a block removed during loading never
            // builds a widget.
            if (!Destroyed)
            {
                var (suc1, data) = await _resourceUtility.LoadWordStrokeData(word).SuppressCancellationThrow();
                if (!Destroyed)
                {
                    _strokeData = data;
                    // The word is removed again here because another InitWord call may have placed
                    // one while this call was awaiting.
                    RemoveWidget(_currentWord, true);
                    var go = Object.Instantiate(prefab, parent);
                    _currentWord = AddWidget<WritingWordWidget>(go.transform);
                    _currentWord.Init(_strokeData);
                    SendNotification("writingwordcmds_load_ready");
                }
            }
        }

        private void InitPen(Transform penTransform, Material penMaterial, float scale)
        {
            if (null != _penWidget)
            {
                RemoveWidget(_penWidget);
            }
            _penWidget = AddWidget<WritingPenWidget>(penTransform);
            _penWidget.InitPen(penMaterial, scale);
            // The index is reset only here, so a new word starts from its first stroke only after
            // set_pen has been handled again.
            _strokeIndex = 0;
        }

        private void DrawStroke(Camera camera, Vector3 position, Material penMaterial, float scale)
        {
            // Draws into the stroke at the current index; the word widget must already exist.
            _currentWord.DrawStroke(_strokeIndex, camera, position, penMaterial, scale);
        }

        /// <summary>
        /// 开始书写下一笔
        /// </summary>
        private void WriteNextStroke()
        {
            var points = new Vector3[_strokeData.strokes[_strokeIndex].points.Length];
            for (int i = 0; i < points.Length; i++)
            {
                // Stroke points are stored in the word's local space; TransformPoint turns them
                // into world positions for the pen path.
                points[i] = _currentWord.transform.TransformPoint(_strokeData.strokes[_strokeIndex].points[i]);
            }
            _penWidget.InitPenPath(points);
            _currentWord.StartWrite(_strokeIndex);
        }

        /// <summary>
        /// 完成该笔触并播放该笔触结束动画
        /// </summary>
        private void FinishStroke()
        {
            _currentWord.FinishStroke(_strokeIndex);
            _strokeIndex++;
            // With three strokes, finishing index 2 raises the index to 3. That fails this test,
            // so writing stops and no further stroke starts.
            if (_strokeIndex < _strokeData.strokes.Length)
            {
                WriteNextStroke();
            }
        }
    }
}
