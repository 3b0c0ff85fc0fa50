/*
 * Static table of UI strings that maps each ResType to one string per language, with Indonesian at
 * index 0 and English at index 1. Get picks the entry by the numeric value of
 * LanguageManager.Locale, so callers pass a type and receive text in the current language. Entries
 * with placeholders are left for the caller to format.
 */
using System.Collections.Generic;
using SolvoZo.UI;

namespace SolvoZo.Locale.Messages
{
    public static class Res
    {
        /// <summary>
        /// Every array must have one entry per Locale value, in Locale order, because Get indexes
        /// it directly.
        /// </summary>
        private static readonly Dictionary<ResType, string[]> StringMap;

        static Res()
        {
            // Runs once before the first Get. Add throws on a repeated key, which would fail the
            // type initializer and make every later Get throw TypeInitializationException.
            StringMap = new Dictionary<ResType, string[]>();
            // Each line adds one type, with its Indonesian text first and English second.
            StringMap.Add(ResType.PleaseWait, new[] { "Tunggu Sebentar...", "Please wait..." });
            StringMap.Add(ResType.Loading, new[] { "Mohon Tunggu...", "Now Loading..." });
            StringMap.Add(ResType.Leaderboard, new[] { "Ranking", "Leaderboard" });
            StringMap.Add(ResType.Store, new[] { "Toko", "Store" });
            StringMap.Add(ResType.Friend, new[] { "Teman", "Friends" });
            // Identical in both languages, but still stored twice so the index lookup works.
            StringMap.Add(ResType.Bank, new[] { "Bank", "Bank" });
            StringMap.Add(ResType.Announcements, new[] { "Pesan", "Notice" });
            StringMap.Add(ResType.Setting, new[] { "Pengaturan", "Settings" });
            StringMap.Add(ResType.Profile, new[] { "Profil", "Profile" });
            StringMap.Add(ResType.MaxWin, new[] { "Menang terbesar", "Biggest Win" });
            StringMap.Add(ResType.Win, new[] { "Menang", "Win" });
            StringMap.Add(ResType.Lose, new[] { "Kalah", "Lose" });
            StringMap.Add(ResType.Play, new[] { "Total Permainan", "Total Play" });
            StringMap.Add(ResType.WinRate, new[] { "Rasio Menang", "Win Rate" });
            StringMap.Add(ResType.LastLogin, new[] { "Terakhir Login", "Last Login" });
            // Unlike its neighbours, both forms are lower case.
            StringMap.Add(ResType.Invite, new[] { "undang", "invite" });
            StringMap.Add(ResType.PinAccess, new[] { "Masukkan Pin anda untuk mengakses Bank", "Please enter your Bank Pin number" });
            StringMap.Add(ResType.Pin, new[] { "Pin", "Pin" });
            StringMap.Add(ResType.Agree, new[] { "Setuju", "Confirm" });
            StringMap.Add(ResType.Deposit, new[] { "Simpan", "Deposit" });
            StringMap.Add(ResType.Withdraw, new[] { "Ambil", "Withdraw" });
            StringMap.Add(ResType.Amount, new[] { "Jumlah", "Amount" });
            StringMap.Add(ResType.Account, new[] { "Akun", "Account" });
            StringMap.Add(ResType.Gameplay, new[] { "Fungsi Permainan", "Gameplay" });
            StringMap.Add(ResType.Music, new[] { "Musik", "Music" });
            StringMap.Add(ResType.Sound, new[] { "Suara", "Sounds" });
            StringMap.Add(ResType.Language, new[] { "Bahasa", "Language" });
            StringMap.Add(ResType.Reminder, new[] { "Pengigat", "Reminder" });
            StringMap.Add(ResType.SignOut, new[] { "Apakah kamu yakin ingin sign out?", "Are you sure to sign out?" });
            // Confirm and Agree share the English word but differ in Indonesian.
            StringMap.Add(ResType.Confirm, new[] { "Tegaskan", "Confirm" });
            StringMap.Add(ResType.Cancel, new[] { "Batal", "Cancel" });
            // The {0} placeholder receives the chip count from the caller.
            StringMap.Add(ResType.InviteMessage, new[] { "Chip anda akan bertambah sebanyak {0} saat teman anda ikut bermain.", "You will get {0} chips when your friend joins the game." });
            StringMap.Add(ResType.YourTurn, new[] { "Giliran anda.", "Your turn." });
            StringMap.Add(ResType.Blind, new[] { "Buta", "Blind" });
            StringMap.Add(ResType.Connecting, new[] { "Menghubungkan ke Server", "Connecting to Server" });
            // Win and Winning share the Indonesian word but differ in English.
            StringMap.Add(ResType.Winning, new[] { "Menang", "Winning" });
            StringMap.Add(ResType.Search, new[] { "Cari...", "Search..." });
            StringMap.Add(ResType.Change, new[] { "Ganti", "Change" });
            StringMap.Add(ResType.NewPin, new[] { "Pasang nomor pin untuk akun bank anda.", "Please set your bank pin number." });
            StringMap.Add(ResType.Visitor, new[] { "Pengunjung", "Visitor" });
            StringMap.Add(ResType.Regular, new[] { "REGULER", "REGULAR" });
            StringMap.Add(ResType.Quit, new[] { "Yakin keluar dari game?", "Exit game?" });
            StringMap.Add(ResType.StandUp, new[] { "Berdiri", "Stand Up" });
            StringMap.Add(ResType.BuyChips, new[] { "Beli untuk duduk", "Buy to sit" });
            StringMap.Add(ResType.CollectBlindMsg, new[] { "Mengumpulkan Buta", "Collecting Blinds" });
            StringMap.Add(ResType.DealCardMsg, new[] { "Membagikan Kartu", "Dealing Cards" });
            StringMap.Add(ResType.YouWin, new[] { "Anda Menang.", "You Win." });
            StringMap.Add(ResType.YouLose, new[] { "Anda Kalah.", "You Lose." });
            // Contains a Unity rich-text colour tag, which only renders as colour in a Text with
            // rich text enabled.
            StringMap.Add(ResType.ConfirmCardMsg, new[] { "TEGASKAN KARTUMU <color=#FF4500>( {0} )</color>", "CONFIRM CARDS <color=#FF4500>( {0} )</color>" });
            StringMap.Add(ResType.QuitNoticeMsg, new[] { "Kamu akan berdiri setelah permainan selesai.", "You will stand when the game ends." });
            StringMap.Add(ResType.Send, new[] { "Kirim", "Send" });
            // The placeholders appear in the same order in both languages, so one argument list
            // fits both.
            StringMap.Add(ResType.QqWin, new[] { "+++ {0} menang {1} chips dengan {2} +++", "+++ {0} won {1} chips with {2} +++" });
            // Coloured with a rich-text tag, like ConfirmCardMsg.
            StringMap.Add(ResType.Welcome, new[] { "Selamat datang kembali di <color=#E7C452>Domino Poker Club</color>!", "Welcome back to <color=#E7C452>Domino Poker Club</color>!" });
            StringMap.Add(ResType.Item, new[] { "ALAT", "ITEMS" });
            StringMap.Add(ResType.Join, new[] { "Gabung", "Join" });
            StringMap.Add(ResType.NoShop, new[] { "Shop tidak tersedia untuk versi PC, silahkan beli chip / vip melalui versi android di playstore", "Item mall is not available for PC, please buy item mall via android version in playstore" });
        }

        public static string Get(ResType type)
        {
            // A ResType with no entry throws KeyNotFoundException, and a Locale value past the
            // array end throws IndexOutOfRangeException. For example, a Locale with value 1 and
            // PleaseWait returns "Please wait...".
            return StringMap[type][(int)LanguageManager.Locale];
        }
    }
}
