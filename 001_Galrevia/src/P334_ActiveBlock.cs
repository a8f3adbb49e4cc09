/// <summary>
/// Holds a value and an x/y cell; the board reads x as column and y as row.
/// </summary>
public struct P334_Point
{
    public int x;
    public int y;

    public P334_Point (int x = 0, int y = 0)
    {
        this.x = x;
        this.y = y;
    }
}

public class P334_ActiveBlock
{
    /// <summary>
    /// Must stay a field: P334_Point is a struct, so position.x-- edits it in place, which a
    /// property would reject.
    /// </summary>
    public P334_Point position;
    public int value { get; private set; }

    public P334_ActiveBlock()
    {
        value = 0;
        position = new P334_Point();
    }

    public P334_ActiveBlock(int value, P334_Point startPosition)
    {
        this.value = value;
        this.position = startPosition;
    }

    public void SetData(int value, int xPos, int yPos)
    {
        this.value = value;
        position.x = xPos;
        position.y = yPos;
    }
}
