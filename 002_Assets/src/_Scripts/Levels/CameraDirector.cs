using System;
using UnityEngine;

// Lives on the main camera. Its resting place is where the scene puts the
// camera; with first person play (an unlock) it rests behind the ball instead
// and follows it. Shake jolts it briefly when the player nudges the table.
[Serializable]
public class CameraDirector : MonoBehaviour
{
    public bool isFirstPersonPlayEnabled;

    public float shakeDuration = 0.4f;
    public float shakeMagnitude = 1.5f;

    Vector3 restingPosition;
    Quaternion restingRotation;
    Vector3 cameraPosition;
    float shakeTimeLeft;

    public void Awake ()
    {
        restingPosition = cameraPosition = transform.position;
        restingRotation = transform.rotation;
        OnAchievementsUpdated ();
    }

    public void OnAchievementsUpdated ()
    {
        isFirstPersonPlayEnabled = AchievementDirector.IsFirstPersonPlayEnabled ();
    }

    public Vector3 GetCameraRestingPosition ()
    {
        if (isFirstPersonPlayEnabled) {
            BallManager ballManager = BallManager.Get ();
            if (null != ballManager && ballManager.BallCount > 0) {
                // Low behind the ball, looking up the table
                return ballManager.BallsInPlay [0].transform.position + new Vector3 (0, -60, -45);
            }
        }
        return restingPosition;
    }

    public Quaternion GetCameraRestingRotation ()
    {
        if (isFirstPersonPlayEnabled) {
            // Tilted 60 degrees about x
            return new Quaternion (-0.5f, 0, 0, 0.866f);
        }
        return restingRotation;
    }

    public void GoToRestingPosition ()
    {
        if (isFirstPersonPlayEnabled) {
            // Follow the ball smoothly
            SetCameraPosition (Vector3.Lerp (cameraPosition, GetCameraRestingPosition (), Time.deltaTime * 5));
            SetCameraRotation (Quaternion.Lerp (transform.rotation, GetCameraRestingRotation (), Time.deltaTime * 5));
        } else {
            SetCameraPosition (GetCameraRestingPosition ());
            SetCameraRotation (GetCameraRestingRotation ());
        }
    }

    public void SetCameraPosition (Vector3 position)
    {
        cameraPosition = position;
        transform.position = position;
    }

    public void SetCameraRotation (Quaternion rotation)
    {
        transform.rotation = rotation;
    }

    public void Shake ()
    {
        shakeTimeLeft = shakeDuration;
    }

    public void LateUpdate ()
    {
        if (shakeTimeLeft > 0) {
            shakeTimeLeft -= Time.deltaTime;
            float m = shakeTimeLeft > 0 ? shakeMagnitude * shakeTimeLeft / shakeDuration : 0;
            transform.position = cameraPosition + new Vector3 ((UnityEngine.Random.value - 0.5f) * 2 * m, (UnityEngine.Random.value - 0.5f) * 2 * m, 0);
        }
    }
}
