// Stand-in for Unity's UnityEngine.CanvasGroup (fade and input switch for a UI subtree): not the real engine.
namespace UnityEngine
{
    /// <summary>
    /// Fades a UI subtree and switches its input: with blocksRaycasts false nothing in it takes
    /// pointer events.
    /// </summary>
    public sealed class CanvasGroup : Behaviour
    {
        [SerializeField]
        private float m_Alpha = 1f;

        [SerializeField]
        private bool m_BlocksRaycasts = true;

        /// <summary>Opacity of the subtree, 0..1.</summary>
        public float alpha
        {
            get => m_Alpha;
            set => m_Alpha = value;
        }

        /// <summary>Whether the subtree can take pointer events.</summary>
        public bool blocksRaycasts
        {
            get => m_BlocksRaycasts;
            set => m_BlocksRaycasts = value;
        }
    }
}
