// Stand-in for Unity's physics, rendering, audio and texture components: plain records of what the
// game sets, written for this project's host, not Unity's code. Nothing is simulated or drawn;
// sound leaves the game as one printed line per clip.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public bool isKinematic;
        // The last force the game pushed with, in the body's own axes (recorded only).
        public Vector3 relativeForce;

        public Vector3 position { get => transform.position; set => transform.position = value; }
        public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }

        public void MoveRotation(Quaternion rot) => transform.rotation = rot;
        /// <summary>
        /// Unity adds this force to the body on the next physics step and sums repeated calls; here
        /// it only replaces relativeForce, so the last call in a frame wins and nothing moves.
        /// </summary>
        public void AddRelativeForce(Vector3 force) => relativeForce = force;
    }

    public class Collider : Component
    {
        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();
    }

    public class BoxCollider : Collider { }

    public class WheelCollider : Collider
    {
        public float steerAngle;
        public float motorTorque;
        public float brakeTorque;

        /// <summary>
        /// Empty: Unity uses these values to set the wheels' physics substeps, but here nothing is
        /// stepped.
        /// </summary>
        public void ConfigureVehicleSubsteps(float speedThreshold, int stepsBelowThreshold, int stepsAboveThreshold) { }

        /// <summary>
        /// Gives only the transform's position, and its rotation turned by steerAngle; Unity's pose
        /// also includes suspension travel and the wheel's spin.
        /// </summary>
        public void GetWorldPose(out Vector3 pos, out Quaternion quat)
        {
            pos = transform.position;
            quat = transform.rotation * Quaternion.Euler(0, steerAngle, 0);
        }
    }

    public class Joint : Component
    {
        public Rigidbody connectedBody;
    }

    public class HingeJoint : Joint { }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    // A blank image of the given size; EncodeToPNG writes a real (white) PNG.
    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        internal static Texture2D FromBytes(byte[] data)
        {
            bool png = data.Length > 24 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G';
            int Read(int at) => data[at] << 24 | data[at + 1] << 16 | data[at + 2] << 8 | data[at + 3];
            return png ? new Texture2D(Read(16), Read(20)) : new Texture2D(8, 8);
        }

        /// <summary>
        /// Writes every pixel as opaque white, since this stub holds no pixel data; Unity encodes
        /// the texture's real pixels.
        /// </summary>
        public byte[] EncodeToPNG()
        {
            var raw = new MemoryStream();
            for (int y = 0; y < height; y++)
            {
                raw.WriteByte(0);
                for (int i = 0; i < width * 4; i++) raw.WriteByte(255);
            }
            var packed = new MemoryStream();
            using (var z = new ZLibStream(packed, CompressionLevel.Optimal, true)) raw.WriteTo(z);

            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            var header = new byte[13];
            WriteInt(header, 0, width);
            WriteInt(header, 4, height);
            header[8] = 8;
            header[9] = 6;
            Chunk(png, "IHDR", header);
            Chunk(png, "IDAT", packed.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        private static void WriteInt(byte[] b, int at, int v)
        {
            b[at] = (byte)(v >> 24);
            b[at + 1] = (byte)(v >> 16);
            b[at + 2] = (byte)(v >> 8);
            b[at + 3] = (byte)v;
        }

        private static void Chunk(Stream s, string type, byte[] data)
        {
            var body = new byte[4 + data.Length];
            for (int i = 0; i < 4; i++) body[i] = (byte)type[i];
            data.CopyTo(body, 4);
            var length = new byte[4];
            WriteInt(length, 0, data.Length);
            s.Write(length);
            s.Write(body);
            uint crc = 0xFFFFFFFF;
            foreach (byte b in body)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
            var sum = new byte[4];
            WriteInt(sum, 0, (int)~crc);
            s.Write(sum);
        }
    }

    public class Sprite : Object { }

    public class Material : Object
    {
        public Texture mainTexture;

        public Material() { }

        /// <summary>
        /// Copies only name and mainTexture; Unity's copy also takes the shader and every other
        /// material property.
        /// </summary>
        public Material(Material source)
        {
            name = source.name;
            mainTexture = source.mainTexture;
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial = new Material();
        private bool instanced;

        // Like Unity, the first read gives this renderer its own copy of the shared material.
        public Material material
        {
            get
            {
                if (!instanced) sharedMaterial = new Material(sharedMaterial);
                instanced = true;
                return sharedMaterial;
            }
            set
            {
                sharedMaterial = value;
                instanced = true;
            }
        }
    }

    public class MeshRenderer : Renderer { }

    public class Mesh : Object
    {
        private Vector2[] uvs = new Vector2[4];
        public Vector2[] uv { get => (Vector2[])uvs.Clone(); set => uvs = (Vector2[])value.Clone(); }
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh = new Mesh();
        private bool instanced;

        public Mesh mesh
        {
            get
            {
                if (!instanced) sharedMesh = new Mesh { uv = sharedMesh.uv };
                instanced = true;
                return sharedMesh;
            }
        }
    }

    // An orthographic view straight along the camera's forward axis, onto the Screen's pixels.
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.AllObjects())
                {
                    Camera c = go.CompareTag("MainCamera") ? go.GetComponent<Camera>() : null;
                    if (c != null && c.live) return c;
                }
                return null;
            }
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = transform.InverseTransformPoint(position);
            float halfHeight = orthographicSize, halfWidth = orthographicSize * Screen.width / Screen.height;
            // Always maps orthographically; a Unity camera set to perspective would also shrink x
            // and y with distance.
            return new Vector3((local.x / halfWidth * 0.5f + 0.5f) * Screen.width, (local.y / halfHeight * 0.5f + 0.5f) * Screen.height, local.z);
        }
    }

    public class CanvasRenderer : Component
    {
        public float alpha = 1f;
        public void SetAlpha(float value) => alpha = value;
    }

    public class AudioClip : Object
    {
        public float length { get; }

        public AudioClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }
    }

    // Plays nothing: each clip started leaves the game as a "[sound]" line; it counts as playing for its length.
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public bool playOnAwake = true;
        private float endsAt;
        private bool playing, paused;

        public bool isPlaying => playing && !paused && (loop || Time.unscaledTime < endsAt);

        public void Play()
        {
            if (clip == null) return;
            Start(clip, loop ? " (loop)" : "");
        }

        /// <summary>
        /// volumeScale is ignored, so the printed volume is the source's own; Unity plays the clip
        /// at volume times volumeScale.
        /// </summary>
        public void PlayOneShot(AudioClip oneShot, float volumeScale = 1f)
        {
            if (oneShot != null) Start(oneShot, "");
        }

        private void Start(AudioClip c, string note)
        {
            playing = true;
            paused = false;
            endsAt = Time.unscaledTime + c.length / Math.Max(pitch, 0.01f);
            Console.WriteLine("[sound] " + c.name + note + " volume " + volume.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture));
        }

        public void Pause()
        {
            if (isPlaying) Console.WriteLine("[sound] " + clip?.name + " paused");
            paused = true;
        }

        public void UnPause()
        {
            if (paused && playing) Console.WriteLine("[sound] " + clip?.name + " resumed");
            paused = false;
        }

        public void Stop() => playing = false;
    }
}
