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
        if (other.gameObject.layer == LayerMask.NameToLayer("Master"))
        {
            // Damage is Atk per second, truncated each frame. For example, Atk 100 over a 0.02s
            // frame gives 2, and Atk 40 gives 0.
            other.gameObject.GetComponent<MasterHealth>().SetHP(Role, (int)(Atk*Time.deltaTime));
        }
    }

    private void Update()
    {
        timer += Time.deltaTime;
        // The field lasts 4 seconds.
        if (timer>=4)
        {
            Destroy(gameObject);
        }
    }
}
