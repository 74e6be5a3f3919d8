/*
 * Drives one ice hole in the catch-fish game, with a word label, a click button and normal and
 * broken ice textures. The caller sets it up in steps: Init gives the id and click callback,
 * SetWord supplies the label parts and adds the click listener, SetTex supplies the textures, and
 * UpdateData assigns a key and word. The ice texture is changed through a MaterialPropertyBlock on
 * the hole's MeshRenderer, which overrides it for that renderer only. Initialize reads the block
 * from the renderer that InitFinder finds, so it needs InitFinder to have run first.
 */
using System;
using App.Main;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.SpriteTrain
{
public class TCatchFishIceItemWidget : BaseWidget
{
    public Transform wordTran;
    private TMP_Text _wordText;
    private Image _image;
    private Button _button;

    private MaterialPropertyBlock _materialPropertyBlock;
    

    private Texture _normalIce;
    private Texture _brokenIce;
    private string _wordString;
    private bool _canClick;
    private Action<int, int> _clickCallBack;
    private int _id;
    public int Id => _id;
    /// <summary>
    /// A key of -1 means no word is assigned. Init and ResetIceState set it to -1, and UpdateData
    /// replaces it.
    /// </summary>
    private int _iceKey;
    public int IceKey => _iceKey;
    public Transform iceTran;


    public GameObject brokenEffect;

    private MeshRenderer _iceMeshRenderer;

    protected override void Initialize()
    {
        base.Initialize();
        _materialPropertyBlock = new MaterialPropertyBlock();
        // Copies the renderer's current overrides into the block, so later SetTexture calls keep
        // them instead of clearing them.
        _iceMeshRenderer.GetPropertyBlock(_materialPropertyBlock);
    }

    protected override void OnDispose()
    {
        if(gameObject==null)
            return;
        _button?.onClick.RemoveAllListeners();
    }

    public void Init(int id,Action<int, int> callBack)
    {
        _id = id;
        _iceKey= -1;
        _clickCallBack = callBack;
    }

    public void UpdateData(int key,string word)
    {
        _iceKey= key;
        _wordString = word;
        _wordText.text = _wordString;
        // The texture is swapped only when SetTex gave one; otherwise the renderer keeps its
        // current texture.
        if (_normalIce != null)
        {
            _materialPropertyBlock.SetTexture("_MainTex", _normalIce);
            _iceMeshRenderer.SetPropertyBlock(_materialPropertyBlock);
        }
        wordTran.gameObject.SetActive(true);
        // After HideWord the label is at scale zero, so it grows from 0 to 1 over 0.5 s. SetLink
        // ends the tween if the label object is destroyed.
        wordTran.DOScale(1, 0.5f).SetLink(wordTran.gameObject);
    }

    public void SetWord(Transform wordTran,Button button,TMP_Text text,Image image)
    {
        this.wordTran = wordTran;
        _button = button;
        _button.onClick.AddListener(OnPointerClick);
        _wordText = text;
        _image = image;
    }
 

    public void SetTex(Texture normalIce, Texture brokenIce)
    {
        _normalIce = normalIce;
        _brokenIce = brokenIce;
    }
    
    public void SetCanClick(bool canClick)
    {
        _canClick = canClick;
    }
    public void SetRight()
    {
        _image.color = new Color32(132, 210, 93, 255);
        _wordText.color=Color.white;
    }

    public void SetWrong()
    {
        _image.color = new Color32(252, 134, 134, 255);
        _wordText.color=Color.white;
    }

    public void SetNormal()
    {
        _image.color = Color.white;
        _wordText.color=new Color32(84, 100, 107, 255);
    }

    public void OnPointerClick()
    {
        // Clicks are ignored until SetCanClick(true). The callback gets (Id, IceKey), so the key
        // is -1 for a hole with no word.
        if (_canClick)
        {
            Audio.Sound.PlayAsync("spritetraincatchfish.seg/audio/sound/sfxcgszb01028.ogg", Token);
            _clickCallBack?.Invoke(_id, IceKey);
        }
    }

    public void SetBrokenState()
    {
        EffectManager.PlayHolders(brokenEffect.name, brokenEffect);
        if (_brokenIce != null)
        {
            _materialPropertyBlock.SetTexture("_MainTex", _brokenIce);
            _iceMeshRenderer.SetPropertyBlock(_materialPropertyBlock);
        }
    }

    public void HideIce()
    {
        // Only hides the widget: the key and texture stay as they are. ResetIceState restores
        // scale one, the normal texture and key -1.
        transform.localScale = Vector3.zero;
        HideWord();
    }

    public void ResetIceState()
    {
        _iceKey = -1;
        if (_normalIce != null)
        {
            _materialPropertyBlock.SetTexture("_MainTex", _normalIce);
            _iceMeshRenderer.SetPropertyBlock(_materialPropertyBlock);
        }

        transform.localScale = Vector3.one;
        HideWord();
    }

    public void DoShakeLaba()
    {
        Audio.Sound.PlayAsync("_com/audio/sound/sfxcgty01010.ogg", Token);
        // The shake lasts 0.8 s with a strength of 30 on x and y and 0 on z, so the label moves
        // only in the plane. It has vibrato 30, randomness 90 and no snapping, and fades out at
        // the end.
        wordTran.transform.DOShakePosition(0.8f, new Vector3(30, 30, 0), 30, 90, false, true).SetLink(wordTran.gameObject);
    }

    public void HideWord()
    {
        wordTran.gameObject.SetActive(false);
        // The label is left at scale zero so that the next UpdateData grows it back from nothing.
        wordTran.localScale = Vector3.zero;
    }

    protected TCatchFishIceItemWidget(Transform transform) : base(transform)
    {
    }

    protected override void InitFinder()
    {
        // The hole is found relative to this widget, and the crack effect relative to the hole.
        iceTran = BaseView.FindObject("洞",transform).transform;
        _iceMeshRenderer=iceTran.GetComponent<MeshRenderer>();
        brokenEffect = BaseView.FindObject("冰面裂开效果1", iceTran);
    }
}
}
