using UnityEngine;

// The power-up that BonusPowerUpDirector brings in through a spawn warp
// ("Prefabs/PowerUp"): a player ball passing through it gains strength (the
// power bar) and the power-up is used up.
[System.Serializable]
public class PowerUp : MonoBehaviour
{
    public float strengthIncrease = 1.0f;
    public AudioClip sndPowerUp;

    public virtual void OnTriggerEnter(Collider other)
    {
        Ball ball = (Ball)other.gameObject.GetComponent("Ball");
        if ("Ball" != other.gameObject.tag || null == ball || ball.isEnemyBall)
            return;

        ball.IncreaseStrengthLimit(strengthIncrease);
        LevelDirector.Get().OnBallPowerChanged();

        ExplosionDirector.Create(ExplosionType.Sparks, transform.position, new Color(1, 1, 0, 1));
        SFXDirector.Play(sndPowerUp, transform.position * 0.02f, 1);
        Destroy(gameObject);
    }
}
