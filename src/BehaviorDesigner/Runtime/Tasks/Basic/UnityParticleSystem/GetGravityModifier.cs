/*
 * A Behavior Designer action that copies a ParticleSystem's gravity modifier into a shared float.
 * OnStart resolves the target object, falling back to the task's own object when none is set. It
 * caches the component and fetches it again only when the object changes. OnUpdate fails with a
 * warning if there is no ParticleSystem, and otherwise writes the value and succeeds.
 */
using System;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks.Basic.UnityParticleSystem
{
	[TaskCategory("Basic/ParticleSystem")]
    [TaskDescription("Stores the gravity modifier of the Particle System.")]
	public class GetGravityModifier : Action
	{
        [Tooltip("The GameObject that the task operates on. If null the task GameObject is used.")]
        public SharedGameObject targetGameObject;
        [Tooltip("The gravity modifier of the ParticleSystem")]
        [RequiredField]
        public SharedFloat storeResult;

        private ParticleSystem particleSystem;
        private GameObject prevGameObject;

        public override void OnStart()
        {
            var currentGameObject = GetDefaultGameObject(targetGameObject.Value);
            // Re-fetching only on a change of object avoids a GetComponent call each time the task
            // starts on the same target.
            if (currentGameObject != prevGameObject) {
                particleSystem = currentGameObject.GetComponent<ParticleSystem>();
                prevGameObject = currentGameObject;
            }
        }

        public override TaskStatus OnUpdate()
        {
            if (particleSystem == null) {
                Debug.LogWarning("ParticleSystem is null");
                return TaskStatus.Failure;
            }

            storeResult.Value = particleSystem.gravityModifier;

            return TaskStatus.Success;
        }

        public override void OnReset()
        {
            targetGameObject = null;
            // Assigning 0 relies on SharedFloat's implicit conversion from float, which gives a
            // new shared value of zero.
            storeResult = 0;
        }
	}
}
