/*
 * Static table of English error texts, where index 0 holds the placeholder Null and later entries
 * cover database, account, chip and seat failures.
 */
namespace Helper {
    public class ErrorMessage  {
        public static string[] errors = {"Null",
                                        "Error when accessing database.",
                                        "Username is already exist.",
                                        "Wrong username or password.",
                                        "You dont have enaugh chip.",
                                        "Seat is not available",
                                        "Database error"
        };
    }
}
