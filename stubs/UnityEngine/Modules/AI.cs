// Stand-in for the Unity engine: navigation in straight lines (no navmesh, no obstacles avoided).
using System;

namespace UnityEngine.AI
{
    public struct NavMeshHit
    {
        public Vector3 position;
    }

    public static class NavMesh
    {
        public const int AllAreas = -1;

        // The whole world is walkable: the nearest point is the point asked.
        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            hit = new NavMeshHit { position = sourcePosition };
            return true;
        }
    }

    public class NavMeshObstacle : Behaviour
    {
        public bool carving { get; set; }
    }

    // Moves its transform straight toward the destination at speed (scaled time); on arrival it snaps
    // onto the destination, so remainingDistance is exactly 0, and the path ends.
    public class NavMeshAgent : Behaviour
    {
        Vector3 dest;

        public float speed { get; set; } = 3.5f;
        public float angularSpeed { get; set; } = 120f;
        public float acceleration { get; set; } = 8f;
        public float stoppingDistance { get; set; }
        public bool isStopped { get; set; }
        public bool hasPath { get; private set; }
        public bool pathPending { get { return false; } }
        public Vector3 velocity { get; private set; }

        bool Active { get { return enabled && gameObject.activeInHierarchy; } }

        public Vector3 destination
        {
            get { return hasPath ? dest : transform.position; }
            set { SetDestination(value); }
        }

        public float remainingDistance
        {
            get { return hasPath ? (dest - transform.position).magnitude : 0f; }
        }

        // As in Unity, an agent that is disabled or inactive takes no destination.
        public bool SetDestination(Vector3 target)
        {
            if (!Active) return false;
            dest = target;
            hasPath = true;
            return true;
        }

        public void ResetPath()
        {
            hasPath = false;
            velocity = Vector3.zero;
        }

        public void Move(Vector3 offset)
        {
            transform.position = transform.position + offset;
        }

        public bool Warp(Vector3 newPosition)
        {
            transform.position = newPosition;
            ResetPath();
            return true;
        }

        void Step(float dt)
        {
            if (!hasPath || isStopped)
            {
                velocity = Vector3.zero;
                return;
            }
            Vector3 pos = transform.position;
            Vector3 toDest = dest - pos;
            float dist = toDest.magnitude;
            float step = Math.Max(0f, speed) * dt;
            if (dist <= step || dist == 0f)
            {
                transform.position = dest;
                hasPath = false;
                velocity = Vector3.zero;
                return;
            }
            Vector3 dir = toDest * (1f / dist);
            transform.position = pos + dir * step;
            velocity = step > 0f ? dir * speed : Vector3.zero;
        }

        public static void StepAll(float deltaTime)
        {
            foreach (NavMeshAgent agent in EngineHost.All<NavMeshAgent>())
                if (agent.Active) agent.Step(deltaTime);
        }
    }
}
