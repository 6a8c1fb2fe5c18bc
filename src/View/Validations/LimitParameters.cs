/*
 * Holds static length bounds defaulting to 50 and 60; the static setters only store the value and
 * raise no change notification.
 */
using GalaSoft.MvvmLight;

namespace ParaHelper.View.Validations {
    public class LimitParameters : ObservableObject {
        private static double _lengthMin = 50;
        public static double LengthMin {
            get { return _lengthMin; }
            set { _lengthMin = value; }
        }

        private static double _lengthMax = 60;
        public static double LengthMax {
            get { return _lengthMax; }
            set { _lengthMax = value; }
        }
    }
}
