using UnityEngine;

/// <summary>
/// Base of the scripts that deploy a power with unifiedDeployment, assigned as
/// DragAndDropPowerup.uniqueDeploymentScript. While the power is dragged it hears OnDragContinuing
/// and OnDragFinished; PowerupInventory.OnPowerupUsed then calls Deploy, which puts it in
/// PowerupInventory.activeEffects, and PowerupInventory runs it each frame until it queues itself in
/// effectsDoneThisFrame.
/// </summary>
public class DeployablePowerup : MonoBehaviour
{
	/// <summary>
	/// Each frame of a drag, at the pointer's world position. This base shows no preview.
	/// </summary>
	public virtual void OnDragContinuing(Vector3 position)
	{
	}

	/// <summary>
	/// When the drag ends, before the power is used. This base shows no preview to remove.
	/// </summary>
	public virtual void OnDragFinished(Vector3 position)
	{
	}

	/// <summary>
	/// target is the base hit (or null) and effect the power's display prefab (or null).
	/// </summary>
	public virtual void Deploy(Base target, Vector3 position, GameObject effect)
	{
		throw new System.NotImplementedException("issue 6");
	}

	public virtual void Run(float deltaTime)
	{
		throw new System.NotImplementedException("issue 6");
	}
}
