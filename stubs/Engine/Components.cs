// Stand-in for UnityEngine's plain components and assets: camera, physics bodies, renderers, materials, sprites, audio.
namespace UnityEngine;

public class Camera : Behaviour
{
    public float fieldOfView = 60, nearClipPlane = 0.3f;
    public bool orthographic;
}

public class Rigidbody : Component
{
    public Vector3 velocity;
}

public class Collider : Component
{
    public bool isTrigger;
}

public class BoxCollider : Collider
{
}

public class Collision
{
    public Collider collider;

    public Collision(Collider other)
    {
        collider = other;
    }

    public GameObject gameObject => collider.gameObject;
}

public class Renderer : Component
{
    public Material sharedMaterial;
    bool own;

    public Material material
    {
        get
        {
            if (!own && sharedMaterial)
            {
                sharedMaterial = new Material(sharedMaterial);
                own = true;
            }
            return sharedMaterial;
        }
    }
}

public class MeshRenderer : Renderer
{
}

public class Material : Object
{
    public Color color = Color.white;

    public Material(Shader shader)
    {
    }

    public Material(Material source)
    {
        color = source.color;
        name = source.name;
    }
}

public class Shader : Object
{
    public static Shader Find(string name) => new Shader { name = name };
}

public class Texture2D : Object
{
    public int width, height;

    public Texture2D(int width, int height)
    {
        this.width = width;
        this.height = height;
    }
}

public struct Rect
{
    public float x, y, width, height;

    public Rect(float x, float y, float width, float height)
    {
        this.x = x;
        this.y = y;
        this.width = width;
        this.height = height;
    }
}

public class Sprite : Object
{
    /// <summary>
    /// Ignores its arguments and returns an empty sprite, unlike Unity, whose Sprite.Create shows
    /// the given region of the texture.
    /// </summary>
    public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite();
}

public class AudioClip : Object
{
    public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) => new AudioClip { name = name };
}

public class AudioSource : Behaviour
{
    public AudioClip clip;

    /// <summary>
    /// Plays nothing in this stub; Unity's PlayOneShot plays the clip once on this source.
    /// </summary>
    public void PlayOneShot(AudioClip clip, float volumeScale = 1)
    {
    }
}

public static class AudioListener
{
    public static float volume = 1;
    public static bool pause;
}
