/*
 * Full parameter set for one vibration output. Protocol encodes it into serial frames and decodes
 * it from them, and MainViewModel saves it to and loads it from .wpd files as JSON. OutNum and
 * Shape default to 0, which names no enum member; MainViewModel treats a Shape of 0 after a read
 * as no device.
 */
namespace ParaHelper.Model
{
    public class VibrationParameter
    {
        public VibrationOutNum OutNum
        {
            set;
            get;
        }
        public VibrationShapes Shape
        {
            set;
            get;
        }
        public bool IsOpen
        {
            set;
            get;
        }
        public VibrationDirection Direction
        {
            set;
            get;
        }
        /// <summary>
        /// Angle is sent as one unsigned byte, and each compression and correction value below is
        /// sent as one signed byte.
        /// </summary>
        public double Angle
        {
            set;
            get;
        }
        public double Speed
        {
            set;
            get;
        }
        public double SpeedMax
        {
            set;
            get;
        } = 6000;
        public double XCompression
        {
            set;
            get;
        }
        public double YCompression
        {
            set;
            get;
        }
        public double TrapezoidCorrection
        {
            set;
            get;
        }
        public double DiamondCorrection
        {
            set;
            get;
        }
        public double Length
        {
            set;
            get;
        }
        public double Width
        {
            set;
            get;
        }
        public double Radius
        {
            set;
            get;
        }
        public double RadiusMax
        {
            set;
            get;
        } = 20;

        /// <summary>
        /// Stays NaN unless a device reply longer than 25 bytes carries a version field.
        /// </summary>
        public double version
        {
            set;
            get;
        } = double.NaN;
    }
}
