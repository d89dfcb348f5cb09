// Stand-in for Unity's UnityEngine.Material (a shader with its settings): not the real engine.
namespace UnityEngine
{
    /// <summary>
    /// A material: a name and a shader.
    /// </summary>
    public class Material : Object
    {
        /// <summary>A material drawn with <paramref name="shader"/>.</summary>
        public Material(Shader shader)
        {
            this.shader = shader;
        }

        /// <summary>A copy of <paramref name="source"/> (name and shader).</summary>
        public Material(Material source)
        {
            name = source.name;
            shader = source.shader;
        }

        /// <summary>The shader it draws with.</summary>
        public Shader shader { get; set; }
    }
}
