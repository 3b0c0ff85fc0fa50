/*
 * Enum values for interface language, lobby type and store section.
 */
namespace CardGame {
    public enum UILanguage {
        EN, ID
    }

    public enum Lobby { Standard, VIP }
    public enum Store { Chip, Tool, VIP }

}
