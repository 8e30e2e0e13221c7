/*
 * One-shot dash ability: StartDash applies an impulse of value times the given direction, then
 * blocks further dashes for cd seconds through canUse.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerDash : MonoBehaviour
{
    [Header("Ability Info")]
    public string title;
    public Sprite icon;
    public float cd;
    public bool canUse;
    public float value;

    private Rigidbody2D rb;

    private void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        canUse = true;
    }
    public IEnumerator StartDash(Vector3 dir)
    {
        Debug.Log("Start coroutine.");
        if (canUse)
        {
            // canUse is cleared before the wait, so presses during the cooldown reach the else
            // branch.
            canUse = false;
            rb.AddForce((value* dir), ForceMode2D.Impulse);
            yield return new WaitForSeconds(cd);
            canUse = true;
            Debug.Log("Ready.");
        }
        else
        {
            Debug.Log("Not ready yet.");
        }
        
    }
}
