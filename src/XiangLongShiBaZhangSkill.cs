/*
 * A projectile that moves 0.12 units forward per physics tick and is destroyed on its first Master
 * hit. It is also destroyed once its counter passes 6.
 */
using UnityEngine;

public class XiangLongShiBaZhangSkill : Skill
{
    private float speed = 0.12f;
    private float distance;
    protected void Start()
    {

    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject!=null&&other.gameObject.layer==LayerMask.NameToLayer("Master"))
        {

            // With a Role, its KillAction goes to SetHP; without one, the shorter overload is
            // used.
            if (Role != null)
            {
                other.gameObject.GetComponent<MasterHealth>().SetHP(Role, Atk ,false,Role.KillAction);
            }
            else
            {
                other.gameObject.GetComponent<MasterHealth>().SetHP(Role, Atk);
            }
                
         
           
            Destroy(gameObject);
        }
    }



    private void FixedUpdate()
    {

        transform.position += transform.forward.normalized * speed;
        // The counter rises a fixed 0.08 per tick rather than by distance moved, so it runs out
        // after about 75 ticks, near 9 units of travel.
        distance += 0.08f;
        if (distance >6f)
        {
            Destroy(gameObject);
        }
    }
}
