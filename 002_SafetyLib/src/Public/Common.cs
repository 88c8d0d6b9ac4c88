using System;
using System.Dynamic;
using System.Net;
using System.Text.Json;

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

            dynamic jsonObject = JsonSerializer.Deserialize<ExpandoObject>(data);
            if (jsonObject.Code != null)
            {
                m_pwd.ErrMsg = jsonObject.Msg;
                m_pwd.Code = jsonObject.Code;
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

            dynamic jsonObject = JsonSerializer.Deserialize<ExpandoObject>(data);

            if (jsonObject.Code != null)
            {
                m_pwd.ErrMsg = jsonObject.Msg;
                m_pwd.Code = jsonObject.Code;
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
}
