/*
 * One grid row: a mask point index plus X and Y, or angle and radius in the polar grid.
 */
namespace SafetyDesigner.BinObj.AreaFolder;

public class AreaPoint
{
    public AreaPoint(short id, double a, double b)
    {
        Id = id;
        A = a;
        B = b;
    }

    public short Id { get; }

    public double A { get; set; }

    public double B { get; set; }

    public override string ToString()
    {
        return $"ID:{Id}\t{A},{B}";
    }
}
