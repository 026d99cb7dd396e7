/*
 * Counts sent and received events over windows of interval seconds; at the end of each window the
 * counts are copied to the public fields and reset to zero.
 */
using UnityEngine;

public class PVPTrafficMonitor : MonoBehaviour
{
    public static PVPTrafficMonitor instance;
    float counter = 0;
    public float interval;
    int sent = 0;
    int received = 0;
    public int sentAverage = 0;
    public int receivedAverage = 0;

    void Awake()
    {
        instance = this;
    }
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        counter += Time.deltaTime;
        if (counter > interval)
        {
            // These hold totals for the last window, not rates per second: with interval 2, twenty
            // sends give a sentAverage of 20.
            sentAverage = sent;
            receivedAverage = received;
            sent = 0;
            received = 0;
            counter = 0;
        }
    }

    /// <summary>
    /// Needs instance to have been set by Awake; before that, this access throws
    /// NullReferenceException.
    /// </summary>
    public static void RecordSent()
    {
        instance.sent++;
    }
    public static void RecordReceived()
    {
        instance.received++;
    }
}
