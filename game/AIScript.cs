using UnityEngine;

/// <summary>
/// A zombie's brain. The level configures it through these setters when it spawns the zombie; where
/// a setter takes two values they are the bounds for a random value.
/// </summary>
public class AIScript : MonoBehaviour
{
    public enum curGun { none, ak47, rocket }
    public enum meleeWeps { stick, knife, bat, doubleknife, sledge, ak }

    public int giveMoney; // money dropped on death
    public float shootMaxRange = 30;
    public int accuracy = 50;
    public curGun gun = curGun.none;
    public meleeWeps melee = meleeWeps.stick;
    public float speed;
    public float panicSpeed;
    public float idleTime;
    public int rangeOfSightSqr;
    public int escapeProb; // one in
    public int fightProb;
    public int retaliationRadSqr;
    public int followPlayerProb;

    public void SetPanicSpeed(float min, float max)
    {
        panicSpeed = Random.Range(min, max);
    }

    // A zombie handed out again by the pool comes back whole.
    public void SetHealth(float multiplier)
    {
        BPHealthZpmbie body = GetComponent<BPHealthZpmbie>();
        body.health = body.fullHealth * multiplier;
    }

    public void SetMelee(meleeWeps weapon)
    {
        melee = weapon;
    }

    public void SetGun(curGun newGun)
    {
        gun = newGun;
    }

    public void SetRangeOfSightSqr(int min, int max)
    {
        rangeOfSightSqr = Random.Range(min, max);
    }

    public void SetEscapeProbability(int prob)
    {
        escapeProb = prob;
    }

    public void SetFightProbability(int prob)
    {
        fightProb = prob;
    }

    public void SetRetaliationRAdiusSqr(int radSqr)
    {
        retaliationRadSqr = radSqr;
    }

    public void SetIdleTime(float min, float max)
    {
        idleTime = Random.Range(min, max);
    }

    public void OnCreate(float newSpeed, int kills)
    {
        speed = newSpeed;
    }

    public void SetFollowPlayer(int prob)
    {
        followPlayerProb = prob;
    }
}
