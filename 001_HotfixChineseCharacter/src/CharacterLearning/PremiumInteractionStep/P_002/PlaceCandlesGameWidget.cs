/*
 * Runs the candle-placing game. Init restores each candle to its "1" pose, hides the guide-line
 * sprites and readies the character text. Starting it moves the camera, fades the guide lines in
 * and begins an async chain: show the window, wait out a voice clip, then notify for character
 * cards and, half a second later, the guide. Outside callers then use ShowCandles and
 * FlyCandlesToCake. Each candle's tween jumps it to its "2" pose, shows its character, fades its
 * guide line and lights its effect, and Finish runs after a fixed wait. Disposal closes the
 * window.
 */
namespace Hotfix.ChineseCharacter.CharacterLearning.PremiumInteractionStep.P_002
{
    using Cysharp.Threading.Tasks;
    using DG.Tweening;
    using System.Collections.Generic;
    using TMPro;
    using UnityEngine;
    using XPI;
    using Babybus.Evo.InformationSave;
    using static Hotfix.Audio;
    public class PlaceCandlesGameWidget : InteractionPremiumBaseWidget
    {
        /// <summary>
        /// 蜡烛的父节点
        /// </summary>
        public Transform Candles { get; private set; }
        /// <summary>
        /// 虚线的父节点
        /// </summary>
        public Transform GuideLines { get; private set; }
        /// <summary>
        /// 三字的父节点
        /// </summary>
        public GameObject ThreeCharacter { get; private set; }
        /// <summary>
        /// 虚影图片
        /// </summary>
        private List<SpriteRenderer> _lines;
        /// <summary>
        /// 三字文本
        /// </summary>
        private TextMeshPro _wordTmp;
        /// <summary>
        /// 需要展示的字
        /// </summary>
        private List<string> _showCharacters;
        /// <summary>
        /// 文本处理标识
        /// </summary>
        private bool _isChangeText = false;
        /// <summary>
        /// Asset path of this widget's prefab.
        /// </summary>
        public const string AB = "p_002_game.seg/prefab/placecandlesgame.prefab";
        protected PlaceCandlesGameWidget(Transform transform) : base(transform)
        {

        }
        protected override void Init()
        {
            base.Init();
            this.InitializationNode();
        }
        private void InitializationNode()
        {
            // Transform info "1" is the resting pose; FlyTween later moves each candle to pose
            // "2".
            for (var i = 0; i < Candles.childCount; i++)
            {
                Candles.GetChild(i).localPosition = Candles.GetChild(i).GetLocalTransformInformation("1").localPosition;
                Candles.GetChild(i).localScale = Candles.GetChild(i).GetLocalTransformInformation("1").localScale;
                Candles.GetChild(i).localEulerAngles = Candles.GetChild(i).GetLocalTransformInformation("1").localEulerAngles;
            }
            _lines = new List<SpriteRenderer>();
            // Starts every guide line fully transparent so ShowGuideLine can fade it in. FlyTween
            // indexes _lines by candle index, so there must be at least as many lines as candles.
            for (int i = 0; i < this.GuideLines.transform.childCount; i++)
            {
                var item = this.GuideLines.transform.GetChild(i).GetComponent<SpriteRenderer>();
                item.color = new Color(item.color.r, item.color.g, item.color.b, 0);
                this._lines.Add(item);
            }
            _wordTmp = ThreeCharacter.transform.Find("Word/字").GetComponent<TextMeshPro>();
            // Indexed by candle index in ShowThreeCharacter, so only the first three candles have
            // a character.
            _showCharacters = new List<string>() { "一", "二", "三" };
        }
        private void ShowGuideLine()
        {
            for (int i = 0; i < _lines.Count; i++)
            {
                // SetLink ties each fade to its sprite's GameObject, so the tween stops if the
                // object is destroyed.
                _lines[i].DOFade(1, 0.4f).SetEase(Ease.Linear).SetLink(_lines[i].gameObject);
            }
        }
        public override void StartTimelineOrInteraction(bool isSkip = false)
        {
            base.StartTimelineOrInteraction(isSkip);
            AppCore.Facade.SendNotification("scenecameracmds_set_to_point", CameraPoint);
            // StartGame is not awaited, so the guide lines fade in at once, alongside the window
            // and voice chain.
            this.StartGame().Forget();
            this.ShowGuideLine();
        }
        /// <summary>
        /// 开始游戏
        /// </summary>
        private async UniTaskVoid StartGame()
        {
            await AppCore.UI.ShowAsync(UIs.WndPlaceCandlesGame);
            if (IsDisposed) return;
            // Waits exactly the length of the clip returned by Voice.Play; Token cancels the wait,
            // and each IsDisposed check stops the chain after disposal.
            await UniTask.DelaySeconds(Voice.Play("p_002_game.seg/audio/voice/vhzjq04048.ogg", false).Length, false, PlayerLoopTiming.Update, Token);
            if (IsDisposed) return;
            AppCore.Facade.SendNotification("placecandlesgamecmds_show_character_cards");
            await UniTask.DelaySeconds(0.5f, false, PlayerLoopTiming.Update, Token);
            if (IsDisposed) return;
            AppCore.Facade.SendNotification("placecandlesgamecmds_start_guide");
        }
        /// <summary>
        /// 将蜡烛放在场景里面
        /// </summary>
        public void ShowCandles()
        {
            for (int i = 0; i < Candles.childCount; i++)
            {
                Candles.GetChild(i).gameObject.SetActive(true);
            }
        }
        /// <summary>
        /// 将蜡烛飞出去方法
        /// </summary>
        public async UniTaskVoid FlyCandlesToCake()
        {
            // Candles fly on independent sequences, and the 5 s wait is fixed, not tied to them.
            // With three candles the last starts at 2.1 s and ends at 3.95 s (0.8 s jump, 0.8 s
            // shrink, 0.25 s grow), before Finish.
            await UniTask.DelaySeconds(0.5f, false, PlayerLoopTiming.Update, Token);
            if (IsDisposed) return;
            for (int i = 0; i < Candles.childCount; i++)
            {
                FlyTween(Candles.GetChild(i), i);
            }
            await UniTask.DelaySeconds(5f, false, PlayerLoopTiming.Update, Token);
            if (IsDisposed) return;
            Log.Warning("插蜡烛完毕，展示");
            Finish();
        }
        private void FlyTween(Transform node, int index)
        {
            // Each candle's sequence starts index × 1.05 s late, so candles launch one after
            // another.
            DOTween.Sequence().AppendInterval(index * 1.05f).AppendCallback(() =>
            {
                Sound.Play("p_002_game.seg/audio/sound/sfxhzjq04026.ogg", false);
            }).Append(node.DOLocalJump(node.GetLocalTransformInformation("2").localPosition, 0.5f, 1, 0.8f, false))
            .Join(node.DOLocalRotate(node.GetLocalTransformInformation("2").localEulerAngles, 0.6f, RotateMode.Fast).OnComplete(() =>
            {
                Sound.Play("p_002_game.seg/audio/sound/sfxhzjq04027.ogg", false);
            })).Append(node.DOScale(node.GetLocalTransformInformation("2").localScale - new Vector3(0.15f, 0.15f, 0.15f), 0.8f)).AppendCallback(() =>
            {
                // Voice name comes from index + 1; index 0 gives
                // "p_002.seg/audio/voice/vhzjq04021.ogg".
                string voiceLabel = "p_002.seg/audio/voice/vhzjq0402" + (index + 1).ToString() + ".ogg";
                Voice.Play(voiceLabel, false);
                // 把三字方块放大
                this.ShowThreeCharacter(index);
            }).Append(node.DOScale(node.GetLocalTransformInformation("2").localScale, 0.25f))
            .AppendCallback(() =>
            {
                // 把虚影图片消失
                _lines[index].DOFade(0, 0.3f).SetLink(_lines[index].gameObject);
                // 播放特效
                EffectPlayer?.Play("蜡烛点燃特效_0" + (index + 1).ToString());
                Sound.Play("p_002_game.seg/audio/sound/sfxhzjq04028.ogg", false);
                // Lighting also turns on the Animator of the candle's first child, which must
                // exist.
                node.GetChild(0).GetComponent<Animator>().enabled = true;
            }).SetLink(node.gameObject);
        }

