/*
 * Spawns bubbles from laundryBubblePrefab at this object's origin on a timer that schedules
 * itself: each spawn picks a scale from 0.5 to 0.9 and queues the next spawn 0.3 to 1.0 s later,
 * until StopBubbles cancels the queued call.
 */
using UnityEngine;

public class BubbleMaker : MonoBehaviour
{
    #region Public

    // Outlets

    public GameObject laundryBubblePrefab;
    #endregion

    public void StartBubbles()
    {
        // Cancelling first stops a repeated call from starting a second, parallel spawn chain.
        StopBubbles();
        MakeLaundryBubble();
    }

    public void StopBubbles()
    {
        CancelInvoke("MakeLaundryBubble");
    }

    void MakeLaundryBubble()
    {
        GameObject bubble = Instantiate(laundryBubblePrefab) as GameObject;
        bubble.transform.parent = transform;
        bubble.transform.localPosition = new Vector3(0, 0, 0);
        float size = Random.Range(0.5f, 0.9f);
        bubble.transform.localScale = new Vector3(size, size, 1);
        float delay = Random.Range(0.3f, 1.0f);
        Invoke("MakeLaundryBubble", delay);
    }
}
