/// <summary>
/// Simple holder of an index, a money amount and a name, all starting at zero or empty.
/// </summary>
public class ID
{
    public int index;
    public long money;
    public string name;

    public ID()
    {
        index = 0;
        money = 0;
        name = string.Empty;
    }
}
