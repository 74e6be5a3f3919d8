/*
 * Instantiates the loading prefab as an object that survives scene loads, shows day or night
 * visuals by local hour, and spins the center node each frame until Dispose destroys it. Init must
 * run first, since both later steps read the lists and transform it caches.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CrossLoading
{
    public class LoadingView
    {
        List<GameObject> _dayGos, _nightGos;
        RectTransform _turn;
        Vector3 _turnPosition;
        float _turnSpeed=100f;
        GameObject _go;

        public LoadingView(GameObject prefab)
        {
            _go = Object.Instantiate(prefab);
            Object.DontDestroyOnLoad(_go);
            Init();
          
            ShowDayOrNight();
            _go.HandleUpdateEvent(OnLoadingUpdate);
        }

        void Init()
        {
            // Without this reset, a time scale left paused or slowed by a previous scene would
            // stall the deltaTime-driven spin.
            Time.timeScale = 1;

            _dayGos = new List<GameObject>();
            _dayGos.Add(_go.transform.GetChild(0).Find("白天").gameObject);
            _dayGos.Add(_go.transform.GetChild(0).Find("中心节点/巴士车节点/白天阴影").gameObject);
            _dayGos.Add(_go.transform.GetChild(0).Find("中心节点/奇奇节点/白天阴影").gameObject);

            _nightGos = new List<GameObject>();
            _nightGos.Add(_go.transform.GetChild(0).Find("夜晚").gameObject);
            _nightGos.Add(_go.transform.GetChild(0).Find("中心节点/巴士车节点/夜晚阴影").gameObject);
            _nightGos.Add(_go.transform.GetChild(0).Find("中心节点/奇奇节点/夜晚阴影").gameObject);

            _turn = _go.transform.GetChild(0).Find("中心节点").GetComponent<RectTransform>();
            _turnPosition = _turn.position;
        }

        void ShowDayOrNight()
        {
            // Hours 6 through 17 count as day, so 17:59 shows day and 18:00 or 05:59 show night.
            bool isDay = System.DateTime.Now.Hour >= 6 && System.DateTime.Now.Hour < 18;
            foreach (var go in _dayGos)
            {
                go.SetActive(isDay);
            }
            foreach (var go in _nightGos)
            {
                go.SetActive(!isDay);
            }
        }
        void OnLoadingUpdate()
        {
            // At 100 degrees per second, a 60 fps frame turns the node about 1.67 degrees.
            _turn.RotateAround(_turnPosition, Vector3.back, _turnSpeed * Time.deltaTime);
        }

        public void Dispose()
        {
            if (_go)
            {
                Object.Destroy(_go);
            }
        }
    }
}
