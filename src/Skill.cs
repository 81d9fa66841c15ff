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
}