        private void ShowThreeCharacter(int index)
        {
            // Scale 0, then 0.5, 0.42, 0.5 at 0.18 s each, a 0.3 s hold, then hidden: about 0.84 s
            // per showing.
            ThreeCharacter.transform.localScale = Vector3.zero;
            ThreeCharacter.transform.position = ThreeCharacter.transform.GetTransformInformation(_showCharacters[index]).position;
            ThreeCharacter.SetActive(true);
            _wordTmp.text = _showCharacters[index];
            // 如果是第一次替换文本
            if (!_isChangeText)
            {
                // The outline and face settings stay on the font material, so applying them on the
                // first showing covers later ones.
                _isChangeText = true;
                _wordTmp.fontMaterial.SetFloat(ShaderUtilities.ID_FaceDilate, 1);
                _wordTmp.fontMaterial.SetFloat(ShaderUtilities.ID_OutlineWidth, 1);
                _wordTmp.fontMaterial.SetColor(ShaderUtilities.ID_OutlineColor, Color.white);
                _wordTmp.fontMaterial.SetColor(ShaderUtilities.ID_FaceColor, Color.white);
            }
            DOTween.Sequence().Append(ThreeCharacter.transform.DOScale(0.5f, 0.18f)).Append(ThreeCharacter.transform.DOScale(0.42f, 0.18f))
            .Append(ThreeCharacter.transform.DOScale(0.5f, 0.18f)).AppendInterval(0.3f).AppendCallback(() =>
            {
                ThreeCharacter.SetActive(false);
            }).SetLink(ThreeCharacter);
        }
        protected override void OnDispose()
        {
            // Closes the game window before the base disposal runs.
            AppCore.UI.Close(UIs.WndPlaceCandlesGame);
            base.OnDispose();
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            // Paths are searched under this widget's transform; Init reads these nodes.
            Candles = BaseView.FindObject("GameMgr/蜡烛",transform).transform;
            GuideLines = BaseView.FindObject("GameMgr/蜡烛虚影",transform).transform;
            ThreeCharacter = BaseView.FindObject("GameMgr/三字显示",transform).gameObject;
        }
    }
}
