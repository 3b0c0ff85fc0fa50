/*
 * Turns a QqCombo value into display text for the current locale by indexing one of two parallel
 * string tables with the combo's integer value.
 */
using SolvoZo.UI;

namespace SolvoZo.Game.QQ
{
    public static class QqComboExtension
    {
        public static string GetString(this QqCombo combo)
        {
            var locale = LanguageManager.Locale;
            // Any locale other than En falls back to the Id table.
            var texts = locale == SolvoZo.Enums.Locale.En ? En : Id;
            // Combo values 0 to 3 map to null entries, and a value past 8 throws
            // IndexOutOfRangeException.
            return texts[(int)combo];
        }

        private static readonly string[] En = new[]
        {
            null,
            null,
            null,
            null,
            "Qiu Qiu",
            "Big",
            "Small",
            "Twin",
            "Six Devil"
        };

        private static readonly string[] Id = new[]
        {
            null,
            null,
            null,
            null,
            "Qiu Qiu",
            "Murni Besar",
            "Murni Kecil",
            "Empat Balak",
            "Enam Dewa"
        };
    }
}
