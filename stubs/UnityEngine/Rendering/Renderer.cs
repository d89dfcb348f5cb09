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

        private bool live;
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
            this.live = live;
            UpdateVisible();
        }

        private void UpdateVisible()
        {
            bool now = live;
            if (now == visible)
            {
                return;
            }

            visible = now;
            gameObject.SendMessageInternal(now ? "OnBecameVisible" : "OnBecameInvisible");
        }
    }
}
