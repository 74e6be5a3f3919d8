// Stand-in for Cinemachine (virtual cameras, the brain, pipeline stages, impulses): settings are kept; no camera is moved.
using UnityEngine;

namespace Cinemachine
{
    public interface ICinemachineCamera
    {
        GameObject VirtualCameraGameObject { get; }
    }

    /// <summary>A virtual camera: the enabled one of highest priority is the brain's active camera.</summary>
    public abstract class CinemachineVirtualCameraBase : MonoBehaviour, ICinemachineCamera
    {
        public int Priority { get; set; } = 10;

        public GameObject VirtualCameraGameObject => this == null ? null : gameObject;
    }

    public struct LensSettings
    {
        public float FieldOfView;
    }

    public class CinemachineVirtualCamera : CinemachineVirtualCameraBase
    {
        public Transform m_Follow;
        public Transform m_LookAt;
        public LensSettings m_Lens = new LensSettings { FieldOfView = 40f };

        public Transform Follow
        {
            get => m_Follow;
            set => m_Follow = value;
        }

        public Transform LookAt
        {
            get => m_LookAt;
            set => m_LookAt = value;
        }

        /// <summary>The pipeline stage of type T (a component on the camera's object), or null.</summary>
        public T GetCinemachineComponent<T>() where T : CinemachineComponentBase => GetComponent<T>();
    }

    /// <summary>Chooses among its child cameras; here it just keeps its targets.</summary>
    public class CinemachineClearShot : CinemachineVirtualCameraBase
    {
        public Transform LookAt { get; set; }
    }

    public struct CinemachineBlendDefinition
    {
        public float m_Time;
    }

    /// <summary>On the real camera: knows which virtual camera is live.</summary>
    public class CinemachineBrain : MonoBehaviour
    {
        public CinemachineBlendDefinition m_DefaultBlend = new CinemachineBlendDefinition { m_Time = 2f };

        /// <summary>The enabled virtual camera of highest priority (the later one on a tie), or null.</summary>
        public ICinemachineCamera ActiveVirtualCamera
        {
            get
            {
                CinemachineVirtualCameraBase best = null;
                foreach (var cam in FindObjectsOfType<CinemachineVirtualCameraBase>())
                {
                    if (cam.isActiveAndEnabled && (best == null || cam.Priority >= best.Priority))
                    {
                        best = cam;
                    }
                }
                return best;
            }
        }
    }

    public abstract class CinemachineComponentBase : MonoBehaviour
    {
    }

    public class CinemachineTransposer : CinemachineComponentBase
    {
        public Vector3 m_FollowOffset = new Vector3(0f, 0f, -10f);
    }

    public class CinemachineFramingTransposer : CinemachineComponentBase
    {
        public float m_XDamping = 1f;
    }

    public struct EnvelopeDefinition
    {
        public float m_SustainTime;
    }

    public class CinemachineImpulseDefinition
    {
        public float m_AmplitudeGain = 1f;
        public float m_FrequencyGain = 1f;
        public EnvelopeDefinition m_TimeEnvelope = new EnvelopeDefinition { m_SustainTime = 0.2f };
    }

    public class CinemachineImpulseSource : MonoBehaviour
    {
        public CinemachineImpulseDefinition m_ImpulseDefinition = new CinemachineImpulseDefinition();

        /// <summary>Would shake the listening cameras; no camera is moved here.</summary>
        public void GenerateImpulse()
        {
            Debug.Log($"Cinemachine impulse from {name}: amplitude {m_ImpulseDefinition.m_AmplitudeGain}, frequency {m_ImpulseDefinition.m_FrequencyGain}, sustain {m_ImpulseDefinition.m_TimeEnvelope.m_SustainTime}s (not shown)");
        }

        internal override void OnCopied()
        {
            var d = m_ImpulseDefinition;
            m_ImpulseDefinition = d == null ? null : new CinemachineImpulseDefinition { m_AmplitudeGain = d.m_AmplitudeGain, m_FrequencyGain = d.m_FrequencyGain, m_TimeEnvelope = d.m_TimeEnvelope };
        }
    }
}
