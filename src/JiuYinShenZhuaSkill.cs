/*
 * Swings the first child to 150° on X. Through the ison flag it enables its BoxCollider 0.3 s
 * after Start, and it destroys itself at 0.5 s.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class JiuYinShenZhuaSkill : Skill
{
    private bool ison;
    private float timer;

    private void Start()
    {
        StartCoroutine(Skill());
    }

    IEnumerator Skill()
    {
        yield return new WaitForSeconds(0.2f);
        transform.GetChild(0).DOLocalRotate(new Vector3(150, 0, 0), 0.3f);
        yield return new WaitForSeconds(0.1f);
        // The coroutine only raises the flag; Update does the enabling on its next run.
        ison = true;
        yield return new WaitForSeconds(0.2f);
        Destroy(gameObject);
    }

    private void OnTriggerEnter(Collider other)
    {
         if (other.gameObject.layer == LayerMask.NameToLayer("Master"))
        {
            MasterHealth masterHealth = other.gameObject.GetComponent<MasterHealth>();
            masterHealth.SetHP(this.Role, this.Atk);

            // A hit that leaves the enemy at or below KillValue of its MaxHP is finished off; with
            // KillValue 0.2 and MaxHP 1000, CurrentHP 200 or less triggers it.
            if (masterHealth.CurrentHP <= masterHealth.MaxHP * KillValue)
            {
                //秒杀
                masterHealth.SetHP(this.Role, 999999);
            }
        }
    }

    private void Update()
    {
        if (ison)
        {
            GetComponent<BoxCollider>().enabled = true;
            // Cleared so the collider is enabled once; nothing here disables it again.
            ison = false;
        }
    }

}
