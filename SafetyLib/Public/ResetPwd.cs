namespace SafetyLib.Public;

/// <summary>The scanner's answer to a password reset request: the key the user quotes.</summary>
public class ResetPwd
{
    public int Code { get; set; }
    public string ErrMsg { get; set; }
    public string Key { get; set; }

    public override string ToString() => Key;
}
