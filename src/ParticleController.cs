/*
 * Spawns a particle prefab, picked at random from a configured group, at a given position with
 * this object's rotation. Collision effects use one group; generation and capture effects use a
 * shared group when the matching flag is set and otherwise pick a colour group by name. Instance
 * is set in Start, so it is null for callers that run earlier, such as other components' Awake.
 */
using UnityEngine;

public class ParticleController : MonoBehaviour
{
    //instance for singleton
    private static ParticleController _instance;

    [SerializeField]
    private ParticleSystem[] collisionParticles;
    [SerializeField]
    private ParticleSystem[] generationParticles;
    [SerializeField]
    private ParticleSystem[] blueCreationParticles;
    [SerializeField]
    private ParticleSystem[] redCreationParticles;
    [SerializeField]
    private ParticleSystem[] greenCreationParticles;
    [SerializeField]
    private bool uniqueCreationParticles;
    [SerializeField]
    private ParticleSystem[] captureParticles;
    [SerializeField]
    private ParticleSystem[] blueCaptureParticles;
    [SerializeField]
    private ParticleSystem[] redCaptureParticles;
    [SerializeField]
    private ParticleSystem[] greenCaptureParticles;
    [SerializeField]
    private bool uniqueCaptureParticles;

    public static ParticleController Instance
    {
        get
        {
            return _instance;
        }
    }

    void Start()
    {
        _instance = this;
    }

    public void CreateCollisionParticle(Vector3 position)
    {
        CreateParticle(position, collisionParticles);
    }

    public void CreateGenerationParticle(Vector3 position, string color)
    {
        // True selects generationParticles whatever the colour. Otherwise the match is exact and
        // case-sensitive: only Green, Blue and Red spawn anything, so green or Orange produces no
        // particle.
        if (uniqueCreationParticles)
            CreateParticle(position, generationParticles);
        else
            switch (color)
            {
            case "Green":
                CreateParticle(position, greenCreationParticles);
                break;
            case "Blue":
                CreateParticle(position, blueCreationParticles);
                break;
            case "Red":
                CreateParticle(position, redCreationParticles);
                break;
            }
    }

    public void CreateCaptureParticle(Vector3 position, string color)
    {
        if (uniqueCaptureParticles)
            CreateParticle(position, captureParticles);
        else
            switch (color)
            {
            case "Green":
                CreateParticle(position, greenCaptureParticles);
                break;
            case "Blue":
                CreateParticle(position, blueCaptureParticles);
                break;
            case "Red":
                CreateParticle(position, redCaptureParticles);
                break;
            }
    }

    /// <summary>
    /// Random.Range with integers excludes the upper bound, so a group of three yields index 0, 1
    /// or 2; an empty group spawns nothing. The clone is created at the scene root, not under this
    /// object.
    /// </summary>
    private void CreateParticle(Vector3 position, ParticleSystem[] particleGroup)
    {
        if (particleGroup.Length > 0)
        {
            Instantiate(particleGroup[Random.Range(0, particleGroup.Length)], position,
                        gameObject.transform.rotation);
        }
    }
}
