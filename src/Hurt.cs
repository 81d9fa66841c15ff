/*
 * Holds a damage amount in _hurt; HurtTrigger returns early when the entering collider's object
 * has no Hurt component.
 */
using UnityEngine;
using UnityEngine.Events;
public abstract class Hurt : MonoBehaviour
{
	public float _hurt;


	public void SetDamage(float hurtAmount)
	{
		// Negative amounts are ignored; zero is kept.
		if (hurtAmount < 0f)
		{
			return;
		}
		_hurt = hurtAmount;
	}
    
}
[RequireComponent(typeof(Collider))]

public class HurtTrigger : Hurt
{
    protected void OnTriggerEnter(Collider triggeredCollider)
    {
        //获取被碰撞物
        if (triggeredCollider.GetComponent<Hurt>() == null)
        {
            return;
        }
    }
        
}
