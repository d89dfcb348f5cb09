// Stand-in for Unity's UnityEngine.Camera (renders the scene): not the real engine.
namespace UnityEngine
{
    /// <summary>
    /// A camera that renders nothing; keeps its field of view and depth texture mode.
    /// </summary>
    public class Camera : Behaviour
    {
        [SerializeField]
        private float fov = 60f;

        [SerializeField]
        private DepthTextureMode depthMode;

        /// <summary>Vertical field of view in degrees (60 by default).</summary>
        public float fieldOfView
        {
            get { return fov; }
            set { fov = value; }
        }

        /// <summary>Which depth texture the camera would make.</summary>
        public DepthTextureMode depthTextureMode
        {
            get { return depthMode; }
            set { depthMode = value; }
        }
    }
}
