// Stand-in for the Unity engine: ParticleSystem (settings and play state held, no particles),
// NavMeshAgent (walks straight to its destination at its speed; no navigation mesh) and the
// script attributes.
using System;

namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public float startLifetime = 5f;
        public float startSize = 1f;
        public float startSpeed = 5f;
        public Color startColor = Color.white;
        public float duration = 5f;
        public bool loop = true;
        public bool playOnAwake = true;
        bool playing, paused;
        float startedAt;

        /// <summary>
        /// playing starts true even if playOnAwake is set false afterwards, because the field is
        /// read only here; Unity plays on awake only when playOnAwake is set.
        /// </summary>
        public ParticleSystem() { playing = playOnAwake; startedAt = Time.time; }

        /// <summary>Playing from Play until Stop; a system that does not loop ends when its last
        /// particles, emitted until duration, have lived their lifetime.</summary>
        public bool isPlaying { get { return playing && !paused && (loop || Time.time - startedAt < duration + startLifetime); } }
        public bool isPaused { get { return paused; } }
        public bool isStopped { get { return !isPlaying && !paused; } }
        public float time { get { return isPlaying ? (Time.time - startedAt) % Mathf.Max(duration, 1e-6f) : 0f; } }

        ParticleSystem[] Targets(bool withChildren)
        {
            return withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this };
        }
        public void Play() { Play(true); }
        public void Play(bool withChildren)
        {
            foreach (ParticleSystem p in Targets(withChildren))
            {
                if (p.paused) { p.paused = false; continue; }
                if (!p.isPlaying) { p.playing = true; p.startedAt = Time.time; }
            }
        }
        public void Stop() { Stop(true); }
        public void Stop(bool withChildren) { foreach (ParticleSystem p in Targets(withChildren)) { p.playing = false; p.paused = false; } }
        public void Pause() { Pause(true); }
        public void Pause(bool withChildren) { foreach (ParticleSystem p in Targets(withChildren)) if (p.isPlaying) p.paused = true; }
        public void Clear() { }
        public void Clear(bool withChildren) { }
    }

    public class NavMeshAgent : Behaviour
    {
        Vector3 destinationValue;
        bool hasPathValue;
        public float speed = 3.5f;
        public float angularSpeed = 120f;
        public float acceleration = 8f;
        public float stoppingDistance;
        public bool updatePosition = true;
        public bool updateRotation = true;
        public bool autoBraking = true;
        public bool isStopped;
        public Vector3 velocity;

        public Vector3 destination { get { return destinationValue; } set { SetDestination(value); } }
        public bool hasPath { get { return hasPathValue; } }
        /// <summary>
        /// Always false; in Unity it is true while a requested path is still being computed.
        /// </summary>
        public bool pathPending { get { return false; } }
        /// <summary>
        /// Always true; Unity gives false for an agent that is not placed on a navigation mesh.
        /// </summary>
        public bool isOnNavMesh { get { return true; } }
        public float remainingDistance { get { return hasPathValue ? Vector3.Distance(transform.position, destinationValue) : 0f; } }

        public bool SetDestination(Vector3 target)
        {
            destinationValue = target;
            hasPathValue = true;
            // Always true; in Unity a destination request that cannot be made gives false.
            return true;
        }
        public void ResetPath() { hasPathValue = false; velocity = Vector3.zero; }
        public void Stop() { isStopped = true; velocity = Vector3.zero; }
        public void Resume() { isStopped = false; }
        public bool Warp(Vector3 newPosition) { transform.position = newPosition; ResetPath(); return true; }

        // Each frame the agent walks straight toward the destination at its speed, facing
        // where it goes, and halts at the stopping distance.
        void Update()
        {
            if (!hasPathValue || isStopped) { velocity = Vector3.zero; return; }
            Vector3 pos = transform.position;
            Vector3 to = destinationValue - pos;
            float dist = to.magnitude;
            float dt = Time.deltaTime;
            if (dist <= stoppingDistance || dt <= 0f) { velocity = Vector3.zero; return; }
            // acceleration, angularSpeed and autoBraking go unused: the agent moves at full speed
            // from the first frame and turns at once, unlike Unity.
            float step = Mathf.Min(speed * dt, dist - stoppingDistance);
            Vector3 move = to / dist * step;
            velocity = move / dt;
            if (updatePosition) transform.position = pos + move;
            Vector3 flat = new Vector3(to.x, 0f, to.z);
            if (updateRotation && flat.sqrMagnitude > 1e-8f)
                transform.rotation = Quaternion.LookRotation(flat);
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0, m_Type1, m_Type2;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3)
        {
            m_Type0 = requiredComponent; m_Type1 = requiredComponent2; m_Type2 = requiredComponent3;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute { }
}

namespace UnityEngine
{
    /// <summary>A UI element that decides for itself whether a pointer position hits it.</summary>
    public interface ICanvasRaycastFilter
    {
        bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera);
    }
}
