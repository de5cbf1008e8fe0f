// Stand-in for the Unity engine: time, the mouse, the application, the camera, sprites, textures, sound and resources.
// It draws nothing and plays no sound.
using System;
using System.IO;
using StbImageSharp;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }

        public static float deltaTime { get; internal set; }

        /// <summary>
        /// Fixed at 0.02 and read-only in this stub, unlike Unity, where scripts can set it and
        /// 0.02 is only the default.
        /// </summary>
        public static float fixedDeltaTime => 0.02f;
    }

    // The host sets the mouse; SceneRunner.Frame holds the left button down for one frame.
    public static class Input
    {
        internal static bool leftButtonDown;

        public static Vector3 mousePosition { get; set; }

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && leftButtonDown;
        }
    }

    public static class Application
    {
        public static int targetFrameRate { get; set; } = -1;

        // Set once the game has called Quit, for the host to end.
        public static bool quitCalled { get; internal set; }

        /// <summary>
        /// Only sets the flag here, whereas a Unity player ends the application.
        /// </summary>
        public static void Quit()
        {
            quitCalled = true;
        }
    }

    public static class Resources
    {
        // The assets ship in the folder Resources beside the program: a PNG for a Texture2D, a WAV for an AudioClip.
        public static T Load<T>(string path) where T : Object
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            if (typeof(T) == typeof(Texture2D) && File.Exists(file + ".png"))
            {
                return LoadTexture(file + ".png") as T;
            }

            if (typeof(T) == typeof(AudioClip) && File.Exists(file + ".wav"))
            {
                // The clip carries only its name in this stub, and no sound data is read from the
                // file.
                return new AudioClip { name = path } as T;
            }

            return null;
        }

        public static T GetBuiltinResource<T>(string path) where T : Object, new()
        {
            return new T { name = path };
        }

        // PNG rows run from the top; a texture's row 0 is the bottom.
        private static Texture2D LoadTexture(string file)
        {
            ImageResult image = ImageResult.FromMemory(File.ReadAllBytes(file), ColorComponents.RedGreenBlueAlpha);
            Texture2D texture = new Texture2D(image.Width, image.Height);
            Color32[] pixels = new Color32[image.Width * image.Height];
            for (int y = 0; y < image.Height; y++)
            {
                for (int x = 0; x < image.Width; x++)
                {
                    int i = ((image.Height - 1 - y) * image.Width + x) * 4;
                    pixels[y * image.Width + x] = new Color32(image.Data[i], image.Data[i + 1], image.Data[i + 2], image.Data[i + 3]);
                }
            }

            texture.SetPixels32(pixels);
            return texture;
        }
    }

    public class Camera : Component
    {
        internal const float ScreenWidth = 1920f;
        internal const float ScreenHeight = 1080f;

        public static Camera main
        {
            get
            {
                foreach (GameObject gameObject in SceneRunner.objects)
                {
                    Camera camera = gameObject.GetComponent<Camera>();
                    // This stub also finds a camera on an inactive object, unlike Unity, whose
                    // Camera.main returns only an enabled camera on an active object.
                    if (camera != null && gameObject.tag == "MainCamera")
                    {
                        return camera;
                    }
                }

                return null;
            }
        }

        public bool orthographic { get; set; }

        public float orthographicSize { get; set; } = 5f;

        public Color backgroundColor { get; set; }

        public float aspect => ScreenWidth / ScreenHeight;

        // Orthographic, as the game sets it: the screen's height spans 2 * orthographicSize units round the camera.
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float unitsPerPixel = orthographicSize * 2f / ScreenHeight;
            return new Vector3(
                transform.position.x + (position.x - ScreenWidth / 2f) * unitsPerPixel,
                transform.position.y + (position.y - ScreenHeight / 2f) * unitsPerPixel,
                transform.position.z + position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            float pixelsPerUnit = ScreenHeight / (orthographicSize * 2f);
            return new Vector3(
                ScreenWidth / 2f + (position.x - transform.position.x) * pixelsPerUnit,
                ScreenHeight / 2f + (position.y - transform.position.y) * pixelsPerUnit,
                position.z - transform.position.z);
        }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite { get; set; }

        public int sortingOrder { get; set; }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }

        public Rect rect { get; private set; }

        public float pixelsPerUnit { get; private set; }

        public Bounds bounds => new Bounds { size = new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0f) };

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            // The pivot is ignored in this stub, so bounds have no offset, while Unity places the
            // sprite round its pivot.
            return new Sprite { texture = texture, rect = rect, pixelsPerUnit = pixelsPerUnit };
        }
    }

    public enum TextureFormat
    {
        RGBA32
    }

    public enum FilterMode
    {
        Point,
        Bilinear
    }

    public class Texture2D : Object
    {
        private Color32[] pixels;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true)
        {
        }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            this.width = width;
            this.height = height;
            pixels = new Color32[width * height];
        }

        public int width { get; }

        public int height { get; }

        public FilterMode filterMode { get; set; }

        public void SetPixel(int x, int y, Color color)
        {
            pixels[y * width + x] = color;
        }

        public Color32[] GetPixels32()
        {
            return (Color32[])pixels.Clone();
        }

        public void SetPixels32(Color32[] colors)
        {
            pixels = (Color32[])colors.Clone();
        }

        // Unity sends the pixels to the graphics card here; nothing is drawn in the stand-in.
        public void Apply()
        {
        }
    }

    public class AudioClip : Object
    {
    }

    // No sound device here: the source keeps whether it plays.
    public class AudioSource : Component
    {
        public AudioClip clip { get; set; }

        public bool loop { get; set; }

        public bool playOnAwake { get; set; } = true;

        public float volume { get; set; } = 1f;

        /// <summary>
        /// Stays true until Stop in this stub, but in Unity a clip that does not loop stops playing
        /// when it ends.
        /// </summary>
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = clip != null;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public enum RenderMode
    {
        ScreenSpaceOverlay
    }

    public class Canvas : Component
    {
        public RenderMode renderMode { get; set; }
    }

    public class Font : Object
    {
    }

    public enum FontStyle
    {
        Normal,
        Bold
    }

    public enum TextAnchor
    {
        MiddleCenter
    }
}
