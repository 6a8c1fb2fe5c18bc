/*
 * Rejects null or empty input with a localized message and accepts anything else, including
 * whitespace.
 */
using System.Globalization;
using System.Windows.Controls;

namespace ParaHelper.View.Validations {
    public class NullValidation : ValidationRule {
        public override ValidationResult Validate(object value, CultureInfo cultureInfo) {
            // The cast expects the bound value to be a string or null.
            if (string.IsNullOrEmpty((string)value)) {
                return new ValidationResult(false, G_CommonDll.LanguagesHelper.Localize("limits.laber.srwk"));
            }
            return new ValidationResult(true, null);
        }

    }
}
