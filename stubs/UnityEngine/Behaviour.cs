// Stand-in for the Unity engine: Behaviour (a component that can be enabled).
namespace UnityEngine
{
    public class Behaviour : Component
    {
        [SerializeField]
        private bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value)
                {
                    return;
                }
                m_Enabled = value;
                EngineEnabledChanged();
            }
        }

        public bool isActiveAndEnabled => m_Enabled && _gameObject is not null && _gameObject.Live;

        internal virtual void EngineEnabledChanged()
        {
        }
    }
}
