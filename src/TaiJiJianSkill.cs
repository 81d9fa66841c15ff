/*
 * Lasts 0.8 s, timed in Update, and hits each entering Master-layer collider with Atk plus a tenth
 * of that enemy's MaxHP.
 */
using UnityEngine;

public class TaiJiJianSkill : Skill
{
    private float timer;

    void Start()
    {

    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == LayerMask.NameToLayer("Master"))
        {
            // With Atk 100 and MaxHP 2000 the hit is 100 + 200 = 300.
            other.gameObject.GetComponent<MasterHealth>().SetHP(Role, Atk + (int)(other.gameObject.GetComponent<MasterHealth>().MaxHP * 0.1f), false);
        }
    }

    private void Update()
    {
        timer += Time.deltaTime;
        if (timer>=0.8f)
        {
            Destroy(gameObject);
        }
    }
}
