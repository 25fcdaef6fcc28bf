/*
 * Holds fixed user-facing texts and builds error replies in the server's reply shape: an object
 * whose "res" array holds one entry.
 */
using System;

public class Messages
{
    /**
     * MESSAGE HIEN THI **
     */
    public const string NO_INTERNET = "Không có kết nối internet, vui lòng kiểm tra lại kết nối mạng.";
    public const string EXPIRED_CONN = "Phiên làm việc đã hết, vui lòng đăng nhập lại để tiếp tục chơi.";
    public const string EXPIRED_MSG = "{\"res\":[{\"mid\":10, \"code\":0, \"error_msg\":\"Kết nối với máy chủ bị lỗi, vui lòng thử lại sau.\", \"msg\":\"Kết nối với máy chủ bị lỗi, vui lòng thử lại sau.\"}]}";

    /// <summary>
    /// Example: BuildErrorMessage(1000, text) gives {"res":[{"mid":1000,"code":0,"msg":text}]};
    /// EXPIRED_MSG is this shape prebuilt as a string, with mid 10 and an extra error_msg field.
    /// </summary>
    public static JSONObject BuildErrorMessage(int mid, string msg)
    {
        JSONObject objcErr = new JSONObject(JSONObject.Type.OBJECT);
        objcErr.AddField("mid", mid);
        objcErr.AddField("code", 0);
        objcErr.AddField("msg", msg);

        JSONObject arr = new JSONObject(JSONObject.Type.ARRAY);
        arr.Add(objcErr);

        JSONObject obj = new JSONObject(JSONObject.Type.OBJECT);
        obj.AddField("res", arr);
        return obj;
    }
}
