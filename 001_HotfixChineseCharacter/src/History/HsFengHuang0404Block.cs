/*
 * On each right answer, two effect objects fly from the chosen item toward a pair of feather
 * renderers. Then a shader float "_length" on that pair is tweened through one shared
 * MaterialPropertyBlock. Round n uses renderers 2n and 2n+1, so the feather holder needs at least
 * twice RoundCount children. Base right-answer handling runs only after the reveal finishes, and
 * after the last round it also waits for the camera to glide to its end point.
 */
using UnityEngine;
using DG.Tweening;

namespace Hotfix.ChineseCharacter.History
{
    public class HsFengHuang0404Block : HsGameBaseBlock
    {
        private float _minValue = -4;
        /// <summary>
        /// Never assigned here, so it stays 0 and the reveal tweens _length from -4 to 0.
        /// </summary>
        private float _maxValue;
        private float _mixValue;
        private MaterialPropertyBlock _materialBlock;
        private Transform _itemEffect1;
        private Transform _itemEffect2;
        public const string NAME = "HsFengHuang0404Block";
        private Camera _targetCamera;
        private Transform _cameraEndPoint;
        private Renderer[] _featherMaterials;

        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath =  GetCommonItemEffectPath();
            _itemEffectNum = 2;
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            _itemEffect1 = _itemEffectTrans[0];
            _itemEffect2 = _itemEffectTrans[1];
            _mixValue = _minValue;
            _materialBlock = new MaterialPropertyBlock();
        }
        protected override void FindGameObject()
        {
            base.FindGameObject();
            _targetCamera = FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("cep");
            
            Transform featherT = FindObjectInGame<Transform>("新汉字-百鸟朝凤-羽衣");
            _featherMaterials = new Renderer[featherT.childCount];

            for (int i = 0; i < featherT.childCount; i++)
            {
                // Array order follows child order, which the round indexing below depends on.
                _featherMaterials[i] = featherT.GetChild(i).GetComponent<Renderer>();
            }
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            PlayItemEffectRightSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            PlayItemEffectFlySound();
            _itemEffect1.transform.position = item.transform.position;
            // Toggling off then on restarts the effect even if it is still active from the
            // previous round.
            _itemEffect1.gameObject.SetActive(false);
            _itemEffect1.gameObject.SetActive(true);
            _itemEffect2.transform.position = item.transform.position;
            _itemEffect2.gameObject.SetActive(false);
            _itemEffect2.gameObject.SetActive(true);

            // Example: in round 1 the two effects head for renderers 2 and 3.
            _itemEffect1.DOMove(OnSetPos(_featherMaterials[_currentRoundCount*2].transform.position, _targetCamera), 1f).
                SetLink(_itemEffect1.gameObject);
            _itemEffect2.DOMove(OnSetPos(_featherMaterials[_currentRoundCount*2+1].transform.position, _targetCamera), 1f)
                .SetLink(_itemEffect2.gameObject).OnComplete(() =>
                {
                    // Only the second flight chains the reveal; both flights last 1 second, so
                    // they land together.
                    DOTween.To(() => _mixValue, (x) => _mixValue = x, _maxValue, 1.5f).OnUpdate(() =>
                    {
                        _materialBlock.SetFloat("_length", _mixValue);
                        _featherMaterials[_currentRoundCount*2].SetPropertyBlock(_materialBlock);
                        _featherMaterials[_currentRoundCount*2+1].SetPropertyBlock(_materialBlock);
                    }).SetLink(_view.GamePrefab).OnComplete(() =>
                    {
                        // Reset before the round advances so the next pair's reveal also starts at
                        // -4.
                        _mixValue = _minValue;
                        _currentRoundCount++;
                        // The last round waits for the 1.2 second camera move before base
                        // handling.
                        if (_currentRoundCount == RoundCount)
                        {
                            _targetCamera.transform.DOMove(_cameraEndPoint.position, 1.2f)
                                .SetLink(_targetCamera.gameObject).OnComplete((() => { base.OnAnswerRight(item); }));
                        }
                        else
                        {
                            base.OnAnswerRight(item);
                        }
                    });
                });
        }
    }
}
