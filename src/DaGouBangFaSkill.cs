/*
 * Plays a timed strike: after 0.1 s the first child turns to 90° on X over 0.3 s. Then the first
 * child is hidden and the second shown, and the object destroys itself 0.6 s later, about 1.1 s
 * after Start. Each Master-layer collider entering the trigger takes Atk from Role.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
public class DaGouBangFaSkill : Skill
{
    private bool ison;

    protected void Start()
    {
        StartCoroutine(Skill());
    }

    IEnumerator Skill()
    {
        yield return new WaitForSeconds(0.1f);
        transform.GetChild(0).DOLocalRotate(new Vector3(90,0,0),0.3f);
        yield return new WaitForSeconds(0.3f);
        ison = true;
        yield return new WaitForSeconds(0.1f);
        transform.GetChild(0).gameObject.SetActive(false);
        transform.GetChild(1).gameObject.SetActive(true);
        yield return new WaitForSeconds(0.6f);
        Destroy(gameObject);
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer==LayerMask.NameToLayer("Master"))
        {
            other.gameObject.GetComponent<MasterHealth>().SetHP(Role ,Atk);
        }
    }
}
