/*
 * Raises the first child to local Y 0.55 over 0.5 s and lasts one second. Each Master-layer
 * collider entering takes Atk and gets SetSpeedCut(0.7, 2) from its MasterMove.
 */
using UnityEngine;
using DG.Tweening;

public class YangGuoSkill : Skill
{
    private float timer;

    void Start()
    {
        transform.GetChild(0).DOLocalMoveY(0.55f, 0.5f);
    }


    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject!=null&&other.gameObject.layer==LayerMask.NameToLayer("Master"))
        {
            other.gameObject.GetComponent<MasterHealth>().SetHP(Role, Atk);
            other.gameObject.GetComponent<MasterMove>().SetSpeedCut(0.7f, 2f);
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
