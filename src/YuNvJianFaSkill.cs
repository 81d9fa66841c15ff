/*
 * Deals Atk from Role once to each Master-layer collider entering the trigger, and destroys itself
 * after 0.8 s.
 */
using UnityEngine;

public class YuNvJianFaSkill : Skill
{
    private float timer;
    void Start()
    {

    }
    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer==LayerMask.NameToLayer("Master")&&other.gameObject!=null)
        {
            other.gameObject.GetComponent<MasterHealth>().SetHP(Role, Atk);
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
