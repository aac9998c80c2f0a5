// Stand-in for the Unity engine, which can't be had here: its log, clock, camera, art, sound and field
// attributes. Art is a blank placeholder that has only a name, and a sound plays as a printed line.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Time
    {
        /// <summary>
        /// The real length of the last frame, in seconds.
        /// </summary>
        public static float deltaTime { get; internal set; }
    }

    public static class Application
    {
        /// <summary>
        /// Ends the frame loop.
        /// </summary>
        public static void Quit() => FrameLoop.quitting = true;
    }

    public sealed class Camera : Component
    {
        public static Camera main => FindObjectsOfType<Camera>().FirstOrDefault();
    }

    public class Texture : Object
    {
    }

    public sealed class Material : Object
    {
        readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();

        public void SetTexture(string name, Texture value) => textures[name] = value;

        public Texture GetTexture(string name) => textures.GetValueOrDefault(name);
    }

    /// <summary>
    /// A clone shares the original's material.
    /// </summary>
    public sealed class MeshRenderer : Component
    {
        public Material material { get; set; }
    }

    public sealed class AudioSource : Component
    {
        /// <summary>
        /// With no sound device here, prints a line.
        /// </summary>
        public void Play() => Debug.Log($"♪ {gameObject.name} plays its sound");
    }

    public sealed class SerializeField : Attribute
    {
    }

    public sealed class SpaceAttribute : Attribute
    {
    }

    public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    public sealed class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max)
        {
        }
    }
}
