/*
 * Runs the camera and white fade plane at the start of a level and when moving on to the next one.
 * Start makes the plane opaque white. LateUpdate then eases the camera in from 100 units behind
 * its resting spot with a tilted rotation while the white fades out. StartNextLevel removes the
 * portal, tells the level director and every ball, and, unless no fade is due, shows the white
 * plane again. LateUpdate then fades it out. The intro always runs before any transition, and with
 * neither active, first-person mode keeps the camera reset to its resting pose.
 */
using System;
using UnityEngine;
using Object=UnityEngine.Object;

[Serializable]
public class LevelWarpDirector : MonoBehaviour
{
    public AudioClip sndWarpBegin;
    
    public Transform cameraFadePlane;
    
    public LevelDirector levelDirector;
    public CameraDirector cameraDirector;
    
    /// <summary>
    /// Starts true so the intro zoom runs from the first frame; LateUpdate checks it before
    /// isLevelTransitioning.
    /// </summary>
    bool isLevelBeginning = true;
    bool isLevelTransitioning = false;

    float cameraZoomTime;
    float levelTransitionTime;

    public void Start ()
    {
        // Makes the plane fully opaque before the first LateUpdate, so the level opens on white.
        cameraFadePlane.renderer.enabled = true;
        cameraFadePlane.renderer.material.color = Color.white;
    }

    public void StartNextLevel ()
    {
        // While a transition fade is running, further calls do nothing, so the portal and ball
        // notification are handled once per fade.
        if (false == isLevelTransitioning) {
            GameObject portal = GameObject.Find ("Portal");
            levelDirector.OnNextLevelStarting ();
            Destroy (portal);
            
            // notify the ball
            GameObject[] balls = GameObject.FindGameObjectsWithTag ("Ball"); 
            foreach (GameObject ballObj in balls) {
                Ball ball = (Ball)(ballObj.GetComponent ("Ball"));
                ball.isNexusActive = false;
            }

            // In AlphaBossRun there is no fade on the final level or when the next level index is
            // a multiple of the interval. For example, with an interval of 5, currentLevel 4 gives
            // (4+1)%5 == 0 and skips the fade.
            if (GameType.AlphaBossRun == levelDirector.GetCurrentGameType ()) {
                if (levelDirector.currentLevel == ConfigurationDirector.GetFinalLevel ()) {
                } else if (0 == (levelDirector.currentLevel + 1) % LevelDirector.PLANETARY_BOSS_INTERVAL) {
                } else {
                    cameraFadePlane.renderer.enabled = true;
                    cameraFadePlane.renderer.material.color = Color.white;
                    isLevelTransitioning = true;
                }
            } else {
                if (levelDirector.currentLevel != ConfigurationDirector.GetFinalLevel ()) {
                    cameraFadePlane.renderer.enabled = true;
                    cameraFadePlane.renderer.material.color = Color.white;
                    isLevelTransitioning = true;
                }
            }
        }
    }

    public void LateUpdate ()
    {
        if (isLevelBeginning) {
            // At 0.4 per second the intro lasts 2.5 seconds.
            cameraZoomTime += Time.deltaTime * 0.4f;
            
            if (cameraZoomTime >= 1) {
                isLevelBeginning = false;
                
                // When the intro ends, control of the camera passes back to its resting pose. The
                // plane is hidden at alpha 0 and the timer is reset.
                cameraDirector.GoToRestingPosition ();
                
                cameraFadePlane.renderer.enabled = false;
                Color color = cameraFadePlane.renderer.material.color;
                color.a = 0;
                cameraFadePlane.renderer.material.color = color;
                
                cameraZoomTime = 0;
            } else {
                Vector3 restingPosition = cameraDirector.GetCameraRestingPosition ();
                Quaternion restingRotation = cameraDirector.GetCameraRestingRotation ();
                
                // Sine ease-out. At cameraZoomTime 0.5, blendProgress is sin(π/4) ≈ 0.707, so the
                // camera is about 71% of the way in and the plane alpha is about 0.29.
                float blendProgress = Mathf.Sin (cameraZoomTime * Mathf.PI * 0.5f);
                
                cameraDirector.SetCameraPosition (Vector3.Lerp (restingPosition + new Vector3 (0, 0, -100), restingPosition, blendProgress));
                cameraDirector.SetCameraRotation (Quaternion.Lerp (new Quaternion (-0.3f, 0, 0, 1), restingRotation, blendProgress));
                
                float fadeAlpha = 1.0f - blendProgress;
                
                Color color = cameraFadePlane.renderer.material.color;
                color.a = fadeAlpha;
                cameraFadePlane.renderer.material.color = color;
            }
        } else if (isLevelTransitioning) {
            // At 1.25 per second the fade takes 0.8 seconds, and alpha falls linearly. For
            // example, at 0.4 the alpha is 0.6.
            levelTransitionTime += Time.deltaTime * 1.25f;
            
            if (levelTransitionTime >= 1) {
                cameraFadePlane.renderer.enabled = false;
                Color color = cameraFadePlane.renderer.material.color;
                color.a = 0;
                cameraFadePlane.renderer.material.color = color;
                // Clearing the flag lets StartNextLevel act on its next call.
                isLevelTransitioning = false;
                levelTransitionTime = 0;
            } else {
                float fadeAlpha = 1.0f - levelTransitionTime;
                
                Color color = cameraFadePlane.renderer.material.color;
                color.a = fadeAlpha;
                cameraFadePlane.renderer.material.color = color;
            }
        } else {
            // When idle in first-person mode, the camera is snapped back to its resting pose every
            // frame.
            if (cameraDirector.isFirstPersonPlayEnabled) {
                cameraDirector.GoToRestingPosition ();
            }
        }
    }
}
