/*
 * Rotation sense; writes send Clockwise as 0xAA and Anticlockwise as 0x55.
 */
namespace ParaHelper.Model
{
    public enum VibrationDirection
    {
        Clockwise = 0,
        Anticlockwise
    }
}
