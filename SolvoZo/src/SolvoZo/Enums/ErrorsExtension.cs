/*
 * Turns server error codes into user-facing text in English or Indonesian. ToMessage picks the
 * locale, then each case passes both texts to Translate, which returns the one for that locale.
 * Error codes or locales without a case throw, so a new Errors or Locale value needs a matching
 * case here.
 */
using System;
using SolvoZo.Network;
using SolvoZo.UI;

namespace SolvoZo.Enums
{
    public static class ErrorsExtension
    {
        public static string ToMessage(this Errors err)
        {
            // LanguageManager.Locale is used only once NetworkManager.UserData is set; with no
            // user data, every message is English.
            Locale locale = NetworkManager.UserData != null ? LanguageManager.Locale : Locale.En;

            switch (err)
            {
                case Errors.Null:
                    // Returns the literal word Null in both languages.
                    return Translate(locale, "Null", "Null");
                case Errors.UserAlreadyExist:
                    return Translate(locale, "Username already taken.", "Nama user sudah terpakai.");
                case Errors.LoginFailed:
                    return Translate(locale, "Login failed.", "Gagal login.");
                case Errors.ServerError:
                    return Translate(locale, "Server error.", "Kesalahan server.");
                case Errors.UserPlayerNotfound:
                    // UserPlayerNotfound and UserNotFound share their English text but differ in
                    // Indonesian, so the English message alone does not tell them apart.
                    return Translate(locale, "User not found.", "Pemain tidak dapat ditemukan.");
                case Errors.Forbidden:
                    return Translate(locale, "Forbidden.", "Terlarang.");
                case Errors.SelfFriendNotAllowed:
                    return Translate(locale, "You can't friend yourself.", "Anda tidak dapat menjadi teman anda sendiri.");
                case Errors.FailedToJoinRoom:
                    return Translate(locale, "Failed to join table.", "Gagal untuk ikut ke meja.");
                case Errors.ChairNotAvailable:
                    return Translate(locale, "Chair not available.", "Kursi tidak tersedia.");
                case Errors.NotEnoughChips:
                    return Translate(locale, "Insufficient chips to join game.", "Chip anda tidak mencukupi.");
                case Errors.NoRoomAvailable:
                    return Translate(locale, "No table is available.", "Tidak ada meja yang tersedia.");
                case Errors.InvalidPin:
                    return Translate(locale, "Wrong PIN.", "PIN salah.");
                case Errors.InvalidPinLength:
                    return Translate(locale, "Invalid PIN length.", "Panjang PIN tidak sesuai.");
                case Errors.UserNotFound:
                    return Translate(locale, "User not found.", "Akun tidak dapat dimuat.");
                case Errors.EmailConfirm:
                    return Translate(locale, "Please confirm your email.", "Harap konfirmasi email anda.");
                case Errors.InvalidSignUp:
                    return Translate(locale, "Erroneous sign up data.", "Ada kesalahan dengan data anda.");
                case Errors.InvalidUsername:
                    // Worded almost like UserAlreadyExist, so callers cannot tell the two apart by
                    // their text.
                    return Translate(locale, "User name already taken.", "Nama user sudah terambil.");
                case Errors.InvalidEmail:
                    return Translate(locale, "Email adress already registered.", "Alamat email sudah terpakai.");
                case Errors.InvalidVersion:
                    return Translate(locale, "You are using an outdated client version, please update.", "Versi game anda sudah kadaluarsa, harap update dulu.");
                case Errors.NotVIP:
                    return Translate(locale, "You are not a VIP.", "Anda tidak terdaftar sebagai VIP.");
                default:
                    // The message carries the enum value: its name, or its number when the value
                    // has no name.
                    throw new Exception("Unknown error code: " + err);
            }
        }

        private static string Translate(Locale locale, string english, string indonesian)
        {
            switch (locale)
            {
                case Locale.En:
                    return english;
                case Locale.Id:
                    return indonesian;
                default:
                    // Reached for any Locale other than En and Id. ToMessage does not catch it, so
                    // it propagates to the caller.
                    throw new Exception("Unknown locale: " + locale);
            }
        }
    }
}
