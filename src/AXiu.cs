/// <summary>
/// Hero with no skill of her own; 石破天 carries their partner bonus.
/// </summary>
public class AXiu : Role
{
    public override void Test()
    {
    }
}
