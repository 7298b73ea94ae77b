// Stands in for UnityEngine.AI (NavMeshAgent, NavMeshPath) and NavMeshComponents' NavMeshSourceTag: straight-line walking on x/z.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine.AI
{
    /// <summary>
    /// The agent goes straight to full speed and never turns its transform, unlike Unity's
    /// NavMeshAgent, which accelerates and by default rotates toward its heading; SetDestination
    /// accepts every point and returns true.
    /// </summary>
    public class NavMeshPath
    {
        public Vector3[] corners = new Vector3[0];

        public void ClearCorners()
        {
            corners = new Vector3[0];
        }
    }

    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f, stoppingDistance;
        public bool isStopped;
        Vector3 target;

        public bool hasPath { get; private set; }

        public Vector3 velocity { get; private set; }

        public Vector3 destination => target;

        public NavMeshPath path => new NavMeshPath { corners = hasPath ? new[] { transform.position, target } : new Vector3[0] };

        // Where the agent wants to go at full speed; zero without a path or once within stoppingDistance.
        public Vector3 desiredVelocity
        {
            get { return hasPath && !Arrived ? Flat(target - transform.position).normalized * speed : Vector3.zero; }
        }

        bool Arrived => Flat(target - transform.position).magnitude <= Math.Max(stoppingDistance, 0.01f);

        static Vector3 Flat(Vector3 v) => new Vector3(v.x, 0, v.z);

        public bool SetDestination(Vector3 target)
        {
            this.target = target;
            hasPath = true;
            return true;
        }

        public void ResetPath()
        {
            hasPath = false;
            velocity = Vector3.zero;
        }

        public void Resume()
        {
            isStopped = false;
        }

        public void Move(Vector3 offset)
        {
            transform.position += Flat(offset);
        }

        void Update()
        {
            if (hasPath && Arrived) hasPath = false;
            velocity = isStopped ? Vector3.zero : desiredVelocity;
            if (velocity == Vector3.zero) return;
            Vector3 step = velocity * Time.deltaTime, left = Flat(target - transform.position);
            float room = left.magnitude - stoppingDistance;
            transform.position += step.magnitude >= room ? left.normalized * room : step;
        }
    }
}

public class NavMeshSourceTag : Behaviour
{
}
