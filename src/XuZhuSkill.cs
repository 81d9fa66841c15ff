/*
 * A four-second zone that hits every Master-layer collider inside it on each physics step. Damage
 * comes from DamageThisFrame.
 */
using UnityEngine;

public class XuZhuSkill : Skill
{

    private float timer;

    void Start()
    {

    }

  
    private void OnTriggerEnter(Collider other)
    {
      
    }

    private void OnTriggerStay(Collider other)
    {
        // With Atk 30 and 0.02 s steps, each step adds 0.6, so steps deal 0, 1 (remainder 0.2), 0,
        // 1 and so on.
        if (other.gameObject.layer == LayerMask.NameToLayer("Master"))
        {
            // Damage is Atk per second, a share each frame.
            other.gameObject.GetComponent<MasterHealth>().SetHP(Role, DamageThisFrame(other, Atk));
        }
    }

    private void Update()
    {
        timer += Time.deltaTime;
        if (timer>=4)
        {
            Destroy(gameObject);
        }
    }
}
