/*
 * Drives one pooled projectile from launch back to the pool. StartBullet is called on an object
 * that is already placed. It sets which bases and units its collider ignores, records the start
 * point and direction, and picks and tints a sprite. Then it starts either BulletTravel, which
 * pushes the rigidbody until it has moved bulletRange, or LaserRoutine, which casts one ray and
 * downgrades enemy units. Three exits (range reached in BulletTravel, a collision, LaserFinished)
 * hide all sprites, disable the collider, push the object onto GameController's bulletStack and
 * deactivate it, so StartBullet can run on it again.
 */
using UnityEngine;
using System.Collections;

public class CannonBullet : MonoBehaviour
{
    /// <summary>
    /// Maximum distance from startingPos: the travel limit for shots that run BulletTravel, and the
    /// beam length and hit cutoff for lasers.
    /// </summary>
    private float bulletRange;
    private Vector3 startingPos;
    /// <summary>
    /// Unit direction away from the firing point. It is a zero vector if cameFrom equals the start
    /// position, and then BulletTravel adds no force.
    /// </summary>
    private Vector3 heading;

    [SerializeField]
    private UISprite cannonSprite;
    [SerializeField]
    private UISprite turretSprite;
    [SerializeField]
    private UISprite laserSprite;
    [SerializeField]
    private UISprite slingshotSprite;
    [SerializeField]
    private GameObject laserZap;

    /// <summary>
    /// Set to this object's own collider in every branch of StartBullet; BulletTravel enables it
    /// and disables it once range is reached.
    /// </summary>
    private Collider2D colliderToUse;
    private UISprite bulletSprite;

    public string teamColor;
    public string bulletName = string.Empty;

    private float speed;
    /// <summary>
    /// Speed limit applied in BulletTravel; it is only set for non-laser types, which are the only
    /// ones that start BulletTravel.
    /// </summary>
    private float velocityCap;
    /// <summary>
    /// Per-level laser damage, rounded to an int when it is applied to a unit.
    /// </summary>
    private float laserDamage;

    /// <summary>
    /// Needs the object already positioned at its launch point, since transform.position becomes
    /// startingPos. Non-cannon shots ignore every base and shield, but only same-team units. Cannon
    /// shots do the reverse: they ignore every unit, but only own or unaligned bases, so a cannon
    /// can only strike enemy bases. For a laser, cameFromBase must be non-null with baseLevel 1 to
    /// 3, because that level indexes a three-entry damage table.
    /// </summary>
    public void StartBullet(float range, Vector3 cameFrom, string team, string bulletType, Base cameFromBase)
    {
        foreach (Base normalBase in GameController.Instance.normalBases)
        {
            if (bulletType != "Cannon")
            {
                Physics2D.IgnoreCollision(gameObject.collider2D, normalBase.gameObject.collider2D);
                Physics2D.IgnoreCollision(gameObject.collider2D, normalBase.shieldIcon.collider2D);
            }
            else
            {
                if (normalBase.Team == team || normalBase.currentBaseState == Base.State.Unaligned)
                {
                    Physics2D.IgnoreCollision(gameObject.collider2D, normalBase.gameObject.collider2D);
                    Physics2D.IgnoreCollision(gameObject.collider2D, normalBase.shieldIcon.collider2D);
                }
            }
			
        }

        foreach (BasicUnit unit in GameController.Instance.allCurrentUnits)
        {
            if (bulletType != "Cannon")
            {
                if (unit.Team == team)
                {
                    Physics2D.IgnoreCollision(gameObject.collider2D, unit.gameObject.collider2D);
                }
            }
            else
            {
                Physics2D.IgnoreCollision(gameObject.collider2D, unit.gameObject.collider2D);
            }
        }

        bulletRange = range;
        bulletName = bulletType;
        startingPos = transform.position;
        heading = (startingPos - cameFrom).normalized;
        TrailRenderer trail = GetComponent<TrailRenderer>();
        // The trail is switched off here and is not re-enabled anywhere in this class.
        trail.enabled = false;

        switch (bulletType)
        {
            case "Cannon":
                bulletSprite = cannonSprite;
                cannonSprite.gameObject.SetActive(true);
                velocityCap = GameController.Instance.cannonVelocity;
                colliderToUse = gameObject.collider2D;
                break;
            case "Laser":
                bulletSprite = laserSprite;
                laserSprite.gameObject.SetActive(true);
                laserZap.SetActive(true);
                // Example: a level 2 base reads LaserDamageByLevel[1], the second damage value
                // passed to SetPowerUpLaserValues.
                laserDamage = PowersValues.LaserDamageByLevel[cameFromBase.baseLevel - 1];

                // A random horizontal flip and a random scale between 0.2 and 0.3 make each zap
                // look different.
                float randScaleXFlip = Random.value;
                if (randScaleXFlip > 0.5f)
                {
                    laserZap.GetComponent<UITexture>().flip = UITexture.Flip.Horizontally;
                } else
                {
                    laserZap.GetComponent<UITexture>().flip = UITexture.Flip.Nothing;
                }

                float randScale = Random.Range(0.2f, 0.3f);
                laserZap.transform.localScale = new Vector3(randScale, randScale, randScale);
                colliderToUse = gameObject.collider2D;
                break;
            // Any type other than Cannon or Laser gets the cannon sprite and speed cap, but keeps
            // the non-cannon collision ignores set above.
            default:
                bulletSprite = cannonSprite;
                cannonSprite.gameObject.SetActive(true);
                velocityCap = GameController.Instance.cannonVelocity;
                colliderToUse = gameObject.collider2D;
                break;
        }

        //SETTING THE CORRECT COLORS IN GENERAL CASE
        if (bulletSprite != null)
        {
            // The tint comes from element 0 of the team's health colour array; a team string other
            // than the four listed leaves the sprite colour unchanged.
            if (bulletName != "Laser")
            {
                if (team == "Blue")
                {
                    bulletSprite.color = GameController.Instance.blueHealth[0];
                }
                if (team == "Red")
                {
                    bulletSprite.color = GameController.Instance.redHealth[0];
                }
                if (team == "Green")
                {
                    bulletSprite.color = GameController.Instance.greenHealth[0];
                }
                if (team == "Orange")
                {
                    bulletSprite.color = GameController.Instance.orangeHealth[0];
                }
            }
            else
            {
                // Lasers also tint the zap texture with the same team colour.
                if (team == "Blue")
                {
                    bulletSprite.color = GameController.Instance.blueHealth[0];
                    laserZap.GetComponent<UITexture>().color = GameController.Instance.blueHealth[0];
                }
                if (team == "Red")
                {
                    bulletSprite.color = GameController.Instance.redHealth[0];
                    laserZap.GetComponent<UITexture>().color = GameController.Instance.redHealth[0];
                }
                if (team == "Green")
                {
                    bulletSprite.color = GameController.Instance.greenHealth[0];
                    laserZap.GetComponent<UITexture>().color = GameController.Instance.greenHealth[0];
                }
                if (team == "Orange")
                {
                    bulletSprite.color = GameController.Instance.orangeHealth[0];
                    laserZap.GetComponent<UITexture>().color = GameController.Instance.orangeHealth[0];
                }
            }
        }
        // teamColor is later compared against object names in the collision and laser checks to
        // tell friend from foe.
        teamColor = team;

        if (bulletName != "Laser")
        {
            // The coroutines are started by name so that StopCoroutine("BulletTravel") in the
            // cleanup methods can halt them.
            StartCoroutine("BulletTravel");
        }
        else
        {
            StartCoroutine("LaserRoutine");
        }
    }

