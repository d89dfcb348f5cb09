// Stand-in for Unity's UnityEngine.Matrix4x4 (transform matrices): not the real engine.
namespace UnityEngine
{
    /// <summary>
    /// A 4x4 matrix, built from its four columns (Transform.localToWorldMatrix).
    /// </summary>
    public struct Matrix4x4
    {
        private Vector4 column0;
        private Vector4 column1;
        private Vector4 column2;
        private Vector4 column3;

        internal Matrix4x4(Vector4 column0, Vector4 column1, Vector4 column2, Vector4 column3)
        {
            this.column0 = column0;
            this.column1 = column1;
            this.column2 = column2;
            this.column3 = column3;
        }

        public static Vector4 operator *(Matrix4x4 m, Vector4 v)
        {
            return new Vector4(
                m.column0.x * v.x + m.column1.x * v.y + m.column2.x * v.z + m.column3.x * v.w,
                m.column0.y * v.x + m.column1.y * v.y + m.column2.y * v.z + m.column3.y * v.w,
                m.column0.z * v.x + m.column1.z * v.y + m.column2.z * v.z + m.column3.z * v.w,
                m.column0.w * v.x + m.column1.w * v.y + m.column2.w * v.z + m.column3.w * v.w);
        }
    }
}
