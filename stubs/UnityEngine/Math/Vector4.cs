// Stand-in for Unity's UnityEngine.Vector4 (4D vector, used with Matrix4x4): not the real engine.
namespace UnityEngine
{
    /// <summary>
    /// A 4D vector; a Vector3 converts to it with w = 0 (a direction, unmoved by translation).
    /// </summary>
    public struct Vector4
    {
        public float x;
        public float y;
        public float z;
        public float w;

        internal Vector4(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static implicit operator Vector4(Vector3 v)
        {
            return new Vector4(v.x, v.y, v.z, 0f);
        }
    }
}
