// Stand-in for Unity's art assets (sprites, textures, materials, shaders, sounds): blank placeholders that only carry a name.
namespace UnityEngine
{
    public class Texture : Object
    {
        public Texture(string name) { this.name = name; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(string name) : base(name) { }
    }

    public class RenderTexture : Texture
    {
        public RenderTexture(string name) : base(name) { }
    }

    public enum TextureFormat { RGBA32 }

    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }

        /// <summary>
        /// Fixed at 100 by 100; Unity gives the sprite's own rectangle.
        /// </summary>
        public Rect rect => new Rect(0, 0, 100, 100);
    }

    public class Material : Object
    {
        public Material(string name) { this.name = name; }
    }

    public class Shader : Object
    {
        public Shader(string name) { this.name = name; }

        /// <summary>
        /// Any name gives a shader; Unity returns null when none matches.
        /// </summary>
        public static Shader Find(string name) => new Shader(name);
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    public static class Graphics
    {
        // Nothing is drawn, so there is nothing to copy.
        public static void Blit(Texture source, RenderTexture dest, Material mat) { }
    }
}

namespace UnityEngine.U2D
{
    public class SpriteAtlas : Object
    {
        public SpriteAtlas(string name) { this.name = name; }

        public Sprite GetSprite(string name) => new Sprite(name);
    }
}

namespace UnityEngine.SceneManagement { }

namespace UnityEngine.Rendering { }
