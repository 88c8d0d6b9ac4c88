using System;
using System.Net;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using LiDarHelper.Public;

namespace SafetyLib.Public;
public static class Common
{
    public static string GsCheckPassword(IPEndPoint ip, string password)
    {
        Pwd m_pwd = new Pwd();
        m_pwd.ErrMsg = "";
        m_pwd.Code = 0;
        try
        {
            var data = CheckLogin(ip, password).Result;
            if (data == null)
            {
                m_pwd.ErrMsg = "보안이 설정되어 있지 않습니다.";
                return "true";
            }

            var jsonObject = JsonNode.Parse(data);
            if (jsonObject["Code"] != null)
            {
                m_pwd.ErrMsg = (string)jsonObject["Msg"];
                m_pwd.Code = (int)jsonObject["Code"];
                return "false";
            }
            else
            {
                m_pwd.Code = 1;
            }
        }
        catch (Exception e)
        {
            m_pwd.ErrMsg = e.Message;
            return "false";
        }

        return "true";
    }

    public static string GsChangePassword(string old, string newPw)
    {
        Pwd m_pwd = new Pwd();
        m_pwd.ErrMsg = "";
        m_pwd.Code = 0;
        try
        {
            var data = UpdatePassword(CurrentInfo.Ip, old, newPw).Result;

            var jsonObject = JsonNode.Parse(data);

            if (jsonObject["Code"] != null)
            {
                m_pwd.ErrMsg = (string)jsonObject["Msg"];
                m_pwd.Code = (int)jsonObject["Code"];
                return "false";
            }
        }
        catch (Exception e)
        {
            m_pwd.ErrMsg = e.Message;
            return "false";
        }

        return "true";
    }

    /// <summary>
    /// Logs in to the scanner at ip (its command port) with password and takes it as the current
    /// scanner. Null when the scanner has no password set: it answers nothing to a login.
    /// </summary>
    public static Task<string> CheckLogin(IPEndPoint ip, string password)
    {
        CurrentInfo.Ip = ip;
        return Task.Run(() =>
        {
            var reply = LiDarCmd.SendCrptyStr($"login {password}", ip.Address.ToString());
            return reply == "" ? null : reply;
        });
    }

    /// <summary>Changes the password of the scanner at ip from old to newPw; the scanner's JSON answer.</summary>
    public static Task<string> UpdatePassword(IPEndPoint ip, string old, string newPw)
        => Task.Run(() => LiDarCmd.SendCrptyStr($"setpwd {old} {newPw}", ip.Address.ToString()));
}

/// <summary>The scanner the password calls speak to.</summary>
public static class CurrentInfo
{
    /// <summary>Its command endpoint, taken by CheckLogin.</summary>
    public static IPEndPoint Ip { get; set; }
}
