/*
 * An 8-second formation. It counts role-tagged colliders that enter and shows up to seven child
 * markers at their positions. Each physics step it damages Master-layer colliders inside it at Atk
 * per second, raised 10% per counted role. With IsFetter, each entering role gains 0.5 AddATKspeed
 * and is listed in roles, so Update can take the bonus back before destroying the object.
 */
using System.Collections.Generic;
using UnityEngine;

public class ZhenWuQiJieZhenSkill : Skill
{
    private List<GameObject> roles = new List<GameObject>();
    private int number;
    private float timer;
    private int second;
    void Start()
    {
        // Needs at least seven children; all markers start hidden.
        for (int i = 0; i < 7; i++)
        {
            transform.GetChild(i).gameObject.SetActive(false);
        }

        roles.Clear();
    }
    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "role")
        {
            // Every entry counts, so a role that leaves and re-enters is counted again.
            number++;
            Vector3 pos = other.transform.position;
            for (int i = 0; i < number && i < 7; i++)
            {
                transform.GetChild(i).gameObject.SetActive(true);
            }
            if (number <= 7)
            {
                // The newest marker moves to the role's x and z at height 1.5; from the eighth
                // entry on, no marker moves.
                transform.GetChild(number - 1).position = new Vector3(pos.x, 1.5f, pos.z);
            }
            if (number>=7)
            {
                // The cap keeps the damage factor at most 1 + 7 × 0.1 = 1.7.
                number = 7;
            }
            if (IsFetter)
            {
                other.GetComponent<Role>().AddATKspeed += 0.5f;
                roles.Add(other.gameObject);
            }
        }
    }

    private void OnTriggerStay(Collider other)
    {
        if (other.gameObject.layer == LayerMask.NameToLayer("Master"))
        {
            // With three roles counted and Atk 100, this is 130 per second.
            other.gameObject.GetComponent<MasterHealth>().SetHP(Role, DamageThisFrame(other, Atk * (1 + number * 0.1f)));
        }
    }

    private void Update()
    {
        timer += Time.deltaTime;
        if (timer >= 8)
        {
            for (int i = 0; i < roles.Count; i++)
            {
                // Roles destroyed meanwhile are skipped.
                if (roles[i] != null)
                {
                    roles[i].GetComponent<Role>().AddATKspeed -= 0.5f;
                }
            }
            Destroy(gameObject);
        }
    }
}
