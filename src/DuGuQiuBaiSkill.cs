/*
 * Raises the first child 4 units on local Y over 0.5 s, and the object lasts one second, timed in
 * Update. Each Master-layer collider entering takes Atk from Role, with IsReal passed to SetHP.
 */
using UnityEngine;
using DG.Tweening;

public class DuGuQiuBaiSkill : Skill
{

    private float timer;

    private void Start()
    {
        transform.GetChild(0).DOLocalMoveY(4, 0.5f);
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject!=null&&other.gameObject.layer==LayerMask.NameToLayer("Master"))
        {
            other.gameObject.GetComponent<MasterHealth>().SetHP(Role,Atk,IsReal);
        }
    }

    private void Update()
    {
        timer += Time.deltaTime;
        if (timer>=1)
        {
            Destroy(gameObject);
        }
    }
}
