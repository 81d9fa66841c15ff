using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base for skill effects. Spawners set these values right after Instantiate, and Start runs later,
/// so subclasses already see them there.
/// </summary>
public class Skill : MonoBehaviour
{
    private int atk;
    public int Atk
    {
        get { return atk; }
        set { atk = value; }
    }

    private bool isReal;
    public bool IsReal
    {
        get { return isReal; }
        set { isReal = value; }
    }

    private bool isFetter;
    public bool IsFetter
    {
        get { return isFetter; }
        set { isFetter = value; }
    }

    private float killvalue;
    public float KillValue
    {
        get { return killvalue; }
        set { killvalue = value; }
    }

    private Role role;
    public Role Role
    {
        get { return role; }
        set { role = value; }
    }

    private Dictionary<Collider, float> rest = new Dictionary<Collider, float>();
    /// <summary>
    /// This frame's share of atk per second on the enemy. The part below one point is kept for that
    /// enemy and added to its next share, so a low attack still adds up.
    /// </summary>
    protected int DamageThisFrame(Collider enemy, float atk)
    {
        rest.TryGetValue(enemy, out float damage);
        damage += atk * Time.deltaTime;
        rest[enemy] = damage - (int)damage;
        return (int)damage;
    }
}
