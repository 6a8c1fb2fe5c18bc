/*
 * Pattern codes 1 to 4, sent as the shape byte; they choose which size fields are encoded.
 */
namespace ParaHelper.Model
{
    public enum VibrationShapes
    {
        Line = 1,
        Rectangle,
        Circle,
        Eight
    }
}
