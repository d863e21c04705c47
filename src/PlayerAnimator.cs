/*
 * Plays the squish animation on a player. When OnSquishAnimationEnd is called, it leaves a smoke
 * puff and destroys the whole GameObject.
 */
using UnityEngine;

public class PlayerAnimator : MonoBehaviour
{
    private static readonly int Squish = Animator.StringToHash("Squish");
    private Animator animator;
    [SerializeField]
    private GameObject smokePuffEffect;

    private void Start()
    {
        animator = GetComponent<Animator>();
    }

    public void DoSquish()
    {
        animator.SetTrigger(Squish);
    }

    private void OnSquishAnimationEnd()
    {
        // Uses the effect prefab's own rotation, not the player's.
        Instantiate(smokePuffEffect, transform.position, smokePuffEffect.transform.rotation);

        Destroy(gameObject);
    }
}
