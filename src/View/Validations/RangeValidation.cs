/*
 * Checks that input text parses as a double within Min and Max, both inclusive; any failure gives
 * one localized message showing both bounds.
 */
using System;
using System.Globalization;
using System.Windows.Controls;

namespace ParaHelper.View.Validations {
    public class RangeValidation : ValidationRule {
        private LimitObject _min;
        public LimitObject Min
        {
            get
            {
                // Created lazily so Limit is readable when no bound is set in XAML; both bounds
                // then default to 34.
                if (_min == null)
                    _min = new LimitObject();
                return _min;
            }
            set { _min = value; }
        }
        private LimitObject _max;
        public LimitObject Max
        {
            get
            {
                if (_max == null)
                    _max = new LimitObject();
                return _max;
            }
            set { _max = value; }
        }
        public override ValidationResult Validate(object value, CultureInfo cultureInfo) {
            
            try {
                double changeValue = double.Parse((value as string));
                // Range and parse failures share the catch; with Min 50 and Max 60, 60 passes
                // while 60.1 and "abc" fail.
                if ((changeValue < Min.Limit || changeValue > Max.Limit)) throw new Exception();

                return new ValidationResult(true, null);
            }
            catch {
                return new ValidationResult(false, string.Format(G_CommonDll.LanguagesHelper.Localize("limits.laber.srfw"), Min.Limit, Max.Limit));
            }
                
        }

    }
}
