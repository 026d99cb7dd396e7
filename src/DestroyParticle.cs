/*
 * Plays a pooled particle effect and returns it to its pool once it finishes. RunParticle
 * recolours the system and its child systems, sets the next size, then plays it with an optional
 * sound. Update waits until the system is no longer alive. It then pushes the object onto the
 * GameController stack chosen by its serialized type flags, reparents it under particleHolder and
 * deactivates it. cantBeDestroyed guards that step so the object is pushed once per run.
 */
using UnityEngine;

public class DestroyParticle : MonoBehaviour
{
    [SerializeField]
    private AudioClip soundEffect;

    /// <summary>
    /// Set true after the object is pooled and set false again by RunParticle, so the return in
    /// Update runs at most once per play.
    /// </summary>
    public bool cantBeDestroyed = false;
    public float originalSize = 0f;
    /// <summary>
    /// Start size for the next RunParticle only. Update resets it to originalSize when the effect
    /// ends, so callers must set it before each run that needs a different size.
    /// </summary>
    public float newSize = 0f;

    //what kind of particle is this?
    [SerializeField]
    private bool birthParticle = false;
    [SerializeField]
    private bool unitDamageParticle = false;
    [SerializeField]
    private bool baseDeathParticle = false;
    [SerializeField]
    private bool unitDeathPartice = false;
    [SerializeField]
    private bool blueBaseGrowthParticle = false;
    [SerializeField]
    private bool redBaseGrowthParticle = false;
    [SerializeField]
    private bool orangeBaseGrowthParticle = false;
    [SerializeField]
    private bool greenBaseGrowthParticle = false;
    [SerializeField]
    private bool cannonFire = false;
    [SerializeField]
    private bool turretFire = false;
    [SerializeField]
    private bool laserFire = false;
    [SerializeField]
    private bool cannonHit = false;
    [SerializeField]
    private bool turretHit = false;
    [SerializeField]
    private bool laserHit = false;

    private void Start()
    {
        // Start runs once, on the first enable, so later reuse depends on RunParticle to play the
        // effect again.
        if (particleSystem)
        {
            particleSystem.Play();
        }
        if (soundEffect)
        {
            audio.PlayOneShot(soundEffect);
        }
    }

    public void RunParticle(Color birthColor)
    {
        cantBeDestroyed = false;
        particleSystem.startSize = newSize;
        particleSystem.startColor = birthColor;
        gameObject.SetActive(true);

        // Child particle systems get the same colour but keep their own sizes.
        foreach (Transform child in transform)
        {
            if (child.gameObject.particleSystem != null)
            {
                child.gameObject.particleSystem.startColor = birthColor;
            }
        }
        if (particleSystem)
        {
            particleSystem.Play();
        }
        if (soundEffect)
        {
            audio.PlayOneShot(soundEffect);
        }
    }

    void Update()
    {
        // Update only runs while the object is active, and pooling deactivates it, so the object
        // stays in its stack until something activates it again.
        if (particleSystem.IsAlive() == false && cantBeDestroyed == false)
        {
            //TYPE DETERMINES PLACE
            if (birthParticle)
            {
                GameController.Instance.birthParticleStack.Push(gameObject);
            }
            if (unitDamageParticle)
            {
                GameController.Instance.damageParticleStack.Push(gameObject);
            }
            if (baseDeathParticle)
            {
                GameController.Instance.baseDeathStack.Push(gameObject);
            }
            if (unitDeathPartice)
            {
                GameController.Instance.unitDeathStack.Push(gameObject);
            }
            if (blueBaseGrowthParticle)
            {
                GameController.Instance.blueBaseGrowthStack.Push(gameObject);
            }
            if (redBaseGrowthParticle)
            {
                GameController.Instance.redBaseGrowthStack.Push(gameObject);
            }
            if (orangeBaseGrowthParticle)
            {
                GameController.Instance.orangeBaseGrowthStack.Push(gameObject);
            }
            if (greenBaseGrowthParticle)
            {
                GameController.Instance.greenBaseGrowthStack.Push(gameObject);
            }
            if (cannonFire)
            {
                GameController.Instance.cannonFireStack.Push(gameObject);
            }
            if (laserFire)
            {
                GameController.Instance.laserFireStack.Push(gameObject);
            }
            if (cannonHit)
            {
                GameController.Instance.cannonBulletHitStack.Push(gameObject);
            }
            if (laserHit)
            {
                GameController.Instance.laserImpactFlashStack.Push(gameObject);
            }

            // Moves the object back under particleHolder before it waits in the pool.
            transform.parent = GameController.Instance.particleHolder.transform;
            particleSystem.startSize = originalSize;
            newSize = originalSize;
            cantBeDestroyed = true;
            gameObject.SetActive(false);
        }
    }
}
