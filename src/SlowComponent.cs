/*
 * Applies a timed slow. Start adds SlowPercent to the player's Movement, and after Duration
 * seconds the same amount is taken off and this component removes itself. Overlapping slows
 * therefore stack and unwind separately.
 */
using UnityEngine;

public class SlowComponent : MonoBehaviour
{
    private Movement move;
    private float timePassed = 0f;

    public float SlowPercent {get; set;}
    public float Duration { get; set; }

    private void Start()
    {
        move = gameObject.GetComponent<Movement>();
        move.SlowPercent += SlowPercent;
    }

    private void Update()
    {
        timePassed += Time.deltaTime;

        if(timePassed >= Duration)
        {
            move.SlowPercent -= SlowPercent;
            Destroy(this);
        }
    }
}
