/*
 * Declares the two locale values, Id and En, as an enum.
 */
using SolvoZo.Locale.Messages;

namespace SolvoZo.Enums
{
    public enum Locale
    {
        Id, En,
    }
}
