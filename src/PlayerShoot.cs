/*
 * Cooldown-gated shooting: each Shoot coroutine fires at most one bullet at the spawner, using the
 * shooter's rotation, then holds canUse false for cd seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerShoot : MonoBehaviour
{
    public GameObject bullet;
    public GameObject bulletSpawner;

    [Header("Ability Info")]
    public string title;
    public Sprite icon;
    public float cd;
    public bool canUse;

    private void Start()
    {
        canUse = true;
    }
    public IEnumerator Shoot()
    {
        if (canUse)
        {
            canUse = false;

            Instantiate(bullet, bulletSpawner.transform.position, transform.rotation);
            // WaitForSeconds runs on scaled time, so the cooldown freezes while the game is
            // paused.
            yield return new WaitForSeconds(cd);
            canUse = true;

        }
    }
}