    /// <summary>
    /// Each frame it measures the distance from startingPos, adds a force of cannonVelocity along
    /// heading and clamps the velocity to velocityCap. Distance is measured before the push, so the
    /// loop ends on the first frame that measures at or past bulletRange. Example: with range 5, a
    /// frame measuring 5.2 ends it.
    /// </summary>
    IEnumerator BulletTravel()
    {
        colliderToUse.enabled = true;
        float distanceTraveled = 0;
        while (distanceTraveled < bulletRange)
        {
            distanceTraveled = Vector3.Distance(startingPos, transform.position);
            rigidbody2D.AddForce(heading * GameController.Instance.cannonVelocity);
            rigidbody2D.velocity = Vector3.ClampMagnitude(rigidbody2D.velocity, velocityCap);
            yield return null;
        }

        //Go back into place
        yield return null;
        // After one extra frame the bullet is hidden and returned to the pool, the same cleanup a
        // collision performs.
        colliderToUse.enabled = false;
        cannonSprite.gameObject.SetActive(false);
        turretSprite.gameObject.SetActive(false);
        laserSprite.gameObject.SetActive(false);
        laserZap.SetActive(false);
        GameController.Instance.bulletStack.Push(gameObject);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Scales the beam sprite's y to bulletRange, restarts both alpha tweens, waits 0.125 seconds,
    /// then applies damage in a single pass. It ends without returning the bullet to the pool.
    /// </summary>
    IEnumerator LaserRoutine()
    {
        //GROW THE LASER

        //HIDING AND SHOWING THE LASER BASED ON ALPHA
        Vector3 beamScale = Vector3.one;
        beamScale.y = beamScale.y * bulletRange;
        bulletSprite.gameObject.transform.localScale = beamScale;

        bulletSprite.GetComponent<TweenAlpha>().ResetToBeginning();
        bulletSprite.GetComponent<TweenAlpha>().PlayForward();
        laserZap.GetComponent<TweenAlpha>().ResetToBeginning();
        laserZap.GetComponent<TweenAlpha>().PlayForward();

        //GROW FOR APPROXIMATELY 1/8 OF A SECOND
        yield return new WaitForSeconds(0.125f);

        //FIND ALL THE THINGS IN THE WAY
        RaycastHit2D[] hits = Physics2D.RaycastAll(startingPos, heading);
        // The ray has no length limit, so each hit is filtered by the distance from startingPos to
        // the hit object's position, not to the hit point. An object whose centre lies beyond
        // bulletRange is skipped even if the ray touches it inside range.
        foreach (RaycastHit2D hit in hits)
        {
            float hitDistance = Vector3.Distance(startingPos, hit.transform.position);
            if (hitDistance <= bulletRange)
            {
                string hitName = hit.transform.gameObject.name;
                // Friend or foe is decided by the hit object's name: it must contain "Unit" and
                // must not contain this bullet's team string.
                if (hitName.Contains("Unit"))
                {
                    if (!hitName.Contains(teamColor))
                    {
                        //DOWNGRADE
                       
						// The beam takes its damage off the unit's level; Downgrade kills it at 0.
						hit.transform.gameObject.GetComponent<BasicUnit>().Downgrade(Mathf.RoundToInt(laserDamage));
                        
                        // The flash effect is skipped when its pool is empty; no new one is
                        // created.
                        if (GameController.Instance.laserImpactFlashStack.Count > 0)
                        {
                            GameObject particleToUse = GameController.Instance.laserImpactFlashStack.Pop();
                            particleToUse.transform.position = hit.point;
                            particleToUse.SetActive(true);
                            particleToUse.GetComponent<DestroyParticle>().RunParticle(bulletSprite.color);
                        }
                    }
                }
            }
        }        
    }

    /// <summary>
    /// For cannons, a non-Base object, or an own or unaligned Base, is ignored from then on and the
    /// bullet keeps flying. An enemy base takes damage, then falls through to the shared checks
    /// below. There, any object whose name contains teamColor is ignored; every other contact ends
    /// the bullet and returns it to the pool.
    /// </summary>
    void OnCollisionEnter2D(Collision2D c)
    {
        if(bulletName == "Cannon")
        {
            if (c.gameObject.GetComponent<Base>() == null)
            {
                Physics2D.IgnoreCollision(gameObject.collider2D, c.gameObject.collider2D);
                return;
            }
            else
            {
                if (c.gameObject.GetComponent<Base>().currentBaseState == Base.State.Unaligned || c.gameObject.GetComponent<Base>().Team == teamColor)
                {
                    Physics2D.IgnoreCollision(gameObject.collider2D, c.gameObject.collider2D);
                    return;
                }
                else
                {
                    AudioPlayback.PlaySoundEffect(PowerupInventory.Instance.cannon.soundOnStop);
                    // Damage is the smaller of the base's health and the cannon damage for the
                    // base's level. Example: health 3 against level-2 damage of 5 lowers health by
                    // 3; health 10 lowers it by 5.
                    float toLower = c.gameObject.GetComponent<Base>().baseHealth < PowersValues.CannonDamageByLevel[c.gameObject.GetComponent<Base>().baseLevel - 1] ? c.gameObject.GetComponent<Base>().baseHealth : PowersValues.CannonDamageByLevel[c.gameObject.GetComponent<Base>().baseLevel - 1];
                    if (GameController.Instance.cannonBulletHitStack.Count > 0)
                    {
                        GameObject particleToUse = GameController.Instance.cannonBulletHitStack.Pop();
                        particleToUse.transform.position = c.gameObject.transform.position;
                        particleToUse.SetActive(true);
                        particleToUse.GetComponent<DestroyParticle>().RunParticle(bulletSprite.color);
                    }
					c.gameObject.GetComponent<Base>().LowerHealth(teamColor, toLower, transform.position, true);
                }
            }
        }

        if (c.gameObject.name.Contains(teamColor))
        {
            Physics2D.IgnoreCollision(gameObject.collider2D, c.gameObject.collider2D);
            return;
        }

        StopCoroutine("BulletTravel");
        collider2D.enabled = false;
        cannonSprite.gameObject.SetActive(false);
        turretSprite.gameObject.SetActive(false);
        laserSprite.gameObject.SetActive(false);
        laserZap.SetActive(false);
        GameController.Instance.bulletStack.Push(gameObject);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Performs the same cleanup as a collision and can be called from outside; LaserRoutine itself
    /// ends without returning the bullet to the pool.
    /// </summary>
    public void LaserFinished()
    {
        StopCoroutine("BulletTravel");
        collider2D.enabled = false;
        cannonSprite.gameObject.SetActive(false);
        turretSprite.gameObject.SetActive(false);
        laserSprite.gameObject.SetActive(false);
        laserZap.SetActive(false);
        GameController.Instance.bulletStack.Push(gameObject);
        gameObject.SetActive(false);
    }
}
