/*
 * Holds a password call's numeric result code and its error message text.
 */
namespace SafetyLib.Public;
public class Pwd
{
    public int Code { get; set; }
    public string ErrMsg { get; set; }
}
