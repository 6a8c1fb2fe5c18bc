/*
 * Plain holder for frequency, voltage percentage and duty-cycle values, with no logic of its own.
 */
namespace ParaHelper.Model
{
    public class LaserParameter
    {
        public double Frequency
        {
            set;
            get;
        }

        public double VoltagePercentage
        {
            set;
            get;
        }

        public double CircleDuty
        {
            set;
            get;
        }
    }
}
