/*
 * Spins 4° about its own Y axis every physics tick and destroys itself after one second. Each
 * Master-layer collider entering takes Atk from Role.
 */
using UnityEngine;

public class TaiXuanJingSkill : Skill
{
    private float timer;
    private void Start()
    {
    }
    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer==LayerMask.NameToLayer("Master")&&other.gameObject!=null)
        {
            other.gameObject.GetComponent<MasterHealth>().SetHP(Role, Atk);
        }
    }
    private void FixedUpdate()
    {
        timer += Time.deltaTime;
        transform.Rotate(new Vector3(0, 1, 0), 4);
        if (timer>=1)
        {
            Destroy(gameObject);
        }
    }
}
