/*
 * Error codes, from the zero-valued no-error case through account, room and chip failures.
 */
namespace SolvoZo.Enums
{
    public enum Errors
    {
        Null,
        /// <summary>
        /// None is an alias with the same value zero as Null, so the two compare equal and ToString
        /// may print either name.
        /// </summary>
        None = Null,
        UserAlreadyExist,
        LoginFailed,
        ServerError,
        UserPlayerNotfound,
        Forbidden,
        SelfFriendNotAllowed,
        FailedToJoinRoom,
        ChairNotAvailable,
        NotEnoughChips,
        NoRoomAvailable,
        InvalidPin,
        InvalidPinLength,
        UserNotFound,
        EmailConfirm,
        InvalidSignUp,
        InvalidUsername,
        InvalidEmail,
        InvalidVersion,
        NotVIP,
    }
}
