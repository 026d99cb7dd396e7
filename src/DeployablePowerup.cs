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
	/// The power's display prefab (or null).
	/// </summary>
	protected GameObject effect;
	/// <summary>
	/// Seconds since it was deployed.
	/// </summary>
	protected float elapsed;

	/// <summary>
	/// target is the base hit (or null) and effect the power's display prefab (or null). The power
	/// joins PowerupInventory.activeEffects, which runs it each frame.
	/// </summary>
	public virtual void Deploy(Base target, Vector3 position, GameObject effect)
	{
		this.effect = effect;
		elapsed = 0f;
		PowerupInventory.activeEffects.Add(this);
	}

	/// <summary>
	/// A timed power: it lasts GameController.basePowerupTimer seconds, then its display goes and it
	/// leaves the active effects.
	/// </summary>
	public virtual void Run(float deltaTime)
	{
		elapsed += deltaTime;
		if (elapsed < GameController.Instance.basePowerupTimer)
		{
			return;
		}
		if (effect != null)
		{
			PowerupInventory.activePowerupPrefabsInScene.Remove(effect);
			Destroy(effect);
		}
		PowerupInventory.effectsDoneThisFrame.Add(this);
	}
}
