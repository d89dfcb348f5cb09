// Stand-in for Unity's UnityEngine.LayerMask (layer bit masks and the layer table): not the real engine.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// A set of layers as a bit mask; also looks layer names up in the project's layer table.
    /// </summary>
    public struct LayerMask
    {
        private static readonly Dictionary<int, string> Names = new Dictionary<int, string>();

        private int mask;

        static LayerMask()
        {
            Reset();
        }

        public int value
        {
            get { return mask; }
            set { mask = value; }
        }

        /// <summary>
        /// The index of the named layer, or -1 when there is none.
        /// </summary>
        public static int NameToLayer(string layerName)
        {
            foreach (KeyValuePair<int, string> entry in Names)
            {
                if (entry.Value == layerName)
                {
                    return entry.Key;
                }
            }
            return -1;
        }

        public static implicit operator LayerMask(int intVal)
        {
            return new LayerMask { mask = intVal };
        }

        /// <summary>
        /// Names a layer (index 0..31) in the table.
        /// </summary>
        internal static void SetLayer(int index, string layerName)
        {
            Names[index] = layerName;
        }

        /// <summary>
        /// Back to Unity's built-in layers only.
        /// </summary>
        internal static void Reset()
        {
            Names.Clear();
            Names[0] = "Default";
            Names[1] = "TransparentFX";
            Names[2] = "Ignore Raycast";
            Names[4] = "Water";
            Names[5] = "UI";
        }
    }
}
