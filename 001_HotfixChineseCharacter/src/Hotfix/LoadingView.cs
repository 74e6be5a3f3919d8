/*
 * Loading screen built from an instantiated prefab that survives scene loads. A per-frame callback
 * on the car object spins four wheels and scrolls the road texture until _isReady is set. Dispose
 * unhooks the callback and destroys the copy.
 */
using App.Main;
using Animancer;
using UnityEngine;

public class LoadingView
{
    private GameObject _loading;
    private GameObject _car;
    private GameObject _road;
    private Material _roadMat;
    private string _roadTextureStr = "_MainTex";
    private Vector2 _roadOffset = new Vector2(-1,0);
    private float _roadSpeed = .6f;
    private float _curTime;
    /// <summary>
    /// Set by the owner before Dispose; once true, the update returns at once.
    /// </summary>
    public bool _isReady = false;
    private Transform[] _wheels;
    private SoloAnimation _sa;

    public LoadingView(GameObject prefab)
    {
        _loading = GameObject.Instantiate(prefab);
        GameObject.DontDestroyOnLoad(_loading);
        _isReady = false;
        _car = _loading.transform.Find("小汽车_通用_NOani_0").gameObject;
        _sa = _loading.transform.Find("宝莎拉蒂@通用loading_NOani_0").gameObject.GetComponent<SoloAnimation>();
        _road = _loading.transform.Find("宝莎拉蒂@通用loading_NOani_0/宝莎拉蒂-通用loading-道路").gameObject;
        _roadMat = _road.GetComponent<SkinnedMeshRenderer>().material;
        _wheels = new Transform[4];
        for(int i=0; i<4; i++)
        {
            // i + 1 yields wheel paths numbered lunzi001 through lunzi004.
            _wheels[i] = _loading.transform.Find("小汽车_通用_NOani_0/che_base/che_001/lunzi00" + (i + 1) + "_base/lunzi00" + (i + 1) + "/Wheel01");
        }

        _roadMat.SetTextureOffset(_roadTextureStr, Vector2.zero);
        _car.HandleUpdateEvent(OnLoadingUpdate);
    }

    private void OnLoadingUpdate()
    {
        if (_isReady)
        {
            return;
        }

        if (!_sa.enabled)
        {
            _sa.enabled = true;
        }
        for (int i = 0; i < 4; i++)
        {
            // Each wheel turns 1.5 degrees about X per frame, not per second; wheel 0 turns the
            // opposite way to the other three.
            if(i != 0)
            {
                _wheels[i].Rotate(-1.5f, 0, 0);
            }
            else
            {
                _wheels[i].Rotate(1.5f, 0, 0);
            }
        }
        _curTime += Time.deltaTime;
        // The offset grows with elapsed time: after 2 s it is (-1, 0) × 0.6 × 2 = (-1.2, 0).
        _roadMat.SetTextureOffset(_roadTextureStr, _roadOffset * _roadSpeed * _curTime);
    }

    public void Dispose()
    {
        _car.UnHandleUpdateEvent(OnLoadingUpdate);
        GameObject.Destroy(_loading);
    }
}
