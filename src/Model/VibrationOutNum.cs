/*
 * Output channels 1 to 6; the numeric value is sent as the channel byte.
 */
namespace ParaHelper.Model
{
    public enum VibrationOutNum
    {
        Out1 = 1, Out2, Out3, Out4, Out5, Out6
    }
}
