/// <summary>
/// English texts that Localize finds by field name, so a key must match a field exactly: connect
/// gives Connect.
/// </summary>
public static class Messages
{
    public static string oops = "Oops!";
    public static string there_was_a_problem_connection_to_the_network = "There was a problem connecting to the network.";
    public static string connect = "Connect";
    public static string score = "Score";
    public static string you = "You";
    public static string game_modes = "Game modes";
}
