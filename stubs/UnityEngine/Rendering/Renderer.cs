// Stand-in for Unity's UnityEngine.Renderer (base of mesh and sprite renderers): not the real engine.
namespace UnityEngine
{
    /// <summary>
    /// Draws nothing. Counts as visible while its object is active: OnBecameVisible when
    /// that starts, OnBecameInvisible when it stops.
    /// </summary>
    public class Renderer : Component
    {
        [SerializeField]
        private Material material;

        private bool visible;

        /// <summary>The material drawn with (shared, not copied).</summary>
        public Material sharedMaterial
        {
            get { return material; }
            set { material = value; }
        }

        internal override void OnActiveChanged(bool live)
        {
            base.OnActiveChanged(live);
            if (live == visible)
            {
                return;
            }

            visible = live;
            gameObject.SendMessageInternal(live ? "OnBecameVisible" : "OnBecameInvisible");
        }
    }
}
