using UnityEngine;

/// <summary>
/// Shakes the camera it sits on (the player's first child) when the camera shake option is on:
/// small random offsets of its local position that die away, then back to where it rests.
/// </summary>
public class ShakeCamera : MonoBehaviour
{
    public float shakeDuration = 0.5f;  // seconds the shake takes to die away
    public float shakeAmount = 0.2f;    // largest offset at the start of a shake

    private float shakeTimeLeft;
    private Vector3 restPosition;

    public void DoShake()
    {
        // With the option off nothing moves.
        if (!GameManager.managerInstance.optionShakeCam)
        {
            return;
        }

        // A shake that starts during another keeps the first rest position.
        if (shakeTimeLeft <= 0.0f)
        {
            restPosition = transform.localPosition;
        }
        shakeTimeLeft = shakeDuration;
    }

    void Update()
    {
        if (shakeTimeLeft > 0.0f)
        {
            shakeTimeLeft -= Time.deltaTime;

            if (shakeTimeLeft > 0.0f)
            {
                // The offsets shrink with the time left, so the shake dies away.
                float strength = shakeAmount * shakeTimeLeft / shakeDuration;
                transform.localPosition = restPosition + new Vector3(Random.Range(-strength, strength), Random.Range(-strength, strength), Random.Range(-strength, strength));
            }
            else
            {
                transform.localPosition = restPosition;
            }
        }
    }
}
