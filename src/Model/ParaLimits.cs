/*
 * Lower and upper bounds for speed, length, width and radius. The minimums default to 0 and the
 * maximums to 5000, 50, 50 and 50.
 */
namespace ParaHelper.Model
{
    public class ParaLimits
    {
        public double SpeedMin
        {
            set;
            get;
        }
        public double SpeedMax
        {
            set;
            get;
        } = 5000;
        public double LengthMin
        {
            set;
            get;
        }
        public double LengthMax
        {
            set;
            get;
        } = 50;

        public double WidthMin
        {
            set;
            get;
        }
        public double WidthMax
        {
            set;
            get;
        } = 50;

        public double RadiusMin
        {
            set;
            get;
        }
        public double RadiusMax
        {
            set;
            get;
        } = 50;
    }
}
