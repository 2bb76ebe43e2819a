// Stand-in for the Unity engine's sound, particle and 2D collider components. There is no sound
// device or renderer: a source keeps its pitch, volume and whether it plays, and writes a line when
// a clip starts, stops, pauses or resumes.
using System;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public AudioClip(string name)
        {
            this.name = name;
        }
    }

    public class AudioSource : Behaviour
    {
        public float pitch = 1;
        public float volume = 1;
        public bool isPlaying;
        string clipName;

        public void PlayOneShot(AudioClip clip)
        {
            clipName = clip == null ? "no clip" : clip.name;
            isPlaying = true;
            Say("plays");
        }

        public void Play()
        {
            isPlaying = true;
            Say("resumes");
        }

        public void Pause()
        {
            if (isPlaying)
                Say("pauses");
            isPlaying = false;
        }

        public void Stop()
        {
            if (isPlaying)
                Say("stops");
            isPlaying = false;
        }

        void Say(string what)
        {
            Console.WriteLine("[sound] " + name + " " + what + " " + clipName);
        }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying;

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public class Collider2D : Behaviour
    {
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        public Vector2 offset;

        // The box of size at offset, turned and placed by the object's transform.
        internal bool Contains(Vector3 point)
        {
            Vector3 p = Quaternion.Inverse(transform.rotation) * (point - transform.position);
            return Math.Abs(p.x - offset.x) <= size.x / 2 && Math.Abs(p.y - offset.y) <= size.y / 2;
        }
    }
}
